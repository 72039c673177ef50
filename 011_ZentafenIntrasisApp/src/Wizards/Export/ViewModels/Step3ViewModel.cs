/*
 * Lets the user choose where the export goes and writes that choice into the ExportData shared
 * with the other wizard steps. The ExportTargetType setter drives the choice. Every target kind
 * except the default geodatabase opens a folder, create or file dialog, then fills Directory,
 * FileType and TargetFileName from the result, and restores the previous kind on cancel.
 * TargetName and the chosen target depend on each other, so the setter may assign TargetName,
 * whose own setter then adjusts the file name. The step is complete once Directory and TargetName
 * are both non-empty, and a successful choice moves the wizard to the next step.
 */
namespace Zentafen.IntrasisApp.Wizards.Export.ViewModels
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using Db.Common;
    using Dialogs;
    using Dialogs.ViewModels;
    using Zentafen.Common;
    using Zentafen.Map.Interfaces;
    using Zentafen.Translations;
    using IntrasisApp.Dialogs;
    using UIBase;
    using UIBase.Components;
    using UIBase.Dialogs.Service;
    using UIBase.Dialogs.Service.FrameworkDialogs;
    using UIBase.Dialogs.Service.FrameworkDialogs.FolderBrowse;
    using UIBase.Dialogs.Service.FrameworkDialogs.OpenFile;
    using UIBase.Dialogs.Service.FrameworkDialogs.SaveFile;

    public class Step3ViewModel : WizardStepBaseViewModel
    {
        /// <summary>
        /// Shared with the other export steps; this step writes Directory, FileType and
        /// TargetFileName, which the final step reads to build its remarks.
        /// </summary>
        readonly ExportData _exportData;
        readonly IDbSession _dbSession;
        /// <summary>
        /// Used only to advance the wizard after a target is chosen; it may be null, which the
        /// null-conditional calls allow.
        /// </summary>
        ExportWizardViewModel _exportWizardViewModel;

        public Step3ViewModel(ExportWizardViewModel exportWizardViewModel, ExportData exportData, IDbSession dbSession) : base(Strings.TargetLocation, Strings.TargetLocationExplained)
        {
            _exportWizardViewModel = exportWizardViewModel;
            _dbSession = dbSession;
            _exportData = exportData;
            // Starts on the default geodatabase folder, matching the DefaultGdb kind set below.
            _exportData.FileType = FileType.GDB;
            _exportData.Directory = ZentafenOptions.GeoDatabaseFolder;
            // Set default export target type
            _exportTargetType = ExportTargetType.DefaultGdb;
            // The field is set directly rather than through ExportTargetType, so no dialog opens
            // and the wizard does not jump ahead while the step is being built. Completeness then
            // depends only on whether a TargetName already exists, such as the one the graphics
            // step builds.
            CheckIfComplete();
        }

        public string TargetName
        {
            get
            {
                return _exportData.TargetName;
            }

            set
            {
                // The early return on an unchanged name also stops a reentry from the
                // ExportTargetType setter from rewriting the file name when the chosen file
                // already has that name.
                if (_exportData.TargetName == value) return;
                _exportData.TargetName = value;
                // For new file targets the file name follows the new name, keeping the old extension
                // lowercased, e.g. "Site.SHP" renamed "Pits" becomes "Pits.shp".
                switch (ExportTargetType)
                {
                    // For an existing GeoPackage, the chosen file name stays as picked and only
                    // TargetName changes.
                    case ExportTargetType.AddToGeoPackage:
                        break;
                    case ExportTargetType.NewFile:

                        // With no file chosen yet there is no extension to keep, so only
                        // TargetName changes.
                        if (!string.IsNullOrEmpty(_exportData.TargetFileName))
                        {
                            var ext = Path.GetExtension(_exportData.TargetFileName);
                            _exportData.TargetFileName = value + ext.ToLower();
                        }
                        break;
                }
                // Re-evaluated because a blank name makes the step incomplete.
                CheckIfComplete();
                OnPropertyChanged(TargetNameProperty);
            }
        }

        //
        // TargetName Property
        // 
        public static string TargetNameProperty
        {
            get
            {
                return "TargetName";
            }
        }

        public ExportTargetType ExportTargetType
        {
            get
            {
                return _exportTargetType;
            }

            set
            {
                if (_exportTargetType == value) return;

                // Kept so the choice can be undone when the dialog is cancelled or its result is
                // rejected.
                var oldValue = _exportTargetType;
                // Assigned before the dialogs run, so any TargetName assignment made below already
                // sees the new kind in its own switch.
                _exportTargetType = value;

                // Set to true only when the target fields have been filled; it stays false on
                // cancel.
                bool completed = false;

                switch (value)
                {
                    case ExportTargetType.DefaultGdb:
                        _exportData.FileType = FileType.GDB;
                        _exportData.Directory = ZentafenOptions.GeoDatabaseFolder;
                        completed = true;
                        break;
                    case ExportTargetType.OtherGdb:
                        // For another geodatabase, the picked folder is accepted only when its
                        // path ends in .gdb; any other folder counts as cancelled.
                        var dialog = new FolderBrowserDialogViewModel();
                        dialog.Description = Strings.ChooseAFilebasedGeodatabase;
                        // Starts in the folder remembered from the last geodatabase pick, or else
                        // in the session's export path.
                        var path = ZentafenOptions.GetInitialFolder(OpenType.GeoDatabase);
                        if (!string.IsNullOrWhiteSpace(path))
                        {
                            dialog.SelectedPath = path;
                        }
                        else
                        {
                            dialog.SelectedPath = _dbSession.IdfFile.ExportPath;
                        }
                        if (DialogService.Instance.ShowFolderBrowserDialog(this, dialog).GetValueOrDefault() && dialog.SelectedPath.EndsWith(".gdb"))
                        {
                            _exportData.Directory = dialog.SelectedPath;
                            _exportData.FileType = FileType.GDB;
                            // Remembers the parent of the .gdb folder so the next browse opens
                            // beside it; picking C:\Data\Site.gdb stores C:\Data.
                            ZentafenOptions.SetInitialFolder(OpenType.GeoDatabase, Path.GetDirectoryName(dialog.SelectedPath));
                            completed = true;
                        }
                        break;
                    case ExportTargetType.NewGdb:
                        var vm = new CreateGeoDatabaseViewModel(_dbSession);
                        var result = DialogService.Instance.ShowDialog<CreateGeoDatabaseDialog>(this, vm);
                        if (result.GetValueOrDefault())
                        {
                            // A file geodatabase is itself the directory, so no file name is kept.
                            // Any other kind becomes an Access .mdb named after the dialog's Name,
                            // inside its Path.
                            if (vm.GeoDatabaseType == Zentafen.Map.GeoDatabaseType.FileGeoDatabase)
                            {
                                _exportData.FileType = FileType.GDB;
                                _exportData.Directory = vm.FullPath;
                                _exportData.TargetFileName = string.Empty;

                            }
                            else
                            {
                                _exportData.FileType = FileType.MDB;
                                _exportData.Directory = vm.Path;
                                _exportData.TargetFileName = vm.Name + ".mdb";
                            }
                            completed =  true;
                        }
                        break;
                    case ExportTargetType.AddToGeoPackage:
                        // Adding to a GeoPackage requires an existing .gpkg file
                        // (CheckFileExists), unlike the new-file case below.
                        var geoPackageDialog = new OpenFileDialogViewModel();
                        geoPackageDialog.Title = Strings.SelectFileToExportLayerTo;
                        var filter = new FileDialogFilterBuilder();
                        filter.Add("GeoPackage", ".gpkg");
                        geoPackageDialog.DefaultExt = ".gpkg";

                        geoPackageDialog.Filter = filter.GetFilter();
                        geoPackageDialog.FileName = TargetName;
                        geoPackageDialog.CheckPathExists = true;
                        geoPackageDialog.CheckFileExists = true;
                        geoPackageDialog.InitialDirectory = ZentafenOptions.GetInitialFolder(OpenType.ExportFile);
                        if (string.IsNullOrWhiteSpace(geoPackageDialog.InitialDirectory))
                        {
                            geoPackageDialog.InitialDirectory = _dbSession?.IdfFile.ExportPath;
                        }
                        if (DialogService.Instance.ShowOpenFileDialog(this, geoPackageDialog) == true)
                        {
                            _exportData.Directory = Path.GetDirectoryName(geoPackageDialog.FileName);
                            // TargetName is taken from the file name only when it is blank.
                            // Assigning it goes through the TargetName setter, which leaves the
                            // file name alone for this kind, and TargetFileName is set right after
                            // anyway.
                            if (string.IsNullOrWhiteSpace(TargetName))
                            {
                                TargetName = Path.GetFileNameWithoutExtension(geoPackageDialog.FileName);
                            }
                            _exportData.TargetFileName = Path.GetFileName(geoPackageDialog.FileName);
                            ZentafenOptions.SetInitialFolder(OpenType.ExportFile, _exportData.Directory);
                            _exportData.FileType = FileType.GeoPackage;
                            completed = true;
                        }
                        break;

                    case ExportTargetType.NewFile:
                        var fileDialog = new SaveFileDialogViewModel();
                        // Layer and graphics exports offer spatial formats with .shp as the
                        // default. Every other export type offers table formats with .xlsx as the
                        // default.
                        if (_exportData.ExportType.Equals(ExportType.Layer) || _exportData.ExportType.Equals(ExportType.Graphics))
                        {
                            fileDialog.Title = Strings.SelectFileToExportLayerTo;
                            filter = new FileDialogFilterBuilder();
                            filter.Add("Shapefile", ".shp");
                            filter.Add("GeoPackage", ".gpkg");
                            filter.Add("GML File (*.gml)", ".gml");
                            fileDialog.DefaultExt = ".shp";

                        }
                        else
                        {
                            fileDialog.Title = Strings.SelectFileToExportTableTo;
                            filter = new FileDialogFilterBuilder();
                            filter.Add("Microsoft Access Database (.accdb)", "accdb");
                            filter.Add("dBase File (*.dbf)", ".dbf");
                            filter.Add("Excel Workbook (*.xlsx)", ".xlsx");
                            filter.Add("Text Document (*.txt)", ".txt");
                            filter.Add("GeoPackage", ".gpkg");

                            fileDialog.DefaultExt = ".xlsx";
                        }

                        fileDialog.Filter = filter.GetFilter();
                        fileDialog.FileName = TargetName;
                        fileDialog.CheckPathExists = true;
                        // The file may be new, so only its folder must exist; AddExtension appends
                        // the default extension when the user types none.
                        fileDialog.CheckFileExists = false;
                        fileDialog.AddExtension = true;
                        fileDialog.InitialDirectory = ZentafenOptions.GetInitialFolder(OpenType.ExportFile);
                        if (string.IsNullOrWhiteSpace(fileDialog.InitialDirectory))
                        {
                            fileDialog.InitialDirectory = _dbSession?.IdfFile.ExportPath;
                        }
                        if (DialogService.Instance.ShowSaveFileDialog(this, fileDialog) == true)
                        {
                            completed = true;
                            _exportData.Directory = Path.GetDirectoryName(fileDialog.FileName);
                            _exportData.TargetFileName = Path.GetFileName(fileDialog.FileName);
                            ZentafenOptions.SetInitialFolder(OpenType.ExportFile, _exportData.Directory);

                            // The extension is lowercased before matching, so Site.SHP maps to
                            // SHP. An extension that is not listed, or no extension at all, leaves
                            // FileType as it was.
                            var ext = Path.GetExtension(fileDialog.FileName);
                            ext = ext?.ToLower() ?? string.Empty;
                            switch (ext)
                            {
                                case ".accdb":
                                    _exportData.FileType = FileType.Accdb;
                                    break;
                                case ".dbf":
                                    _exportData.FileType = FileType.DBF;
                                    break;
                                case ".gml":
                                    _exportData.FileType = FileType.GML;
                                    break;
                                case ".gpkg":
                                    _exportData.FileType = FileType.GeoPackage;
                                    break;
                                case ".mdb":
                                    _exportData.FileType = FileType.MDB;
                                    break;
                                case ".shp":
                                    _exportData.FileType = FileType.SHP;
                                    break;
                                case ".txt":
                                    _exportData.FileType = FileType.TXT;
                                    break;
                                case ".xls":
                                    _exportData.FileType = FileType.XLS;
                                    break;
                                case ".xlsx":
                                    _exportData.FileType = FileType.Xlsx;
                                    break;

                            }

                            // TargetName follows the file name, except when a non-blank name is
                            // exported into a GeoPackage, where the name is kept. Because the kind
                            // is already NewFile, the TargetName setter then rewrites
                            // TargetFileName with the lowercased extension. For example, Site.SHP
                            // becomes Site.shp when the name changes.
                            if (string.IsNullOrWhiteSpace(TargetName) || _exportData.FileType != FileType.GeoPackage)
                            {
                                TargetName = Path.GetFileNameWithoutExtension(fileDialog.FileName);
                            }

                            // Only a new-file target sets this flag; the other branches leave it
                            // as it was.
                            _exportData.DeleteTargetBeforeExport = true;
                        }
                        break;

                    case ExportTargetType.NotSet:
                        // NotSet never completes, so choosing it restores the previous kind.
                        completed = false;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(value));
                }

                // Undoes the kind on cancel. The notification below still fires, so a bound
                // control re-reads the restored value instead of showing the abandoned choice.
                if (!completed)
                {
                    _exportTargetType = oldValue;
                }

                CheckIfComplete();
                OnPropertyChanged(ExportTargetTypeProperty);

                // A completed choice advances the wizard, but only while this step is the one
                // shown, so setting the kind from elsewhere does not move the wizard.
                if (completed)
                {
                    if (_exportWizardViewModel?.CurrentStep == this)
                    {
                        _exportWizardViewModel?.NextCommand.Execute(null);
                    }
                }
            }
        }

        /// <summary>
        /// Sets IsComplete to whether both a directory and a target name are present.
        /// </summary>
        void CheckIfComplete()
        {
            IsComplete = !string.IsNullOrEmpty(_exportData.Directory) && !string.IsNullOrEmpty(_exportData.TargetName);
        }

        //
        // ExportTargetType Property
        // 
        public static string ExportTargetTypeProperty
        {
            get
            {
                return "ExportTargetType";
            }
        }

        [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Local", Justification = "Needed!!")]
        ExportTargetType _exportTargetType;


    }
}
