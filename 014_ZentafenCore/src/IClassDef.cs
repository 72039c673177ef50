namespace Zentafen.Db.Common;

/// <summary>
/// The ClassDef defines the ObjectClass in an organisation.
/// </summary>
public interface IClassDef : IComparable
{
    /// <summary>
    /// Primary key in meta database.
    /// </summary>
    int MetaId { get; }

    /// <summary>
    /// Name for the class.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// True if it is possible to add subclass for this ClassDef, otherwise false.
    /// </summary>
    bool CanAddSubclass { get; set; }

    /// <summary>
    /// True if SpecialReg is active for the current ClassDef.
    /// </summary>
    bool SpecialRegIsActive { get; set; }


    /// <summary>
    /// Indicate if next highest unique id should be calculated when inserted an object
    /// in te managed mdb colection.
    /// </summary>
    bool GetHighId { get; set; }

    /// <summary>
    /// Indicate if objects in class can be edited in application.
    /// </summary>
    bool IsUserEditable { get; set; }

    /// <summary>
    /// The order for the class, used in tree and lists depening on sorting order.
    /// </summary>
    short ClassOrder { get; set; }


    /// <summary>
    /// Indicate if all subclasses for class can save blobs or store informatuon in MdbDocument.
    /// </summary>
    bool CanSaveBlobs { get; }

    /// <summary>
    /// The primary key for the InfoGroupDef of this class defintion (not needed to be synchronized to database).
    /// </summary>
    int InfoGroupDefId { get; }

    /// <summary>
    /// Definition for the ClassDef.
    /// </summary>
    IDefinition? SubClassDesignator { get; set; }

    /// <summary>
    /// The InfoGroupDef for this ClassDef.
    /// </summary>
    IInfoGroupDef InfoGroupDef { get; }

    /// <summary>
    /// The ObjectDEf for this class.
    /// </summary>
    IObjectDef ObjectDef { get; }

    /// <summary>
    /// Attribute that deliver information to user.
    /// </summary>
    IAttributeDef ShowAsObjectInfo { get; }

    /// <summary>
    /// Return all SubClassDef that belongs to this ClassDef.
    /// </summary>
    IList<ISubClassDef> SubClassDefs { get; }

    /// <summary>
    /// All SymbolDef for this class defintion,
    /// </summary>
    IList<ISymbolDef> SymbolDefs { get; }

    /// <summary>
    /// All default symboldefs, unsed symboldefs that is default symboldef.
    /// </summary>
    IEnumerable<ISymbolDef> DefaultSymbolDefs { get; }

    /// <summary>
    /// All IRelationRules referring object classes of this class.
    /// </summary>
    IList<IRelationRule> RelationRulesByParent { get; }

    /// <summary>
    /// All IRelationRules referred by object classes of this class.
    /// </summary>
    IList<IRelationRule> RelationRulesByChild { get; }

    /// <summary>
    /// Function for math check att a IIntrasisClass in organisationen is the same.
    /// Override Equals om classdef.
    /// </summary>
    /// <param name="obj">Object to compare.</param>
    /// <returns>True if the same, false otherwise.</returns>
    bool Equals(object? obj);

    /// <summary>
    /// Math check if a IClassDef (except attributemembers/ObjectDef) are the same.
    /// </summary>
    /// <param name="classDef">Class Def to be mathed.</param>
    /// <returns>True if the same, false otherwise.</returns>
    bool IsEqual(IClassDef classDef);
}
