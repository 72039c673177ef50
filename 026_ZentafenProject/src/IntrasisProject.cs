/*
 * Holds a project document that DataContractSerializer writes to and reads from an .ipf XML file.
 * The document carries one database view plus observed collections of GIS views and graphs. Change
 * events from these parts feed a single IsModified flag. Those handlers are wired in the
 * constructors or, for loaded projects, after deserialization. Load restores a project, fixes
 * back-references and shares equal SummationData objects, and Initialize then syncs the views with
 * a database session. SaveAs writes each view's QGIS map file first, converts Idf paths to UNC
 * form, then writes the .ipf and clears the dirty flags. ValidateStoredPaths reports referenced
 * files that no longer exist as MissingSource records.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Zentafen.Common;
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Map;
using Zentafen.Map.Interfaces;
using Zentafen.Map.QGis;
using Zentafen.Map.Utils;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;

namespace Zentafen.Project
{
    /// <summary>
    /// Load and SaveAs use DataContractSerializer, so only DataMember members reach the .ipf file;
    /// Name, IpfFilePath and the flags are rebuilt on load from the file path.
    /// </summary>
    [Serializable]
    [XmlRoot("IntrasisProject", Namespace = "http://www.zalmerex.se/Intrasis", IsNullable = false)]
    [DataContract(Name = "IntrasisProject", Namespace = "http://www.zalmerex.se/Intrasis")]
    public class ZentafenProject : NotifyPropertyChangedBase
    {
        #region Event handlers

        #region Class WksStringUpdateRequestedEventArgs

        public class WksStringUpdateRequestedEventArgs : EventArgs
        {
            public List<Tuple<string, string>> WksStringMapping { get; set; }
        }

        #endregion

        /// <summary>
        /// Called each time an attached layer is saved while saving the project (including other related table objects).
        /// </summary>
        public event EventHandler<SaveProjectProgressEventArgs> SaveProjectProgress;

        #endregion

        #region Properties

        #region Property IsModified

        /// <summary>
        /// Set to the name of the property <see cref="IsModified" />. Use this name when implementing property changed
        /// notification. Name = "IsModified".
        /// </summary>
        public static string IsModifiedProperty
        {
            get { return "IsModified"; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isModified;

        [XmlIgnore]
        public bool IsModified
        {
            get { return _isModified; }
            // Raises a change only when the value differs, and any actual change, to true or
            // false, also clears IsNew, so a project stops counting as new once it has been edited
            // or saved.
            private set
            {
                if (_isModified == value)
                    return;

                _isModified = value;
                IsNew = false;

                OnPropertyChanged(IsModifiedProperty);
            }
        }

        #endregion

        #region Property IsNew

        /// <summary>
        /// Set to the name of the property <see cref="IsNew" />. Use this name when implementing property changed
        /// notification. Name = "IsNew".
        /// </summary>
        public static string IsNewProperty
        {
            get { return "IsNew"; }
        }

        /// <summary>
        /// Starts true only for projects built by a constructor; Load clears it directly on the
        /// field after deserialization.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isNew = true;

        [XmlIgnore]
        public bool IsNew
        {
            get { return _isNew; }
            private set
            {
                if (_isNew == value)
                    return;

                _isNew = value;

                OnPropertyChanged(IsNewProperty);
            }
        }

        #endregion

        #region Property Name

        /// <summary>
        /// Set to the name of the property <see cref="Name" />. Use this name when implementing property changed
        /// notification. Name = "Name".
        /// </summary>
        public static string NameProperty
        {
            get { return "Name"; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _name;

        [XmlIgnore]
        public string Name
        {
            get { return _name; }
            private set
            {
                if (_name == value)
                    return;

                _name = value;

                OnPropertyChanged(NameProperty);
            }
        }

        #endregion

        #region Property Filename

        [XmlIgnore]
        public string Filename
        {
            // Derived from Name, which Load and SaveAs set to the .ipf file name without
            // extension; with a null Name this yields just ".ipf".
            get { return _name + ".ipf"; }
        }

        #endregion

        #region Property CreationDate

        [DataMember]
        public DateTime CreationDate { get; set; }

        #endregion

        #region Property Version

        [DataMember(Name = "Version")]
        public XmlVersionInfo Version { get; set; }

        #endregion

        #region Property DataFolder

        [DataMember]
        public string DataFolder
        {
            get { return _dataFolder; }
            set
            {
                // Case-insensitive comparison under the current culture, so changing only the
                // letter case, e.g. "D:\Data" to "d:\data", neither stores the new value nor marks
                // the project modified.
                if (string.Compare(_dataFolder, value, true, CultureInfo.CurrentCulture) == 0)
                    return;

                _dataFolder = value;
                // DataFolder raises no change notification of its own; only the IsModified
                // notification fires.
                IsModified = true;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _dataFolder;

        #endregion

        #region Property IpfFilePath

        /// <summary>
        /// Set to the name of the property <see cref="IpfFilePath" />. Use this name when implementing property changed
        /// notification. Name = "IpfFilePath".
        /// </summary>
        public static string IpfFilePathProperty
        {
            get { return "IpfFilePath"; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _ipfFilePath;

        [XmlIgnore]
        public string IpfFilePath
        {
            get { return _ipfFilePath; }
            private set
            {
                if (_ipfFilePath == value)
                    return;

                _ipfFilePath = value;

                OnPropertyChanged(IpfFilePathProperty);
            }
        }

        #endregion

        #region Property IsUnsaved

        [XmlIgnore]
        public bool IsUnsaved
        {
            // True until Load or SaveAs assigns IpfFilePath; Save uses that same path and returns
            // false while it is blank.
            get { return string.IsNullOrWhiteSpace(IpfFilePath); }
        }

        #endregion

        #region Property DatabaseViewContent

        [DataMember]
        public DatabaseViewContent DatabaseViewContent
        {
            get { return _dbViewContent; }
            set
            {
                if (_dbViewContent == value)
                    return;

                // The handler moves from the old content to the new one so only the currently held
                // content can mark the project modified; assigning null also counts as a
                // modification.
                if (_dbViewContent != null)
                    _dbViewContent.PropertyChanged -= DatabaseViewContent_PropertyChanged;

                _dbViewContent = value;
                IsModified = true;

                if (_dbViewContent != null)
                    _dbViewContent.PropertyChanged += DatabaseViewContent_PropertyChanged;

                OnPropertyChanged(DatabaseViewContentProperty);
            }
        }

        /// <summary>
        /// Any property change on the held database content marks the whole project modified.
        /// </summary>
        private void DatabaseViewContent_PropertyChanged(object sender, EventArgs e)
        {
            IsModified = true;
        }


        #region Properties

        /// <summary>
        /// Set to the name of the property <see cref="DatabaseViewContent" />. Use this name when implementing
        /// property changed notification. Name = "DatabaseViewContent".
        /// </summary>
        public static string DatabaseViewContentProperty
        {
            get { return "DatabaseViewContent"; }
        }

        #endregion

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DatabaseViewContent _dbViewContent;

        #endregion

        #region Property GISViewContents

        [DataMember]
        public TrulyObservableCollection<GisViewContent> GISViewContents { get; set; }

        #endregion

        #region Property GraphContents

        [DataMember(IsRequired = false)]
        public TrulyObservableCollection<GraphContent> GraphContents { get; set; }

        #endregion

        #endregion

        #region Contructors

        /// <summary>
        /// Sets up only the observed collections, with no name, creation date, version or data
        /// folder.
        /// </summary>
        private ZentafenProject()
        {
            InitializeContents();
        }

        /// <summary>
        /// Creates a fresh project stamped with the local creation time, the application's default
        /// database folder and a newly refreshed version record.
        /// </summary>
        public ZentafenProject(string name)
        {
            _name = name;
            CreationDate = System.DateTime.Now;
            _dataFolder = ZentafenOptions.DefaultDatabasePath;
            InitializeContents();

            Version = new XmlVersionInfo();
            Version.Refresh();

            Version.DatabaseModel = 2;
        }

        /// <summary>
        /// DataContractSerializer runs neither constructors nor field initializers, so the handlers
        /// InitializeContents would attach are attached here instead, and a file lacking graph
        /// contents gets an empty collection.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            GISViewContents.CollectionChanged += Contents_CollectionChanged;
            GISViewContents.ChildPropertyChanged += Contents_ChildPropertyChanged;

            if (GraphContents == null)
                GraphContents = new TrulyObservableCollection<GraphContent>();

            GraphContents.CollectionChanged += Contents_CollectionChanged;
            GraphContents.ChildPropertyChanged += Contents_ChildPropertyChanged;
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Returns null on any failure unless throwExceptionOnError is set, in which case the
        /// exception is logged and rethrown unchanged.
        /// </summary>
        public static ZentafenProject Load(string fileName, bool throwExceptionOnError = false)
        {
            ZentafenProject ipfFile;
            try
            {
                using (var fs = new FileStream(fileName, FileMode.Open))
                {
                    DataContractSerializer serializer = new DataContractSerializer(typeof(ZentafenProject));
                    ipfFile = (ZentafenProject)serializer.ReadObject(fs);
                    // Flags are written to the backing fields so loading raises no IsNew or
                    // IsModified notifications; Name likewise comes from the file name rather than
                    // the stored data.
                    ipfFile._isNew = false;
                    ipfFile.IpfFilePath = fileName;
                    ipfFile._name = Path.GetFileNameWithoutExtension(fileName);

                    if (ipfFile.GISViewContents != null)
                    {
                        foreach (GisViewContent gvContent in ipfFile.GISViewContents)
                        {
                            // Each view gets its back-reference to the owning project and starts
                            // with a clean map document.
                            gvContent.ZentafenProject = ipfFile;
                            gvContent.IsMapDocumentDirty = false;
                        }
                    }
                    // Cleared after the loop so that any change notification raised by the
                    // assignments above does not leave a just-loaded project marked modified.
                    ipfFile._isModified = false;

                    // The database file is loaded only when a database view exists and names a
                    // file.
                    if (ipfFile.DatabaseViewContent?.IdfFileName != null)
                    {
                        ipfFile.DatabaseViewContent.IdfFile = IdfFile.Load(ipfFile.DatabaseViewContent.IdfFileName);
                    }

                    string fullPath = Path.GetFullPath(fs.Name);
                    Kernel32.DebugLog("IntrasisProject Loaded from {0}", fullPath);
                } // object serializer/fs not used anymore.

                // Merge SummationData-objects when they should share same definition.
                // skip this if project has no map content!
                if (ipfFile.GISViewContents != null)
                {
                    // Within each view, layers and tables whose SummationData compare equal are
                    // made to share one instance, the first equal object found among the layers;
                    // e.g. layers holding A, A2 (equal to A) and B give the distinct list [A, B],
                    // and the second layer is repointed to A.
                    SummationDataComparer sumDataCompare = new SummationDataComparer();

                    foreach (var gvContent in ipfFile.GISViewContents)
                    {
                        var distinctSumData =
                            gvContent.Layers.Where(gisLayer =>
                                    gisLayer.GISTable != null && gisLayer.GISTable.Source.SummationData != null)
                                .Select(gisLayer => gisLayer.GISTable.Source.SummationData)
                                .Distinct(sumDataCompare).ToList();

                        foreach (GISLayer gisLayer in gvContent.Layers.Where(gisLayer =>
                                     gisLayer.GISTable != null && gisLayer.GISTable.Source.SummationData != null))
                        {
                            SummationData sumData = distinctSumData.FirstOrDefault(sd => sumDataCompare.Equals(sd, gisLayer.GISTable.Source.SummationData));
                            if (sumData != null)
                            {
                                gisLayer.GISTable.Source.SummationData = sumData;
                            }
                        }

                        // Tables are matched only against the layers' distinct list, so a table
                        // whose SummationData equals no layer's keeps its own instance.
                        foreach (GISTable gisTable in gvContent.Tables.Where(gisTable => gisTable.Source.SummationData != null))
                        {
                            SummationData sumData = distinctSumData.FirstOrDefault(sd => sumDataCompare.Equals(sd, gisTable.Source.SummationData));
                            if (sumData != null)
                            {
                                gisTable.Source.SummationData = sumData;
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog("Exception in ZentafenProject.Load(): {0}", ex.ToString());
                if (throwExceptionOnError)
                    throw;
                return null;
            }

            return ipfFile;
        }

        /// <summary>
        /// Method is used for initializing <see cref="GisViewContent"/>s.
        /// </summary>
        /// <param name="dynamicFactory"></param>
        /// <param name="dbSession"></param>
        public void Initialize(IDynamicFactory dynamicFactory, IDbSession dbSession)
        {
            // Brings the database view in line with the session: created when missing and a
            // session exists, dropped when there is no session, and replaced when it has no loaded
            // file or its file name differs from the session's; each assignment goes through the
            // property and so marks the project modified.
            if (DatabaseViewContent == null)
            {
                if (dbSession != null)
                {
                    DatabaseViewContent = new DatabaseViewContent(dbSession.IdfFile);
                }
            }
            else
            {
                if (dbSession == null)
                    DatabaseViewContent = null;
                else if (DatabaseViewContent.IdfFile == null || DatabaseViewContent.IdfFile.FileName != dbSession.IdfFile.FileName)
                    DatabaseViewContent = new DatabaseViewContent(dbSession.IdfFile);
            }

            // Without a session the GIS views are left uninitialized.
            if(dbSession == null || GISViewContents == null)
                return;

            foreach (var gvContent in GISViewContents)
            {
                gvContent.Initialize(dynamicFactory, dbSession);
            }
        }

        public bool Save(IDbSession dbSession, string clonedQgsFile = null)
        {
            // Saves in place with removeOld set, so an existing map file under another name is
            // moved rather than copied.
            return SaveAs(dbSession, IpfFilePath, true, clonedQgsFile);
        }

        public bool SaveAs(IDbSession dbSession, string path, bool removeOld = false, string clonedQgsFile = null)
        {
            // A blank path fails before anything changes; past this check IpfFilePath takes the
            // new path before any file is written and keeps it even if a later step fails.
            if (string.IsNullOrWhiteSpace(path))
                return false;

            try
            {
                // This method itself reports only the starting value 0.
                SaveProjectProgress?.Invoke(this, new SaveProjectProgressEventArgs(0));

                IpfFilePath = path;

                // Workspace strings are built for the new path before the map files are written
                // and are handed to SaveQGis.
                var wksStringMap = MakeNewWorkspaceStrings(path);

                SaveQGis(dbSession, path, removeOld, wksStringMap, clonedQgsFile);

                using (var fs = new FileStream(path, FileMode.Create))
                {
                    XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                    xmlWriterSettings.Indent = true;
                    xmlWriterSettings.IndentChars = "\t";
                    using (var writer = XmlWriter.Create(fs, xmlWriterSettings))
                    {
                        // Name is not a data member, so this only updates the in-memory name and
                        // raises its change notification.
                        Name = Path.GetFileNameWithoutExtension(path);
                        // Mapped-drive paths are turned into UNC paths just before serialization,
                        // so the written .ipf holds the UNC form.
                        CorrectIdfPath();

                        var serializer = new DataContractSerializer(typeof(ZentafenProject));
                        serializer.WriteObject(writer, this);
                    }
                }

                // Dirty flags are cleared only after the .ipf write succeeded; IsNew is set
                // separately because IsModified's setter clears it only when the value actually
                // changes.
                foreach (GisViewContent gvContent in GISViewContents)
                {
                    gvContent.IsMapDocumentDirty = false;
                }

                IsNew = false;
                IsModified = false;

                return true;
            }
            catch (Exception ex)
            {
                // Any failure, including one rethrown from SaveQGis, is logged and reported as
                // false; files already written stay on disk.
                Kernel32.DebugLog("Exception in IpfFile.Save(): {0}", ex.ToString());
                return false;
            }
        }

        public List<MissingSource> ValidateStoredPaths()
        {
            try
            {
                // The MapUtils caching flag stays on only while this check runs; the finally block
                // turns it off on every exit, including the early return and errors.
                MapUtils.CacheGpkgSourceInformation = true;
                List<MissingSource> retVal = new List<MissingSource>();
                // Holds only the database path when that file was found missing, so a layer
                // pointing at the same Idf file is not reported twice; other layer Idf paths are
                // never added, so each layer with a missing Idf file gets its own entry.
                HashSet<string> checkedPaths = new HashSet<string>();

                // Check database
                if (DatabaseViewContent == null)
                    return retVal;

                // Without a database view the method has already returned an empty list, so GIS
                // views are checked only when one exists.
                if (!File.Exists(DatabaseViewContent.IdfFileName))
                {
                    retVal.Add(new MissingSource(DatabaseViewContent.IdfFileName, DatabaseViewContent));
                    checkedPaths.Add(DatabaseViewContent.IdfFileName);
                }

                // Base directory for resolving relative source paths of external layers and
                // tables.
                string ipfFileDirSlash = Path.GetDirectoryName(IpfFilePath);

                // Check GIS views
                foreach (GisViewContent gvContent in GISViewContents)
                {
                    if (!File.Exists(gvContent.MapFileName))
                        retVal.Add(new MissingSource(gvContent.MapFileName, gvContent));

                    foreach (GISLayer gisLayer in gvContent.Layers)
                    {
                        LayerDef layerDef = gisLayer.LayerDef;
                        // A layer with a missing Idf file is reported with IdfMissing set and
                        // nothing else about it is checked; otherwise external layers are checked
                        // through their table source or, without a table, as a raster file.
                        if (layerDef != null && layerDef.IdfFile != null &&
                            !checkedPaths.Contains(gisLayer.LayerDef.IdfFile) &&
                            !File.Exists(gisLayer.LayerDef.IdfFile))
                        {
                            retVal.Add(new MissingSource(gisLayer.LayerDef.IdfFile, gisLayer, true));
                        }
                        else if (gisLayer.GisLayerType == GisLayerType.ExternalLayer)
                        {
                            if (gisLayer.GISTable != null)
                            {
                                string path = gisLayer.GISTable.Source.Path;
                                // Layers from a QLR file may store relative paths; when the path's
                                // relative folder appears in the project directory it is cut out
                                // before resolving, and because ipfFileDirSlash itself is changed,
                                // later layers and tables in the loop resolve against the
                                // shortened directory.
                                if (!string.IsNullOrWhiteSpace(gisLayer.FromQlr))
                                {
                                    if (QGisUtils.IsRelativePath(path, false))
                                    {
                                        string relativeFolder = QGisUtils.GetRelativeFolder(path);
                                        if (ipfFileDirSlash.Contains(relativeFolder))
                                        {
                                            ipfFileDirSlash = ipfFileDirSlash.Replace(relativeFolder, "");
                                        }
                                    }

                                    path = QGisUtils.GetFullFilePathFromRelativePath(ipfFileDirSlash, path);
                                }
                                if (!MapUtils.SourcePathExist(path, ipfFileDirSlash))
                                    retVal.Add(new MissingSource(gisLayer.GISTable.Source.Path, gisLayer));
                            }
                            else
                            {
                                IRasterLayer rasterLayer = gisLayer.Layer as IRasterLayer;
                                if (rasterLayer != null)
                                {
                                    // Raster layers are reported with an empty path.
                                    if (string.IsNullOrEmpty(rasterLayer.Filename) || !File.Exists(rasterLayer.Filename))
                                        retVal.Add(new MissingSource("", gisLayer));
                                }
                            }
                        }
                    }

                    // Only external tables with a source path are checked, and checkedPaths does
                    // not apply to them.
                    foreach (GISTable gisTable in gvContent.Tables.Where(gt =>
                                 gt.Type == TableType.ExternalTable && gt.Source?.Path != null))
                    {
                        if (!MapUtils.SourcePathExist(gisTable.Source.Path, ipfFileDirSlash))
                            retVal.Add(new MissingSource(gisTable.Source.Path, gisTable, false));
                    }
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                // Null, unlike an empty list, signals that the check itself failed.
                return null;
            }
            finally
            {
                MapUtils.CacheGpkgSourceInformation = false;
            }
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Keys are "viewName|shortString". Layers in one view that share a key get a single entry,
        /// the first one found.
        /// </summary>
        private SortedList<string, WspStringLayer> MakeNewWorkspaceStrings(string ipfFilePath)
        {
            // A new unique workspace string is made for every qualifying layer, even when its key
            // is already present, and that extra string is dropped; any exception is logged and
            // the map built so far is returned, so SaveAs continues with a partial map.
            SortedList<string, WspStringLayer> retVal = new SortedList<string, WspStringLayer>();

            try
            {
                foreach (GisViewContent gViewContent in GISViewContents)
                {
                    foreach (GISLayer gisLayer in gViewContent.Layers.Where(gisLayer =>
                                 gisLayer.LayerDef != null && gisLayer.LayerDef.WksString != null))
                    {
                        WorkspaceString wksString = WorkspaceString.MakeUniqueWksString(null, ipfFilePath);
                        string key = gViewContent.Name + "|" + gisLayer.LayerDef.WksString.GetShortString();
                        if (!retVal.ContainsKey(key))
                            retVal.Add(key, new WspStringLayer(wksString, gisLayer));
                    }
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }

            return retVal;
        }

        private void CorrectIdfPath()
        {
            try
            {
                Kernel32.DebugLog("CorrectIdfPath()");

                // With no UNC form (null) the method returns and no layer or table path is
                // converted either; with no database view this access throws, which is logged
                // below, leaving every path as it was.
                string uncPath = UtilFunctions.MountedDrivePathToUnc(DatabaseViewContent.IdfFileName);
                if (uncPath == null)
                    return;

                DatabaseViewContent.IdfFileName = uncPath;

                foreach (GisViewContent gViewContent in GISViewContents)
                {
                    foreach (GISLayer gisLayer in gViewContent.Layers.Where(gisLayer => gisLayer.LayerDef != null))
                    {
                        string idfUnc = UtilFunctions.MountedDrivePathToUnc(gisLayer.LayerDef.IdfFile);
                        if (idfUnc != null)
                            gisLayer.LayerDef.IdfFile = idfUnc;
                    }

                    // A view without a table collection gets an empty one, which is then
                    // serialized with the project.
                    gViewContent.Tables ??= new TrulyObservableCollection<GISTable>();

                    foreach (GISTable gisTable in gViewContent.Tables
                                 .Where(gisTable => (gisTable.Source is { } source) && source.LayerDef != null))
                    {
                        // Only paths that have a UNC form are replaced; the others keep their
                        // stored value.
                        string idfUnc = UtilFunctions.MountedDrivePathToUnc(gisTable.Source.LayerDef.IdfFile);
                        if (idfUnc != null)
                            gisTable.Source.LayerDef.IdfFile = idfUnc;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so SaveAs still writes the .ipf with whatever
                // paths were converted before the failure.
                Kernel32.DebugLog(ex.ToString());
                Kernel32.DebugLog("CorrectIdfPath() StackTrace: {0}", ex.StackTrace);
            }
        }

        /// <summary>
        /// All errors are logged and rethrown, so SaveAs does not write the .ipf if a map file
        /// failed to save.
        /// </summary>
        private void SaveQGis(IDbSession dbSession, string newFilePath, bool removeOld, 
            SortedList<string, WspStringLayer> slWksStringMap, string clonedQgsFile = null)
        {
            try
            {
                // Each view gets an equal slice of the progress range: view i of n runs from i/n
                // to (i+1)/n, e.g. with four views the third (i = 2) spans 0.5 to 0.75.
                int gviewCount = GISViewContents.Count;
                float progressSpan = 1.0f / gviewCount;
                for (int i = 0; i < gviewCount; i++)
                {
                    GisViewContent gViewContent = GISViewContents[i];

                    float startProgress = (float) i/gviewCount;
                    float endProgress = startProgress + progressSpan;

                    // Without a session the views stay as they are, as Initialize leaves them.
                    if (dbSession != null)
                        gViewContent.Initialize(null, dbSession);
                    // Layout and layer drawing are requested before the view is written.
                    gViewContent.LayoutContent?.RequestLayout();
                    gViewContent.RequestDrawLayers();

                    string newMapFileName = GisViewContent.BuildMapFileName(newFilePath, gViewContent.Name);
                    // A view whose target map file is the cloned .qgs file is skipped entirely and
                    // keeps its old MapFileName.
                    if (newMapFileName == clonedQgsFile)
                        continue;

                    // We have to check filename since we can't have two QgsProjects with same settingsAggregator!
                    bool oldFileExist = File.Exists(gViewContent.MapFileName);
                    bool newFileExist = File.Exists(newMapFileName);
                    // Saved directly when the view has no map file yet, already uses the new name,
                    // or neither file exists.
                    if (string.IsNullOrEmpty(gViewContent.MapFileName) ||
                        gViewContent.MapFileName == newMapFileName ||
                        (!oldFileExist && !newFileExist))
                    {
                        gViewContent.SaveToQGis(newMapFileName, startProgress, endProgress);
                        gViewContent.MapFileName = newMapFileName;
                    }
                    else
                    {
                        // Otherwise a file already at the new name is deleted first; if the old
                        // file exists and the target is then gone, the map is moved or saved, and
                        // any other outcome throws, e.g. an old map file that is missing while a
                        // file sat at the new name: that file is deleted and the save still fails.
                        if (newFileExist) // old map with same name
                        {
                            File.Delete(newMapFileName);
                            newFileExist = File.Exists(newMapFileName);
                        }

                        if (oldFileExist && !newFileExist) // must create copy, saveTo with current settingsAggregator
                        {
                            // After a move the old map file no longer exists under its previous
                            // name.
                            if (removeOld)
                            {
                                // We wont make a copy, allows for several map enteties to edit same qgis document.
                                File.Move(gViewContent.MapFileName, newMapFileName);
                                gViewContent.MapFileName = newMapFileName;
                            }
                            else
                            {
                                gViewContent.SaveToQGis(newMapFileName, startProgress, endProgress);
                                // Falls back to a plain copy of the old file when SaveToQGis left
                                // nothing at the new name.
                                if (!File.Exists(newMapFileName))
                                    File.Copy(gViewContent.MapFileName, newMapFileName);

                                if (dbSession != null)
                                    GisDb.GetGisDbForConnectionString(dbSession.ConnectionString);
                                foreach (GISLayer gisLayer in gViewContent.Layers.Where(gisLayer => gisLayer.LayerDef != null && gisLayer.LayerDef.WksString != null))
                                {
                                    string shortString = gisLayer.LayerDef.WksString.GetShortString();
                                    string key = gViewContent.Name + "|" + shortString;
                                    _ = slWksStringMap[key].WorkspaceString;
                                }

                                gViewContent.MapFileName = newMapFileName;
                            }
                        }
                        else
                            throw new ApplicationException("Failed to copy .qgs map file: " + gViewContent.MapFileName);
                    }
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog("Exception in IpfFile.SaveAs(): {0}", ex.ToString());
                throw;
            }
        }

        #endregion
        #region Event handlers

        #region Contents_CollectionChanged

        /// <summary>
        /// Any add, remove, move, replace or reset in either collection marks the project modified;
        /// only added GIS views get the back-reference, as OfType skips graph items.
        /// </summary>
        void Contents_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            IsModified = true;

            if (e.NewItems == null)
                return;

            foreach (GisViewContent item in e.NewItems.OfType<GisViewContent>())
            {
                item.ZentafenProject = this;
            }
        }

        #endregion

        #region Contents_ChildPropertyChanged

        private void Contents_ChildPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            IsModified = true;
            // On a GIS view rename, each view's layout is renamed only if it still carries the
            // default name derived from the view's previous name, so a layout with a custom name
            // keeps it.
            if (sender == GISViewContents && e.PropertyName == ProjectContent.NameProperty)
            {
                if (!(sender is TrulyObservableCollection<GisViewContent> viewCollection))
                    return;

                foreach (GisViewContent item in viewCollection)
                {
                    // Check TocContent name and corresponding layoutcontent name
                    if (item.LayoutContent != null && item.LayoutContent.Name ==
                        LayoutContent.GetDefaultName(item.PreviousName))
                        item.LayoutContent.Name = LayoutContent.GetDefaultName(item.Name);
                }
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Creates both content collections and subscribes the shared handlers;
        /// OnDeserializedMethod repeats the wiring for loaded projects, which skip the
        /// constructors.
        /// </summary>
        private void InitializeContents()
        {
            GISViewContents = new TrulyObservableCollection<GisViewContent>();
            GISViewContents.CollectionChanged += Contents_CollectionChanged;
            GISViewContents.ChildPropertyChanged += Contents_ChildPropertyChanged;

            GraphContents = new TrulyObservableCollection<GraphContent>();
            GraphContents.CollectionChanged += Contents_CollectionChanged;
            GraphContents.ChildPropertyChanged += Contents_ChildPropertyChanged;
        }
    }
}
