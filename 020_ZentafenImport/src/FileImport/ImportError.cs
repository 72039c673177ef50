/*
 * Immutable record of one import problem: its severity level, message text and the id of the
 * object it concerns.
 */
namespace Zentafen.Import.FileImport
{
    public class ImportError
    {
        public ImportError(ImportErrorLevel level, string description, int objectId)
        {
            Level = level;
            Description = description;
            ObjectId = objectId;
        }
        public ImportErrorLevel Level { get; }
        public string Description { get; }
        public int ObjectId { get; }
    }
}
