/*
 * Describes a database metadata template that is stored as an XML file, whose SQL script and dump
 * file names are resolved relative to the directory of that XML file. Load deserializes the XML,
 * fills in FileName and a default Name, and rejects the template unless every referenced file
 * exists and ModelVersion is 2. The filename constructor runs Load and copies the result. The Read
 * methods need FileName to be set, either by Load or by a successful SaveToFile, because every
 * relative name is combined with its directory. Save and SaveToFile write the object back as UTF-8
 * XML, report failure as false, and record the new location.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Zentafen.SystemUtils;
using Zentafen.Translations;

namespace Zentafen.Db.Common.Entities
{
    [XmlRootAttribute("MetadataTemplate", Namespace = "http://www.heritage.example/Intrasis", IsNullable = false)]
    [Serializable]
    public class OldMetadataTemplate
    {
        /// <summary>
        /// Not serialized; Load and SaveToFile set it, and all file reads use its directory as
        /// their base.
        /// </summary>
        [XmlIgnore]
        public string FileName { get; set; }
        public string Name { get; set; }
        public MetadataTemplateLanguage Language { get; set; }
        [XmlElement(IsNullable = true)]
        public string Description { get; set; }
        public DateTime Created { get; set; }
        [XmlElement(IsNullable = true)]
        public string CreatedBy { get; set; }
        [XmlElement(IsNullable = false)]
        public string CreateTablesFile { get; set; }
        [XmlElement(IsNullable = false)]
        public string CreatePrimaryKeysFile { get; set; }
        [XmlElement(IsNullable = false)]
        public string CreateIndexesFile { get; set; }
        [XmlElement(IsNullable = false)]
        public string CreateConstraintsFile { get; set; }
        [XmlElement(IsNullable = false)]
        public string CreateFunctionsFile { get; set; }
        [XmlElement(IsNullable = false)]
        public int ModelVersion { get; set; }
        /// <summary>
        /// A public field rather than a property; the serializer writes each name as an entry and
        /// fills this list when reading, so it must be non-null beforehand.
        /// </summary>
        public List<string> ImportFiles;

        /// <summary>
        /// Used for deserialization, and starts with an empty ImportFiles list so the serializer
        /// can add entries to it.
        /// </summary>
        private OldMetadataTemplate()
        {
            ImportFiles = new List<string>();
        }

        public OldMetadataTemplate(int version)
        {
            ImportFiles = new List<string>();
            this.ModelVersion = version;
        }

        /// <summary>
        /// Loads and fully validates the file, then copies every serialized value; any failure in
        /// Load propagates out of the constructor. ImportFiles shares the list instance of the
        /// loaded template.
        /// </summary>
        public OldMetadataTemplate(string fileName)
        {
            var template = OldMetadataTemplate.Load(fileName);
            this.FileName = fileName;
            this.Name = template.Name;
            this.Language = template.Language;
            this.Description = template.Description;
            this.Created = template.Created;
            this.CreatedBy = template.CreatedBy;
            this.CreateTablesFile = template.CreateTablesFile;
            this.CreatePrimaryKeysFile = template.CreatePrimaryKeysFile;
            this.CreateIndexesFile = template.CreateIndexesFile;
            this.CreateConstraintsFile = template.CreateConstraintsFile;
            this.CreateFunctionsFile = template.CreateFunctionsFile;
            this.ImportFiles = template.ImportFiles;
            this.ModelVersion = template.ModelVersion;
        }

        /// <summary>
        /// Falls back to Language when Name is null, empty or whitespace.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrWhiteSpace(Name))
                return string.Format("Name: {0}, FileName: {1}", Name, FileName);
            else
                return string.Format("Language: {0}, FileName: {1}", Language, FileName);
        }

        /// <summary>
        /// The given name is resolved against the folder of FileName, so it is normally a bare file
        /// name such as a value from ImportFiles.
        /// </summary>
        public string ReadTextFile(string fileName)
        {
            string path = Path.GetDirectoryName(this.FileName);
            return File.ReadAllText(Path.Combine(path, fileName), Encoding.UTF8);
        }

        /// <summary>
        /// Same resolution as ReadTextFile, done inline.
        /// </summary>
        public string ReadCreateTablesSql()
        {
            string path = Path.GetDirectoryName(this.FileName);
            return File.ReadAllText(Path.Combine(path, this.CreateTablesFile), Encoding.UTF8);
        }

        public string ReadCreateFunctionsSql()
        {
            string path = Path.GetDirectoryName(this.FileName);
            return File.ReadAllText(Path.Combine(path, this.CreateFunctionsFile), Encoding.UTF8);
        }

        public string ReadCreatePrimaryKeysSql()
        {
            return ReadTextFile(this.CreatePrimaryKeysFile);
        }

        public string ReadConstraintsSql()
        {
            return ReadTextFile(this.CreateConstraintsFile);
        }

        public string ReadCreateIndexesSql()
        {
            return ReadTextFile(this.CreateIndexesFile);
        }

        /// <summary>
        /// Load order is: deserialize, set FileName, default Name, check import files, check that
        /// the five script names are present, check that those files exist, then check the version.
        /// The first failure throws, so a template is returned only if every check passes.
        /// </summary>
        public static OldMetadataTemplate Load(string fileName)
        {
            OldMetadataTemplate template;
            try
            {
                using (StreamReader sr = new StreamReader(fileName, Encoding.UTF8))
                {
                    // DTD processing is prohibited and no resolver is set, so the XML cannot pull
                    // in external entities or documents.
                    XmlReader reader = new XmlTextReader(sr) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                    XmlSerializer ser = new XmlSerializer(typeof(OldMetadataTemplate));
                    template = ((OldMetadataTemplate)(ser.Deserialize(reader)));
                    template.FileName = fileName;
                    // A template with a missing or blank Name is named after its file; for
                    // example, "dir/base.xml" becomes "base".
                    if (string.IsNullOrWhiteSpace(template.Name))
                        template.Name = Path.GetFileNameWithoutExtension(fileName);
                }
            }
            catch (Exception e)
            {
                // Only deserialization and file-open errors are logged here; the bare throw keeps
                // the original stack trace. The validation errors below are thrown without
                // logging.
                Kernel32.DebugLog("Exception in MetadataTemplate.Load():\n {0}", e.ToString());
                throw;
            }
            string path = Path.GetDirectoryName(template.FileName);
            // Each import file must exist next to the template XML; a missing one throws
            // FileNotFoundException naming that file.
            foreach (string file in template.ImportFiles)
            {
                if (!System.IO.File.Exists(Path.Combine(path, file)))
                    throw new System.IO.FileNotFoundException(string.Format(Strings.TemplateFile_0_wasNotFound, file));
            }
            // An empty script name would otherwise combine to the directory itself, so these
            // checks come before the existence checks and report the property name instead.
            if (string.IsNullOrEmpty(template.CreateIndexesFile))
                throw new Exception(string.Format(Strings.TemplateFile_0_wasNotFound, "CreateIndexesFile"));
            if (string.IsNullOrEmpty(template.CreatePrimaryKeysFile))
                throw new Exception(string.Format(Strings.TemplateFile_0_wasNotFound, "CreatePrimaryKeysFile"));
            if (string.IsNullOrEmpty(template.CreateTablesFile))
                throw new Exception(string.Format(Strings.TemplateFile_0_wasNotFound, "CreateTablesFile"));
            if (string.IsNullOrEmpty(template.CreateConstraintsFile))
                throw new Exception(string.Format(Strings.TemplateFile_0_wasNotFound, "CreateConstraintsFile"));
            if (string.IsNullOrEmpty(template.CreateFunctionsFile))
                throw new Exception(string.Format(Strings.TemplateFile_0_wasNotFound, "CreateFunctionsFile"));

            if (!System.IO.File.Exists(Path.Combine(path, template.CreateIndexesFile)))
                throw new System.Exception(string.Format(Strings.TemplateFile_0_wasNotFound, template.CreateIndexesFile));
            if (!System.IO.File.Exists(Path.Combine(path, template.CreatePrimaryKeysFile)))
                throw new System.Exception(string.Format(Strings.TemplateFile_0_wasNotFound, template.CreatePrimaryKeysFile));
            if (!System.IO.File.Exists(Path.Combine(path, template.CreateTablesFile)))
                throw new System.Exception(string.Format(Strings.TemplateFile_0_wasNotFound, template.CreateTablesFile));
            if (!System.IO.File.Exists(Path.Combine(path, template.CreateConstraintsFile)))
                throw new System.Exception(string.Format(Strings.TemplateFile_0_wasNotFound, template.CreateConstraintsFile));
            if (!System.IO.File.Exists(Path.Combine(path, template.CreateFunctionsFile)))
                throw new System.Exception(string.Format(Strings.TemplateFile_0_wasNotFound, template.CreateFunctionsFile));
            // Only model version 2 is accepted; any other value, including 0 from a missing
            // element, is rejected.
            if (2 != template.ModelVersion)
                throw new System.Exception(Strings.TheVersionOfMetaDataTemplateDoesNotMatch);

            return template;
        }

        /// <summary>
        /// Writes to "template_" plus the Language value plus ".xml" inside targetDirectory.
        /// </summary>
        public bool Save(string targetDirectory)
        {
            string fileName = Path.Combine(targetDirectory, @"template_" + Language.ToString() + @".xml");
            return SaveToFile(fileName);
        }

        /// <summary>
        /// Returns false instead of throwing on any error. FileName changes only after the XML has
        /// been written, so on failure it keeps its previous value.
        /// </summary>
        public bool SaveToFile(string fileName)
        {
            try
            {
                DirectoryInfo info = new DirectoryInfo(Path.GetDirectoryName(fileName));
                // Creates any missing folders on the way to the target file.
                if (!info.Exists)
                    info.Create();
                using (StreamWriter sr = new StreamWriter(fileName, false, Encoding.UTF8))
                {
                    // An unset Created (DateTime.MinValue) is stamped with local time before
                    // serializing, so the saved file always has a real date. The stamp stays on
                    // the object even if writing then fails.
                    if (Created == DateTime.MinValue)
                    {
                        Created = DateTime.Now; 
                    }
                    XmlSerializer ser = new XmlSerializer(typeof(OldMetadataTemplate));
                    ser.Serialize(sr, this);
                }
                this.FileName = fileName;
                return true;
            }
            catch (Exception e)
            {
                Kernel32.DebugLog("Exception in MetadataTemplate.Save(): {0}", e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Appends 17 names without clearing the list, so a second call adds duplicates. Load will
        /// require every one of these files to exist beside the template.
        /// </summary>
        public void AddDefaultImportFiles()
        {
            this.ImportFiles.Add(@"AlternativeDef.dump");
            this.ImportFiles.Add(@"AlternativeMember.dump");
            this.ImportFiles.Add(@"AttributeDef.dump");
            this.ImportFiles.Add(@"AttributeMember.dump");
            this.ImportFiles.Add(@"ClassDef.dump");
            this.ImportFiles.Add(@"Definition.dump");
            this.ImportFiles.Add(@"GeoObjectDef.dump");
            this.ImportFiles.Add(@"GeoObjectRule.dump");
            this.ImportFiles.Add(@"InfoGroupDef.dump");
            this.ImportFiles.Add(@"ObjectDef.dump");
            this.ImportFiles.Add(@"RelationDef.dump");
            this.ImportFiles.Add(@"RelationRule.dump");
            this.ImportFiles.Add(@"RelationTypeDef.dump");
            this.ImportFiles.Add(@"SubClassDef.dump");
            this.ImportFiles.Add(@"SymbolDef.dump");
            this.ImportFiles.Add(@"SysDefs.dump");
            this.ImportFiles.Add(@"VersionReference.dump");
        }
    }
}
