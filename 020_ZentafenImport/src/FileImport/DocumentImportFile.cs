/*
 * Represents a document to import and derives its coding from the file name. For supported image
 * extensions the constructor first checks that the file is a valid image and throws an IOException
 * if it is not. It then decodes the name into a ZentafenCodedObject, falls back to a new object
 * built with -1 and false when decoding yields null, and clears that object's errors.
 */
using System.IO;

using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.Translations;

namespace Zentafen.Import.FileImport
{
    public class DocumentImportFile : ImportFile, IDocumentImportFile
    {
        #region Constructors

        public DocumentImportFile(IDbSession dbSession, string fullPath)
            : base(dbSession, fullPath, ImportFileType.Document)
        {
            // Files with non-image extensions skip the image check entirely.
            if (MimeTypes.IsSupportedImageExtension(Path.GetExtension(fullPath)))
            {
                if (!DocumentUtils.IsValidImage(fullPath))
                    throw new IOException(string.Format(Strings._0_IsNotAValidImageFile, Path.GetFileName(fullPath)));
            }

            CodedObject = ZentafenCoding.DecodeFileName(dbSession, fullPath);

            if (CodedObject == null) CodedObject = new ZentafenCodedObject(dbSession, -1, false);
            // This runs for both the decoded and the fallback object, so every instance starts
            // with an empty error list.
            CodedObject.Errors.Clear();
        }
  
        #endregion Constructors

   
        #region Properties
        // Document coding
        public ZentafenCodedObject CodedObject { get; set; }
        // Document class association
        public IClassDef Class { get; set; }
        // Document subclass association
        public ISubClassDef SubClass { get; set; }
        // Document relation selection
        public RelationSelection RelationSelection { get; set; }
        // Document owner object
        public IObject RelationObject { get; set; }
        // Document StoreInDatabase
        public bool StoreDocumentInDatabase { get; set; }
        #endregion Properties
    }
}
