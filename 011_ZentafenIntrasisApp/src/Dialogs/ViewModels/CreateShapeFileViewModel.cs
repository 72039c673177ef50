/*
 * Lets the user pick a file path and a geometry type, then creates an empty shapefile through
 * MapWinGIS with one integer "Id" field. Browse opens a save-file dialog that starts from the
 * current path and writes the chosen file back into ShapefilePath. OnOk asks before overwriting,
 * deletes the old shapefile set, creates the new file, adds the field, then saves and closes it.
 * DialogResult becomes true only when every step succeeds; any failure is logged and the dialog
 * stays open.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Zentafen.Common;
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.SaveFile;
using MapWinGIS;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels;

public class CreateShapeFileViewModel : BaseDialogViewModel
{
    private readonly IDbSession _dbSession;
    private string _shapefilePath;

    public CreateShapeFileViewModel(IDbSession dbSession)
    {
        _dbSession = dbSession;

        // The starting path is the default data folder plus the translated "untitled" name and
        // ".shp", so OK is enabled as soon as the dialog opens.
        ShapefilePath = Path.Combine(ZentafenOptions.DefaultDataPath, Strings.Untitled + ".shp");

        CancelCommand = new RelayCommand(_ => DialogResult = false);
        // OK can run only while the path is non-empty; the ShapefilePath setter asks WPF to
        // requery this check.
        OkCommand = new RelayCommand(OnOk, _ => !string.IsNullOrEmpty(ShapefilePath));
        BrowseCommand = new RelayCommand(Browse);
        GeometryTypes = new List<GeometryTypeViewModel>
        {
            new(GeoObjectType.Point),
            new(GeoObjectType.Multipoint),
            new(GeoObjectType.Polygon),
            new(GeoObjectType.Polyline)
        };
        // Point, the first entry, is preselected so a geometry type is already chosen when the
        // dialog opens.
        SelectedGeometryType = GeometryTypes[0];
    }

    public static string ShapefilePathProperty => "ShapefilePath";

    public List<GeometryTypeViewModel> GeometryTypes { get; }

    public GeometryTypeViewModel SelectedGeometryType { get; set; }

    public string ShapefilePath
    {
        get => _shapefilePath;
        set
        {
            _shapefilePath = value;
            OnPropertyChanged(ShapefilePathProperty);
            // Forces WPF to re-evaluate every CanExecute, so OK is enabled or disabled as soon as
            // the path is emptied or filled.
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }
    }

    public System.Windows.Input.ICommand OkCommand { get; set; }
    public System.Windows.Input.ICommand CancelCommand { get; }
    public System.Windows.Input.ICommand BrowseCommand { get; set; }

    /// <summary>
    /// Deletes each existing file in the same folder that shares the base name and has one of the
    /// listed extensions; missing files are skipped. For example, "C:\data\roads.shp" removes
    /// roads.shp, roads.dbf, roads.shx and so on. Nothing is deleted when Path.GetDirectoryName
    /// returns null, as it does for a root path.
    /// </summary>
    private static void DeleteShapefile(string shapefileName)
    {
        var path = Path.GetDirectoryName(shapefileName);
        var name = Path.GetFileNameWithoutExtension(shapefileName);
        if (path is null) return;
        var filenamesToBeDeleted = new List<string>();
        filenamesToBeDeleted.Add("shp");
        filenamesToBeDeleted.Add("dbf");
        filenamesToBeDeleted.Add("shx");
        filenamesToBeDeleted.Add("sbx");
        filenamesToBeDeleted.Add("sbn");
        filenamesToBeDeleted.Add("prj");
        filenamesToBeDeleted.Add("cpg");
        foreach (var extension in filenamesToBeDeleted)
        {
            var shapefile = Path.Combine(path, name + "." + extension);
            if (File.Exists(shapefile)) File.Delete(shapefile);
        }
    }

    private void OnOk(object param)
    {
        try
        {
            // The prompt appears only when the .shp file itself exists; any answer but Yes returns
            // and leaves the dialog open with nothing changed.
            if (File.Exists(ShapefilePath))
            {
                var result = DialogService.Instance.ShowMessageBox(this,
                    Strings.FileAlreadyExistOverwriteExistingFile, Strings.Save, MessageBoxButton.YesNo,
                    MessageBoxImage.Question);
                if (result != MessageBoxResult.Yes) return;
                // Always delete the main (and associated) file(s) since the creation of a new Shapefile object from scratch doesn't work.
                DeleteShapefile(ShapefilePath);
            }

            var geoType = SelectedGeometryType.GeoObjectType.ToShpfileType();
            var shapefile = new Shapefile();
            // CreateNew reports failure by returning false; the library's message for
            // LastErrorCode is logged and the dialog stays open.
            if (!shapefile.CreateNew(ShapefilePath, geoType))
            {
                var errorCode = shapefile.LastErrorCode;
                var errorMsg = shapefile.get_ErrorMsg(errorCode);
                Kernel32.DebugLog("Failed to create Shapefile: {0}", errorMsg);
                return;
            }
            // Table editing must be started before a field can be added, and it is stopped again
            // before Save.
            shapefile.StartEditingTable();
            // Adds the integer field "Id" with width 8 and precision 8; EditAddField returns -1 on
            // failure.
            var res = shapefile.EditAddField("Id", FieldType.INTEGER_FIELD, 8, 8);
            if (res == -1)
            {
                var errorCode = shapefile.LastErrorCode;
                var errorMsg = shapefile.get_ErrorMsg(errorCode);
                Kernel32.DebugLog("EditAddField() Error: {0}", errorMsg);
                return;
            }
            // The order stop editing, save, close writes the table changes to disk before the file
            // handle is released.
            shapefile.StopEditingTable();
            shapefile.Save();
            shapefile.Close();
        }
        catch (System.Exception ex)
        {
            // Any exception raised during creation is logged, and the early return keeps
            // DialogResult unset.
            Kernel32.DebugLog(ex.ToString());
            return;
        }

        // Reached only after the file was created, saved and closed.
        DialogResult = true;
    }

    /// <summary>
    /// Seeds the save dialog with the current file name, its folder and its extension, for example
    /// ".shp". If the folder cannot be taken from the path, the directory part of the default data
    /// path is used. ShapefilePath changes only when the dialog returns true.
    /// </summary>
    private void Browse(object obj)
    {
        // Opens a file dialog through the DialogService
        var fileDialogParameters = new SaveFileDialogViewModel();
        fileDialogParameters.Filter = Strings.ShpFileFilter;
        fileDialogParameters.FileName = Path.GetFileName(ShapefilePath);
        if (!string.IsNullOrWhiteSpace(ShapefilePath))
            try
            {
                fileDialogParameters.InitialDirectory = Path.GetDirectoryName(ShapefilePath);
            }
            catch (System.Exception)
            {
            }

        if (string.IsNullOrWhiteSpace(fileDialogParameters.InitialDirectory))
            fileDialogParameters.InitialDirectory = Path.GetDirectoryName(ZentafenOptions.DefaultDataPath);
        fileDialogParameters.DefaultExt = Path.GetExtension(ShapefilePath);
        fileDialogParameters.Title = Strings.SaveToFile;
        fileDialogParameters.CheckPathExists = true;
        if (DialogService.Instance.ShowSaveFileDialog(this, fileDialogParameters) == true)
            ShapefilePath = fileDialogParameters.FileName;
    }
}

/// <summary>
/// Wraps one GeoObjectType for display and supplies its translated Name. Square has a name even
/// though the shapefile dialog never offers it; any other value throws when Name is read.
/// </summary>
public class GeometryTypeViewModel
{
    internal GeometryTypeViewModel(GeoObjectType geoObjectType) => GeoObjectType = geoObjectType;

    public GeoObjectType GeoObjectType { get; }

    public string Name => GeoObjectType switch
    {
        GeoObjectType.Point => Strings.Point,
        GeoObjectType.Multipoint => Strings.Multipoint,
        GeoObjectType.Polyline => Strings.Polyline,
        GeoObjectType.Polygon => Strings.Polygon,
        GeoObjectType.Square => Strings.Square,
        _ => throw new System.ApplicationException("Unknown GeoObjectType: " + GeoObjectType.ToString())
    };
}
