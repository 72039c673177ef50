/*
 * Adds toolbar commands, a scale text field and its validation to the edit-view map model for the
 * import wizard's map. Each command forwards to MapToolsContainer. The selection commands are
 * enabled only while a database session exists, and clearing or switching the selection also needs
 * selected features. Text typed into the scale field is kept until Enter applies it or the map
 * extent changes. The IDataErrorInfo indexer reports an invalid scale for that field while the
 * text does not parse.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Zentafen.Db.Common;
using Zentafen.Map.Commands;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.UIBase.Commands;
using Zentafen.Map.Map.Events;
using Strings = Zentafen.Translations.Strings;

namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels.EditView
{
    public class ImportEditViewMapViewModel : EditViewMapViewModel, IDataErrorInfo
    {
        #region Ctor

        public ImportEditViewMapViewModel(
            SessionBase dbSession,
            string sessionId,
            IEditViewMapDocumentViewModel editViewMapDocumentViewModel,
            ICommand browseCommand,
            ICommand addToSelectionCommand)
            : base(dbSession, sessionId, editViewMapDocumentViewModel, browseCommand, addToSelectionCommand)
        {
            SelectFeaturesCommand = new RelayCommand(
                _ => MapToolsContainer.SelectFeatures(), 
                _ => _dbSession != null);

            ClearSelectedFeaturesCommand = new RelayCommand(
                _ => ClearSelectedFeatures(),
                _ => _dbSession != null && MapToolsContainer.HaveSelectedFeatures);

            SwitchSelectionCommand = new RelayCommand(
                _ => MapToolsContainer.SwitchSelection(),
                _ => _dbSession != null && MapToolsContainer.HaveSelectedFeatures);

            ZoomInToolCommand = new RelayCommand(
                _ => MapToolsContainer.ZoomInTool());

            ZoomOutToolCommand = new RelayCommand(
                _ => MapToolsContainer.ZoomOutTool());

            ZoomFixedZoomInCommand = new RelayCommand(
                _ => MapToolsContainer.ZoomFixedZoomIn());

            ZoomFixedZoomOutCommand = new RelayCommand(
                _ => MapToolsContainer.ZoomFixedZoomOut());

            PanToolCommand = new RelayCommand(
                _ => MapToolsContainer.PanTool());

            ZoomToSelectionCommand = new RelayCommand(
                _ => MapToolsContainer.ZoomToSelection(),
                _ => MapToolsContainer.HaveSelectedFeatures);

            ZoomFullExtentCommand = new RelayCommand(
                _ => MapToolsContainer.ZoomFullExtent());

            PreviousExtentCommand = new RelayCommand(
                _ => MapToolsContainer.PreviousExtent());

            NextExtentCommand = new RelayCommand(
                _ => MapToolsContainer.NextExtent());

            IntrasisIdentifyCommand = new RelayCommand(
                _ => MapToolsContainer.IntrasisIdentifyTool());

            IdentifyCommand = new RelayCommand(
                _ => MapToolsContainer.IdentifyTool());

            // The parameter must be a MapTool value, since it is cast directly; MeasureLength
            // passes true to MeasureTool and any other tool passes false.
            MeasureCommand = new RelayCommand(
                p => MapToolsContainer.MeasureTool((MapTool) p == MapTool.MeasureLength));

            MapScaleEnterCommand = new RelayCommand(MapScaleEnterAction);

            DumpLayersCommand = new RelayCommand(DumpLayersAction);
        }

        #endregion Ctor

        #region Public Properties

        /// <summary>
        /// Used both when raising the change notice and when the validation indexer matches the
        /// column name, so it must stay equal to the MapScaleText property name.
        /// </summary>
        public static string MapScaleTextProperty => "MapScaleText";

        /// <summary>
        /// Holds text typed by the user; while non-null it is shown instead of the map's scale, and
        /// it is reset to null after a successful Enter or an extent update.
        /// </summary>
        private string _userSetMapScale;

        public string MapScaleText
        {
            get
            {
                if (_userSetMapScale != null)
                {
                    return _userSetMapScale;
                }

                // With no typed text the scale is read from the map and rounded to whole units,
                // e.g. 2499.6 gives "1 : 2500".
                var mapScale = MapToolsContainer.MapScale;

                return "1 : " + Math.Round(mapScale, 0);
            }
            set
            {
                // Only stores the text; the map scale is not changed until MapScaleEnterCommand
                // runs.
                _userSetMapScale = value;
            }
        }

        public ICommand SelectFeaturesCommand { get; }

        public ICommand ClearSelectedFeaturesCommand { get; }

        public ICommand SwitchSelectionCommand { get; }

        public ICommand ZoomInToolCommand { get; }

        public ICommand ZoomOutToolCommand { get; }

        public ICommand ZoomFixedZoomInCommand { get; }

        public ICommand ZoomFixedZoomOutCommand { get; }

        public ICommand PanToolCommand { get; }

        public ICommand ZoomToSelectionCommand { get; }

        public ICommand ZoomFullExtentCommand { get; }

        public ICommand PreviousExtentCommand { get; }

        public ICommand NextExtentCommand { get; }

        public ICommand IdentifyCommand { get; }

        public ICommand MeasureCommand { get; }

        public ICommand IntrasisIdentifyCommand { get; }

        public ICommand MapScaleEnterCommand { get; }

        public ICommand DumpLayersCommand { get; }
        #endregion Public Properties


        #region Protected Methods

        protected override void MapControl_OnExtentUpdated(object sender, ExtentUpdatedArgs e)
        {
            base.MapControl_OnExtentUpdated(sender, e);
            // Drops any pending typed scale so the field falls back to the new map scale, then
            // raises the change notice so the binding rereads it.
            _userSetMapScale = null;
            OnPropertyChanged(MapScaleTextProperty);
        }

        #endregion Protected Methods

        #region Private Methods

        private void MapScaleEnterAction(object param)
        {
            // If the typed text does not parse, it is left in place, so the field keeps showing it
            // and the validation indexer keeps reporting the invalid scale.
            var mapScale = MapUtils.MapScaleTextToValue(_userSetMapScale);
            if (mapScale.HasValue == false)
            {
                return;
            }

            // Clears the typed text before applying the value, so the getter afterwards shows the
            // scale read back from the map; Refresh then redraws the map.
            _userSetMapScale = null;
            MapToolsContainer.MapScale = mapScale.Value;
            MapToolsContainer.Refresh();
        }

        private void DumpLayersAction(object param)
        {
            if (!(param is string name))
            {
                return;
            }

            // "Layers" dumps the edit layers and then the other layers, "LayerTree" dumps the
            // layer tree, and any other string, like a non-string parameter, does nothing.
            switch (name)
            {
                case "Layers":
                {
                    DumpEditLayers();
                    DumpLayers();
                    break;
                }
                case "LayerTree":
                {
                    DumpLayerTree();
                    break;
                }
            }
        }

        #endregion Private Methods

        #region IDataErrorInfo Members

        /// <summary>
        /// No object-level error is ever reported; validation happens only per property through the
        /// indexer below.
        /// </summary>
        public string Error => "";

        public string this[string columnName]
        {
            get
            {
                // Only the scale text is validated and every other property is always valid; blank
                // text is accepted too, so an empty field shows no error.
                if (string.CompareOrdinal(columnName, MapScaleTextProperty) != 0)
                {
                    return null;
                }

                if (string.IsNullOrWhiteSpace(MapScaleText))
                {
                    return null;
                }

                var value = MapUtils.MapScaleTextToValue(MapScaleText);
                if (value.HasValue == false)
                {
                    return Strings.InvalidScale;
                }
                
                return null;
            }
        }

        #endregion IDataErrorInfo Members
    }
}
