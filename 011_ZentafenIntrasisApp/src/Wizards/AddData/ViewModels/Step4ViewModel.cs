/*
 * Builds the closing page of an add-data wizard: a summary text of the chosen sources, header and
 * usage strings, and one item per source that records whether it goes to the map view, the scene
 * view or both. Three constructors take the selection as newline-separated paths, as geodatabase
 * tree nodes or as SelectedItem objects. Outside repair mode each constructor fills Layers and,
 * where needed, BoxContent. In repair mode only the repair strings and title are set, so Layers is
 * empty in the first constructor and null in the other two. AddLayerItemViewModel holds each
 * source's checkbox values and whether each checkbox can be changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Zentafen.Map.Utils;
using Zentafen.UIBase.Components;
using Strings = Zentafen.Translations.Strings;


namespace Zentafen.IntrasisApp.Wizards.AddData.ViewModels
{
    public class Step4ViewModel : WizardStepBaseViewModel
    {
        /// <summary>
        /// Takes the selection as one string with a source per line and shows it unchanged as
        /// BoxContent. It throws when 3D content is passed without a 3D scene, so the branches
        /// below never see that combination.
        /// </summary>
        public Step4ViewModel(string items, AddDataInputDataType inputType, bool have3DScene, bool repairMode, bool is3DContent = false)
            : base(Strings.CompletingTheAddDataWizard)
        {
            this.BoxContent = items;
            if (!have3DScene && is3DContent)
                throw new ApplicationException("Invalid combination: !have3DScene && is3DContent");

            // In repair mode Have3DScene is forced to false, so SelectedTabIndex falls back to 0.
            this.Have3DScene = have3DScene && !repairMode;
            // BoxContent is a plain auto-property whose setter raises no notification, so the
            // change is announced here by name.
            OnPropertyChanged(BoxContentProperty);
            IsComplete = true;
            Layers = new List<AddLayerItemViewModel>();
            if (!repairMode)
            {
                if (inputType == AddDataInputDataType.Layer)
                {
                    this.HeaderText = Strings.YouHaveSelectedTheLayersListedBelow_dot;
                    UsageString1 = Strings.ToCloseTheWizardAndAddTheLayersClickFinish;
                }
                else
                {
                    this.HeaderText = Strings.YouHaveSelectedTheTablesListedBelow_dot;
                    UsageString1 = Strings.ToCloseTheWizardAndAddTheTablesClickFinish;
                }

                using (StringReader reader = new(items))
                {
                    // Each non-blank line becomes one item, and blank or whitespace-only lines are
                    // skipped. For example, "a.shp", an empty line and "b.gdb" give two items.
                    for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
                    {
                        if (string.IsNullOrWhiteSpace(line))
                            continue;

                        // For layers with a 3D scene, the scene choice follows whether the source
                        // is Z-aware. The map is disabled for 3D content that is not a shapefile.
                        // With 3D content the map starts unchecked: for a 3D shapefile, EnableMap
                        // is true but Map is false.
                        if (have3DScene && inputType == AddDataInputDataType.Layer)
                        {
                            var sourceIsZAware = MapUtils.LayerSourceIsZAware(line);
                            var is3DNonShapefile = is3DContent && !MapUtils.IsShapefilePath(line);
                            Layers.Add(new AddLayerItemViewModel(line, sourceIsZAware, is3DNonShapefile, !is3DContent));
                        }
                        else
                        {
                            // This covers tables and the no-scene case. Because of the earlier
                            // check, a missing scene means is3DContent is false here, so both
                            // flags are false and the item is map-only.
                            Layers.Add(new AddLayerItemViewModel(line, have3DScene && is3DContent, is3DContent));
                        }
                    }
                }

                
                UsageString2 = Strings.ToCloseTheWizardWithoutAddingAnyDataClickCancel;
            }
            else
            {
                UsageString1 = Strings.ToCloseTheWizardAndRepairTheLayerWithTheSelectedDataSourceClickFinish;
                UsageString2 = Strings.ToCloseTheWizardWithoutChangingAnyDataClickCancel;
                Title = Strings.CompletingTheRepairLayerWizard;
            }
        }
        
        /// <summary>
        /// Builds BoxContent from the node paths, one per line, while creating the items.
        /// </summary>
        public Step4ViewModel(List<GdbLayerTreeItemViewModel> selectedGdbNodes, AddDataInputDataType inputType, bool have3DScene, bool repairMode) : base(Strings.CompletingTheAddDataWizard)
        {
            Have3DScene = have3DScene;
            OnPropertyChanged(BoxContentProperty);
            IsComplete = true;
            
            if (!repairMode)
            {
                if (inputType == AddDataInputDataType.Layer)
                {
                    this.HeaderText = Strings.YouHaveSelectedTheLayersListedBelow_dot;
                    UsageString1 = Strings.ToCloseTheWizardAndAddTheLayersClickFinish;
                }
                else
                {
                    this.HeaderText = Strings.YouHaveSelectedTheTablesListedBelow_dot;
                    UsageString1 = Strings.ToCloseTheWizardAndAddTheTablesClickFinish;
                }

                StringBuilder sb = new StringBuilder();
                Layers = new List<AddLayerItemViewModel>();
                foreach (var item in selectedGdbNodes)
                {
                    sb.AppendLine(item.Path);
                    // Tables never get the scene option, even when a scene exists.
                    Layers.Add(new AddLayerItemViewModel(item, have3DScene && inputType != AddDataInputDataType.Table));
                }
            
                BoxContent = sb.ToString();
                UsageString2 = Strings.ToCloseTheWizardWithoutAddingAnyDataClickCancel;
            }
            else
            {
                UsageString1 = Strings.ToCloseTheWizardAndRepairTheLayerWithTheSelectedDataSourceClickFinish;
                UsageString2 = Strings.ToCloseTheWizardWithoutChangingAnyDataClickCancel;
                Title = Strings.CompletingTheRepairLayerWizard;
            }
        }
        /// <summary>
        /// Same as the tree-node constructor, but each item's text comes from ToString.
        /// </summary>
        public Step4ViewModel(List<SelectedItem> selItems, AddDataInputDataType inputType, bool have3DScene, bool repairMode) : base(Strings.CompletingTheAddDataWizard)
        {
            Have3DScene = have3DScene;
            OnPropertyChanged(BoxContentProperty);
            IsComplete = true;
            
            if (!repairMode)
            {
                if (inputType == AddDataInputDataType.Layer)
                {
                    this.HeaderText = Strings.YouHaveSelectedTheLayersListedBelow_dot;
                    UsageString1 = Strings.ToCloseTheWizardAndAddTheLayersClickFinish;
                }
                else
                {
                    this.HeaderText = Strings.YouHaveSelectedTheTablesListedBelow_dot;
                    UsageString1 = Strings.ToCloseTheWizardAndAddTheTablesClickFinish;
                }

                StringBuilder sb = new StringBuilder();
                Layers = new List<AddLayerItemViewModel>();
                foreach (var item in selItems)
                {
                    // This text must match what AddLayerItemViewModel stores as Path, because both
                    // use ToString.
                    sb.AppendLine(item.ToString());
                    Layers.Add(new AddLayerItemViewModel(item, have3DScene));
                }
            
                BoxContent = sb.ToString();
                UsageString2 = Strings.ToCloseTheWizardWithoutAddingAnyDataClickCancel;
            }
            else
            {
                UsageString1 = Strings.ToCloseTheWizardAndRepairTheLayerWithTheSelectedDataSourceClickFinish;
                UsageString2 = Strings.ToCloseTheWizardWithoutChangingAnyDataClickCancel;
                Title = Strings.CompletingTheRepairLayerWizard;
            }
        }
        
        // step viewers binding
        public static string BoxContentProperty
        {
            get { return "BoxContent"; }
        }

        public string BoxContent { get; set; }

        public bool Have3DScene { get; set; }

        public string HeaderText { get; private set; }

        public string UsageString1 { get; private set; }

        public string UsageString2 { get; private set; }

        /// <summary>
        /// Tab 1 is selected when a 3D scene is present and tab 0 otherwise. The setter ignores
        /// assigned values, so a two-way binding can write to it without changing the tab.
        /// </summary>
        public int SelectedTabIndex
        {
            get { return Have3DScene ? 1 : 0; }
            set { }
        }
        public List<AddLayerItemViewModel> Layers { get; set; }
    }

    public class AddLayerItemViewModel : Zentafen.UIBase.BaseViewModel
    {

        /// <summary>
        /// The map is checked only when the content is not 3D and checkMapAsDefault is true. The
        /// map is enabled exactly when the content is not 3D. Scene and EnableScene both follow
        /// sceneLayers, so the scene is checked whenever it can be changed.
        /// </summary>
        public AddLayerItemViewModel(string path, bool sceneLayers = true, bool is3DContent = false, bool checkMapAsDefault = true)
        {
            Path = path;
            Map = !is3DContent && checkMapAsDefault;
            EnableMap = !is3DContent;
            EnableScene = sceneLayers;
            Scene = sceneLayers;
        }
        /// <summary>
        /// Keeps the tree node next to its path. The map is always enabled and checked, and the
        /// scene follows sceneLayers.
        /// </summary>
        public AddLayerItemViewModel(GdbLayerTreeItemViewModel gdbItem, bool sceneLayers = true)
        {
            GdbLayerTreeItem = gdbItem;
            Path = gdbItem.Path;
            Map = true;
            EnableMap = true;
            EnableScene = sceneLayers;
            Scene = sceneLayers;
        }
        
        /// <summary>
        /// Keeps the selected item next to its ToString text, with the same map and scene defaults
        /// as the tree-node constructor.
        /// </summary>
        public AddLayerItemViewModel(SelectedItem selItem, bool sceneLayers = true)
        {
            SelectedItem = selItem;
            Path = selItem.ToString();
            Map = true;
            EnableMap = true;
            Scene = sceneLayers;
            EnableScene = sceneLayers;
        }
        public string Path { get; }
        /// <summary>
        /// This is set only by the tree-node constructor and is null for the other two.
        /// </summary>
        public GdbLayerTreeItemViewModel GdbLayerTreeItem { get; }
        public SelectedItem SelectedItem { get; }
        public bool Map { get; set; }

        public bool EnableMap { get; set; }

        public bool EnableScene { get; set; }

        public bool Scene { get; set; }
    }

}
