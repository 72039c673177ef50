using Zentafen.Db.Common.Interfaces;

namespace Zentafen.Db.Common.DAO;

/// <summary>
/// Clases for handling DataSessionTypes
/// </summary>
public static class DataSessionTypeExtensions
{
    /// <summary>
    /// All DataSessionTypes that start with an Import.
    /// </summary>
    public static bool IsImport(this DataSessionType type)
    {
        // Only these four types count as imports; every other DataSessionType returns false.
        if (type == DataSessionType.ObjectImport
            || type == DataSessionType.DocumentImport
            || type == DataSessionType.SurveyImport
            || type == DataSessionType.RasterImport)
            return true;

        return false;
    }

    ///<summary>
    ///Get a DataSessionType from an importfileobject
    ///</summary>
    ///<returns>DataSessionType</returns>
    ///<exception cref="ArgumentOutOfRangeException"></exception>
    public static DataSessionType FromImportFileObject(ISysDefs sysDefs, IObject importFileObject)
    {
        // Meta ids are looked up through sysDefs on each call. The object must be of the
        // import-file class; any other class throws ArgumentOutOfRangeException before the
        // subclass is looked at.
        int classImportFileMetaIdid = sysDefs.GetMetaId(SystemDefinitions.ClassImportFileMetaId);
        if (importFileObject.ClassId != classImportFileMetaIdid)
        {
            throw new ArgumentOutOfRangeException();
        }

        // Subclasses are tested in the order document, object, survey, raster, and the first match
        // wins. Later ids are only looked up when the earlier ones miss.
        int subClassDocumentId = sysDefs.GetMetaId(SystemDefinitions.SubClassDocumentMetaId);
        if (importFileObject.SubClassId == subClassDocumentId)
        {
            return DataSessionType.DocumentImport;
        }

        int subClassObjectId = sysDefs.GetMetaId(SystemDefinitions.SubClassObjectMetaId);
        if (importFileObject.SubClassId == subClassObjectId)
        {
            return DataSessionType.ObjectImport;
        }

        int subClassSurveyId = sysDefs.GetMetaId(SystemDefinitions.SubClassSurveyMetaId);
        if (importFileObject.SubClassId == subClassSurveyId)
        {
            return DataSessionType.SurveyImport;
        }

        int subClassRasterId = sysDefs.GetMetaId(SystemDefinitions.SubClassRasterMetaId);
        if (importFileObject.SubClassId == subClassRasterId)
        {
            return DataSessionType.RasterImport;
        }

        // A subclass outside those four also throws ArgumentOutOfRangeException, with no message
        // or parameter name.
        throw new ArgumentOutOfRangeException();
    }
}

/// <summary>
/// Class for holding information about an ZentafenSession,
/// A lot  of classes requiers a Session-object, this can be used
/// To get information about the current session.
/// </summary>
public class ZentafenSession
{
    /// <summary>
    /// No explicit source is given, so Source always reports SessionObject.Name.
    /// </summary>
    public ZentafenSession(DataSessionType type, IObject sessionObject)
        : this(type, null, sessionObject)
    {
    }

    public ZentafenSession(DataSessionType type, string? source, IObject sessionObject)
    {
        Type = type;
        SessionObject = sessionObject;
        _source = source;
    }

    /// <summary>
    /// SessionType
    /// </summary>
    public DataSessionType Type { get; }

    /// <summary>
    /// Metainformation for a session
    /// </summary>
    public IObject SessionObject { get; }

    private readonly string? _source;

    /// <summary>
    /// Source of the transaction, this can be a filename
    /// Or generall name fo the source.
    /// Uf no explicit name is given the SessionObject.Name is used
    /// </summary>
    public string Source
    {
        get
        {
            // Null, empty and whitespace-only sources all fall back to the session object's name,
            // so a source of "  " yields SessionObject.Name.
            if (!string.IsNullOrWhiteSpace(_source))
            {
                return _source;
            }
            else
            {
                return SessionObject.Name;
            }
        }
    }

    /// <summary>
    /// If set in a import sesssion, indicated the time the import
    /// Was done.
    /// </summary>
    public IEvent? ImportSessionEvent { get; set; }

    /// <summary>
    /// Indicates if events should be written to the event-log
    /// Perfomance issue for for instans import.
    /// </summary>
    public bool DisableEvents { get; set; }
}



/// <summary>
/// Used in Dependent transfer and support classes for calculated attribute
/// gets all information about a relation in Intrasis to a given object
/// </summary>
[System.Diagnostics.DebuggerDisplay("RelationRule: {RelationRule.Key} Name: {Name}")]
public class RelationSelection
{
    public RelationSelection(IRelationRule relationRule,
        string name, RelationDirection relationDirection)
    {
        RelationRule = relationRule;
        Name = name;
        RelationDirection = relationDirection;

        // Rules starts with one option built from the same rule and direction. The list is
        // settable and mutable, so after changes it need not match RelationRule and
        // RelationDirection.
        Rules =
        [
            new RelationOption(relationRule, relationDirection)
        ];
    }

    /// <summary>
    /// Name for the relation
    /// </summary>
    public string Name { get; private set; }

    public List<RelationOption> Rules { get; set; }

    /// <summary>
    /// RelationRule in question
    /// </summary>
    public IRelationRule RelationRule { get; private set; }

    /// <summary>
    /// Direction of the relation
    /// </summary>
    public RelationDirection RelationDirection { get; private set; }
}

/// <summary>
/// RelationRule in question and direction.
/// Used in calculated attributes.
/// </summary>
public class RelationOption
{
    public RelationOption(IRelationRule relationRule, RelationDirection relationDirection)
    {
        RelationRule = relationRule;
        RelationDirection = relationDirection;
    }

    public IRelationRule RelationRule { get; private set; }

    public RelationDirection RelationDirection { get; private set; }
}
