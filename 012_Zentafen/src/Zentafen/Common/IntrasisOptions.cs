/*
 * Keeps the user options and the remembered-database list, each stored as an XML file in a folder
 * under the user's Documents. ZentafenOptions is one lazily created shared instance: Instance
 * calls Load, which deserializes the options file or builds defaults, patches the text and
 * layout-template settings, and saves when it set defaults or a new template path. Its setters
 * raise change notifications. Static members read paths and switches from the registry, falling
 * back to built-in defaults, and remember start folders per OpenType. RememberedDatabases loads
 * its list on construction and rewrites the whole file after each add or remove, using
 * RememberedDb entries built from an IdfFile.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using System.Xml;
using System.Xml.Serialization;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Microsoft.Win32;

namespace Zentafen.Common
{
    /// <summary>
    /// The file holds the public read-write instance properties declared here: the colours, text
    /// sizes, font, GpsAutoPan, Use3D and DefaultLayoutTemplate. The static members are not part of
    /// it.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "IntrasisOptions", Namespace = "http://www.zalmerex.se/Intrasis", IsNullable = false)]
    public class ZentafenOptions : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The shared object: Load assigns it, Instance returns it, and Save writes it.
        /// </summary>
        private static ZentafenOptions _instance;
        /// <summary>
        /// These backing fields are hidden from the debugger's variable view, so the public
        /// properties show instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Color _selectionColor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Color _gisViewColor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Color _dbViewColor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Color _intrasisTableColor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Color _tableTabColor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _tableTextSize;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _textTabTextSize;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _textTabFont;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _windowTextSize;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _gpsAutoPan;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _defaultLayoutTemplate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _use3D;

        /// <summary>
        /// These fallbacks are used when the per-version machine key, or its value, is missing.
        /// </summary>
        private const string DefaultDefaultDataPath = @"C:\Intrasis\Data";
        private const string DefaultDefaultDatabasePath = @"C:\Intrasis\Database";
        private const string DefaultMapWinGIS = @"C:\Program Files\Intrasis\MapWinGIS";
        /// <summary>
        /// This is the per-user key root. The HKCU switches use it with no version suffix, while
        /// the HKLM lookups append the version through BaseKeyString.
        /// </summary>
        private const string BaseUserKeyString = @"Software\ZALMEREX\Intrasis\";

        /// <summary>
        /// The constructor is private, so other code reaches the options only through Instance.
        /// </summary>
        private ZentafenOptions()
        {
        }

        /// <summary>
        /// For example, major 4 and minor 2 give "Software\ZALMEREX\Intrasis\4.2" under HKLM.
        /// </summary>
        [XmlIgnore]
        private static string BaseKeyString => BaseUserKeyString + VersionInfo.MajorIntrasisVersion + "." +
                                               VersionInfo.MinorIntrasisVersion;

        [XmlIgnore]
        public static string DefaultDataPath
        {
            get
            {
                // The registry is read again on every access. Environment variables in the stored
                // value are expanded, so %USERPROFILE%\Data becomes the user's profile folder
                // followed by \Data. A missing key or value yields the built-in default.
                var baseKey = Registry.LocalMachine.OpenSubKey(BaseKeyString);
                return baseKey == null
                    ? DefaultDefaultDataPath
                    : Environment.ExpandEnvironmentVariables(baseKey.GetValue("DefaultDataPath")?.ToString() ??
                                                             DefaultDefaultDataPath);
            }
        }

        [XmlIgnore]
        public static string DefaultDatabasePath
        {
            get
            {
                // This is the same lookup as DefaultDataPath, with its own value name and
                // fallback; DatabaseTemplatesPath is built on top of it.
                var baseKey = Registry.LocalMachine.OpenSubKey(BaseKeyString);
                return baseKey == null
                    ? DefaultDefaultDatabasePath
                    : Environment.ExpandEnvironmentVariables(baseKey.GetValue("DefaultDatabasePath")?.ToString() ??
                                                             DefaultDefaultDatabasePath);
            }
        }

        [XmlIgnore]
        public static string TileRequestsLogFile
        {
            get
            {
                // The result is null when the key or value is absent. Unlike the paths above, this
                // value is not expanded and has no default.
                var baseKey = Registry.LocalMachine.OpenSubKey(BaseKeyString);
                return baseKey?.GetValue("TileRequestsLogFile")?.ToString() ?? null;
            }
        }

        [XmlIgnore]
        public static string DatabaseTemplatesPath => Path.Combine(DefaultDatabasePath, "DatabaseTemplates");

        [XmlIgnore]
        public static string GeoDatabaseFolder
        {
            // Returns the export.gdb folder under DefaultDataPath, seeding it on first use with
            // the template files from Data\export.gdb beside the executing assembly. An empty
            // string means the folder could not be prepared.
            get
            {
                // Create the export.gdb folder in the default data path. (If not exists.)
                var exportGdbFolder = Path.Combine(DefaultDataPath, "export.gdb");
                // An existing folder is taken as complete and is not checked again.
                if (Directory.Exists(exportGdbFolder))
                {
                    return exportGdbFolder;
                }

                try
                {
                    // The folder is new at this point, so the File.Copy calls below without
                    // overwrite meet no existing files.
                    Directory.CreateDirectory(exportGdbFolder);
                    var gdbTemplatesFolder = Path.Combine(
                        Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                        "Data", "export.gdb");
                    if (Directory.Exists(gdbTemplatesFolder))
                    {// Copy the files from this folder into the data folder.
                        foreach (var fileName in Directory.GetFiles(gdbTemplatesFolder))
                        {
                            File.Copy(fileName, Path.Combine(exportGdbFolder, Path.GetFileName(fileName)));
                        }
                    }
                    else
                    {// The folder with GDB templates is missing. (An installation error.)
                        // Only the empty folder just created is present here, so the non-recursive
                        // Delete succeeds.
                        if (Directory.Exists(exportGdbFolder))
                        {
                            Directory.Delete(exportGdbFolder);
                        }
                        return string.Empty;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure during creation or copying lands here. Callers see only an empty
                    // string, so the log is the only record of the cause.
                    Kernel32.DebugLog(ex.ToString());
                    if (Directory.Exists(exportGdbFolder))
                    {
                        // Removes the folder and any files already copied, so the next call tries
                        // again instead of returning a partly filled folder.
                        try
                        {
                            Directory.Delete(exportGdbFolder, true);
                        }
                        catch (Exception deleteEx)
                        {
                            Kernel32.DebugLog(deleteEx.ToString());
                        }
                    }
                    return string.Empty;
                }
                return exportGdbFolder;
            }
        }


        [XmlIgnore]
        public static string ZentafenInstallPath
        {
            get
            {
                // The Install_Dir value has environment variables expanded, the same as the data
                // paths.
                var baseKey = Registry.LocalMachine.OpenSubKey(BaseKeyString);
                // With no installation registered, the program's own folder is the install folder
                // (the build places the tools the programs start there).
                return baseKey == null
                    ? AppContext.BaseDirectory
                    : Environment.ExpandEnvironmentVariables(baseKey.GetValue("Install_Dir")?.ToString() ??
                                                             AppContext.BaseDirectory);
            }
        }

        [XmlIgnore]
        public static string MapWinGIS
        {
            get
            {
                // Unlike the other path lookups, the MapWinGIS value is returned without expanding
                // environment variables.
                var baseKey = Registry.LocalMachine.OpenSubKey(BaseKeyString);
                return baseKey == null
                    ? DefaultMapWinGIS
                    : baseKey.GetValue("MapWinGIS")?.ToString() ?? DefaultMapWinGIS;
            }
        }

        /// <summary>
        /// This value is held only in memory for the life of the process and is never written to
        /// the options file.
        /// </summary>
        [XmlIgnore]
        public static bool QlrDynamicLoading { get; set; }

        /// <summary>
        /// Each string equals the name of the property whose setter passes it to OnPropertyChanged,
        /// so renaming a property means changing its string as well.
        /// </summary>
        public static string SelectionColorProperty => "SelectionColor";
        public static string GisViewColorProperty => "GisViewColor";
        public static string DbViewColorProperty => "DbViewColor";
        public static string IntrasisTableColorProperty => "IntrasisTableColor";
        public static string TableTabColorProperty => "TableTabColor";
        public static string TableTextSizeProperty => "TableTextSize";
        public static string TextTabTextSizeProperty => "TextTabTextSize";
        public static string TextTabFontProperty => "TextTabFont";
        public static string WindowTextSizeProperty => "WindowTextSize";
        public static string GpsAutoPanProperty => "GpsAutoPan";
        public static string Use3DProperty => "Use3D";
        public static string DefaultLayoutTemplateProperty => "DefaultLayoutTemplate";


        /// <summary>
        /// The first access runs Load, which reads or rebuilds the options file; later calls return
        /// the same object.
        /// </summary>
        public static ZentafenOptions Instance => _instance ?? (_instance = Load());

        public bool GpsAutoPan
        {
            get => _gpsAutoPan;
            set
            {
                // The setters return early when the value is unchanged, so listeners hear only
                // real changes.
                if (_gpsAutoPan == value) return;
                _gpsAutoPan = value;
                OnPropertyChanged(GpsAutoPanProperty);
            }
        }

        public bool Use3D
        {
            get => _use3D;
            set
            {
                // Unlike the other setters, there is no equality check here, so every assignment
                // raises a notification, even one that sets the same value.
                _use3D = value;
                OnPropertyChanged(Use3DProperty);
            }
        }

        public string DefaultLayoutTemplate
        {
            get => _defaultLayoutTemplate;
            set
            {
                if (_defaultLayoutTemplate == value) return;
                _defaultLayoutTemplate = value;
                OnPropertyChanged(DefaultLayoutTemplateProperty);
            }
        }

        public Color SelectionColor
        {
            get => _selectionColor;
            set
            {
                if (_selectionColor == value)
                    return;
                _selectionColor = value;
                OnPropertyChanged(SelectionColorProperty);
            }
        }

        public Color GisViewColor
        {
            get => _gisViewColor;
            set
            {
                if (_gisViewColor == value)
                    return;
                _gisViewColor = value;
                OnPropertyChanged(GisViewColorProperty);
            }
        }

        public Color DbViewColor
        {
            get => _dbViewColor;
            set
            {
                if (_dbViewColor == value)
                    return;
                _dbViewColor = value;
                OnPropertyChanged(DbViewColorProperty);
            }
        }

        public Color IntrasisTableColor
        {
            get => _intrasisTableColor;
            set
            {
                if (_intrasisTableColor == value)
                    return;
                _intrasisTableColor = value;
                OnPropertyChanged(IntrasisTableColorProperty);
            }
        }

        public Color TableTabColor
        {
            get => _tableTabColor;
            set
            {
                if (_tableTabColor == value)
                    return;
                _tableTabColor = value;
                OnPropertyChanged(TableTabColorProperty);
            }
        }

        public int TableTextSize
        {
            get => _tableTextSize;
            set
            {
                if (_tableTextSize == value)
                    return;
                _tableTextSize = value;
                OnPropertyChanged(TableTextSizeProperty);
            }
        }

        public int TextTabTextSize
        {
            get => _textTabTextSize;
            set
            {
                if (_textTabTextSize == value)
                    return;
                _textTabTextSize = value;
                OnPropertyChanged(TextTabTextSizeProperty);
            }
        }

        public string TextTabFont
        {
            get => _textTabFont;
            set
            {
                if (_textTabFont == value)
                    return;
                _textTabFont = value;
                OnPropertyChanged(TextTabFontProperty);
            }
        }

        public int WindowTextSize
        {
            get => _windowTextSize;
            set
            {
                if (_windowTextSize == value)
                    return;
                _windowTextSize = value;
                OnPropertyChanged(WindowTextSizeProperty);
            }
        }

        /// <summary>
        /// This is the remembered-database list file. RememberedDatabases builds the same path
        /// itself.
        /// </summary>
        [XmlIgnore]
        internal static string DatabasesFile => Path.Combine(SettingsFolder, "Databases.xml");

        /// <summary>
        /// Returns the folder last stored under HKCU for this OpenType, keyed by the enum value's
        /// name. It returns null when nothing is stored, when the stored path no longer exists, or
        /// when the registry read fails.
        /// </summary>
        public static string GetInitialFolder(OpenType openType)
        {
            try
            {
                var initialFolders = Registry.CurrentUser.OpenSubKey(@"Software\ZALMEREX\Intrasis\InitialFolders");
                var theFolder = initialFolders?.GetValue(openType.ToString())?.ToString();
                // A stored path passes if it exists as either a file or a directory. A stale path
                // is removed, so later calls go straight to null.
                if (theFolder is { } && (!File.Exists(theFolder) && !Directory.Exists(theFolder)))
                {
                    DeleteStoredInitialFolder(openType); // Stored folder does not exist. Delete.
                    return null;
                }
                return theFolder;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }

        public static void SetInitialFolder(OpenType openType, string folder)
        {
            try
            {
                // The key is opened writable and created when absent. CreateSubKey also returns a
                // writable key, so SetValue works on either path.
                var initialFolders = Registry.CurrentUser.OpenSubKey(@"Software\ZALMEREX\Intrasis\InitialFolders", true) ??
                                     Registry.CurrentUser.CreateSubKey(@"Software\ZALMEREX\Intrasis\InitialFolders");
                if (initialFolders == null) return;
                initialFolders.SetValue(openType.ToString(), folder);
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        public static bool GetFixRasterGeoreference()
        {
            // This is fixed to false; no setting is read.
            return false;
        }

        public static bool GetEnableAllDrawTools()
        {
            try
            {
                // The value must be a DWORD equal to 1. A missing key or value gives null, and so
                // false. A string value makes the cast throw, which ends in the catch, also
                // returning false.
                return (int?)Registry.CurrentUser.OpenSubKey(BaseUserKeyString)?.GetValue("EnableAllDrawTools") == 1;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return false;
            }
        }

        public static bool GetEnableDebugTools()
        {
            try
            {
                // This follows the same rule as GetEnableAllDrawTools, reading the
                // EnableDebugTools value.
                return (int?)Registry.CurrentUser.OpenSubKey(BaseUserKeyString)?.GetValue("EnableDebugTools") == 1;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return false;
            }
        }

        public static bool GetDisableSaveProgressBar()
        {
            try
            {
                var baseKey = Registry.LocalMachine.OpenSubKey(BaseKeyString);
                if (baseKey == null)
                    return false;
                var disableOption = baseKey.GetValue("DisableSaveProgressBar");
                // The pattern accepts only an int equal to 1. A string "1", or any other type,
                // gives false without throwing, unlike the casts in the per-user switches.
                return disableOption is int and 1;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return false;
            }
        }

        internal static string SettingsFolder
        {
            get
            {
                // The Documents folder plus a fixed subfolder, created on demand. Creation
                // failures are swallowed and the path is still returned, so a later file access
                // there fails and is logged by Load or Save.
                var documentsFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                var folder = Path.Combine(documentsFolder, "Intrasis 4");
                try
                {
                    if (!Directory.Exists(folder))
                        Directory.CreateDirectory(folder);
                }
                catch
                {
                    // ignored
                }

                return folder;
            }
        }

        private static string SettingsDataFolder
        {
            get
            {
                // This Data subfolder of SettingsFolder holds the per-user layout template copy.
                // It is created on demand and its failures are ignored, like its parent's.
                var folder = Path.Combine(SettingsFolder, "Data");
                try
                {
                    if (!Directory.Exists(folder))
                        Directory.CreateDirectory(folder);
                }
                catch
                {
                    // ignored
                }

                return folder;
            }
        }

        /// <summary>
        /// Load reads this file and Save overwrites it.
        /// </summary>
        private static string OptionsFile => Path.Combine(SettingsFolder, "IntrasisOptions.xml");

        /// <summary>
        /// A missing key is skipped by the null check. A missing value makes DeleteValue throw, and
        /// that is logged.
        /// </summary>
        private static void DeleteStoredInitialFolder(OpenType openType)
        {
            try
            {
                var initialFolders = Registry.CurrentUser.OpenSubKey(@"Software\ZALMEREX\Intrasis\InitialFolders", true);
                initialFolders?.DeleteValue(openType.ToString());
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        private static ZentafenOptions Load()
        {
            // Builds the shared instance, assigning _instance directly, and returns it. The order
            // is: read the file, fall back to defaults, patch the text settings, check the layout
            // template, then save only when defaults or a new template path were set.
            var error = false;

            try
            {
                var fileName = OptionsFile;
                if (File.Exists(fileName))
                {
                    using (var reader = new StreamReader(fileName, Encoding.UTF8))
                    {
                        var xmlReader = new XmlTextReader(reader);
                        // With no resolver, DTDs or external entities named in the file are not
                        // fetched while reading.
                        xmlReader.XmlResolver = null;

                        var deSerializer = new XmlSerializer(typeof(ZentafenOptions));
                        // A null result is handled like a missing file by the check below.
                        _instance = deSerializer.Deserialize(xmlReader) as ZentafenOptions;
                    }
                }
                else
                {// Missing file.
                    error = true;
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog("Exception in Load(): {0}", ex.ToString());
                error = true;
            }

            var hasChanges = false;
            // A missing, unreadable or null options object leads to fresh defaults. These are
            // written back, so the next start finds a complete file.
            if (error || _instance == null)
            {// Generate new options file.
                // DefaultLayoutTemplate is left null here; the template step below fills it in.
                _instance = new ZentafenOptions
                {
                    SelectionColor = Color.FromRgb(255, 230, 0),
                    GisViewColor = Color.FromRgb(68, 172, 210),
                    DbViewColor = Color.FromRgb(206, 210, 214),
                    IntrasisTableColor = Color.FromRgb(206, 210, 214),
                    TableTabColor = Color.FromRgb(68, 172, 210),
                    TableTextSize = 12,
                    TextTabTextSize = 9,
                    TextTabFont = "Segoe UI",
                    WindowTextSize = 12,
                    Use3D = true
                };
                hasChanges = true;
            }
            else if (_instance.TextTabTextSize == 0 || _instance.TextTabFont == null)
            { // Textinfo options did not include TextTabTextSize or TextTabFont
                // Older files lacking these settings come back with size 0 or a null font, and
                // both values are reset together. This step does not set hasChanges, so the values
                // reach the file only if the template step also saves.
                _instance.TextTabTextSize = 9;
                _instance.TextTabFont = "Segoe UI";
            }


            // File.Exists is false for a null path, so fresh defaults always take this branch and
            // get the per-user template path.
            if (!File.Exists(_instance.DefaultLayoutTemplate))
            {
                hasChanges = true;
                // The new path is kept and saved even if the copy below fails or no shipped
                // template exists.
                _instance.DefaultLayoutTemplate = Path.Combine(SettingsDataFolder, "DefaultLayoutTemplate.xml");
                Kernel32.DebugLog("DefaultLayoutTemplate set to: {0}", _instance.DefaultLayoutTemplate);
                if (!File.Exists(_instance.DefaultLayoutTemplate))
                {
                    try
                    {
                        var appFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                        var templateLocation = Path.Combine(appFolder, "Data", "DefaultLayoutTemplate.xml");
                        if (File.Exists(templateLocation))
                        {
                            // The copy runs without overwrite; the target was just checked to be
                            // missing.
                            File.Copy(templateLocation, _instance.DefaultLayoutTemplate);
                        }
                    }
                    catch (Exception ex)
                    {
                        Kernel32.DebugLog($"IntrasisOptions.Load() Exception copying DefaultLayoutTemplate: {ex}");
                    }
                }
            }
            if (hasChanges)
                _instance.Save();

            return _instance;
        }

        /// <summary>
        /// Overwrites the options file in UTF-8 with the shared instance. Failures are only logged,
        /// so callers are not told that the save failed.
        /// </summary>
        public void Save()
        {
            try
            {
                using (var writer = new StreamWriter(OptionsFile, false, Encoding.UTF8))
                {
                    var serializer = new XmlSerializer(typeof(ZentafenOptions));
                    serializer.Serialize(writer, _instance);
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog("Exception in Save(): {0}", ex.ToString());
            }
        }
    }

    /// <summary>
    /// Holds the remembered-database entries. Each instance reads the list file when it is created
    /// and writes the whole list back after each change.
    /// </summary>
    public class RememberedDatabases
    {
        public RememberedDatabases()
        {
            Load();
        }

        public int Count => Databases.Count;

        // The options' Databases.xml (in their SettingsFolder), found without loading the options
        // class, whose WPF colour fields do not load where the console tools run without WPF.
        private static string DatabasesFile => Path.Combine(Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Intrasis 4")).FullName, "Databases.xml");

        /// <summary>
        /// This collection raises collection-change events on each add and remove. Entries keep the
        /// file's order, and a re-added database moves to the end.
        /// </summary>
        public ICollection<RememberedDb> Databases { get; } = new ObservableCollection<RememberedDb>();

        public bool ContainsId(string id)
        {
            // Ids are compared with ordinal, case-sensitive string equality.
            return Databases.Any(rDb => rDb.Id == id);
        }

        public RememberedDb Add(IdfFile idfFile)
        {
            // An entry with the same id is removed first, so adding a known database replaces its
            // entry and moves it to the end. The file is written by the removal and again after
            // the add.
            if (ContainsId(idfFile.Id))
            {
                RemoveById(idfFile.Id);
            }
            var rDb = new RememberedDb(idfFile);
            Databases.Add(rDb);
            Save();
            return rDb;
        }

        public static void AddAndSave(IdfFile idfFile)
        {
            // The current file is read through a new instance before adding. Add already saves, so
            // the second Save writes the same content again.
            var rDb = new RememberedDatabases();
            rDb.Add(idfFile);
            rDb.Save();
        }

        public void Remove(IdfFile idfFile)
        {
            // The loop returns after the first match, because removing from Databases while the
            // Where query is still enumerating it would throw on the next step. With duplicate
            // ids, each call removes only the first one. When nothing matches, the file is left
            // untouched.
            foreach (var rDb in Databases.Where(rDb => rDb.Id == idfFile.Id))
            {
                Databases.Remove(rDb);
                Save();
                return;
            }
        }

        public void RemoveById(string databaseId)
        {
            // This follows the same single-removal rule as Remove, matching the id string.
            foreach (var rDb in Databases.Where(rDb => rDb.Id == databaseId))
            {
                Databases.Remove(rDb);
                Save();
                return;
            }
        }

        public void Load()
        {
            // Entries from the file are appended without clearing the list, so calling Load again
            // on the same instance duplicates them. A missing file leaves the list as it was.
            try
            {
                var fileName = DatabasesFile;
                if (!File.Exists(fileName))
                    return;

                List<RememberedDb> databases;
                using (var reader = new StreamReader(fileName, Encoding.UTF8))
                {
                    var xmlReader = new XmlTextReader(reader);
                    xmlReader.XmlResolver = null;

                    // The type must match the one Save uses, so that the file round-trips.
                    var deSerializer = new XmlSerializer(typeof(List<RememberedDb>));
                    databases = deSerializer.Deserialize(xmlReader) as List<RememberedDb>;
                }

                if (databases is { })
                {
                    foreach (var rDb in databases)
                    {
                        Databases.Add(rDb);
                    }
                }
            }
            catch (Exception ex)
            {
                // Deserialization finishes before any entry is added, so a failed read adds
                // nothing and leaves the list as it was.
                Kernel32.DebugLog("Exception in Load(): {0}", ex.ToString());
            }
        }

        public void Save()
        {
            try
            {
                var fileName = DatabasesFile;
                // This snapshot is copied into a List, the type the serializer reads and writes.
                var databases = new List<RememberedDb>(Databases);

                // Overwrites the whole file. The DatabasesFile getter also creates the settings
                // folder when it is missing.
                using (var writer = new StreamWriter(fileName, false, Encoding.UTF8))
                {
                    var serializer = new XmlSerializer(typeof(List<RememberedDb>));
                    serializer.Serialize(writer, databases);
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog("Exception in Save(): {0}", ex.ToString());
            }
        }
    }

    /// <summary>
    /// This is one serialized entry of the list file. The public parameterless constructor lets
    /// XmlSerializer create entries while reading.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "IdfFile", Namespace = "http://www.zalmerex.se/Intrasis", IsNullable = false)]
    public class RememberedDb
    {
        public RememberedDb()
        {
        }

        public RememberedDb(IdfFile idfFile)
        {
            Id = idfFile.Id;
            Name = idfFile.Name;
            SitePath = idfFile.SitePath;
            // The text of Strings.Yes or Strings.No is stored rather than a bool, so the saved
            // value is display text.
            LocalDatabase = idfFile.IsDatabaseLocal ? Strings.Yes : Strings.No;
            IdfFilePath = idfFile.FileName;
        }

        public string Id { get; set; }

        public string Name { get; set; }

        public string SitePath { get; set; }

        public string LocalDatabase { get; set; }

        public string IdfFilePath { get; set; }
    }
}
