/*
 * Fills the final review step of the import wizard with the results of the import and writes an
 * error log when needed. For document, raster and survey imports, the constructor sorts the import
 * files or objects into NewObjects and FailingObjects display lines, while object imports are
 * shown through two DataViews instead. For survey imports it also collects the entries later
 * written by WriteErrorsToFile, which ProcessFileName names uniquely near the import.
 * GetImpLogFileName then returns that path, or null when nothing was written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Zentafen.Db.Common;
using Zentafen.Import;
using Zentafen.Import.FileImport;
using Zentafen.Translations;
using Zentafen.UIBase.Components;

namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels
{
    public class Step5ViewModel : WizardStepBaseViewModel
    {
        #region Private constant fields

        /// <summary>
        /// Describes the log name without the imported file's name, with the date in the first
        /// placeholder and the extension in the second; it is used only to measure how many
        /// characters that fixed part takes.
        /// </summary>
        private const string ImpLogFileNameFormat = "ImpLog  ({0}){1}";
        /// <summary>
        /// Longest log file name, extension included, before the imported file's name part is
        /// shortened.
        /// </summary>
        private const int MaxLogFileNameSize = 50;

        #endregion Private constant fields

        #region Private readonly fields

        /// <summary>
        /// Created and filled only in the survey case of the constructor; holds the original codes
        /// of failing objects and the survey file's failure entries, each once.
        /// </summary>
        private readonly IList<string>         _errorsToFile;
        private readonly Zentafen.Import.FileImport.ISurveyImportFile _surveyImportFile;
        private readonly ImportData            _importData;
        private readonly IdfFile               _idfFile;

        #endregion Private readonly fields

        #region Ctor

        public Step5ViewModel(ImportData importData, IdfFile idfFile, DataView temporaryObjectImportTable)
            : base(Strings.UpdateDatabase, Strings.ReviewVerifyImportedObjects)
        {
            NewObjects = new List<string>();
            FailingObjects = new List<string>();
            // All result lists are built in the constructor, so the step is marked complete from
            // the start.
            IsComplete = true;
            CanResize = true;

            _importData = importData;
            _idfFile = idfFile;

            switch (importData.ImportFileType)
            {
                case ImportFileType.Document:
                {
                    foreach (var importFile in importData.ImportFiles.OfType<DocumentImportFile>())
                    {
                        var file = Path.GetFileName(importFile.FullPath);

                        // A document counts as new only if the file has no errors under key 0 of
                        // its ErrorList and, in update-only mode, its coded object has no errors
                        // either; its line then reads "Class/Subclass - file name", or "Class -
                        // file name" without a subclass.
                        if ((!importFile.ErrorList.ContainsKey(0) || 
                             !importFile.ErrorList[0].ContainsErrors) && 
                            (!importData.UpdateOnly || importFile.CodedObject.Errors.ContainsErrors == false))
                        {
                            var str = string.Empty;

                            IClassDef classDef;
                            ISubClassDef subClassDef;
                            // A new import takes the class chosen on the import file, while an
                            // update uses the class of the existing object it matched.
                            if (!importData.UpdateOnly)
                            {
                                classDef = importFile.Class;
                                subClassDef = importFile.SubClass;
                            }
                            else
                            {
                                classDef = importFile.CodedObject.Object.Class;
                                subClassDef = importFile.CodedObject.Object.SubClass;
                            }
                            str += classDef.Name;

                            if (subClassDef != null)
                            {
                                str += "/" + subClassDef.Name;
                            }

                            str = str + " - " + file;
                            NewObjects.Add(str);
                            continue;
                        }

                        string message;
                        // Errors under key 0 of the file's ErrorList take precedence; otherwise
                        // the coded object's bundled message is shown.
                        if (importFile.ErrorList.ContainsKey(0) && importFile.ErrorList[0].ContainsErrors)
                        {
                            message = importFile.ErrorList[0].BundledErrorMessage;
                        }
                        else
                        {
                            message = importFile.CodedObject.Errors.BundledErrorMessage;
                        }

                        
                        FailingObjects.Add(file + " - " + message);
                    }

                    break;
                }

                case ImportFileType.Raster:
                {
                    foreach (var importFile in importData.ImportFiles.OfType<IRasterImportFile>())
                    {
                        var file = Path.GetFileName(importFile.FullPath);
                        // Same test as for documents, but the class source is chosen by the file's
                        // ExistingObject flag rather than by update-only mode.
                        if ((!importFile.ErrorList.ContainsKey(0) ||
                             !importFile.ErrorList[0].ContainsErrors) &&
                            (!importData.UpdateOnly || importFile.CodedObject.Errors.ContainsErrors == false))
                        {
                            var str = string.Empty;

                            IClassDef classDef;
                            ISubClassDef subClassDef;

                            if (!importFile.ExistingObject)
                            {
                                classDef = importFile.Class;
                                subClassDef = importFile.SubClass;
                            }
                            else
                            {
                                classDef = importFile.CodedObject.Object.Class;
                                subClassDef = importFile.CodedObject.Object.SubClass;
                            }
                            str += classDef.Name;

                            if (subClassDef != null)
                            {
                                str += "/" + subClassDef.Name;
                            }

                            str = str + " - " + file;
                            NewObjects.Add(str);
                            continue;
                        }

                        string message;
                        if (importFile.ErrorList.ContainsKey(0) && importFile.ErrorList[0].ContainsErrors)
                        {
                            message = importFile.ErrorList[0].BundledErrorMessage;
                        }
                        else
                        {
                            message = importFile.CodedObject.Errors.BundledErrorMessage;
                        }

                        FailingObjects.Add(file + " - " + message);
                    }

                    break;
                }

                case ImportFileType.Object:
                {
                    IsObjectImport = true;
                    // Object imports use only the first import file, and their results are shown
                    // as tables, so the two string lists stay empty.
                    var importFile = importData.ImportFiles[0] as IObjectImportFile;
                    NewObjectsTable = temporaryObjectImportTable;
                    // The error table is copied, so the view shown here does not follow later
                    // changes to the import file's own error table.
                    FailingObjectsTable = new DataView(importFile.ErrorDataTable.Copy());
                }
                break;

                case ImportFileType.Survey:
                {
                    // Survey imports also use only the first import file, cast directly, so it
                    // must be an ISurveyImportFile.
                    _surveyImportFile = (ISurveyImportFile) importData.ImportFiles[0];

                    _errorsToFile = new List<string>();

                    // Null entries in the survey file's object list are skipped.
                    var newObjectsInIntrasisModel = _surveyImportFile.ImportObjects.Where(
                        delegate (ZentafenCodedObject importObject) { return importObject != null; });

                    foreach (var obj in newObjectsInIntrasisModel)
                    {
                        if (_surveyImportFile.ErrorList.ObjectHasErrors(obj))
                        {
                            //Add to failing
                            var classDef = obj.Class;
                            var subClassDef = obj.SubClass;
                            // A failing object with no class is listed under the translated
                            // unknown-class text, whereas the new-object branch reads the class
                            // name directly.
                            var str = (classDef != null) ? classDef.Name : Strings.UnknownClass;

                            if (subClassDef != null)
                            {
                                str += "/" + subClassDef.Name;
                            }

                            str = str + " - " + obj.DisplayName();
                            FailingObjects.Add(str);

                            // Each original code is logged once even if several objects share it.
                            if (!_errorsToFile.Contains(obj.OriginalCode))
                            {
                                _errorsToFile.Add(obj.OriginalCode);
                            }

                            // Geo objects with ObjectId 0 are listed in the same list as their
                            // parent, right after it and indented by a tab.
                            var newGeoObjects = obj.GeoObjects.Where(delegate(IGeoObject gr) { return gr.ObjectId == 0; });

                            foreach (var geoObject in newGeoObjects)
                            {
                                classDef = geoObject.Object.Class;
                                subClassDef = geoObject.Object.SubClass;
                                str = classDef.Name;

                                if (subClassDef != null)
                                {
                                    str += "/" + subClassDef.Name;
                                }

                                str = str + " - " + geoObject.Object.DisplayName();
                                FailingObjects.Add("\t" + str);
                            }
                        }
                        else
                        {
                            //Add to New objects
                            var classDef = obj.Class;
                            var subClassDef = obj.SubClass;
                            var str = classDef.Name;

                            if (subClassDef != null)
                            {
                                str += "/" + subClassDef.Name;
                            }

                            str = str + " - " + obj.DisplayName();
                            NewObjects.Add(str);
                            var newGeoObjects = obj.GeoObjects.Where(delegate (IGeoObject gr) { return gr.ObjectId == 0; });

                            foreach (var geoObject in newGeoObjects)
                            {
                                classDef = geoObject.Object.Class;
                                subClassDef = geoObject.Object.SubClass;
                                str = classDef.Name;

                                if (subClassDef != null)
                                {
                                    str += "/" + subClassDef.Name;
                                }

                                str = str + " - " + geoObject.Object.DisplayName();
                                NewObjects.Add("\t" + str);
                            }
                        }
                    }

                    // Failures recorded by the survey file itself are added to both the display
                    // list and the log entries, skipping any text already present in either.
                    foreach (string failure in _surveyImportFile.FailingObjects)
                    {
                        if (!FailingObjects.Contains(failure))
                        {
                            FailingObjects.Add(failure);
                        }
                        if (!_errorsToFile.Contains(failure))
                        {
                            _errorsToFile.Add(failure);
                        }
                    }
                }
                break;
            }
        }

        #endregion Ctor

        #region Public Properties

        public IList<string> NewObjects { get; }

        public IList<string> FailingObjects { get; }

        public bool IsObjectImport { get; }

        public DataView NewObjectsTable { get; }

        public DataView FailingObjectsTable { get; }

        #endregion Public Properties

        #region Private fields

        private string _impLogFileName;

        #endregion Private fields

        #region Public Methods

        public void WriteErrorsToFile()
        {
            // Only object and survey imports write a log; for other types nothing is written and
            // GetImpLogFileName keeps returning null.
            switch (_importData.ImportFileType)
            {
                case ImportFileType.Object:
                {
                    var importFile = (IObjectImportFile) _importData.ImportFiles[0];

                    // Writes a semicolon-separated file in which every value is wrapped in double
                    // quotes with inner quotes doubled; the header row lists the error table's
                    // column names.
                    if (importFile.ErrorDataTable.Rows.Count > 0)
                    {
                        var sb = new StringBuilder();

                        foreach (DataColumn col in importFile.ErrorDataTable.Columns)
                        {
                            sb.Append("\"" + col.ToString().Replace("\"", "\"\"") + "\";");
                        }
                        // Replaces the trailing semicolon left by the last column with a line
                        // break, ending the header line; the same is done after each data row.
                        sb.Replace(";", Environment.NewLine, sb.Length - 1, 1);

                        foreach (DataRow row in importFile.ErrorDataTable.Rows)
                        {
                            // Rows whose error column is blank are left out, so only rows with an
                            // error message are written.
                            if (string.IsNullOrWhiteSpace(row[Strings.ErrorsInImportFile].ToString()))
                            {
                                continue;
                            }

                            foreach (var item in row.ItemArray)
                            {
                                // A null value writes an empty field without quotes.
                                if (item == null)
                                {
                                    sb.Append(";");
                                }
                                else
                                {
                                    sb.Append("\"" + item.ToString()?.Replace("\"", "\"\"") + "\";");
                                }
                            }
                            sb.Replace(";", Environment.NewLine, sb.Length - 1, 1);
                        }

                        // The log gets a .txt extension whatever the import file's extension is.
                        var dataFileName = ProcessFileName(".txt", _importData, _idfFile.ImportPath);
                        File.WriteAllText(dataFileName, sb.ToString(), Encoding.UTF8);
                        // The path is kept only after the UTF-8 write has succeeded.
                        _impLogFileName = dataFileName;
                    }

                    break;
                }

                case ImportFileType.Survey:
                {
                    // No log is written when no failing codes or failure entries were collected.
                    if (_errorsToFile.Any())
                    {
                        // The log keeps the extension of the imported file object's name, since
                        // its content is written in the source's own format below.
                        var ext = Path.GetExtension(_importData.ImportFileObject.Name);
                        var outFileName = ProcessFileName(ext, _importData, _idfFile.ImportPath);

                        // IsdImportFile, GsiImportFile and ShpImportFile write errors using the
                        // source file's path, while XyzImportFile writes from its imported data
                        // table; any other survey file type writes nothing but still records the
                        // log path.
                        switch (_surveyImportFile)
                        {
                            case IsdImportFile _:
                            case GsiImportFile _:
                            case ShpImportFile _:
                            {
                                ImportUtils.WriteErrors(_errorsToFile, _surveyImportFile.FullPath, outFileName);
                                break;
                            }
                            case XyzImportFile xyzImportFile:
                                ImportUtils.WriteErrors(_errorsToFile, xyzImportFile.ImportedDataTable, outFileName);
                                break;
                        }

                        _impLogFileName = outFileName;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Returns the path of the last written log, or null before WriteErrorsToFile has written
        /// one.
        /// </summary>
        public string GetImpLogFileName()
        {
            return _impLogFileName;
        }

        #endregion Public Methods

        #region Private methods

        /// <summary>
        /// Builds a unique log path of the form "ImpLog &lt;name&gt; (&lt;session
        /// date&gt;)&lt;ext&gt;", where name is the import file object's name without its extension
        /// and with dots replaced by underscores.
        /// </summary>
        private static string ProcessFileName(string ext, ImportData importData, string directory)
        {
            // An empty extension falls back to the extension of the first import file.
            if (string.IsNullOrWhiteSpace(ext) && importData.ImportFiles.Count > 0)
            {
                ext = Path.GetExtension(importData.ImportFiles[0].FullPath);
            }

            var dateTimeString = importData.SessionStartTime.ToString("yyyy-MM-dd");
            var fileName = Path.GetFileNameWithoutExtension(importData.ImportFileObject.Name)?.Replace('.', '_');
            var outFileName = $"ImpLog {fileName} ({dateTimeString}){ext}";
            // The name part is cut so the whole name is exactly MaxLogFileNameSize characters.
            // With a ten-character date and ".txt", the fixed part "ImpLog  (date).txt" is 24
            // characters, so the name part keeps its first 26.
            if (outFileName.Length > MaxLogFileNameSize)
            {
                var temp = string.Format(ImpLogFileNameFormat, dateTimeString, ext).Length;
                outFileName = $"ImpLog {fileName.Substring(0, MaxLogFileNameSize - temp)} ({dateTimeString}){ext}";
            }

            // Without an import path the log goes into the folder of the first import file.
            if (string.IsNullOrEmpty(directory))
            {
                var firstFullPath = importData.ImportFiles[0].FullPath;
                var directoryName = Path.GetDirectoryName(firstFullPath);
                directory = directoryName + "\\";
            }

            var count = 0;
            var filePath = Path.Combine(directory, outFileName);
            // If the name is taken, " (1)", " (2)" and so on are appended after the date until a
            // free path is found.
            while (File.Exists(filePath))
            {
                outFileName = $"ImpLog {fileName} ({dateTimeString}) ({++count}){ext}";
                filePath = Path.Combine(directory, outFileName);
            }

            return filePath;
        }

        #endregion Private methods
    }
}
