/*
 * Holds the persisted user options (view colours, text sizes, text tab font, GPS auto-pan, 3D,
 * default layout template) as one lazily created instance, plus static helpers that read paths and
 * feature flags from the registry. The first read of Instance runs Load, which deserializes
 * IntrasisOptions.xml from the settings folder or builds defaults, repairs missing values and
 * saves when it changed anything. Colours reach the XML through hex string companion properties,
 * since the Color properties are excluded from serialization. Machine settings come from
 * HKEY_LOCAL_MACHINE under the versioned key, and user settings from HKEY_CURRENT_USER under the
 * base key.
 */
using Zentafen.SystemUtils;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace Zentafen.Db.Common;

[Serializable]
[XmlRoot(ElementName = "IntrasisOptions", Namespace = "http://www.heritage.example/Intrasis", IsNullable = false)]
public class IntrasisOptions : NotifyPropertyChangedBase
{
    /// <summary>
    /// Shared instance; Load assigns it directly, and Save serializes this field rather than the
    /// object Save is called on.
    /// </summary>
    private static IntrasisOptions _instance;

    /// <summary>
    /// Initializers give each colour its default before deserialization runs, and ColorFromXml
    /// falls back to the current field value when an XML colour element is empty.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Color _selectionColor = ColorFromRgb(255, 230, 0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Color _gisViewColor = ColorFromRgb(68, 172, 210);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Color _dbViewColor = ColorFromRgb(206, 210, 214);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Color _intrasisTableColor = ColorFromRgb(206, 210, 214);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Color _tableTabColor = ColorFromRgb(68, 172, 210);

    /// <summary>
    /// Text sizes start at 0 on a new object; Load sets them only when it builds defaults, apart
    /// from the text tab size, which it also repairs when a loaded file leaves it at 0.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _tableTextSize;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _textTabTextSize;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _textTabFont;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _windowTextSize;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool _gpsAutoPan;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _defaultLayoutTemplate;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool _use3D;

    private const string DefaultDefaultDataPath = @"C:\Intrasis\Data";
    private const string DefaultDefaultDatabasePath = @"C:\Intrasis\Database";

    private const string DefaultMapWinGIS = @"C:\Program Files\Intrasis\MapWinGIS";

    private const string BaseUserKeyString = @"Software\ZALMEREX\Intrasis\";

    private static readonly XmlSerializer Serializer = new(typeof(IntrasisOptions));

    public static string SelectionColorProperty => nameof(SelectionColor);
    public static string GisViewColorProperty => nameof(GisViewColor);
    public static string DbViewColorProperty => nameof(DbViewColor);
    public static string IntrasisTableColorProperty => nameof(IntrasisTableColor);
    public static string TableTabColorProperty => nameof(TableTabColor);
    public static string TableTextSizeProperty => nameof(TableTextSize);
    public static string TextTabTextSizeProperty => nameof(TextTabTextSize);
    public static string TextTabFontProperty => nameof(TextTabFont);
    public static string WindowTextSizeProperty => nameof(WindowTextSize);
    public static string GpsAutoPanProperty => nameof(GpsAutoPan);
    public static string Use3DProperty => nameof(Use3D);
    public static string DefaultLayoutTemplateProperty => nameof(DefaultLayoutTemplate);

    /// <summary>
    /// The first access loads the options from disk, which can also create folders, copy the layout
    /// template and write the options file.
    /// </summary>
    public static IntrasisOptions Instance => _instance ?? (_instance = Load());

    /// <summary>
    /// Machine settings are read per version, for example Software\ZALMEREX\Intrasis\4.2 when the
    /// major version is 4 and the minor is 2, while user settings sit under the unversioned base
    /// key.
    /// </summary>
    [XmlIgnore] private static string BaseKeyString => BaseUserKeyString +
                                                       VersionInfo.MajorIntrasisVersion + "." +
                                                       VersionInfo.MinorIntrasisVersion;

    /// <summary>
    /// Opens the machine key on every read. A missing key or value gives the constant; a stored
    /// value has environment variables expanded, so %PUBLIC%\Intrasis becomes the public profile
    /// path followed by \Intrasis.
    /// </summary>
    [XmlIgnore]
    public static string DefaultDataPath
    {
        get
        {
            RegistryKey base_key = Registry.LocalMachine.OpenSubKey(BaseKeyString);
            return base_key == null
                ? DefaultDefaultDataPath
                : Environment.ExpandEnvironmentVariables(base_key.GetValue("DefaultDataPath")?.ToString() ??
                                                         DefaultDefaultDataPath);
        }
    }

    /// <summary>
    /// Same lookup as DefaultDataPath, using the DefaultDatabasePath value and its own fallback.
    /// </summary>
    [XmlIgnore]
    public static string DefaultDatabasePath
    {
        get
        {
            RegistryKey base_key = Registry.LocalMachine.OpenSubKey(BaseKeyString);
            return base_key == null
                ? DefaultDefaultDatabasePath
                : Environment.ExpandEnvironmentVariables(base_key.GetValue("DefaultDatabasePath")?.ToString() ??
                                                         DefaultDefaultDatabasePath);
        }
    }

    /// <summary>
    /// Null when the key or value is missing; unlike the path properties, no environment variables
    /// are expanded.
    /// </summary>
    [XmlIgnore]
    public static string TileRequestsLogFile
    {
        get
        {
            RegistryKey base_key = Registry.LocalMachine.OpenSubKey(BaseKeyString);
            return base_key?.GetValue("TileRequestsLogFile")?.ToString();
        }
    }

    /// <summary>
    /// With the fallback database path this is C:\Intrasis\Database\DatabaseTemplates.
    /// </summary>
    [XmlIgnore]
    public static string DatabaseTemplatesPath => Path.Combine(DefaultDatabasePath, "DatabaseTemplates");

    /// <summary>
    /// Returns the export.gdb folder under DefaultDataPath, building it on first use by copying the
    /// files of the export.gdb template in the Data folder beside the executing assembly; returns
    /// an empty string when the template is absent or any step throws.
    /// </summary>
    [XmlIgnore]
    public static string GeoDatabaseFolder
    {
        get
        {
            string file_gdb = Path.Combine(DefaultDataPath, "export.gdb");
            // An existing folder is returned as it stands, without checking its contents.
            if (Directory.Exists(file_gdb))
            {
                return file_gdb;
            }

            try
            {
                // The target is created before the template is checked, so both failure branches
                // remove it again.
                Directory.CreateDirectory(file_gdb);
                string copy_file_gdb = Path.Combine(
                    Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "Data",
                    "export.gdb");

                if (Directory.Exists(copy_file_gdb))
                {
                    // Only top-level files are copied; subfolders of the template are not.
                    foreach (string copy_file in Directory.GetFiles(copy_file_gdb))
                    {
                        // File.Copy does not overwrite, so a file already present in the target
                        // throws and sends control to the catch block.
                        File.Copy(copy_file, Path.Combine(file_gdb, Path.GetFileName(copy_file)));
                    }
                }
                else
                {
                    // Don't leave an empty file geodatabase folder if the copy source template is missing.
                    if (Directory.Exists(file_gdb))
                    {
                        Directory.Delete(file_gdb);
                    }

                    // An empty string, not null, tells callers no geodatabase is available.
                    return string.Empty;
                }
            }
            catch (Exception exception)
            {
                Logging.DebugLog(exception.ToString());

                if (Directory.Exists(file_gdb))
                {
                    Directory.Delete(file_gdb);
                }

                return string.Empty;
            }

            return file_gdb;
        }
    }

    /// <summary>
    /// Reads Install_Dir with environment variables expanded; a missing key or value falls back to
    /// the database path constant, C:\Intrasis\Database.
    /// </summary>
    [XmlIgnore]
    public static string IntrasisInstallPath
    {
        get
        {
            RegistryKey base_key = Registry.LocalMachine.OpenSubKey(BaseKeyString);
            return base_key == null
                ? DefaultDefaultDatabasePath
                : Environment.ExpandEnvironmentVariables(base_key.GetValue("Install_Dir")?.ToString() ??
                                                         DefaultDefaultDatabasePath);
        }
    }

    /// <summary>
    ///     Location of MapWinGIS.
    /// </summary>
    [XmlIgnore]
    public static string MapWinGIS
    {
        // Unlike the data and database paths, the stored value is used without environment
        // variable expansion.
        get
        {
            RegistryKey base_key = Registry.LocalMachine.OpenSubKey(BaseKeyString);
            return base_key == null
                ? DefaultMapWinGIS
                : base_key.GetValue("MapWinGIS")?.ToString() ?? DefaultMapWinGIS;
        }
    }

    /// <summary>
    /// Static and marked XmlIgnore, so it lives only for the process and is never written to the
    /// options file.
    /// </summary>
    [XmlIgnore]
    public static bool QlrDynamicLoading { get; set; }

    /// <summary>
    /// Equal values return early here and in the other setters, so no change notification is raised
    /// for them.
    /// </summary>
    public bool GpsAutoPan
    {
        get => _gpsAutoPan;
        set
        {
            if (_gpsAutoPan == value)
            {
                return;
            }

            _gpsAutoPan = value;
            OnPropertyChanged(GpsAutoPanProperty);
        }
    }

    /// <summary>
    /// No equality check: every assignment raises a change notification, even with the current
    /// value.
    /// </summary>
    public bool Use3D
    {
        get => _use3D;
        set
        {
            _use3D = value;
            OnPropertyChanged(Use3DProperty);
        }
    }

    /// <summary>
    /// Load replaces this path whenever it does not name an existing file.
    /// </summary>
    public string DefaultLayoutTemplate
    {
        get => _defaultLayoutTemplate;
        set
        {
            if (_defaultLayoutTemplate == value)
            {
                return;
            }

            _defaultLayoutTemplate = value;
            OnPropertyChanged(DefaultLayoutTemplateProperty);
        }
    }

    /// <summary>
    /// Serialized under the element name SelectionColor as eight hex digits of ARGB, so the opaque
    /// default (255, 230, 0) is written as FFFFE600. The setter goes through SelectionColor and
    /// therefore raises a notification when the loaded colour differs from the field default.
    /// </summary>
    [XmlElement(nameof(SelectionColor))]
    public string SelectionColorXml
    {
        get => ColorToXml(_selectionColor);
        set => SelectionColor = ColorFromXml(value, _selectionColor);
    }

    /// <summary>
    /// Color == also compares name and known-colour state, so a named colour and an ARGB colour
    /// with the same channels count as different here.
    /// </summary>
    [XmlIgnore]
    public Color SelectionColor
    {
        get => _selectionColor;
        set
        {
            if (_selectionColor == value)
            {
                return;
            }

            _selectionColor = value;
            OnPropertyChanged(SelectionColorProperty);
        }
    }

    /// <summary>
    /// Same scheme as SelectionColorXml; the default (68, 172, 210) is written as FF44ACD2.
    /// </summary>
    [XmlElement(nameof(GisViewColor))]
    public string GisViewColorXml
    {
        get => ColorToXml(_gisViewColor);
        set => GisViewColor = ColorFromXml(value, _gisViewColor);
    }

    [XmlIgnore]
    public Color GisViewColor
    {
        get => _gisViewColor;
        set
        {
            if (_gisViewColor == value)
            {
                return;
            }

            _gisViewColor = value;
            OnPropertyChanged(GisViewColorProperty);
        }
    }

    /// <summary>
    /// Same scheme; the default (206, 210, 214) is written as FFCED2D6.
    /// </summary>
    [XmlElement(nameof(DbViewColor))]
    public string DbViewColorXml
    {
        get => ColorToXml(_dbViewColor);
        set => DbViewColor = ColorFromXml(value, _dbViewColor);
    }

    [XmlIgnore]
    public Color DbViewColor
    {
        get => _dbViewColor;
        set
        {
            if (_dbViewColor == value)
            {
                return;
            }

            _dbViewColor = value;
            OnPropertyChanged(DbViewColorProperty);
        }
    }

    [XmlElement(nameof(IntrasisTableColor))]
    public string IntrasisTableColorXml
    {
        get => ColorToXml(_intrasisTableColor);
        set => IntrasisTableColor = ColorFromXml(value, _intrasisTableColor);
    }

    [XmlIgnore]
    public Color IntrasisTableColor
    {
        get => _intrasisTableColor;
        set
        {
            if (_intrasisTableColor == value)
            {
                return;
            }

            _intrasisTableColor = value;
            OnPropertyChanged(IntrasisTableColorProperty);
        }
    }

    [XmlElement(nameof(TableTabColor))]
    public string TableTabColorXml
    {
        get => ColorToXml(_tableTabColor);
        set => TableTabColor = ColorFromXml(value, _tableTabColor);
    }

    [XmlIgnore]
    public Color TableTabColor
    {
        get => _tableTabColor;
        set
        {
            if (_tableTabColor == value)
            {
                return;
            }

            _tableTabColor = value;
            OnPropertyChanged(TableTabColorProperty);
        }
    }

    /// <summary>
    /// Set to 12 when Load builds defaults; a 0 read from an existing file is kept.
    /// </summary>
    public int TableTextSize
    {
        get => _tableTextSize;
        set
        {
            if (_tableTextSize == value)
            {
                return;
            }

            _tableTextSize = value;
            OnPropertyChanged(TableTextSizeProperty);
        }
    }

    /// <summary>
    /// A 0 read from a file makes Load reset this to 9 and the font to Segoe UI.
    /// </summary>
    public int TextTabTextSize
    {
        get => _textTabTextSize;
        set
        {
            if (_textTabTextSize == value)
            {
                return;
            }

            _textTabTextSize = value;
            OnPropertyChanged(TextTabTextSizeProperty);
        }
    }

    /// <summary>
    /// Null makes Load restore Segoe UI together with size 9; an empty string is kept.
    /// </summary>
    public string TextTabFont
    {
        get => _textTabFont;
        set
        {
            if (_textTabFont == value)
            {
                return;
            }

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
            {
                return;
            }

            _windowTextSize = value;
            OnPropertyChanged(WindowTextSizeProperty);
        }
    }

    /// <summary>
    ///     Databases.xml file storing the list of available databases.
    /// </summary>
    [XmlIgnore] internal static string DatabasesFile => Path.Combine(SettingsFolder, "Databases.xml");

    /// <summary>
    ///     Location where the settings file is saved. User's MyDocuments/Intrasis 4.
    /// </summary>
    public static string SettingsFolder
    {
        // Creates Documents\Intrasis 4 on demand on every read; creation errors are swallowed, so
        // the path is returned even when the folder could not be made, and later file access there
        // fails instead.
        get
        {
            string user_settings_folder = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                "Intrasis 4");
            try
            {
                if (!Directory.Exists(user_settings_folder))
                {
                    Directory.CreateDirectory(user_settings_folder);
                }
            }
            catch
            {
            }

            return user_settings_folder;
        }
    }

    /// <summary>
    /// Reads the value named after openType.ToString() under the user InitialFolders key. A stored
    /// path that is neither an existing file nor an existing folder is deleted from the registry
    /// and null is returned, as it is when nothing is stored.
    /// </summary>
    public static string GetInitialFolder(OpenType openType)
    {
        try
        {
            string stored_folder = Registry.CurrentUser.OpenSubKey(BaseUserKeyString + @"InitialFolders")
                ?.GetValue(openType.ToString())?.ToString();

            if (stored_folder != null && !File.Exists(stored_folder) && !Directory.Exists(stored_folder))
            {
                DeleteStoredInitialFolder(openType);
                return null;
            }

            return stored_folder;
        }
        catch (Exception exception)
        {
            Logging.DebugLog(exception.ToString());
        }

        // Reading the user's last-used folder is optional; save/open dialogs can still
        // run with their default folder.
        return null;
    }

    /// <summary>
    /// Opens the key for writing or creates it, then stores the folder under the openType name; any
    /// registry error, including a null folder rejected by SetValue, is logged and ignored.
    /// </summary>
    public static void SetInitialFolder(OpenType openType, string folder)
    {
        try
        {
            RegistryKey initial_folders_key =
                Registry.CurrentUser.OpenSubKey(BaseUserKeyString + @"InitialFolders", true) ??
                Registry.CurrentUser.CreateSubKey(BaseUserKeyString + @"InitialFolders");
            initial_folders_key?.SetValue(openType.ToString(), folder);
        }
        catch (Exception exception)
        {
            Logging.DebugLog(exception.ToString());
        }
    }

    /// <summary>
    /// Returns false on every call; no setting is read.
    /// </summary>
    public static bool GetFixRasterGeoreference()
    {
        try
        {
            return false;
        }
        catch (Exception exception)
        {
            Logging.DebugLog(exception.ToString());
        }

        return false;
    }

    /// <summary>
    /// Only a DWORD of 1 under the user base key enables this; a text value, another number or a
    /// missing value gives false, because the as cast yields null for anything that is not an int.
    /// </summary>
    public static bool GetEnableAllDrawTools()
    {
        try
        {
            object all_draw_tools_obj =
                Registry.CurrentUser.OpenSubKey(BaseUserKeyString, false)?.GetValue("EnableAllDrawTools");
            int? all_draw_tools = all_draw_tools_obj as int?;
            return all_draw_tools == 1;
        }
        catch (Exception exception)
        {
            Logging.DebugLog(exception.ToString());
        }

        return false;
    }

    /// <summary>
    /// Same rule as GetEnableAllDrawTools, for the EnableDebugTools value.
    /// </summary>
    public static bool GetEnableDebugTools()
    {
        try
        {
            object all_debug_tools_obj =
                Registry.CurrentUser.OpenSubKey(BaseUserKeyString, false)?.GetValue("EnableDebugTools");
            int? all_debug_tools = all_debug_tools_obj as int?;
            return all_debug_tools == 1;
        }
        catch (Exception exception)
        {
            Logging.DebugLog(exception.ToString());
        }

        return false;
    }

    /// <summary>
    /// Reads the versioned machine key; only a DWORD equal to 1 returns true, and a missing key or
    /// value returns false.
    /// </summary>
    public static bool GetDisableSaveProgressBar()
    {
        try
        {
            RegistryKey base_key = Registry.LocalMachine.OpenSubKey(BaseKeyString);
            if (base_key == null)
            {
                return false;
            }

            object disable_value_obj = base_key.GetValue("DisableSaveProgressBar");
            if (disable_value_obj == null)
            {
                return false;
            }

            return disable_value_obj is int value && value == 1;
        }
        catch (Exception exception)
        {
            Logging.DebugLog(exception.ToString());
        }

        return false;
    }

    /// <summary>
    /// Data subfolder of SettingsFolder, created on demand with errors swallowed; Load puts the
    /// default layout template here.
    /// </summary>
    private static string SettingsDataFolder
    {
        get
        {
            string properties_folder = Path.Combine(SettingsFolder, "Data");
            try
            {
                if (!Directory.Exists(properties_folder))
                {
                    Directory.CreateDirectory(properties_folder);
                }
            }
            catch
            {
            }

            return properties_folder;
        }
    }

    private static string OptionsFile => Path.Combine(SettingsFolder, "IntrasisOptions.xml");

    /// <summary>
    /// Called by GetInitialFolder for a stale path; a missing key is skipped by the null check and
    /// other errors are logged.
    /// </summary>
    private static void DeleteStoredInitialFolder(OpenType openType)
    {
        try
        {
            RegistryKey initial_folders_key =
                Registry.CurrentUser.OpenSubKey(BaseUserKeyString + @"InitialFolders", true);
            initial_folders_key?.DeleteValue(openType.ToString());
        }
        catch (Exception exception)
        {
            Logging.DebugLog(exception.ToString());
        }
    }


    /// <summary>
    /// Builds the singleton: deserialize the options file if present, otherwise or on any failure
    /// start from defaults, then make sure the layout template exists and save if anything was
    /// defaulted.
    /// </summary>
    private static IntrasisOptions Load()
    {
        bool use_defaults = false;
        try
        {
            string options_file = OptionsFile;
            if (File.Exists(options_file))
            {
                using StreamReader stream_reader = new(options_file, Encoding.UTF8);

                // DTD processing is prohibited, so a file that contains a DTD throws and Load
                // falls back to defaults.
                XmlReader reader = new XmlTextReader(stream_reader) { DtdProcessing = DtdProcessing.Prohibit };
                // Assigns the field directly; a null result is treated below like a missing file.
                _instance = Serializer.Deserialize(reader) as IntrasisOptions;
            }
            else
            {
                use_defaults = true;
            }
        }
        catch (Exception exception)
        {
            Logging.DebugLog("Exception in Load(): {0}", exception.ToString());
            use_defaults = true;
        }

        bool save_instance = false;
        // Defaults replace the whole object, so settings in an unreadable file are lost once the
        // defaults are saved over it.
        if (use_defaults || _instance == null)
        {
            _instance = new IntrasisOptions();
            _instance.SelectionColor = ColorFromRgb(255, 230, 0);
            _instance.GisViewColor = ColorFromRgb(68, 172, 210);
            _instance.DbViewColor = ColorFromRgb(206, 210, 214);
            _instance.IntrasisTableColor = ColorFromRgb(206, 210, 214);
            _instance.TableTabColor = ColorFromRgb(68, 172, 210);
            _instance.TableTextSize = 12;
            _instance.TextTabTextSize = 9;
            _instance.TextTabFont = "Segoe UI";
            _instance.WindowTextSize = 12;
            _instance.Use3D = true;
            // Saving here writes the file on first run so the next start reads it.
            save_instance = true;
        }
        else if ((_instance.TextTabTextSize == 0) || (_instance.TextTabFont == null))
        {
            _instance.TextTabTextSize = 9;
            _instance.TextTabFont = "Segoe UI";
        }

        // File.Exists returns false for null, so a new object always takes this branch; its
        // template becomes Documents\Intrasis 4\Data\DefaultLayoutTemplate.xml.
        if (!File.Exists(_instance.DefaultLayoutTemplate))
        {
            save_instance = true;
            // The new path is kept and saved even if the copy below fails or has no source, and
            // the next Load tries the copy again because the file is still missing.
            _instance.DefaultLayoutTemplate = Path.Combine(SettingsDataFolder, "DefaultLayoutTemplate.xml");
            Logging.DebugLog("DefaultLayoutTemplate set to: {0}", _instance.DefaultLayoutTemplate);
            if (!File.Exists(_instance.DefaultLayoutTemplate))
            {
                try
                {
                    string properties_file = Path.Combine(
                        Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "Data",
                        "DefaultLayoutTemplate.xml");

                    if (File.Exists(properties_file))
                    {
                        File.Copy(properties_file, _instance.DefaultLayoutTemplate);
                    }
                }
                catch (Exception exception)
                {
                    // Default layout template is a UI convenience; copy failure is non-fatal.
                    Logging.DebugLog(
                        $"IntrasisOptions.Load() Exception copying DefaultLayoutTemplate: {exception}");
                }
            }
        }

        if (save_instance)
        {
            _instance.Save();
        }

        return _instance;
    }

    /// <summary>
    /// Overwrites the options file in UTF-8 with the shared instance; failures are logged and not
    /// rethrown, so a caller cannot tell the save failed.
    /// </summary>
    public void Save()
    {
        try
        {
            using StreamWriter stream_writer = new(OptionsFile, false, Encoding.UTF8);
            Serializer.Serialize(stream_writer, _instance);
        }
        catch (Exception exception)
        {
            Logging.DebugLog("Exception in Save(): {0}", exception.ToString());
        }
    }

    private static Color ColorFromRgb(byte r, byte g, byte b)
    {
        return Color.FromArgb(r, g, b);
    }

    private static string ColorToXml(Color color)
    {
        return color.ToArgb().ToString("X8", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Parses eight hex digits back into ARGB, alpha included. Invalid text makes int.Parse throw;
    /// during deserialization that exception reaches Load, which then discards the file and uses
    /// defaults.
    /// </summary>
    private static Color ColorFromXml(string value, Color fallback)
    {
        return string.IsNullOrEmpty(value)
            ? fallback
            : Color.FromArgb(int.Parse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
    }
}
