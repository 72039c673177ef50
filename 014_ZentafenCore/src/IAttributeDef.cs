namespace Zentafen.Db.Common;

/// <summary>
/// An Attribute Def describes an attrubute that can attached dynamically to all Objects in the program.
/// This member will controll the look and feel of the attribute, the naming of the attribute and so on.
/// It also controls the allowance of alternative options.
/// </summary>
public interface IAttributeDef
{
    /// <summary>
    /// The primary key in the meta database.
    /// </summary>
    int MetaId { get; }

    /// <summary>
    /// The label for this AttributeDef,
    /// </summary>
    string Label { get; set; }

    /// <summary>
    /// True if multiple values (AttributeValue) is allowed.
    /// </summary>
    bool MultipleAllowed { get; set; }

    /// <summary>
    /// True if another value than the alternative values for this Attribute (AlternativeDef) is allowed.
    /// </summary>
    bool FreeValueAllowed { get; set; }

    /// <summary>
    /// True if the attribute cannot be null.
    /// </summary>
    bool NotNull { get; set; }

    /// <summary>
    /// These datatypes exists AttributeDef.
    /// There is a one to many mapping between DataTypes and ZentafenDataType,
    ///  punorn on type/length (<see cref="ZentafenDataType"/>)                    
    /// string, not needed. / StringMax	        
    /// bool, not needed.    /// Bool	                
    /// datetime, / Date                  
    /// datetime/ ClockTime                 
    /// datetime. / DateTime	        
    /// int, mandatory for geoArea	        
    /// int, mandatory for geoArea, / Int              
    /// int, / Hectar	                
    /// int, / Sqm                     
    /// int64, /IdNumber                  
    /// string / ShortString                
    /// string, / Coordinate              
    /// string, / UnitFloat               
    /// string/ GeoLength                
    /// string / GeoArea                
    /// list / SelectionDef       
    /// list / FollowUp            
    /// list / RelationOption   
    /// string         / Float                 
    /// </summary>
    string DataType { get; set; }

    /// <summary>
    /// The unit for this Attribute, punteres towards the code table UnitDef.
    /// Unknown where it is currently used.
    /// </summary>
    string? Unit { get; set; }

    /// <summary>
    /// The length (max) f the attribute can have if it is a string, not used otherwise.
    /// </summary>
    short? Length { get; set; }

    /// <summary>
    /// An enum that defines the ZentafenDataType, a reverse mapping of string, punorn on type/length.
    /// </summary>
    ZentafenDataType ZentafenDataType { get; set; }

    /// <summary>
    /// The Defintion this AttributeDef belongs tpo.
    /// </summary>
    IDefinition Definition { get; }

    /// <summary>
    /// All AttributeMember this AttributeDef belongs to.
    /// </summary>
    IList<IAttributeMember> AttributeMembers { get; }

    /// <summary>
    /// All AlternativeDef for this AttributeDef.
    /// </summary>
    IList<IAlternativeDef> AlternativeDefs { get; }

    /// <summary>
    /// All AttributeMember this AttributeDef is a ControlAttributeDef in.
    /// </summary>
    IList<IAttributeMember> ControlAttributeMembers { get; }

    /// <summary>
    /// Used in ClassTranslator.
    /// </summary>
    string? PublicNameDataType { get; set; }

    /// <summary>
    /// Function for math check att a IIntrasisClass in organisationen is the same.
    /// </summary>
    /// <param name="attributeDef">AttributeDef to compare.</param>
    /// <returns>True if the same, false otherwise.</returns>
    bool IsEqual(IAttributeDef attributeDef);
}
