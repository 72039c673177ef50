/*
 * Classifies data sessions and builds the session wrapper used while importing data. Import file
 * objects are mapped to a session type by their subclass meta id, and ZentafenSession carries that
 * type together with its source object.
 */
namespace Zentafen.Db.Common;

public static class DatasessionTypeExtensions
{
    public static bool IsImport(this DataSessionType type)
    {
        return type is DataSessionType.DocumentImport or DataSessionType.ObjectImport or DataSessionType.SurveyImport or DataSessionType.RasterImport;
    }

    public static DataSessionType FromImportFileObject(ISysDefs sysDefs, IObject importFileObject)
    {
        // The object must belong to the import-file class. Any other class, or a subclass outside
        // the four known import kinds, raises ArgumentOutOfRangeException.
        var importClassMetaId = sysDefs.GetMetaId(SystemDefinitions.ClassImportFileMetaId);
        if (importFileObject.ClassId != importClassMetaId)
            throw new ArgumentOutOfRangeException();

        if (importFileObject.SubClassId == sysDefs.GetMetaId(SystemDefinitions.SubClassDocumentMetaId))
            return DataSessionType.DocumentImport;
        else
        if (importFileObject.SubClassId == sysDefs.GetMetaId(SystemDefinitions.SubClassObjectMetaId))
            return DataSessionType.ObjectImport;
        else
        if (importFileObject.SubClassId == sysDefs.GetMetaId(SystemDefinitions.SubClassSurveyMetaId))
            return DataSessionType.SurveyImport;
        else
        if (importFileObject.SubClassId == sysDefs.GetMetaId(SystemDefinitions.SubClassRasterMetaId))
            return DataSessionType.RasterImport;
        throw new ArgumentOutOfRangeException();
    }
}

public class ZentafenSession(DataSessionType type, string source, IObject sessionObject)
{
    private readonly string _source = source;

    public ZentafenSession(DataSessionType type, IObject sessionObject)
        : this(type, null, sessionObject)
    {
    }

    public DataSessionType Type { get; } = type;
    /// <summary>
    /// Falls back to the session object's name when no source text was given, which is always the
    /// case with the two-argument constructor.
    /// </summary>
    public string Source => !string.IsNullOrWhiteSpace(_source) ? _source : SessionObject.Name;
    public IObject SessionObject { get; } = sessionObject;
    public IEvent ImportSessionEvent { get; set; }

    public bool DisableEvents { get; set; }
}
