/*
 * Builds the read-only content of a table properties General tab: a name, a data source text and,
 * for some tables, a generated description. There are four constructors, for map layers, scene
 * layers, 3D scene models and plain tables. Each sets Name, marks it read-only and fills
 * DataSource from whatever its input offers. The map-layer and table constructors then call
 * SetDescription, which may make the name editable again and writes a text naming the wizard that
 * produced the table. All properties are set during construction and raise no change
 * notifications.
 */
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.Project.Scene;
using System;
using System.Globalization;
using Zentafen.Project.Tables;
using Zentafen.Map.Utils;
using System.Text;
using Zentafen.Db.Common;

// ReSharper disable once CheckNamespace
namespace Zentafen.IntrasisApp.Dialogs.TablePropertiesTabs.ViewModels
{
    public class TablePropertiesGeneralTabViewModel : BaseViewModel
    {
        private readonly ILayer _layer;
        private readonly WpfMapControl _mapControl;

        private readonly SceneLayer _sceneLayer;
        private readonly SceneModel _sceneModel;
        
        /// <summary>
        /// DataSource is filled through a chain of fallbacks, each tried only while the value is
        /// still empty: first the layer's own kind, then the GIS table's source info, then a
        /// dynamic layer's source path, and finally MapUtils. A null layer yields the Unknown name.
        /// </summary>
        public TablePropertiesGeneralTabViewModel(ILayer layer, GISLayer gisLayer, WpfMapControl mapControl)
        {
            _layer = layer;
            _mapControl = mapControl;
            Name = layer != null ? layer.Name : Strings.Unknown;
            NameReadOnly = true;
            
            // The three type checks are independent rather than else-if, so a layer that matches
            // more than one interface keeps the value from the last match.
            var featureLayer = layer as IFeatureLayer;
            if (featureLayer != null)
            {
                DataSource = featureLayer.GetDataSource();
            }
                
            var rasterLayer = layer as IRasterLayer;

            if (rasterLayer != null)
            {
                DataSource = rasterLayer.Filename;
            }

            var labelsLayer = layer as ILabelsLayer;
            if (labelsLayer != null)
            {
                DataSource = labelsLayer.GetDataSource();
            }

            if (string.IsNullOrEmpty(DataSource))
            {
                if (gisLayer?.GISTable?.Source != null)
                {
                    DataSource = gisLayer.GISTable.Source.DataSourceInfo;    
                }
            }

            if (string.IsNullOrEmpty(DataSource))
            {
                var dynamicGisLayer = gisLayer as DynamicGisLayer;
                if (dynamicGisLayer != null && dynamicGisLayer.Source != null)
                {
                    DataSource = dynamicGisLayer.Source.Path;
                }
            }

            // This last check uses IsNullOrWhiteSpace, so a whitespace-only value from the earlier
            // steps is also replaced here.
            if (string.IsNullOrWhiteSpace(DataSource))
            {
                DataSource = MapUtils.GetDataSourcePathFromLayer(layer);
            }

            // With no gisLayer or no GISTable, a null table is passed and the description is
            // cleared and hidden.
            SetDescription(gisLayer?.GISTable);
        }

        public TablePropertiesGeneralTabViewModel(SceneLayer sceneLayer)
        {
            _sceneLayer = sceneLayer ?? throw new ArgumentNullException(nameof(sceneLayer));
            Name = _sceneLayer != null ? _sceneLayer.Name : Strings.Unknown;
            NameReadOnly = true;

            DataSource = _sceneLayer.Source.DataSourceInfo;
        }

        public TablePropertiesGeneralTabViewModel(SceneModel sceneModel)
        {
            _sceneModel = sceneModel ?? throw new ArgumentNullException(nameof(sceneModel));
            Name = _sceneModel != null ? _sceneModel.Name : Strings.Unknown;
            NameReadOnly = true;
            DataSource = sceneModel.GetDataSourceInfo();
            Show3DModel = true;
            // The n0 format uses the current culture's group separator and no decimals. For
            // example, 1234567 becomes "1,234,567" under an English culture.
            Vertices = $"{sceneModel.Vertices:n0}";
            Faces = $"{sceneModel.Faces:n0}";
            Texture = sceneModel.Texture;
        }
        
        /// <summary>
        /// The table is dereferenced right away, so a null table throws NullReferenceException.
        /// </summary>
        public TablePropertiesGeneralTabViewModel(Table table)
        {
            Name = table.TableName;
            NameReadOnly = true;
            DataSource = table.Source.DataSourceInfo;
            SetDescription(table);
        }

        /// <summary>
        /// Unlike the other properties, Name has a public setter, so the view can write it back
        /// when NameReadOnly is false.
        /// </summary>
        public string Name
        {
            get; set;
        }

        public bool NameReadOnly { get; private set; }

        public string DataSource { get; private set; }

        public string Description { get; private set; }

        public bool ShowDescription { get; private set; }
        
        public bool Show3DModel { get; }
        public string Vertices { get; }
        public string Faces { get; }
        public string Texture { get; }

        /// <summary>
        /// Has four outcomes. With no source, the description is hidden and empty. With child
        /// relations data, the name becomes editable and a description is built. With summation
        /// data, a description is built. Otherwise the description is hidden and empty. Child
        /// relations data is checked first, so it wins when both kinds are present.
        /// </summary>
        private void SetDescription(Table table)
        {
            if (table?.Source == null)
            {
                ShowDescription = false;
                Description = string.Empty;
                return;
            }

            if (table.Source.ChildRelationsData != null)
            {
                // Child relations tillåts byta namn om användaren vill!
                NameReadOnly = false;

                var childRelationsData = table.Source.ChildRelationsData;

                // The timestamp is the current time when the tab is built, in the culture's short
                // date and time pattern. Lines are separated by "\r" alone.
                string description = Strings.CreatedByChildRelationsWizard + " - " + DateTime.Now.ToString(
                    CultureInfo.CurrentCulture.DateTimeFormat.GetShortDateTimePattern()) + "\r";

                description += Strings.IndataObject + ": ";
                // A single input object is shown by its PublicId. Zero or several are shown by the
                // input table name.
                if (childRelationsData.InputObjects.Count == 1)
                {
                    description += childRelationsData.InputObjects[0].PublicId.ToString();
                }
                else
                {
                    description += childRelationsData.InputTableName;
                }

                description += "\r" + Strings.FilterForOutData + ": ";

                // Filters are listed in a fixed order: class, subclass, relation type, relation.
                // Unset filters are skipped, so class and relation type alone give "A, B". With no
                // filters, nothing follows the colon.
                var dataList = new System.Collections.Generic.List<string>();

                if (childRelationsData.ClassFilter != null)
                {
                    dataList.Add(childRelationsData.ClassFilter.Name);
                }
                if (childRelationsData.SubClassFilter != null)
                {
                    dataList.Add(childRelationsData.SubClassFilter.Name);
                }
                if (childRelationsData.RelationTypeFilter != null)
                {
                    dataList.Add(childRelationsData.RelationTypeFilter.Label);
                }
                if (childRelationsData.RelationFilter != null)
                {
                    dataList.Add(childRelationsData.RelationFilter.ParentText);
                }

                description += string.Join(", ", dataList);

                ShowDescription = true;
                // When called from a constructor, Description is still null here, and
                // concatenating null adds nothing.
                Description = Description + description;

                return;
            }

            if (table.Source.SummationData != null)
            {
                var summary = table.Source.SummationData;

                StringBuilder description = new StringBuilder();

                description.AppendFormat("{0} - {1}\r", Strings.CreatedBySummationWizard,
                    DateTime.Now.ToString(CultureInfo.CurrentCulture.DateTimeFormat.GetShortDateTimePattern()));

                // File-based summaries list the file path, the table name, and the filter column
                // with its comma-joined values, each on its own line.
                if (summary.FileData != null)
                {
                    description.AppendFormat("{0} {1}\r", Strings.Indata_colon, summary.FileDataPath);
                    description.AppendFormat("{0} {1}\r", Strings.TableName_colon, summary.FileData.TableName);
                    description.AppendFormat("{0} {1}\r", summary.FilterAttribute.DataColumnName,
                        string.Join(", ", summary.FilterAttribute.Values.ToArray()));
                }
                else
                {
                    // Gives "Class/SubClass" when a subclass is set, otherwise just the class
                    // name.
                    var sourceDescription = summary.SubClass != null ? string.Format("{0}/{1}", summary.Class.Name, summary.SubClass.Name) : summary.Class.Name;

                    // We need to check that description does not contain carriage returns
                    var sourcePath = table.Source.DataSourceInfo.Replace('\r', ' ');

                    // Produces a line such as "Indata: A/B in [path]".
                    description.AppendFormat("{0} {1} {2} [{3}]\r", Strings.Indata_colon, sourceDescription, Strings._in, sourcePath);

                    description.AppendFormat("{0} {1} {2}", Strings.OutdataFilter_colon, Strings.Class, summary.Class.Name);

                    if (summary.SubClass != null)
                    {
                        description.AppendFormat(", {0} {1}", Strings.Subclass, summary.SubClass.Name);
                    }

                    // With no attribute definition, the no-filter text is appended directly after
                    // the class or subclass part, with no comma before it.
                    if (summary.FilterAttribute.AttributeDef != null)
                    {
                        description.AppendFormat(", {0} {1}",
                            summary.FilterAttribute.AttributeDef.Label,
                            string.Join(", ", summary.FilterAttribute.Values.ToArray()));
                    }
                    else
                    {
                        description.Append(Strings.NoAttributeValueFilter);
                    }
                }

                ShowDescription = true;
                Description = description.ToString();

                return;
            }

            ShowDescription = false;
            Description = string.Empty; 
        }
    }
}
