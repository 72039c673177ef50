/*
 * Backs a dialog that lists the layers of a CAD file opened through an OGR datasource and lets the
 * user check the ones to use. The constructor loads the layers at once and subscribes to each
 * item, so checking or unchecking a layer recounts SelectionCount, and OK is enabled only while
 * that count is above zero. Layers are ordered by a number derived from their geometry type,
 * highest first. An open failure is shown in a message box, while other exceptions are only
 * written to the debug log.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Geometry;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using NetTopologySuite.Geometries;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public class CadLayersDialogViewModel : BaseDialogViewModel
    {
        public static string CadLayersProperty => "CadLayers";

        public static string SelectionCountProperty => "SelectionCount";

        public CadLayersDialogViewModel(string path)
        {
            Source = Strings.File_colon + " " + Path.GetFileName(path);
            LoadLayers(path);

            OkCommand = new RelayCommand(OnOk, param => SelectionCount > 0);
            CancelCommand = new RelayCommand(OnCancel);
        }

        public ObservableCollection<CadLayerItemViewModel> CadLayers { get; private set; }

        public string Source { get; }

        public int SelectionCount { get; private set; }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        private void LoadLayers(string path)
        {
            try
            {
                // The collection is created before opening the file, so bindings see an empty list
                // rather than null if opening fails or an exception is caught.
                CadLayers = [];

                var ds = new MapWinGIS.OgrDatasourceClass();
                if (!ds.Open(path))
                {
                    DialogService.Instance.ShowMessageBox(this, ds.GdalLastErrorMsg, "Failed to open CAD file", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                var cadLayers = new List<CadLayerItemViewModel>();
                for (var i = 0; i < ds.LayerCount; i++)
                {
                    var ogrLayer = ds.GetLayer(i, false);
                    var cli = new CadLayerItemViewModel(ogrLayer);
                    cli.PropertyChanged += DxfLayerItemViewModel_PropertyChanged;
                    cadLayers.Add(cli);
                }
                // Items are gathered in a temporary list so the datasource can be closed before
                // the sorted items are added to the bound collection.
                ds.Close();

                // OrderByDescending is a stable sort, so layers with equal order numbers keep
                // their datasource index order.
                foreach (var layerItem in cadLayers
                             .OrderByDescending(li => li.GeometryType.ToGeoObjectType().ToGeometryType(true).GeometryTypeToOrderNo())
                             .ToList())
                    CadLayers.Add(layerItem);
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        private void DxfLayerItemViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != CadLayerItemViewModel.IsCheckedProperty)
                return;

            // The count is recomputed from every item on each change rather than adjusted by one.
            // For example, checking two of five layers gives 2.
            SelectionCount = CadLayers.Count(item => item.IsChecked);
            OnPropertyChanged(SelectionCountProperty);
        }

        public void OnOk(object param)
        {
            DialogResult = true;
        }

        public void OnCancel(object param)
        {
            DialogResult = false;
        }
    }
}
