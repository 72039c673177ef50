using System;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Zentafen.Common;
using Zentafen.Common.Utils;
using Zentafen.Db.Common.Data;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Gml;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.UIBase.Components;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.SystemUtils;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Zentafen.Db.Common;
using Zentafen.Import.Utils;
using Zentafen.Map.Map;
using MapWinGIS;
using NetTopologySuite.Geometries;
using Field = MapWinGIS.Field;

namespace Zentafen.IntrasisApp.Wizards.Export.ViewModels
{
    /// <summary>
    /// Wizard for exporting data from Intrasis to various formats
    /// </summary>
    public class ExportWizardViewModel : WizardBaseViewModel
    {
        /// <summary>
        /// Created in the constructor and never replaced, so Init only acts if this field has
        /// somehow been cleared. The later steps are built lazily in GetNextStep, and step 3 and
        /// step 4 are rebuilt on each forward pass.
        /// </summary>
        private Step1ViewModel _step1ViewModel;
        private Step2ViewModel _step2ViewModel;
        private Step3ViewModel _step3ViewModel;
        private Step4ViewModel _step4ViewModel;
        readonly ExportData _exportData;
        private readonly GISViewViewModel _gv;
        private readonly IDbSessionHolder _dbSessionHolder;

        /// <inheritdoc />
        public ExportWizardViewModel(GISViewViewModel gv, IDbSessionHolder dbSessionHolder = null) :
            base(Translations.Strings.ExportWizard, ImageCacheMgr.GetImage("wizard"))
        {
            _gv = gv;
            // When no session holder is given, the GIS view supplies the session. Step 3 still
            // gets _gv.DbSession directly on the layer and table path.
            _dbSessionHolder = dbSessionHolder ?? _gv;

            _exportData = new ExportData();
            _step1ViewModel = new Step1ViewModel(_exportData);


            // The wizard always opens on step 1. The Set...ToExport calls that follow construction
            // refresh it through Init.
            CurrentStep = _step1ViewModel;
        }

        /// <summary>
        /// Name of the created file.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Set the layer to export
        /// </summary>
        /// <param name="layerToExport"></param>
        public void SetLayerToExport(ILayer layerToExport)
        {
            // Setting a layer always forces the Layer export type, whatever was set before.
            // Setting a table or graphics later does not override it.
            _exportData.ExportLayer = layerToExport;

            // Ensure the export type is set to Layer
            _exportData.ExportType = ExportType.Layer;

            // Init step 1 so that the correct data is shown
            _step1ViewModel.Init();
        }

        /// <summary>
        /// Set the table to export
        /// </summary>
        /// <param name="gt"></param>
        public void SetTableToExport(GISTable gt)
        {
            _exportData.ExportTable = gt;

            // A layer set earlier takes precedence. The table is stored, but the export type stays
            // Layer and step 1 is not re-initialised.
            if (_exportData.ExportLayer == null)
            {
                // Ensure the export type is set to Table
                _exportData.ExportType = ExportType.Table;

                // Init step 1 so that the correct data is shown
                _step1ViewModel.Init();
            }
        }

        /// <summary>
        /// Set the graphics map control to export
        /// </summary>
        /// <param name="mapControl"></param>
        public void SetGraphicsToExport(WpfMapControl mapControl)
        {
            _exportData.MapControl = mapControl;

            // Graphics only re-initialise step 1 when neither a layer nor a table is set. The
            // export type is not changed here.
            if (_exportData.ExportLayer == null && _exportData.ExportTable == null)
            {
                // Init step 1 so that the correct data is shown
                _step1ViewModel.Init();
            }
        }

        /// <summary>
        /// Controls what can be seen in the export wizard
        /// </summary>
        public bool GraphicsEnabled
        {
            get { return _exportData.GraphicsEnabled; }
            set { _exportData.GraphicsEnabled = value; }
        }

        /// <summary>
        /// Initializes the export data
        /// </summary>
        private void Init()
        {
            if (_step1ViewModel == null)
            {
                _step1ViewModel = new Step1ViewModel(_exportData);
                CurrentStep = _step1ViewModel;
            }
        }

        /// <summary>
        /// Called when the finish button is clicked.
        /// </summary>
        /// <returns>Return true to continue and false to wait for something</returns>
        protected override bool Finish()
        {
            switch (_exportData.ExportType)
            {
                case ExportType.Layer:

                    // Export the layer
                    ExportLayer();
                    break;

                case ExportType.Table:

                    // Export the DataTable
                    ExportTable(true);
                    break;

                case ExportType.Graphics:

                    // Export the graphics
                    ExportGraphics();
                    break;

            }

            // Closed by the wizard
            return true;
        }

        /// <summary>
        /// Called whenever the WizardStep has been changed.
        /// This is to get the ability to disable/enable the previous/next button and change text
        /// </summary>
        protected override bool GetHasMoreSteps() => CurrentStep != null && CurrentStep != _step4ViewModel;

        /// <summary>
        /// Get the have locale(help] index for current step
        /// Returned integers, see Help.
        /// </summary>
        /// <returns></returns>
        protected override int GetCurrentHelpSection()
        {
            // Help section ids for steps 1 to 4 in order. 0 means no step-specific help.
            if (CurrentStep == _step1ViewModel) { return 1300; }
            if (CurrentStep == _step2ViewModel) { return 1301; }
            if (CurrentStep == _step3ViewModel) { return 1302; }
            if (CurrentStep == _step4ViewModel) { return 1303; }

            return 0;
        }

        /// <summary>
        /// Get the next step
        /// </summary>
        /// <returns></returns>
        protected override WizardStepBaseViewModel GetNextStep()
        {
            if (CurrentStep == _step1ViewModel)
            {
                // Graphics go through step 2. Layers and tables skip it and go straight to step 3.
                if (_step1ViewModel.ExportType.Equals(ExportType.Graphics))
                {
                    // The graphics drawn in the map, only the selected ones when so chosen in step 1
                    _exportData.ExportGraphics = ExportData.GetGraphicElements(_exportData.MapControl, _exportData.OnlySelected);

                    // Sets the graphics type for the export data
                    if (_exportData.ExportGraphics.FirstOrDefault(kvp => kvp.Key == GraphicsType.Point).Value.Any())
                    {
                        _exportData.GraphicsType = GraphicsType.Point;
                    }
                    else if (_exportData.ExportGraphics.FirstOrDefault(kvp => kvp.Key == GraphicsType.Line).Value.Any())
                    {
                        _exportData.GraphicsType = GraphicsType.Line;
                    }
                    else
                        _exportData.GraphicsType = GraphicsType.Boundary;

                    // Default name as current date and time
                    _exportData.TargetName = $"{_exportData.GraphicsType}_{DateTime.Now:yyyyMMdd}_{DateTime.Now:HHmm}";

                    // A fresh step 2 is built each time, so it always starts from the current
                    // _exportData.
                    _step2ViewModel = new Step2ViewModel(_exportData);
                    return _step2ViewModel;
                }
                else
                {
                    // CurrentStep is set here before returning, unlike the step 2 branch. The base
                    // class may also set it from the returned value.
                    _step3ViewModel = new Step3ViewModel(this, _exportData, _gv.DbSession);

                    CurrentStep = _step3ViewModel;
                    return _step3ViewModel;
                }
            }
            else if (CurrentStep == _step2ViewModel)
            {
                // From step 2 the target is fixed to a new file, so the user is not asked to pick
                // a target in step 3.
                _step3ViewModel = new Step3ViewModel(this, _exportData, _dbSessionHolder.DbSession);

                _step3ViewModel.ExportTargetType = ExportTargetType.NewFile;
                CurrentStep = _step3ViewModel;
                // Recurses with CurrentStep now at step 3, so the step 3 branch below runs the
                // name-collision check. Graphics therefore go from step 2 straight to step 4, or
                // stay on step 3 if the user declines to overwrite.
                return GetNextStep();
            }
            else if (CurrentStep == _step3ViewModel)
            {
                // Only NewFile and ExistingGeodatabase targets are checked against existing names
                // in the directory. Other target types never trigger the overwrite prompt.
                var targetType = _step3ViewModel.ExportTargetType;
                // A new file target keeps the overwrite its save dialog set; any other target
                // starts each pass without one.
                if (targetType != ExportTargetType.NewFile)
                    _exportData.DeleteTargetBeforeExport = false;

                // Check if the name of export is the same as an existing datasource
                if ((targetType == ExportTargetType.NewFile || targetType == ExportTargetType.ExistingGeodatabase) &&
                    MapUtils.NameExistInGdb(_step3ViewModel.TargetName, _exportData.Directory))
                {
                    // Ask user if the tables and other datasources should be deleted.
                    string warning = string.Format(Translations.Strings.TheName_0_AlreadyExistInTheGeodatabase_DoYouWantToOverrideIt, _exportData.TargetName);

                    // Anything but Yes keeps the user on step 3 and leaves
                    // DeleteTargetBeforeExport as set above.
                    if (DialogService.Instance.ShowMessageBox(this, warning, Translations.Strings.Intrasis, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    {
                        return _step3ViewModel;
                    }

                    // Remove older data before exporting new data
                    _exportData.DeleteTargetBeforeExport = true;
                }

                // Continue to the export step
                _step4ViewModel = new Step4ViewModel(_exportData);
                // DeleteTargetBeforeExport is reset on each pass for targets other than a new
                // file, so a Yes from an earlier pass does not carry over to another target.
                return _step4ViewModel;
            }

            return null;
        }

        /// <summary>
        /// Gets the previous step
        /// </summary>
        /// <returns></returns>
        protected override WizardStepBaseViewModel GetPreviousStep(bool isBacking = false)
        {
            if (CurrentStep == _step1ViewModel) { return null; }
            // Only the graphics path reaches step 2, so going back always returns to step 1.
            if (CurrentStep == _step2ViewModel) { return _step1ViewModel; }

            if (CurrentStep == _step3ViewModel)
            {
                // Going back mirrors the forward path. Graphics return to step 2, and layers and
                // tables return to step 1.
                if (_exportData.ExportType.Equals(ExportType.Graphics))
                    return _step2ViewModel;
                else
                    return _step1ViewModel;
            }

            if (CurrentStep == _step4ViewModel)
            {
                // Going back from step 4 clears the target type, so it must be chosen again before
                // the name check in GetNextStep runs for NewFile or geodatabase targets.
                _step3ViewModel.ExportTargetType = ExportTargetType.NotSet;
                return _step3ViewModel;
            }

            return null;
        }

        /// <summary>
        /// Exports the layer
        /// </summary>
        private void ExportLayer()
        {
            switch (_exportData.FileType)
            {
                // GDB and MDB share one path. LayerToGeodatabase tells them apart by FileType.
                case FileType.GDB:
                case FileType.MDB:
                    LayerToGeodatabase();
                    break;

                case FileType.GeoPackage:
                    LayerToGeoPackage();
                    break;

                case FileType.GML:
                    LayerToGml();
                    break;

                // Any other file type, including none, is written as a shapefile.
                default:
                    LayerToShp();
                    break;
            }
        }

        /// <summary>
        /// Exports the map graphics
        /// </summary>
        private void ExportGraphics()
        {
            try
            {
                // The graphics of the chosen type as a shapefile in the map's projection, with an
                // Id field numbering them.
                var shapes = _exportData.ExportGraphics[_exportData.GraphicsType].Select(geometry => geometry.ToShape()).ToList();
                if (shapes.Count == 0)
                    return;
                IShapefile shapefile = new ShapefileClass();
                shapefile.CreateNew("", shapes[0].ShapeType);
                shapefile.GeoProjection = _exportData.MapControl.GeoProjection ?? shapefile.GeoProjection;
                shapefile.StartEditingShapes();
                shapefile.EditAddField("Id", FieldType.INTEGER_FIELD, 0, 10);
                foreach (var shape in shapes)
                {
                    int shapeIndex = shapefile.EditAddShape(shape);
                    shapefile.EditCellValue(0, shapeIndex, shapeIndex + 1);
                }
                shapefile.StopEditingShapes();

                FileName = Path.Combine(_exportData.Directory, _exportData.TargetFileName);
                if (_exportData.FileType == FileType.GML)
                {
                    var srid = _exportData.MapControl.Projection?.GetEpsgCode() ?? -1;
                    var writer = new GmlWriter(WmsBoundingBoxOrderMgr.GetWmsBoundingBoxOrder(srid));
                    if (!writer.Write(shapefile, false, null, FileName, _exportData.TargetName, srid, new List<string>()))
                    {
                        Kernel32.DebugLog("Failed to export graphics to GML file!");
                    }
                }
                else
                {
                    // Written as LayerToShp writes a layer, with the encoding in the cfg-file.
                    MapUtils.DeleteShapefilesIfExist(FileName);
                    Kernel32.DebugLog("ExportGraphics() shapefile.Dump(): " + shapefile.Dump(FileName, MapCallback.Instance));
                    File.WriteAllText(Path.ChangeExtension(FileName, ".cfg"), "UTF-8");
                }
                shapefile.Close();

                if (_exportData.AddToActiveView)
                {
                    _gv.Add(new AddDataInfo(FileName), GisViewContentType.Layer);
                }
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
        }

        /// <summary>
        /// Exports the data table
        /// </summary>
        private void ExportTable(bool preserveFieldLengths = false)
        {
            // GDB returns early because DataTableToGeodatabase adds the result to the view itself,
            // using the path|name form.
            if (_exportData.FileType == FileType.GDB)
            {
                DataTableToGeodatabase(preserveFieldLengths);
                return;
            }

            // Stays null unless an Access export returns a table name. Only then is "|name"
            // appended below.
            string fileNameSuffix = null;
            switch (_exportData.FileType)
            {
                case FileType.MDB:
                    fileNameSuffix = DataTableToAccessOleDb(OleDbTargetType.MDB, preserveFieldLengths);
                    break;

                case FileType.Accdb:
                    fileNameSuffix = DataTableToAccessOleDb(OleDbTargetType.ACCDB, preserveFieldLengths);
                    break;

                case FileType.XLS:
                    DataTableToXls();
                    break;

                case FileType.Xlsx:
                    DataTableToXlsx();
                    break;

                case FileType.TXT:
                    DataTableToTxt();
                    break;

                case FileType.DBF:
                    DataTableToDbf(preserveFieldLengths);
                    break;

                case FileType.GeoPackage:
                    TableToGeoPackage();
                    return;
            }

            if (_exportData.AddToActiveView)
            {
                FileName = Path.Combine(_exportData.Directory, _exportData.TargetFileName);

                // Add the table name if multiple tables in single file
                if (fileNameSuffix != null)
                    FileName += "|" + fileNameSuffix;

                _gv.Add(FileName, GisViewContentType.Table);
            }
        }

        /// <summary>
        /// Exports the layer as a GML file
        /// </summary>
        private void LayerToGml()
        {
            try
            {
                // Only feature layers can be written as GML. Any other layer type returns silently
                // and nothing is added to the view.
                if (_exportData.ExportLayer is not IFeatureLayer fl)
                    return;

                FileName = Path.Combine(_exportData.Directory, _exportData.TargetFileName);

                var textSource = new FreeTextSource(_exportData.ExportTable);
                // The layer's EPSG code is used both as the srsName in the file and to choose the
                // axis order for the bounding box.
                var srid = fl.SpatialReference.GetEpsgCode();
                var writer = new GmlWriter(WmsBoundingBoxOrderMgr.GetWmsBoundingBoxOrder(srid));
                var booleanColumnNames = MapUtils.GetBooleanColumns(fl);

                // A failed write is only logged. The file name is still added to the view when
                // requested.
                if (!writer.Write(fl.Shapefile, _exportData.OnlySelected, textSource, FileName, _exportData.TargetName, srid, booleanColumnNames))
                {
                    Kernel32.DebugLog("Failed to export to GML file!");
                }

                if (_exportData.AddToActiveView)
                {
                    _gv.Add(new AddDataInfo(FileName), GisViewContentType.Layer);
                }
            }
            catch (SEHException e)
            {
                Kernel32.DebugLog(e.ToString());
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
        }

        /// <summary>
        /// Reads the underlying data to see if this is a class or subclass table and returns which fields were boolean
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        private static List<string> GetBooleanColumns(MapWinGIS.ITable table)
        {
            // Only TableSource tables can report column types. For any other table the result is
            // empty, so no column gets boolean handling.
            if (table is not TableSource tableSource)
                return new List<string>();

            var boolCols = new List<string>();

            foreach (var col in tableSource.GetSourceColumns().Where(col => col.ColumnType == ColumnDataType.Boolean))
            {
                // Boolean columns are returned under their class or subclass attribute key.
                // Boolean columns of any other attribute type are left out.
                if (col.AttributeType == AttributeType.Class)
                    boolCols.Add(TableFieldKeys.GetClassAttributeKey(col.MetaId));
                else if (col.AttributeType == AttributeType.SubClass)
                    boolCols.Add(TableFieldKeys.GetSubclassAttributeKey(col.MetaId));
            }

            return boolCols;
        }

        /// <summary>
        /// Exports the layer as a shapefile
        /// </summary>
        private void LayerToShp()
        {
            try
            {
                // The cast assumes the layer is a feature layer. Anything else throws and ends up
                // in the catch below, so nothing is exported.
                var fl1 = (IFeatureLayer)_exportData.ExportLayer;

                var booleanColumnNames = MapUtils.GetBooleanColumns(fl1);

                // Create a transferrable Shapefile from the existing Shapefile
                IShapefile newShapefile = fl1.Shapefile.DeepCloneExt(FieldNameAdjustment.Shapefile, booleanColumnNames);

                if (_exportData.OnlySelected)
                {
                    // The clone's selection is reset to all shapes first, and then only the
                    // original layer's selected indices are kept. These indices come from the
                    // original shapefile, so this relies on the clone keeping the same shape
                    // order.
                    newShapefile.SelectAll();
                    newShapefile = newShapefile.SelectShapes(fl1.Shapefile.SelectionIndices);
                }


                MapUtils.DumpFieldsEx(newShapefile, "newShapefile");

                // A missing projection is only logged. The shapefile is still written, without
                // projection information.
                if (newShapefile.GeoProjection.IsEmpty)
                {
                    Kernel32.DebugLog("LayerToShp() newShapefile.GeoProjection.IsEmpty: " + newShapefile.GeoProjection.IsEmpty);
                }

                // Assure non empty field precision and width
                for (int i = 0; i < newShapefile.NumFields; i++)
                {
                    var field = newShapefile.get_Field(i);
                    var width = field.Width;
                    var precision = field.Precision;
                    // The field name is always rebuilt from its alias, so exported column names
                    // follow the alias rather than the internal key.
                    field.Name = MapUtils.CleanName(field.Alias, false);

                    // Fields with zero or negative width get the default width and precision for
                    // their type. Without this the dBase header would hold an unusable width.
                    if (field.Width <= 0)
                    {
                        TableDataUtils.GetDefaultFieldConfig(field.Type, ref width, ref precision);
                        field.Width = width;
                        field.Precision = precision;
                    }
                }

                FileName = Path.Combine(_exportData.Directory, _exportData.TargetFileName);
                // Removes any existing shapefile set with this name before Dump writes the new
                // one.
                MapUtils.DeleteShapefilesIfExist(FileName);

                bool bResult = newShapefile.Dump(FileName, MapCallback.Instance);

                ((MapWinGIS.ITable?)newShapefile.Table)?.Close();
                newShapefile.Close();

                Kernel32.DebugLog("LayerToShp() newShapefile.Dump(): " + bResult);
                if (!bResult)
                {
                    DialogService.Instance.ShowMessageBox(this, Translations.Strings.FileWasnotSavedDueToAnUnknownError, Translations.Strings.ExportWizard, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                var txtPath = Path.ChangeExtension(FileName, ".cfg");

                // Write the used encoding to the cfg-file.
                File.WriteAllText(txtPath, "UTF-8");

                if (_exportData.AddToActiveView)
                {
                    _gv.Add(new AddDataInfo(FileName), GisViewContentType.Layer);
                }

            }
            catch (SEHException e)
            {
                Kernel32.DebugLog(e.ToString());
                DialogService.Instance.ShowMessageBox(this, e.Message, Translations.Strings.ExportWizard, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
                DialogService.Instance.ShowMessageBox(this, e.Message, Translations.Strings.ExportWizard, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Exports the data table as a dbf
        /// </summary>
        private void DataTableToDbf(bool preserveFieldLengths = false)
        {
            // Unlike the layer exports, these paths join with a fixed backslash rather than
            // Path.Combine.
            var path = _exportData.Directory + "\\" + _exportData.TargetFileName;
            // The ToDataTable flags are the same in every table export here, so only OnlySelected
            // varies between calls.
            TableIO.DataTableToDbf(_exportData.ExportTable.ToDataTable(_exportData.OnlySelected, false, false), path, preserveFieldLengths);
        }

        /// <summary>
        /// Exports the data table to an access table
        /// </summary>
        /// <returns>The export table reference name</returns>
        private string DataTableToAccessOleDb(OleDbTargetType targetType, bool preserveFieldLengths = false)
        {
            // Only the two Access formats are valid here. XLS goes through DataTableToOleDb
            // directly from DataTableToXls.
            if (targetType != OleDbTargetType.MDB && targetType != OleDbTargetType.ACCDB)
            {
                throw new ApplicationException("Only Database Access types OleDbTargetType supported!");
            }

            var path = _exportData.Directory + "\\" + _exportData.TargetFileName;

            var dt = _exportData.ExportTable.ToDataTable(_exportData.OnlySelected, false, false);
            // The Access table name is the target name without any extension. Its return value
            // becomes the "|name" suffix in ExportTable.
            dt.TableName = Path.GetFileNameWithoutExtension(_exportData.TargetName);

            // The row property descriptors are passed along with the table, presumably so the
            // OleDb writer can type the columns.
            var propertyColumns = _exportData.ExportTable.Rows.GetPropertyDescriptors().ToList();

            return TableIO.DataTableToOleDb(dt, path, targetType, propertyColumns, preserveFieldLengths);
        }

        /// <summary>
        /// Exports the data table to a text file
        /// </summary>
        private void DataTableToTxt()
        {
            var dt = _exportData.ExportTable.ToDataTable(_exportData.OnlySelected, false, false);
            var path = _exportData.Directory + "\\" + _exportData.TargetFileName;
            TableIO.DataTableToTxt(dt, path);
        }

        /// <summary>
        /// Exports the data table to a xls database map.
        /// </summary>
        private void DataTableToXls()
        {
            var path = _exportData.Directory + "\\" + _exportData.TargetFileName;
            var dt = _exportData.ExportTable.ToDataTable(_exportData.OnlySelected, false, false);
            var propertyColumns = _exportData.ExportTable.Rows.GetPropertyDescriptors().ToList();
            TableIO.DataTableToOleDb(dt, path, OleDbTargetType.XLS, propertyColumns);
        }

        /// <summary>
        /// Exports the data table to an Excel file (*.xlsx)
        /// </summary>
        private void DataTableToXlsx()
        {
            var path = _exportData.Directory + "\\" + _exportData.TargetFileName;
            var dt = _exportData.ExportTable.ToDataTable(_exportData.OnlySelected, false, false);
            ExcelMgr.DataTableToExcel(dt, path);
        }

        #region Export to Geodatabase methods

        /// <summary>
        /// Exports Layer to new geodatabase or mdb
        /// </summary>
        private void DataTableToGeodatabase(bool preserveFieldLengths = false)
        {
            var dt = _exportData.ExportTable.ToDataTable(_exportData.OnlySelected, false, false);

            // The cleaned name is written back to TargetName, so the delete, the write and the
            // later reopen all use the same name.
            _exportData.TargetName = MapUtils.CleanName(_exportData.TargetName, false);
            dt.TableName = _exportData.TargetName;

            // For GDB the target is the directory itself, and the table name is carried by
            // dt.TableName.
            var path = _exportData.Directory;

            // Remove the existing table before exporting new data
            if (_exportData.DeleteTargetBeforeExport)
            {
                // The existing table is deleted only after the user confirmed overwriting in step
                // 3. If no table with that name exists, nothing is deleted.
                MapWinGIS.ITable existingTable = MapUtils.CreateTableFromGdb(path, _exportData.TargetName);
                if (existingTable != null)
                {
                    MapUtils.DeleteTable(existingTable, false);
                }
            }

            TableIO.DataTableToGdb(dt, path, preserveFieldLengths);

            // The table is added only when it can be reopened from the geodatabase, as in
            // LayerToGeodatabase; otherwise nothing was written, and the user is told.
            MapWinGIS.ITable gdbTable = MapUtils.CreateTableFromGdb(path, _exportData.TargetName);
            if (gdbTable == null)
                DialogService.Instance.ShowMessageBox(this, string.Format(Translations.Strings.TheFile_0_CouldNotBeReadOrIsEmpty, path + "|" + _exportData.TargetName), Translations.Strings.ExportToGeodatabase, MessageBoxButton.OK, MessageBoxImage.Error);
            else if (_exportData.AddToActiveView)
            {
                _gv.Add(new AddDataInfo(gdbTable, path + "|" + _exportData.TargetName), GisViewContentType.Table);
            }
        }

        /// <summary>
        /// Exports shapefile to new geodatabase or mdb
        /// </summary>
        private void LayerToGeodatabase()
        {
            // A GDB target is the directory. An MDB target is a single file inside it.
            string path = _exportData.FileType == FileType.GDB ? _exportData.Directory : Path.Combine(_exportData.Directory, _exportData.TargetFileName);

            _exportData.TargetName = MapUtils.CleanName(_exportData.TargetName, false);

            LayerToGdb(path, _exportData.DeleteTargetBeforeExport, _exportData.FileType == FileType.MDB);

            if (_exportData.AddToActiveView)
            {
                // The layer is reopened from the written geodatabase and added to the view only if
                // it can be opened. dataType is not used.
                var gdbLayer = MapUtils.CreateOgrLayerFromGdb(path, _exportData.TargetName, out ShpfileType dataType);

                if (gdbLayer != null)
                {
                    _gv.Add(new AddDataInfo(null, gdbLayer, path + "|" + _exportData.TargetName), GisViewContentType.Layer);
                }
            }
        }
        #endregion

        #region Export to GeoPackage methods

        /// <summary>
        /// Exports shapefile to new geopackage
        /// </summary>
        private void LayerToGeoPackage()
        {
            string path = _exportData.FileType == FileType.GDB ? _exportData.Directory : Path.Combine(_exportData.Directory, _exportData.TargetFileName);

            // GeoPackage names are cleaned with the second argument set to true, unlike the
            // geodatabase paths, which use false.
            _exportData.TargetName = MapUtils.CleanName(_exportData.TargetName, true);

            LayerToGpkg(path, _exportData.DeleteTargetBeforeExport);

            if (_exportData.AddToActiveView)
            {
                var gisLayer = MapUtils.CreateOgrLayerFromGpkg(path, _exportData.TargetName, out ShpfileType dataType, true);

                if (gisLayer != null)
                {
                    _gv.Add(new AddDataInfo(null, gisLayer, path + "|" + _exportData.TargetName), GisViewContentType.Layer);
                }
            }
        }

        /// <summary>
        /// Exports data table to new geopackage
        /// </summary>
        private void TableToGeoPackage()
        {
            // A GeoPackage table is always written to a file in the chosen directory.
            string path = Path.Combine(_exportData.Directory, _exportData.TargetFileName);

            _exportData.TargetName = MapUtils.CleanName(_exportData.TargetName, true);

            TableToGpkg(path, _exportData.DeleteTargetBeforeExport);

            if (_exportData.AddToActiveView)
            {
                string path2 = path + "|" + _exportData.TargetName;
                // The table is reopened through the "file|table" form. If it cannot be read back,
                // nothing is added to the view.
                var ITable = TableIO.GpkgToITable(path2);

                if (ITable != null)
                {

                    _gv.Add(new AddDataInfo(ITable, path2), GisViewContentType.Table);
                }
            }
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Exports a layer to geopackage
        /// </summary>
        /// <param name="path">Path for geopackage file</param>
        /// <param name="deleteTargetIfExist">If table name already exsits, delete it before export</param>
        private void LayerToGpkg(string path, bool deleteTargetIfExist)
        {
            try
            {
                // Overwriting deletes the whole GeoPackage file, so any other tables or layers
                // stored in it are lost too. The delete flag is also passed on to the writer.
                if (deleteTargetIfExist && File.Exists(path))
                {
                    File.Delete(path);
                }

                // The file may already be deleted above even when the layer turns out not to be a
                // feature layer.
                if (_exportData.ExportLayer is not IFeatureLayer fl1)
                    return;
                var dbManager = new DbManager(_gv.DbSession.Connection);

                var booleanColumnNames = MapUtils.GetBooleanColumns(fl1);
                var textSource = new FreeTextSource(_exportData.ExportTable);
                // The projection comes from the layer's own map control, or else from the wizard's
                // map control. If neither has one, -1 is passed as the EPSG code.
                var epsg_number = fl1.MapControl.Projection ?? _exportData.MapControl?.Projection;

                MapUtils.ExportShapefileToGpkg(fl1.Shapefile, textSource, _exportData.OnlySelected, _exportData.TargetName, _exportData.DeleteTargetBeforeExport, path, dbManager, epsg_number != null ? epsg_number.GetEpsgCode() : -1, booleanColumnNames);
                dbManager.ReleaseConnection();
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Exports a layer to geodatabase or Access MDB
        /// </summary>
        /// <param name="path">Path to directory or file</param>
        /// <param name="deleteTargetIfExist">If table name already exsits, delete it before export</param>
        /// <param name="toAccess">If true, export to Access MDB</param>
        private void LayerToGdb(string path, bool deleteTargetIfExist, bool toAccess = false)
        {
            var table = ((IFeatureLayer)_exportData.ExportLayer).Table;

            var outputColumns = new Dictionary<string, string>();
            var datasource = new OgrDatasourceClass();
            try
            {
                var featureLayer = (IFeatureLayer)_exportData.ExportLayer;

                // Each column is written under its cleaned alias, as the shapefile export names
                // them.
                for (int i = 0; i < table.NumFields; i++)
                {
                    outputColumns[table.Field[i].Name] = MapUtils.CleanName(table.Field[i].Alias, false);
                }

                IShapefile newShapefile = featureLayer.Shapefile.DeepCloneExt(FieldNameAdjustment.None, MapUtils.GetBooleanColumns(featureLayer));
                if (_exportData.OnlySelected)
                {
                    newShapefile.SelectAll();
                    newShapefile = newShapefile.SelectShapes(featureLayer.Shapefile.SelectionIndices);
                }
                for (int i = 0; i < newShapefile.NumFields; i++)
                {
                    var field = newShapefile.get_Field(i);
                    if (outputColumns.TryGetValue(field.Name, out var outputName))
                        field.Name = outputName;
                }

                // The layer is written through OGR into the geodatabase folder (or Access file);
                // an existing layer of that name is overwritten when the user agreed to it.
                if (!datasource.Open2(path, true) ||
                    !datasource.ImportShapefile((Shapefile)newShapefile, _exportData.TargetName, deleteTargetIfExist ? "OVERWRITE=YES" : "", tkShapeValidationMode.NoValidation))
                {
                    Kernel32.DebugLog("LayerToGdb(\"{0}\", access: {1}) failed: {2}", path, toAccess, datasource.GdalLastErrorMsg);
                }
                newShapefile.Close();
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
            finally
            {
                datasource.Close();
            }
        }

        /// <summary>
        /// Exports a table to geopackage
        /// </summary>
        /// <param name="path">Path for geopackage file</param>
        /// <param name="deleteTargetIfExist">If table name already exsits, delete it before export</param>
        private void TableToGpkg(string path, bool deleteTargetIfExist)
        {
            try
            {
                if (deleteTargetIfExist && File.Exists(path))
                {
                    File.Delete(path);
                }


                if (_exportData.ExportTable == null)
                    return;
                // The master table is preferred when present, so the class or subclass columns
                // used by GetBooleanColumns are available.
                var table = _exportData.ExportTable.GisTableData.MasterTable ?? _exportData.ExportTable.GisTableData.Table;
                var dbManager = new DbManager(_gv.DbSession.Connection);

                // Uses the local TableSource-based lookup, because a table has no feature layer
                // for MapUtils.GetBooleanColumns.
                var booleanColumnNames = GetBooleanColumns(table);
                var textSource = new FreeTextSource(_exportData.ExportTable);

                MapUtils.ExportTableToGpkg(table, textSource, _exportData.TargetName, _exportData.DeleteTargetBeforeExport, path, dbManager, booleanColumnNames);
                dbManager.ReleaseConnection();
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }
        #endregion


    }

    /// <summary>
    /// Export Step 1
    /// </summary>
    public class Step1ViewModel : WizardStepBaseViewModel
    {
        private readonly ExportData _exportData;

        public Step1ViewModel(ExportData exportData) :
            base(Translations.Strings.WelcomeToTheExportWizard, Translations.Strings.ExportWizardExplained)
        {
            _exportData = exportData;
            // Step 1 always allows Next, since an export type is already set by the Set...ToExport
            // calls.
            IsComplete = true;
        }

        /// <summary>
        /// Get the SelectedItems string
        /// </summary>
        public static string SelectedItemsProperty => "SelectedItems";

        /// <summary>
        /// The selected items property
        /// </summary>
        public string SelectedItems { get; private set; }

        /// <summary>
        /// Returns a string containing the selected layer text
        /// </summary>
        public string SelectedLayer
        {
            get
            {
                return _exportData.ExportLayer != null ?
                    string.Format(Translations.Strings.SelectedLayer, _exportData.ExportLayer.Name) :
                    string.Format(Translations.Strings.SelectedLayer, string.Empty);
            }
        }

        /// <summary>
        /// Returns a string containing the selected table text
        /// </summary>
        public string SelectedTable
        {
            get
            {
                return _exportData.ExportTable != null ?
                    string.Format(Translations.Strings.SelectedTable, _exportData.ExportTable.TableName) :
                    string.Format(Translations.Strings.SelectedTable, string.Empty);
            }
        }

        /// <summary>
        /// Get/set the ExportType
        /// </summary>
        public ExportType ExportType
        {
            get { return _exportData.ExportType; }
            set
            {
                // An unchanged type returns early, so re-selecting the same option does not
                // regenerate the target name.
                if (_exportData.ExportType == value)
                    return;

                _exportData.ExportType = value;

                // Set the filename on each change
                SetFileName();

                // Update the selected items
                UpdateSelectedItems();
            }
        }

        /// <summary>
        /// Controls if the layer option should be enabled
        /// </summary>
        public bool LayerEnabled => _exportData.ExportLayer != null;

        /// <summary>
        /// Controls if the table option should be enabled
        /// </summary>
        public bool TableEnabled => _exportData.ExportTable != null;

        /// <summary>
        /// Controls if the graphics option should be enabled
        /// </summary>
        public bool GraphicsEnabled => _exportData.GraphicsEnabled;

        /// <summary>
        /// Export only selected items
        /// </summary>
        public bool OnlySelectedItems
        {
            get { return _exportData.OnlySelected; }
            set { _exportData.OnlySelected = value; }
        }

        /// <summary>
        /// Initializes the step1 viewmodel
        /// </summary>
        public void Init()
        {
            SetFileName();
            UpdateSelectedItems();
        }

        /// <summary>
        /// Updates the selected items based on the export type
        /// </summary>
        private void UpdateSelectedItems()
        {
            var selectedItems = 0;

            switch (_exportData.ExportType)
            {
                case ExportType.Layer:
                    // The cast assumes the layer is a feature layer. ExportType.Layer with a null
                    // or non-feature layer throws here.
                    selectedItems = ((IFeatureLayer)_exportData.ExportLayer).Shapefile.NumSelected;
                    break;

                case ExportType.Table:
                    // Rows are counted through UnwrappedItems, so the count reflects the
                    // underlying rows.
                    selectedItems = _exportData.ExportTable.Rows.UnwrappedItems.Count(r => r.IsSelected);
                    break;

                case ExportType.Graphics:
                    selectedItems = _exportData.CountGraphicElements(true);
                    break;
            }

            // The count is formatted into the label for the "only selected" option, and the view
            // is notified explicitly because the setter is private.
            SelectedItems = string.Format(Translations.Strings.OnlySelectedItems, selectedItems);
            OnPropertyChanged(SelectedItemsProperty);
        }

        /// <summary>
        /// Sets the filename depending on the export type
        /// </summary>
        private void SetFileName()
        {
            var currentDateTime = DateTime.Now;

            // Layer requires ExportLayer to be set. Table falls back to the layer name when no
            // table is set. Any other type keeps the current name.
            _exportData.TargetName = _exportData.ExportType switch
            {
                ExportType.Graphics => $"{_exportData.GraphicsType}_{currentDateTime:yyyyMMdd}_{currentDateTime:HHmm}",
                ExportType.Layer => CleanWithTimeStamp(_exportData.ExportLayer.Name, currentDateTime),
                ExportType.Table => _exportData.ExportTable != null ?
                                    CleanWithTimeStamp(_exportData.ExportTable.TableName, currentDateTime) :
                                    CleanWithTimeStamp(_exportData.ExportLayer.Name, currentDateTime),
                _ => _exportData.TargetName
            };
        }

        /// <summary>
        /// Alter the string by removing unused characters in a filename string and append a timestamp with date or time.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="dt"></param>
        public static string CleanWithTimeStamp(string str, DateTime dt)
        {
            // For example, "Grav 12:a" becomes "Grav12a", and then "Grav12a_yyyyMMdd_HHmm" once
            // the timestamp is appended.
            string retVal = Clean(str);

            // Return if filename is already to long for Geodatabase.
            // Used mostly for Shapefiles, as Ogr driver will throw an exception and halt.
            if (retVal.Length > 40)
                return retVal;

            string utcDate = $"{dt:yyyyMMdd}_{dt:HHmm}";
            // Checks for date also...
            string hmShort = $"{dt:yyyyMMddHHmm}";
            string utcShort = $"{dt:yyyyMMdd}";

            // Return unaltered if date is already in the name
            if (retVal.Contains(utcShort))
                return retVal;

            // If hours and minute is used last, replace with a dash.
            if (retVal.Contains(hmShort))
                retVal = retVal.Replace(hmShort, "-");

            // Append current date and time.
            return retVal + "_" + utcDate;
        }

        /// <summary>
        /// Alters a string to remove not allowed characters
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string Clean(string str)
        {
            // Use a RegEx
            var str1 = Regex.Replace(str, @"[^\w\s_]", string.Empty);

            // Filter out space characters
            var chars = str1.Where(c => !char.IsWhiteSpace(c)).ToArray();

            var str2 = new string(chars);

            // Replace single quotes
            str2 = str2.Replace("'", string.Empty);

            return str2;
        }
    }
}
