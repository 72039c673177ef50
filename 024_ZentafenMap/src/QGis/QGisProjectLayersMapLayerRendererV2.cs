/*
 * Converts a layer's styling in both directions between the application's symbol model and the
 * renderer element of a QGIS project file, which XmlSerializer reads and writes through the public
 * properties. The Set overloads fill Type, the classified attribute and parallel arrays of
 * categories, ranges or rules. Each of those entries points at a renderer symbol whose Name is its
 * index as text. The instance GetSymbol overloads read that state back, switch on Type and rebuild
 * each entry through the static GetSymbol, which dispatches on the class of a symbol's first layer
 * to the Make helpers. GetShapefileCategories turns the categories into MapWinGIS shapefile
 * categories.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using Zentafen.Common.Interfaces;
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using MapWinGIS;

namespace Zentafen.Map.QGis
{
    /// <summary>
    /// One instance describes one layer's renderer. It is filled either by a Set overload before
    /// being written or by the serializer before a GetSymbol call reads it, so Type and the symbol
    /// arrays must be populated before any reader runs.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(TypeName = "qgisProjectlayersMaplayerRendererv2")]
    public class QGisProjectLayersMapLayerRendererV2
    {
        /// <summary>
        /// One entry per unique value. GetSymbol parses each symbol's Name and uses it as an index
        /// into this array, so categories must stay in the same order as the symbol names that
        /// refer to them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private QGisProjectLayersMapLayerRendererV2Category[] _categories;

        /// <summary>
        /// Renderer symbols named "0", "1" and so on, in the order they were written. Categories,
        /// ranges and rules refer to them by that name, and the graduated readers also pair the
        /// n-th symbol with the n-th range by position.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private QGisProjectLayersMapLayerRendererV2Symbol[] _symbols;

        /// <summary>
        /// Class breaks, one per symbol. Their upper and lower bounds are stored as
        /// invariant-culture text and parsed back with a default of 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private QGisProjectLayersMapLayerRendererV2Range[] _ranges;

        /// <summary>
        /// Rule entries that refer to symbols by name. Readers skip entries without a symbol
        /// reference.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private QGisProjectLayersMapLayerRendererV2Rule[] _rules;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object _rotation;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object _sizeScale;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _type;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _enableOrderBy;

        /// <summary>
        /// The classified attribute name. The Set overloads write it and every GetSymbol overload
        /// reads it. The feature-layer GetSymbol overload can overwrite it with the field name the
        /// layer resolves.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _attr;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _forceRaster;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _symbolLevels;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _referenceScale;

        /// <summary>
        /// Holds the name of the feature symbol's SymbolType. Readers parse it back into
        /// LibSymbolType and use GraduatedColor when parsing fails.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _graduatedMethod;

        /// <summary>
        /// Written only when the class-breaks symbol names a ramp that can be created and at least
        /// one endpoint color was collected.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private QGisColorRamp _colorRamp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private QGisClassificationMethod _classificationMethod;

        /// <summary>
        /// Carries the base symbol of a class-breaks renderer. Only the geometry-only GetSymbol
        /// overload restores it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private QGisRendererV2SourceSymbol _sourceSymbol;

        [XmlAttribute(AttributeName = "type")]
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        [XmlAttribute(AttributeName = "enableorderby")]
        public string EnableOrderBy
        {
            get { return _enableOrderBy; }
            set { _enableOrderBy = value; }
        }

        [XmlAttribute(AttributeName = "attr")]
        public string Attribute
        {
            get { return _attr; }
            set { _attr = value; }
        }
        [XmlAttribute(AttributeName = "forceraster")]
        public string ForceRaster
        {
            get { return _forceRaster; }
            set { _forceRaster = value; }
        }

        [XmlAttribute(AttributeName = "symbollevels")]
        public string SymbolLevels
        {
            get { return _symbolLevels; }
            set { _symbolLevels = value; }
        }

        [XmlAttribute(AttributeName = "referencescale")]
        public string ReferenceScale
        {
            get { return _referenceScale; }
            set { _referenceScale = value; }
        }

        [XmlAttribute(AttributeName = "graduatedMethod")]
        public string GraduatedMethod
        {
            get { return _graduatedMethod; }
            set { _graduatedMethod = value; }
        }

        [XmlArrayItem("category", IsNullable = false)]
        public QGisProjectLayersMapLayerRendererV2Category[] categories
        {
            get { return _categories; }
            set { _categories = value; }
        }

        [XmlArrayItem("symbol", IsNullable = false)]
        public QGisProjectLayersMapLayerRendererV2Symbol[] symbols
        {
            get { return _symbols; }
            set { _symbols = value; }
        }

        [XmlArrayItem("range", IsNullable = false)]
        public QGisProjectLayersMapLayerRendererV2Range[] Ranges
        {
            get { return _ranges; }
            set { _ranges = value; }
        }

        [XmlElement("rules", typeof(QGisProjectLayersMapLayerRendererV2Rule[]))]
        public QGisProjectLayersMapLayerRendererV2Rule[] Rules
        {
            get { return _rules; }
            set { _rules = value; }
        }

        public object rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        public object sizescale
        {
            get { return _sizeScale; }
            set { _sizeScale = value; }
        }

        [XmlElement]
        public QGisColorRamp colorramp
        {
            get { return _colorRamp; }
            set { _colorRamp = value; }
        }

        [XmlElement]
        public QGisClassificationMethod classificationMethod
        {
            get { return _classificationMethod; }
            set { _classificationMethod = value; }
        }

        /// <summary>
        /// IsNullable true makes XmlSerializer write a nil source-symbol element when the value is
        /// null, instead of leaving the element out.
        /// </summary>
        [XmlElement("source-symbol", IsNullable = true)]
        public QGisRendererV2SourceSymbol sourceSymbol
        {
            get { return _sourceSymbol; }
            set { _sourceSymbol = value; }
        }

        /// <summary>
        /// Writes a categorized renderer for a labels layer: one string category and one symbol for
        /// each label property. Example: two label properties give categories whose values come
        /// from their Descriptions and whose labels come from their Titles, tied to symbols "0" and
        /// "1".
        /// </summary>
        public void SetProjectLayersMapLayerRendererV2(ILabelsLayer labelsLayer, string datasource = null, bool useAlias = false)
        {
            Type = "categorizedSymbol";
            // A blank layer field leaves Attribute as it was, so a value set earlier or by
            // deserialization is kept.
            if (!string.IsNullOrWhiteSpace(labelsLayer.AttributeField)) Attribute = labelsLayer.AttributeField;
            // Both arrays are sized from LabelProperties, so index i in each describes the same
            // label. An empty LabelProperties yields empty arrays rather than null.
            categories = new QGisProjectLayersMapLayerRendererV2Category[labelsLayer.LabelProperties.Length];
            symbols = new QGisProjectLayersMapLayerRendererV2Symbol[labelsLayer.LabelProperties.Length];

            for (var i = 0; i < labelsLayer.LabelProperties.Length; i++)
            {
                var labelProperties = labelsLayer.LabelProperties[i];

                var qGisProjectLayersMapLayerRendererV2Category = new QGisProjectLayersMapLayerRendererV2Category();
                // Every label category is typed as string and marked for rendering, whatever the
                // label property holds.
                qGisProjectLayersMapLayerRendererV2Category.type = "string";
                qGisProjectLayersMapLayerRendererV2Category.render = "true";
                qGisProjectLayersMapLayerRendererV2Category.value = labelProperties.Description;
                qGisProjectLayersMapLayerRendererV2Category.label = labelProperties.Title;
                // The category points at its symbol by the loop index as text. The symbol built
                // next receives the same name, which is how readers find the category again.
                qGisProjectLayersMapLayerRendererV2Category.symbol = i.ToString();
                categories[i] = qGisProjectLayersMapLayerRendererV2Category;

                var qGisProjectLayersMapLayerRendererV2Symbol = new QGisProjectLayersMapLayerRendererV2Symbol();
                // The symbol is given the category's index name and the layer's geometry type.
                qGisProjectLayersMapLayerRendererV2Symbol.SetTransparentSymbol(qGisProjectLayersMapLayerRendererV2Category.symbol, labelsLayer.GeoObjectType);
                symbols[i] = qGisProjectLayersMapLayerRendererV2Symbol;

            }
        }

        /// <summary>
        /// Sets the Qgis renderer based on the Feature Layer.
        /// </summary>
        /// <param name="featureLayer">The feature layer.</param>
        public void SetProjectLayersMapLayerRendererV2(IFeatureLayer featureLayer, string datasource = null, bool useAlias = false)
        {
            // Type is derived from the feature symbol's type. The branch that matches the symbol's
            // class fills the rest, and any other symbol is written as one symbol. Every branch
            // appends to the local list, which replaces the symbols property at the end.
            Type = QGisEnumUtils.IntrasisSymbolTypeToQGisRendererType(featureLayer.Symbol.SymbolType);
            // This local list shadows the symbols property; the property itself is reached only
            // through this.symbols.
            List<QGisProjectLayersMapLayerRendererV2Symbol> symbols = new List<QGisProjectLayersMapLayerRendererV2Symbol>();
            // The layer transparency is converted once and passed to every symbol built below, so
            // all symbols carry the same alpha text.
            string transparency = QGisUtils.TransparencyToAlpha(featureLayer.Transparency);
            if (featureLayer.Symbol is UniqueValueSymbol unqValSymbol)
            {
                List<QGisProjectLayersMapLayerRendererV2Category> categories = new List<QGisProjectLayersMapLayerRendererV2Category>();
                // Attribute choice for unique values. For a Zentafen layer with a datasource, a
                // GeoPackage path uses the cleaned alias (when useAlias is set and the alias is
                // non-empty) or the cleaned field, and other sources ask GetAttrField with the
                // field, alias and layer. Otherwise a GeoPackage path still uses the cleaned name,
                // and anything else uses the raw field.
                if (featureLayer.ZentafenLayer && !string.IsNullOrEmpty(datasource))
                {
                    if (MapUtils.IsGpkgPath(datasource))
                        _attr = MapUtils.CleanName((useAlias && !string.IsNullOrEmpty(unqValSymbol.AliasField)) ? unqValSymbol.AliasField : unqValSymbol.Field, true);
                    else _attr = QGisUtils.GetAttrField(datasource,
                        unqValSymbol.Field, unqValSymbol.AliasField, featureLayer as FeatureLayer);
                }
                else
                {
                    if (MapUtils.IsGpkgPath(datasource))
                        _attr = MapUtils.CleanName((useAlias && !string.IsNullOrEmpty(unqValSymbol.AliasField)) ? unqValSymbol.AliasField : unqValSymbol.Field, true);
                    else _attr = unqValSymbol.Field;
                }

                int iField = featureLayer.FindField(_attr); 
                featureLayer.Shapefile.get_Field(iField);
                int i = 0;

                // Each value style yields a category and a symbol sharing one index name. Example:
                // styles for "A" then "B" give categories 0 and 1 pointing at symbols "0" and "1",
                // in the order ValueStyles enumerates.
                foreach (ValueSymbol valueSymbol in unqValSymbol.ValueStyles)
                {
                    var category = new QGisProjectLayersMapLayerRendererV2Category();
                    category.SetCategory(valueSymbol, i.ToString());

                    QGisProjectLayersMapLayerRendererV2Symbol symbol = new QGisProjectLayersMapLayerRendererV2Symbol();
                    symbol.SetProjectLayersMapLayerRendererV2Symbol(valueSymbol.Symbol, i.ToString(), transparency);
                    symbols.Add(symbol);

                    categories.Add(category);
                    i++;
                }

                _categories = categories.ToArray();
                // Symbol levels are written as "0" only in the unique-value branches; other
                // branches leave the value as it was.
                _symbolLevels = "0";
            }
            else if (featureLayer.Symbol is ClassBreaksSymbol clsSymbol)
            {
                // Class-break attribute choice. When CheckUseAlias approves the alias for this
                // datasource, the alias is used as it is. Otherwise the same GeoPackage cleaning
                // or raw-field rule as for unique values applies.
                if (featureLayer.ZentafenLayer && !string.IsNullOrEmpty(datasource))
                {
                    if (QGisUtils.CheckUseAlias(datasource, clsSymbol.Field, clsSymbol.AliasField))
                        _attr = clsSymbol.AliasField;
                    else
                    {
                        if (MapUtils.IsGpkgPath(datasource))
                            _attr = MapUtils.CleanName((useAlias && !string.IsNullOrEmpty(clsSymbol.AliasField)) ? clsSymbol.AliasField : clsSymbol.Field, true);
                        else _attr = clsSymbol.Field;
                    }
                }
                else
                {
                    if (MapUtils.IsGpkgPath(datasource))
                        _attr = MapUtils.CleanName((useAlias && !string.IsNullOrEmpty(clsSymbol.AliasField)) ? clsSymbol.AliasField : clsSymbol.Field, true);
                    else
                        _attr = clsSymbol.Field;
                }
                int iField = featureLayer.FindField(_attr);
                featureLayer.Shapefile.get_Field(iField);
                // The base symbol is stored as the source symbol, together with the layer's
                // geometry type, so the geometry-only reader can restore it.
                _sourceSymbol = new QGisRendererV2SourceSymbol();
                _sourceSymbol.SetSourceSymbol(clsSymbol.BaseSymbol, featureLayer.GeoObjectType);
                _graduatedMethod = featureLayer.Symbol.SymbolType.ToString();
                IColorRamp gpColorRamp = null;
                // A ramp object exists only when the symbol names a ramp. Without one, endpoint
                // colors are still collected below but no color ramp or classification method is
                // written.
                if (clsSymbol.ColorRamp != null) gpColorRamp = ColorRampUtils.CreateColorRamp(clsSymbol.ColorRamp);
                List<QGisOptionOption> clrRampValues = new List<QGisOptionOption>();
                List<QGisProjectLayersMapLayerRendererV2Range> ranges = new List<QGisProjectLayersMapLayerRendererV2Range>();

                for (int i = 0; i < clsSymbol.BreakCount; i++)
                {
                    // Each range stores upper bound, lower bound, label, render flag and symbol
                    // index. Invariant culture keeps a decimal point in values such as 2.5
                    // whatever the machine locale.
                    var range = new QGisProjectLayersMapLayerRendererV2Range(clsSymbol.GetBreak(i).ToString(CultureInfo.InvariantCulture), clsSymbol.GetLowBreak(i).ToString(CultureInfo.InvariantCulture), clsSymbol.GetLabel(i), "true", i.ToString());
                    ranges.Add(range);

                    var symbol = new QGisProjectLayersMapLayerRendererV2Symbol();
                    symbol.SetProjectLayersMapLayerRendererV2Symbol(clsSymbol.GetSymbol(i), i.ToString(), transparency);
                    symbols.Add(symbol);

                    // Polylines keep their color under line_color and other geometries under
                    // color, so the ramp endpoint is read from whichever key applies.
                    string colorAttributeName = featureLayer.GeoObjectType == GeoObjectType.Polyline ? "line_color" : "color";

                    // The first break supplies color1 and the last supplies color2. Example: five
                    // breaks take color1 from break 0 and color2 from break 4. One break gives
                    // only color1, and zero breaks give nothing, so no ramp is written.
                    if (i == 0)
                    {
                        // The first layer of the symbol just built must carry the color key,
                        // because FirstOrDefault returns null when it is absent and Value is then
                        // read from it.
                        clrRampValues.Add(new QGisOptionOption("QString", "color1",
                        symbol.FirstLayer.Option.Option.FirstOrDefault(x => x.Name == colorAttributeName).Value));
                    }
                    else if (i == clsSymbol.BreakCount - 1)
                    {
                        clrRampValues.Add(new QGisOptionOption("QString", "color2",
                            symbol.FirstLayer.Option.Option.FirstOrDefault(x => x.Name == colorAttributeName).Value));
                    }
                }

                // colorramps
                if (gpColorRamp != null && clrRampValues.Count > 0)
                {
                    // The ramp is written as a gradient named after the created ramp. Its option
                    // map holds the collected endpoint colors followed by four fixed entries. The
                    // classification method is written only together with the ramp.
                    _colorRamp = new QGisColorRamp();
                    _colorRamp.Name = gpColorRamp.Name;
                    _colorRamp.Type = "gradient";
                    clrRampValues.Add(new QGisOptionOption("QString", "direction", "ccw"));
                    clrRampValues.Add(new QGisOptionOption("QString", "discrete", "0"));
                    clrRampValues.Add(new QGisOptionOption("QString", "rampType", "gradient"));
                    clrRampValues.Add(new QGisOptionOption("QString", "spec", "rgb"));

                    // colorramp is the property backed by _colorRamp, so this Option lands on the
                    // ramp created just above.
                    colorramp.Option = new QGisOption();
                    colorramp.Option.Type = "Map";
                    colorramp.Option.Option = clrRampValues.ToArray();

                    _classificationMethod = new QGisClassificationMethod();
                    _classificationMethod.id = clsSymbol.Method.ToQGisClassificationMethod();
                }

                Ranges = ranges.ToArray();
            }
            else if (featureLayer.Symbol is RulesSymbol rlsSymbol)
            {
                // Each rule becomes a rule entry and a symbol, both keyed by the index string. The
                // rule's expression is converted to a QGIS filter string by SymbolsUtils.
                Rules = new QGisProjectLayersMapLayerRendererV2Rule[rlsSymbol.Rules.Count];
                // This array is replaced at the end of the method by the list's contents, so the
                // symbols that get serialized are those appended to the list.
                this.symbols = new QGisProjectLayersMapLayerRendererV2Symbol[rlsSymbol.Rules.Count];

                for (int i = 0; i < rlsSymbol.Rules.Count; i++)
                {
                    var rule = rlsSymbol.Rules[i];

                    var qGisProjectLayersMapLayerRendererV2Rule = new QGisProjectLayersMapLayerRendererV2Rule();
                    qGisProjectLayersMapLayerRendererV2Rule.Symbol = i.ToString();
                    qGisProjectLayersMapLayerRendererV2Rule.Label = rule.Label;
                    qGisProjectLayersMapLayerRendererV2Rule.Filter = SymbolsUtils.ExpressionToQgisFilter(rule.Filter);
                    Rules[i] = qGisProjectLayersMapLayerRendererV2Rule;

                    var qGisProjectLayersMapLayerRendererV2Symbol = new QGisProjectLayersMapLayerRendererV2Symbol();
                    qGisProjectLayersMapLayerRendererV2Symbol.SetProjectLayersMapLayerRendererV2Symbol(rule.Symbol, qGisProjectLayersMapLayerRendererV2Rule.Symbol, transparency);
                    symbols.Add(qGisProjectLayersMapLayerRendererV2Symbol);
                }
            }
            else
            {
                // Any other symbol is written as one symbol named "0". The single-symbol readers
                // take the first symbol with a handled class.
                QGisProjectLayersMapLayerRendererV2Symbol symbol = new QGisProjectLayersMapLayerRendererV2Symbol();
                symbol.SetProjectLayersMapLayerRendererV2Symbol(featureLayer.Symbol, "0", transparency);
                symbols.Add(symbol);
            }

            // Runs after every branch. The property is empty only when there were no styles,
            // breaks or rules.
            this.symbols = symbols.ToArray();
        }

        /// <summary>
        /// Variant without a datasource. The attribute is the raw alias when useAlias is set and
        /// the alias is non-empty, else the raw field, with no GeoPackage cleaning and no field
        /// lookup on the layer. There is no rules branch, so a symbol matching neither test becomes
        /// one symbol named "0".
        /// </summary>
        public void SetProjectLayersMapLayerRendererV2(IFeatureLayer featureLayer, bool useAlias)
        {
            Type = QGisEnumUtils.IntrasisSymbolTypeToQGisRendererType(featureLayer.Symbol.SymbolType);
            List<QGisProjectLayersMapLayerRendererV2Symbol> symbols = new List<QGisProjectLayersMapLayerRendererV2Symbol>();
            string transparency = QGisUtils.TransparencyToAlpha(featureLayer.Transparency);

            if (featureLayer.Symbol is UniqueValueSymbol unqValSymbol)
            {
                List<QGisProjectLayersMapLayerRendererV2Category> categories = new List<QGisProjectLayersMapLayerRendererV2Category>();
                // Example: useAlias true with AliasField "Typ" and Field "TYPE" gives "Typ"; an
                // empty AliasField gives "TYPE".
                _attr = useAlias && !string.IsNullOrEmpty(unqValSymbol.AliasField) ? unqValSymbol.AliasField : unqValSymbol.Field;
                int i = 0;

                foreach (ValueSymbol valueSymbol in unqValSymbol.ValueStyles)
                {
                    var category = new QGisProjectLayersMapLayerRendererV2Category();
                    category.SetCategory(valueSymbol, i.ToString());

                    QGisProjectLayersMapLayerRendererV2Symbol symbol = new QGisProjectLayersMapLayerRendererV2Symbol();
                    symbol.SetProjectLayersMapLayerRendererV2Symbol(valueSymbol.Symbol, i.ToString(), transparency);
                    symbols.Add(symbol);

                    categories.Add(category);
                    i++;
                }

                _categories = categories.ToArray();
                _symbolLevels = "0";
            }
            else if (featureLayer.Symbol is ClassBreaksSymbol clsSymbol)
            {
                // Same alias rule as for unique values. CheckUseAlias is not consulted here.
                _attr = useAlias && !string.IsNullOrEmpty(clsSymbol.AliasField) ? clsSymbol.AliasField : clsSymbol.Field;
                _sourceSymbol = new QGisRendererV2SourceSymbol();
                _sourceSymbol.SetSourceSymbol(clsSymbol.BaseSymbol, featureLayer.GeoObjectType);
                _graduatedMethod = featureLayer.Symbol.SymbolType.ToString();
                IColorRamp gpColorRamp = null;
                if (clsSymbol.ColorRamp != null) gpColorRamp = ColorRampUtils.CreateColorRamp(clsSymbol.ColorRamp);
                List<QGisOptionOption> clrRampValues = new List<QGisOptionOption>();
                List<QGisProjectLayersMapLayerRendererV2Range> ranges = new List<QGisProjectLayersMapLayerRendererV2Range>();

                for (int i = 0; i < clsSymbol.BreakCount; i++)
                {
                    var range = new QGisProjectLayersMapLayerRendererV2Range(clsSymbol.GetBreak(i).ToString(CultureInfo.InvariantCulture), clsSymbol.GetLowBreak(i).ToString(CultureInfo.InvariantCulture), clsSymbol.GetLabel(i), "true", i.ToString());
                    ranges.Add(range);

                    var symbol = new QGisProjectLayersMapLayerRendererV2Symbol();
                    symbol.SetProjectLayersMapLayerRendererV2Symbol(clsSymbol.GetSymbol(i), i.ToString(), transparency);
                    symbols.Add(symbol);

                    // color1 and color2 are taken from the first and last break as in the
                    // datasource overload, with the key again depending on whether the layer is a
                    // polyline.
                    if (i == 0)
                    {
                        clrRampValues.Add(new QGisOptionOption("QString", "color1",
                        symbol.FirstLayer.Option.Option.FirstOrDefault(x => x.Name == (featureLayer.GeoObjectType == GeoObjectType.Polyline ? "line_color" : "color")).Value));
                    }
                    else if (i == clsSymbol.BreakCount - 1)
                    {
                        clrRampValues.Add(new QGisOptionOption("QString", "color2",
                            symbol.FirstLayer.Option.Option.FirstOrDefault(x => x.Name == (featureLayer.GeoObjectType == GeoObjectType.Polyline ? "line_color" : "color")).Value));
                    }
                }

                // colorramps
                if (gpColorRamp != null && clrRampValues.Count > 0)
                {
                    // Same gradient ramp, fixed option entries and classification method as in the
                    // datasource overload.
                    _colorRamp = new QGisColorRamp();
                    _colorRamp.Name = gpColorRamp.Name;
                    _colorRamp.Type = "gradient";
                    clrRampValues.Add(new QGisOptionOption("QString", "direction", "ccw"));
                    clrRampValues.Add(new QGisOptionOption("QString", "discrete", "0"));
                    clrRampValues.Add(new QGisOptionOption("QString", "rampType", "gradient"));
                    clrRampValues.Add(new QGisOptionOption("QString", "spec", "rgb"));

                    colorramp.Option = new QGisOption();
                    colorramp.Option.Type = "Map";
                    colorramp.Option.Option = clrRampValues.ToArray();

                    _classificationMethod = new QGisClassificationMethod();
                    _classificationMethod.id = clsSymbol.Method.ToQGisClassificationMethod();
                }

                Ranges = ranges.ToArray();
            }
            else
            {
                QGisProjectLayersMapLayerRendererV2Symbol symbol = new QGisProjectLayersMapLayerRendererV2Symbol();
                symbol.SetProjectLayersMapLayerRendererV2Symbol(featureLayer.Symbol, "0", transparency);
                symbols.Add(symbol);
            }

            // The list replaces the symbols property for every branch, as in the other
            // feature-layer overload.
            this.symbols = symbols.ToArray();
        }

        /// <summary>
        /// Gets the renderer (symbol).
        /// </summary>
        /// <returns>Returns an Intrasis LibSymbol.</returns>
        public ISymbol GetSymbol(string geometry)
        {
            // Rebuilds a symbol from the deserialized renderer. geometry is a geometry type name
            // handed to ToGeoObjectType and to the per-symbol builder. Type is compared ignoring
            // case. An unknown type, or a single-symbol renderer whose symbols all have unhandled
            // classes, returns null.
            string sKey = string.Empty;
            switch (Type.ToLower())
            {
                case "categorizedsymbol":
                    // Field and alias are both the stored attribute, because this overload has no
                    // alias list.
                    UniqueValueSymbol unqVal = new UniqueValueSymbol(Attribute, Attribute);
                    int iV = 0;
                    foreach (QGisProjectLayersMapLayerRendererV2Symbol qGisProjectLayersMapLayerRendererV2Symbol in _symbols)
                    {
                        // The symbol's Name is parsed as an integer and used as an index into
                        // _categories, so every name must be a valid index there. Example: "2"
                        // selects the third category.
                        int i = int.Parse(qGisProjectLayersMapLayerRendererV2Symbol.Name);
                        var category = _categories[i];
                        var qGisOptionOptions = qGisProjectLayersMapLayerRendererV2Symbol.FirstLayer.Option.Option;
                        // Every class, including unlisted ones, adds a value style here. The
                        // static builder returns null for classes it does not handle, so such a
                        // category is still added, with a null symbol.
                        switch (qGisProjectLayersMapLayerRendererV2Symbol.FirstLayer.Class.ToLower())
                        {
                            case "fontmarker":
                                unqVal.AddValueStyle(category.value, category.label, GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry));
                                break;
                            case "simplefill":
                                unqVal.AddValueStyle(category.value, category.label, GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry));
                                break;
                            case "simplemarker":
                                unqVal.AddValueStyle(category.value, category.label, GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry));
                                break;
                            case "simpleline":
                                unqVal.AddValueStyle(category.value, category.label, GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry));
                                break;
                            //default, until all are covered    
                            default:
                                unqVal.AddValueStyle(category.value, category.label, GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry));
                                break;
                        }
                        ++iV;
                    }
                    // A categorized renderer that produced no values is returned as null rather
                    // than as an empty unique-value symbol.
                    if (unqVal.ValueCount <= 0) return null;
                    return unqVal;
                case "singlesymbol":
                    // The first symbol whose first layer has one of the four listed classes
                    // decides the result, and symbols with other classes are passed over.
                    // simpleline is returned without a cast because the builder may hand back a
                    // fill or multi-layer line for it.
                    foreach (QGisProjectLayersMapLayerRendererV2Symbol qGisProjectLayersMapLayerRendererV2Symbol in _symbols)
                    {
                        sKey = string.Empty;
                        var qGisOptionOptions = qGisProjectLayersMapLayerRendererV2Symbol.FirstLayer.Option.Option;
                        switch (qGisProjectLayersMapLayerRendererV2Symbol.FirstLayer.Class.ToLower())
                        {
                            case "fontmarker":
                                return GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry) as CharacterMarkerSymbol;
                            case "simplefill":
                                return GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry) as SimpleFillSymbol;
                            case "simplemarker":
                                return GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry) as SimpleMarkerSymbol;
                            case "simpleline":
                                return GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry);
                            //default, until all are covered    
                            default:
                                break;
                        }
                    }
                    break;
                case "graduatedsymbol":
                    // Field and alias both take the stored attribute.
                    string field = Attribute;
                    string alias = Attribute;
                    LibSymbolType symbolType;
                    // A LibSymbolType member name parses. A null or unrecognized name falls back
                    // to GraduatedColor.
                    if (!Enum.TryParse(GraduatedMethod, out symbolType))
                    {
                        symbolType = LibSymbolType.GraduatedColor;
                    }
                    ClassBreaksSymbol gv = new ClassBreaksSymbol(field, alias, symbolType, geometry.ToGeoObjectType());
                    
                    // A named ramp that ColorRampUtils can create is kept by name. Otherwise a
                    // pipe-separated name is composed from the ramp's color2 value, then its
                    // color1 value, ending in hsv.
                    if (!string.IsNullOrEmpty(colorramp?.Name))
                    {
                        IColorRamp cr = ColorRampUtils.CreateColorRamp(colorramp?.Name);
                        if (cr != null)
                            gv.ColorRamp = cr.Name;
                        else
                            gv.ColorRamp = string.Format("Alg|{0}|{1}|hsv", colorramp.Option.Option.FirstOrDefault(x => x.Name == "color2")?.Value, colorramp.Option.Option.FirstOrDefault(x => x.Name == "color1")?.Value);
                    }

                    // A missing classification element passes null to ToClassBreaksMethod.
                    gv.Method = QGisEnumUtils.ToClassBreaksMethod(classificationMethod?.id);
                    // The break count comes from the ranges and is set before the loop places
                    // symbols, labels and bounds at indexes 0 to count minus 1.
                    gv.BreakCount = Ranges.Count();

                    int iS = 0;
                    // Symbols and ranges are paired by position: the n-th symbol receives the n-th
                    // range's label and bounds, so _symbols may not hold more entries than
                    // _ranges. A null built symbol leaves that break's symbol unset, but its label
                    // and bounds are still applied.
                    foreach (QGisProjectLayersMapLayerRendererV2Symbol qGisProjectLayersMapLayerRendererV2Symbol in _symbols)
                    {
                        ISymbol symbol = GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry);

                        if (symbol != null)
                        {
                            gv.SetSymbol(iS, symbol);
                        }

                        gv.SetLabel(iS, _ranges[iS].label);
                        gv.SetBreak(iS, UtilFunctions.ToDouble(_ranges[iS].upper, 0));
                        gv.SetLowBreak(iS, UtilFunctions.ToDouble(_ranges[iS].lower, 0));

                        iS++;
                    }

                    // Only this overload restores the base symbol from the source-symbol element.
                    if (_sourceSymbol?.symbol != null)
                    {
                        gv.BaseSymbol = GetSymbol(_sourceSymbol.symbol, geometry);
                    }
                    return gv;

                case "rulerenderer":
                    // Rules without a symbol reference are skipped. Each remaining rule takes the
                    // first symbol whose Name equals its reference. No match reaches the static
                    // builder as null and gives null, and the as cast also leaves Symbol null for
                    // builders that do not return an ISingleSymbol. The filter text is copied as
                    // stored.
                    var dstGeoObjectType = geometry.ToGeoObjectType();
                    var r = new RulesSymbol(dstGeoObjectType);

                    foreach (var rule in Rules.Where(r => r.Symbol != null))
                    {
                        var itema = new RuleSymbol(dstGeoObjectType);
                        itema.Label = rule.Label;
                        itema.Filter = rule.Filter;

                        var aSymbol = GetSymbol(symbols.FirstOrDefault(sym => sym.Name == rule.Symbol), geometry) as ISingleSymbol;

                        itema.Symbol = aSymbol;
                        r.Rules.Add(itema);
                    }
                    return r;
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the symbol using the layer's own field names. Compared with the geometry-only
        /// overload, unknown symbol classes add no value style, an empty categorized result is
        /// still returned, and no base symbol is restored.
        /// </summary>
        public ISymbol GetSymbol(string geometry, IFeatureLayer featureLayer, QGisFieldAlias[] aliases)
        {
            string field = _attr;
            string alias = null;

            // A null attribute skips resolution and leaves both field and alias null for the
            // symbols built below.
            if (_attr != null)
            {
                // The alias comes from the alias list, or is the attribute itself when the list
                // has none.
                alias = QGisUtils.GetAlias(field, aliases);
                alias = string.IsNullOrEmpty(alias) ? field : alias;

                // Only a non-negative index replaces field and alias with the layer's entries at
                // that index. It also rewrites _attr, so later calls on this object see the
                // resolved field name.
                int iField = featureLayer.FindField(_attr);
                if (iField >= 0)
                {
                    field = featureLayer.FindFields[iField];
                    alias = featureLayer.FindAliasFields[iField];
                    _attr = field;
                }
            }

            switch (Type.ToLower())
            {
                case "categorizedsymbol":
                    // Value styles are keyed on the resolved field, with the resolved alias as
                    // display name.
                    UniqueValueSymbol unqVal = new UniqueValueSymbol(field, alias);
                    int iV = 0;
                    foreach (QGisProjectLayersMapLayerRendererV2Symbol qGisProjectLayersMapLayerRendererV2Symbol in _symbols)
                    {
                        int i = int.Parse(qGisProjectLayersMapLayerRendererV2Symbol.Name);
                        var category = _categories[i];
                        var qGisOptionOptions = qGisProjectLayersMapLayerRendererV2Symbol.FirstLayer.Option.Option;
                        switch (qGisProjectLayersMapLayerRendererV2Symbol.FirstLayer.Class.ToLower())
                        {
                            case "fontmarker":
                                unqVal.AddValueStyle(category.value, category.label, GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry));
                                break;
                            case "simplefill":
                                unqVal.AddValueStyle(category.value, category.label, GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry));
                                break;
                            case "simplemarker":
                                unqVal.AddValueStyle(category.value, category.label, GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry));
                                break;
                            case "simpleline":
                                unqVal.AddValueStyle(category.value, category.label, GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry));
                                break;
                            //default, until all are covered    
                            default:
                                break;
                        }
                        ++iV;
                    }
                    return unqVal;
                case "singlesymbol":
                    foreach (QGisProjectLayersMapLayerRendererV2Symbol qGisProjectLayersMapLayerRendererV2Symbol in _symbols)
                    {
                        var qGisOptionOptions = qGisProjectLayersMapLayerRendererV2Symbol.FirstLayer.Option.Option;
                        switch (qGisProjectLayersMapLayerRendererV2Symbol.FirstLayer.Class.ToLower())
                        {
                            case "fontmarker":
                                return GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry) as CharacterMarkerSymbol;
                            case "simplefill":
                                return GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry) as SimpleFillSymbol;
                            case "simplemarker":
                                return GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry) as SimpleMarkerSymbol;
                            case "simpleline":
                                return GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry) as SimpleLineSymbol;
                            //default, until all are covered    
                            default:
                                break;
                        }
                    }
                    break;
                case "graduatedsymbol":
                    LibSymbolType symbolType;
                    if (!Enum.TryParse(GraduatedMethod, out symbolType))
                    {
                        symbolType = LibSymbolType.GraduatedColor;
                    }    
                    // The graduated symbol is built with the resolved field and alias.
                    ClassBreaksSymbol gv = new ClassBreaksSymbol(field, alias, symbolType, geometry.ToGeoObjectType());

                    // Same ramp rule as the geometry-only overload, but the composed name starts
                    // with a different prefix.
                    if (!string.IsNullOrEmpty(colorramp?.Name))
                    {
                        IColorRamp cr = ColorRampUtils.CreateColorRamp(colorramp?.Name);
                        if (cr != null)
                            gv.ColorRamp = cr.Name;
                        else
                            gv.ColorRamp = string.Format("AGR|{0}|{1}|hsv", colorramp.Option.Option.FirstOrDefault(x => x.Name == "color2")?.Value, colorramp.Option.Option.FirstOrDefault(x => x.Name == "color1")?.Value);
                    }

                    gv.Method = QGisEnumUtils.ToClassBreaksMethod(classificationMethod?.id);
                    gv.BreakCount = Ranges.Count();

                    int iS = 0;
                    foreach (QGisProjectLayersMapLayerRendererV2Symbol qGisProjectLayersMapLayerRendererV2Symbol in _symbols)
                    {
                        ISymbol symbol = GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry);

                        if (symbol != null)
                        {
                            gv.SetSymbol(iS, symbol);
                        }

                        gv.SetLabel(iS, _ranges[iS].label);
                        gv.SetBreak(iS, UtilFunctions.ToDouble(_ranges[iS].upper, 0));
                        gv.SetLowBreak(iS, UtilFunctions.ToDouble(_ranges[iS].lower, 0));

                        iS++;
                    }
                    return gv;
                default:
                    break;
            }

            return null;
        }


        /// <summary>
        /// Rebuilds the symbol from _attr and the alias list. As in the layer overload, unknown
        /// first-layer classes add no value style and no base symbol is restored.
        /// </summary>
        public ISymbol GetSymbol(string geometry, QGisFieldAlias[] aliases, bool useAlias = false)
        {
            string sKey = string.Empty;
            // Example: _attr "TYPE" with a listed alias "Typ" gives alias "Typ". With useAlias the
            // field is also "Typ"; without it the field stays "TYPE". An unlisted attribute uses
            // _attr for both.
            var alias = QGisUtils.GetAlias(_attr, aliases);
            alias = string.IsNullOrEmpty(alias) ? _attr : alias;

            switch (Type.ToLower())
            {
                case "categorizedsymbol":
                    UniqueValueSymbol unqVal = new UniqueValueSymbol(!useAlias ? _attr : alias, alias);
                    int iV = 0;
                    foreach (QGisProjectLayersMapLayerRendererV2Symbol qGisProjectLayersMapLayerRendererV2Symbol in _symbols)
                    {
                        int i = int.Parse(qGisProjectLayersMapLayerRendererV2Symbol.Name);
                        var category = _categories[i];
                        var qGisOptionOptions = qGisProjectLayersMapLayerRendererV2Symbol.FirstLayer.Option.Option;
                        switch (qGisProjectLayersMapLayerRendererV2Symbol.FirstLayer.Class.ToLower())
                        {
                            case "fontmarker":
                                unqVal.AddValueStyle(category.value, category.label, GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry));
                                break;
                            case "simplefill":
                                unqVal.AddValueStyle(category.value, category.label, GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry));
                                break;
                            case "simplemarker":
                                unqVal.AddValueStyle(category.value, category.label, GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry));
                                break;
                            case "simpleline":
                                unqVal.AddValueStyle(category.value, category.label, GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry));
                                break;
                            //default, until all are covered    
                            default:
                                break;
                        }
                        ++iV;
                    }
                    return unqVal;
                case "singlesymbol":
                    foreach (QGisProjectLayersMapLayerRendererV2Symbol qGisProjectLayersMapLayerRendererV2Symbol in _symbols)
                    {
                        sKey = string.Empty;
                        var qGisOptionOptions = qGisProjectLayersMapLayerRendererV2Symbol.FirstLayer.Option.Option;
                        switch (qGisProjectLayersMapLayerRendererV2Symbol.FirstLayer.Class.ToLower())
                        {
                            case "fontmarker":
                                return GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry) as CharacterMarkerSymbol;
                            case "simplefill":
                                return GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry) as SimpleFillSymbol;
                            case "simplemarker":
                                return GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry) as SimpleMarkerSymbol;
                            case "simpleline":
                                return GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry) as SimpleLineSymbol;
                            //default, until all are covered    
                            default:
                                break;
                        }
                    }
                    break;
                case "graduatedsymbol":
                    LibSymbolType symbolType;
                    if (!Enum.TryParse(GraduatedMethod, out symbolType))
                    { 
                        symbolType = LibSymbolType.GraduatedColor;
                    }
                    ClassBreaksSymbol gv = new ClassBreaksSymbol(!useAlias ? _attr : alias, alias, symbolType, geometry.ToGeoObjectType());

                    if (!string.IsNullOrEmpty(colorramp?.Name))
                    {
                        IColorRamp cr = ColorRampUtils.CreateColorRamp(colorramp?.Name);
                        if (cr != null)
                            gv.ColorRamp = cr.Name;
                        else
                            gv.ColorRamp = string.Format("AGR|{0}|{1}|hsv", colorramp.Option.Option.FirstOrDefault(x => x.Name == "color2")?.Value, colorramp.Option.Option.FirstOrDefault(x => x.Name == "color1")?.Value);
                    }

                    gv.Method = QGisEnumUtils.ToClassBreaksMethod(classificationMethod?.id);
                    gv.BreakCount = Ranges.Count();

                    int iS = 0;
                    foreach (QGisProjectLayersMapLayerRendererV2Symbol qGisProjectLayersMapLayerRendererV2Symbol in _symbols)
                    {
                        ISymbol symbol = GetSymbol(qGisProjectLayersMapLayerRendererV2Symbol, geometry);

                        if (symbol != null)
                        {
                            gv.SetSymbol(iS, symbol);
                        }

                        gv.SetLabel(iS, _ranges[iS].label);
                        gv.SetBreak(iS, UtilFunctions.ToDouble(_ranges[iS].upper, 0));
                        gv.SetLowBreak(iS, UtilFunctions.ToDouble(_ranges[iS].lower, 0));

                        iS++;
                    }
                    return gv;
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Converts categories into MapWinGIS categories, each matching exactly one value because
        /// minimum and maximum are both set to the category value. Null or empty categories return
        /// null, so callers must handle that case.
        /// </summary>
        public ShapefileCategoriesClass GetShapefileCategories()
        {
            if (_categories == null || _categories.Length == 0)
                return null;

            ShapefileCategoriesClass ret = new ShapefileCategoriesClass();

            foreach (QGisProjectLayersMapLayerRendererV2Category i in _categories)
            {
                ShapefileCategory category = new ShapefileCategoryClass();
                category.Name = i.label;
                category.MaxValue = i.value;
                category.MinValue = i.value;
                category.ValueType = tkCategoryValue.cvSingleValue;
                ret.Add2(category);
            }

            return ret;
        }

        /// <summary>
        /// Builds one symbol from a renderer symbol by switching on its first layer's class in
        /// lower case. Null input, an unlisted class, or a simpleline symbol with no layers returns
        /// null. A geometry of exactly "Polygon" turns the line results into fill symbols.
        /// </summary>
        public static ISymbol GetSymbol(QGisProjectLayersMapLayerRendererV2Symbol rendererV2Symbol, string geometry)
        {
            if (rendererV2Symbol == null) return null;

            // The first layer's options are the default source; the fontmarker case may switch to
            // the second layer's options.
            var symbolLayerOptions = rendererV2Symbol.FirstLayer.Option.Option;

            IMarkerSymbol markerSymbol = null;
            CharacterMarkerSymbol chrMrkSymb = null;
            MapWinGIS.Image img = null;
            string imgPath = null;
            // Stays null unless a pattern tile is drawn. When set, it becomes the picture fill's
            // transparent color.
            System.Windows.Media.Color? bgColor;

            switch (rendererV2Symbol.FirstLayer.Class.ToLower())
            {
                case "fontmarker":
                    // With two or more layers, the colors of the first two layers are compared by
                    // color name. When the first is ffffffff and the second is not, the second
                    // layer's options build the marker.
                    if (rendererV2Symbol.layer.Length > 1)
                    {
                        var color1 = QGisUtils.QGisColorToColor(rendererV2Symbol.layer[0].Option.Option.FirstOrDefault(x => x.Name == "color")?.Value);
                        var color2 = QGisUtils.QGisColorToColor(rendererV2Symbol.layer[1].Option.Option.FirstOrDefault(x => x.Name == "color")?.Value);
                        if (color1.Name == "ffffffff" && color2.Name != "ffffffff")
                            symbolLayerOptions = rendererV2Symbol.layer[1].Option.Option;
                        //We want to be sure that the correct marker setting is selected
                    }
                    chrMrkSymb = MakeCharacterMarkerSymbol(symbolLayerOptions, geometry);
                    // Only the first entry under the data-defined properties is checked, and it
                    // must be named angle and carry a field option. Example: field rot gives the
                    // expression 360 - [rot], turning a stored 90 into 270.
                    var option = rendererV2Symbol.FirstLayer.DdProperties?.Option?.Option?.FirstOrDefault(opt => opt.Name == "properties");
                    if ((option?.Option != null) && (option.Option.Length > 0) && option.Option[0].Name == "angle") //Set rotation for labels
                    {
                        //We need to invert the rotation for MapWinGIS to have the same as Qgis
                        var tempfield = option.Option[0].Option.FirstOrDefault(opt => opt.Name == "field");
                        if (tempfield != null)
                            chrMrkSymb.RotationExpression = "360 - [" + tempfield.Value + "]";
                    }
                    return chrMrkSymb;
                case "simplefill":
                    // A fully transparent fill color forces the Hollow style, whatever the style
                    // option says.
                    SymbolColor sfClr = new SymbolColor(QGisUtils.QGisColorToColor(symbolLayerOptions.FirstOrDefault(x => x.Name == "color")?.Value));
                    FillSymbolStyle fillSymbolStyle =
                        QGisEnumUtils.ToFillSymbolStyle(symbolLayerOptions.FirstOrDefault(x => x.Name == "style")?.Value);
                    if (sfClr.Alpha == 0) fillSymbolStyle = FillSymbolStyle.Hollow;
                    // Without outline_color the outline is black with width 0. With it, color and
                    // width come from the options, width defaults to 0 when unparsable, and a
                    // fully transparent outline color sets the border color to null.
                    string outlinecolor = symbolLayerOptions.FirstOrDefault(x => x.Name == "outline_color")?.Value;
                    SymbolColor symbcolor = new SymbolColor(System.Drawing.Color.Black);
                    float outlinewidth = 0;
                    if (!string.IsNullOrEmpty(outlinecolor))
                    {
                        symbcolor = new SymbolColor(QGisUtils.QGisColorToColor(outlinecolor));
                        outlinewidth = UtilFunctions.ToFloat(symbolLayerOptions.FirstOrDefault(x => x.Name == "outline_width")?.Value, 0);
                        if (symbcolor.Alpha == 0) symbcolor = null;
                    }

                    return new SimpleFillSymbol(outlinewidth, symbcolor, sfClr, fillSymbolStyle);
                // The pattern's sub-symbol is drawn into a tile image, and a picture fill pointing
                // at that image file is returned. Sub-layer classes are compared case-sensitively
                // against FontMarker and SimpleMarker.
                case "pointpatternfill":
                    bgColor = null;
                    if (rendererV2Symbol.FirstLayer.Symbol.FirstLayer.Class == "FontMarker")
                    {
                        // Spacing defaults to 8 when the option is missing and is halved here,
                        // then halved again after pixel conversion. Example: distance_x 8 becomes
                        // 4, and ceW is half the pixel size of 4 in MM units.
                        var distanceX = UtilFunctions.ToDouble(symbolLayerOptions.FirstOrDefault(o => o.Name == "distance_x")?.Value, 8)/2;
                        var distanceY = UtilFunctions.ToDouble(symbolLayerOptions.FirstOrDefault(o => o.Name == "distance_y")?.Value, 8)/2;
                        chrMrkSymb = MakeCharacterMarkerSymbol(rendererV2Symbol.FirstLayer.Symbol.FirstLayer.Option.Option, geometry);

                        // The character index is moved up by one before rendering; a null index
                        // stays null.
                        chrMrkSymb.CharacterIndex = chrMrkSymb.CharacterIndex + 1 ??  null;

                        bgColor = Colors.White;

                        RenderTargetBitmap chBmp = null;
                        // Rendering runs synchronously on the application's dispatcher through
                        // Invoke, so chBmp is set before it is measured below. Application.Current
                        // must exist.
                        Application.Current.Dispatcher.Invoke(() => {
                            chBmp = SymbolsUtils.RenderCharacterMarkerSymbol(chrMrkSymb, bgColor);
                        });

                        double ceW = (float)QGisUtils.ToPixelSize(distanceX, "MM", 96) / 2;
                        double ceH = (float)QGisUtils.ToPixelSize(distanceY, "MM", 96) / 2;
                        // The tile is the character bitmap plus padding: width grows by 1.5 times
                        // ceH and height by 1.5 times ceW. Example: a 20 by 20 bitmap with ceW and
                        // ceH of 10 gives a 35 by 35 tile.
                        int widI = (int)(chBmp.Width + ceH * 1.5);
                        int hgtI = (int)(chBmp.Height + ceW * 1.5);

                        // A white rectangle fills the whole tile and the character bitmap is
                        // centred on it.
                        DrawingVisual drawingVisual = new DrawingVisual();
                        SymbolColor sclrTr = new SymbolColor(System.Windows.Media.Brushes.White.Color);
                        using (DrawingContext dc = drawingVisual.RenderOpen())
                        {
                            var backgroundBrush = new SolidColorBrush(bgColor.Value);

                            dc.DrawRectangle(backgroundBrush, null, new Rect(0, 0, widI, hgtI));
                            Rect rect = new Rect(widI / 2.00 - chBmp.Width / 2.00,
                                hgtI / 2.00 - chBmp.Height / 2.00,
                                chBmp.Width, chBmp.Height);
                            dc.DrawImage(chBmp, rect);
                        }

                        // The drawing is rasterised at 96 DPI in the character bitmap's pixel
                        // format, then frozen so it is read-only before being wrapped in the
                        // transformed bitmap.
                        RenderTargetBitmap resultBitmap = new RenderTargetBitmap(widI, hgtI, 96, 96, chBmp.Format);
                        resultBitmap.Render(drawingVisual);
                        resultBitmap.Freeze();

                        // A Y scale of -1 mirrors the tile top to bottom before it is saved.
                        var transform = new ScaleTransform(1, -1, 0.5, 0.5);
                        var transformedbmp = new TransformedBitmap(resultBitmap, transform);

                        // GetTempFileName reserves a unique .tmp file, and ChangeExtension only
                        // alters the path text, giving a .png path for the saved tile.
                        var filePath = Path.GetTempFileName();
                        filePath = Path.ChangeExtension(filePath, ".png");

                        ImageUtils.SaveBitmapSource(transformedbmp, filePath);

                        imgPath = filePath;
                        markerSymbol = chrMrkSymb;

                    }
                    else if (rendererV2Symbol.FirstLayer.Symbol.FirstLayer.Class == "SimpleMarker")
                    {
                        // The marker comes from the nested symbol's first layer. It can be null,
                        // because the simple marker builder returns null for invisible markers.
                        markerSymbol = MakeSimpleMarkerSymbol(rendererV2Symbol.FirstLayer.Symbol.FirstLayer.Option.Option, geometry);
                        // The marker is drawn in the middle of a white tile as large as the pattern
                        // spacing, flipped and saved like the character marker's tile above.
                        var tileW = (int)QGisUtils.ToPixelSize(UtilFunctions.ToDouble(symbolLayerOptions.FirstOrDefault(o => o.Name == "distance_x")?.Value, 8), "MM", 96);
                        // Unlike the font case, the spacing is not halved. The tile is the full
                        // pixel size of distance_x by distance_y, each defaulting to 8.
                        var tileH = (int)QGisUtils.ToPixelSize(UtilFunctions.ToDouble(symbolLayerOptions.FirstOrDefault(o => o.Name == "distance_y")?.Value, 8), "MM", 96);
                        bgColor = Colors.White;
                        imgPath = Path.ChangeExtension(Path.GetTempFileName(), ".png");
                        // A null marker writes no file, and the check below then returns null.
                        if (markerSymbol != null)
                            Application.Current.Dispatcher.Invoke(() => ImageUtils.SaveBitmapSource(new TransformedBitmap(markerSymbol.SymbolToBitmapImage(new System.Drawing.Size(tileW, tileH), Zentafen.Imaging.ImgUtils.DrawSymbolGeometry.Both, 0xFFFFFF), new ScaleTransform(1, -1, 0.5, 0.5)), imgPath));
                    }

                    // Pattern fills with neither a FontMarker nor a SimpleMarker sub-layer produce no
                    // symbol at all.
                    if (markerSymbol == null) return null;

                    // The picture fill always targets polygons. With no Image object at hand, the
                    // tile's file path is used.
                    PictureFillSymbol pcSTt = new PictureFillSymbol();

                    pcSTt.GeoObjectType = GeoObjectType.Polygon;
                    // The white tile background is declared transparent, so only the marker shows
                    // in the fill.
                    if (bgColor != null)
                        pcSTt.TransparentColor = new SymbolColor(bgColor.Value);
                    //QGIS Background color

                    if (img != null)
                        pcSTt.SetImage(img);
                    else
                        pcSTt.ImageFileName = imgPath;

                    // With exactly two layers, the second is read as the outline. Its line_color
                    // and line_width become the border only when the width is positive and the
                    // color is not fully transparent.
                    if (rendererV2Symbol.layer.Length == 2)
                    {
                        SymbolColor sclr = new SymbolColor(QGisUtils.QGisColorToColor(rendererV2Symbol.layer[1].Option.Option.FirstOrDefault(o => o.Name == "line_color")?.Value));
                        var bw = UtilFunctions.ToDouble(rendererV2Symbol.layer[1].Option.Option.FirstOrDefault(o => o.Name == "line_width")?.Value, 0);

                        if (bw > 0 && sclr.Alpha > 0)
                        {
                            pcSTt.BorderWidth = (float)bw;
                            pcSTt.BorderColor = sclr;
                        }
                    }

                    return pcSTt;

                case "simplemarker":
                    return MakeSimpleMarkerSymbol(symbolLayerOptions, geometry);
                case "simpleline":
                    // One layer gives a simple line and several give a multi-layer line. For a
                    // Polygon geometry, either is wrapped as the outline of a fill symbol.
                    if (rendererV2Symbol.layer.Length == 1)
                    {
                        var symbol = MakeSimpleLineSymbol(rendererV2Symbol.FirstLayer.Option.Option, geometry);
                        return geometry == "Polygon"
                            ? new SimpleFillSymbol(symbol)
                            : symbol; ;
                    }
                    else if (rendererV2Symbol.layer.Length > 1)
                    {
                        var symbol = MakeMultiLayerLineSymbol(rendererV2Symbol, geometry);
                        return geometry == "Polygon"
                            ? new SimpleFillSymbol(symbol)
                            : symbol;
                    }
                    break;
                case "hashline":
                    // A hash line is drawn as the simple line described by its nested symbol's
                    // first layer.
                    return MakeSimpleLineSymbol(rendererV2Symbol.FirstLayer.Symbol.FirstLayer.Option.Option, geometry);
                case "markerline":
                    return MakeMarkerLineSymbol(rendererV2Symbol, geometry);
                case "linepatternfill":
                    //Create LinePattern
                    var distance = UtilFunctions.ToDouble(symbolLayerOptions.FirstOrDefault(o => o.Name == "distance")?.Value, 0);
                    var distanceUnit =
                        symbolLayerOptions.FirstOrDefault(o => o.Name == "distance_unit")?
                            .Value;

                    var linewidth = UtilFunctions.ToDouble(symbolLayerOptions.FirstOrDefault(o => o.Name == "line_width")?.Value, 0.26);
                    return MakeLinePatternFill(distance, distanceUnit, linewidth, rendererV2Symbol);
                default:
                    return null;
            }

            return null;
        }

        /// <summary>
        /// Only layers with Enabled equal to 1 are read. SimpleLine layers are added in order,
        /// MarkerLine layers are only logged, and other classes are ignored, with classes compared
        /// case-sensitively. The result is a polyline symbol even when the caller wraps it in a
        /// fill.
        /// </summary>
        private static IMultiLayerLineSymbol MakeMultiLayerLineSymbol(QGisProjectLayersMapLayerRendererV2Symbol rendererV2Symbol, string geometry)
        {
            MultiLayerLineSymbol mls = new MultiLayerLineSymbol(GeoObjectType.Polyline);

            foreach (QGisProjectLayersMapLayerRendererV2SymbolLayer qGisProjectLayersMapLayerRendererV2SymbolLayer in rendererV2Symbol.layer.Where(lyr => lyr.Enabled == 1))
            {
                if (qGisProjectLayersMapLayerRendererV2SymbolLayer.Class == "SimpleLine")
                {
                    var symbol = MakeSimpleLineSymbol(qGisProjectLayersMapLayerRendererV2SymbolLayer.Option.Option, geometry);
                    mls.Layers.Add(symbol);
                }
                else if (qGisProjectLayersMapLayerRendererV2SymbolLayer.Class == "MarkerLine")
                {
                    Kernel32.DebugLog("Symbol not expected, MarkerLine in rendSymbolLayer.id: " + qGisProjectLayersMapLayerRendererV2SymbolLayer.Id);
                }
            }

            return mls;
        }

        /// <summary>
        /// Builds a simple marker from one layer's options and returns null when the marker would
        /// be invisible, so every caller must accept a null result.
        /// </summary>
        private static SimpleMarkerSymbol MakeSimpleMarkerSymbol(QGisOptionOption[] symbolLayerOptions, string geometry)
        {
            var color = new SymbolColor(QGisUtils.QGisColorToColor(symbolLayerOptions.FirstOrDefault(x => x.Name == "color")?.Value));
            var size = UtilFunctions.ToFloat(symbolLayerOptions.FirstOrDefault(x => x.Name == "size")?.Value, 0);
            var name = symbolLayerOptions.FirstOrDefault(x => x.Name == "name")?.Value;
            SimpleMarkerSymbol mrkSymb = null;

            // Names are matched to PointSymbolStyle ignoring case. A matched name uses the raw
            // size and no angle.
            if (!Enum.TryParse(name, true, out PointSymbolStyle pntSymb))
            {
                // Names that are not PointSymbolStyle members map to NotSet unless they are handled in
                // the cases below, in which case the default constructor further down uses the NotSet
                // style.
                pntSymb = PointSymbolStyle.NotSet; // unknown style
                switch (name)
                {
                    // "line" becomes a Star marker that uses the size as read, with the angle
                    // option applied.
                    case "line":
                        var size_unit1 = symbolLayerOptions.FirstOrDefault(o => o.Name == "line_width_unit")?.Value;
                        QGisUtils.ToPixelSize(size, size_unit1, 96);
                        var angle1 = UtilFunctions.ToFloat(symbolLayerOptions.FirstOrDefault(x => x.Name == "angle")?.Value, 0);
                        pntSymb = PointSymbolStyle.Star;
                        mrkSymb = new SimpleMarkerSymbol(size, color, pntSymb,
                        geometry.ToGeoObjectType());
                        mrkSymb.Angle = angle1;
                        break;
                    // "cross_fill" becomes a Cross whose size is converted to pixels with its size
                    // unit, with the angle option applied. Any other unknown name keeps NotSet.
                    case "cross_fill":

                        var size_unit = symbolLayerOptions.FirstOrDefault(o => o.Name == "size_unit")?.Value;
                        var q_size = QGisUtils.ToPixelSize(size, size_unit, 96);

                        var angle = UtilFunctions.ToFloat(symbolLayerOptions.FirstOrDefault(x => x.Name == "angle")?.Value, 0);
                        pntSymb = PointSymbolStyle.Cross;
                        mrkSymb = new SimpleMarkerSymbol((float)q_size, color, pntSymb,
                        geometry.ToGeoObjectType());
                        mrkSymb.Angle = angle;
                        break;
                }
            }

            if (mrkSymb == null)
                mrkSymb = new SimpleMarkerSymbol(size, color, pntSymb, geometry.ToGeoObjectType());

            // Without an outline_color option the border is left as the constructor set it.
            string outlineColor = symbolLayerOptions.FirstOrDefault(x => x.Name == "outline_color")?.Value;
            if (!string.IsNullOrEmpty(outlineColor))
            {
                SymbolColor outlineSymbolColor = new SymbolColor(QGisUtils.QGisColorToColor(outlineColor));

                // An outline_style of "no" sets the border width to 0.
                if (symbolLayerOptions.FirstOrDefault(x => x.Name == "outline_style")?.Value == "no")
                {
                    outlineSymbolColor.Alpha = 0;
                    mrkSymb.BorderWidth = 0;
                }
                else
                {
                    mrkSymb.BorderColor = outlineSymbolColor;
                    
                    // Im not sure if this needs to be fixed to something, but its good if it doesnt show black on the area
                    var ve = symbolLayerOptions.FirstOrDefault(x => x.Name == "outline_width")?.Value;
                    // A width of exactly "0" is raised to 0.1, and text that does not parse gives
                    // 0. Example: "0.4" stays 0.4 and "0" becomes 0.1.
                    if (ve == "0")
                        mrkSymb.BorderWidth = 0.1;
                    else
                        mrkSymb.BorderWidth = UtilFunctions.ToDouble(ve, 0);

                    // A fully transparent outline color still forces the width to 0, overriding
                    // the 0.1 above.
                    if (outlineSymbolColor.Alpha == 0) mrkSymb.BorderWidth = 0;
                }    
            }

            // If symbol isnt visible, dont show it
            if (mrkSymb.Color.Alpha == 0 && (mrkSymb.BorderWidth == null || mrkSymb.BorderWidth == 0))
                return null;

            return mrkSymb;
        }

        /// <summary>
        /// Builds a font-character marker. The color option must exist, because its Value is read
        /// without a null check. chr must hold exactly one character, as Convert.ToChar on a string
        /// requires. Example: chr "A" gives code 65, passed both as chr and as the following
        /// character argument.
        /// </summary>
        private static CharacterMarkerSymbol MakeCharacterMarkerSymbol(QGisOptionOption[] symbolLayerOptions, string geometry)
        {
            SymbolColor color = new SymbolColor(
                QGisUtils.QGisColorToColor(symbolLayerOptions.FirstOrDefault(x => x.Name == "color").Value));
            string font = symbolLayerOptions.FirstOrDefault(x => x.Name == "font")?.Value;
            float size = UtilFunctions.ToFloat(symbolLayerOptions.FirstOrDefault(x => x.Name == "size")?.Value, 0);
            // Resize ttf char from pixel to... 
            string size_unit = symbolLayerOptions.FirstOrDefault(o => o.Name == "size_unit")?.Value;
            // The size is converted from its unit to pixels, then one named font is scaled to 60
            // percent.
            size = (float)QGisUtils.ToPixelSize(size, size_unit, 96);
            if (font == "LMTopografisymboler") size *= 0.6f;

            char cChar = Convert.ToChar(symbolLayerOptions.FirstOrDefault(x => x.Name == "chr")?.Value);
            int chr = Convert.ToInt32(cChar);


            // The angle option is applied as read, defaulting to 0.
            return new CharacterMarkerSymbol(size, color, font, chr, Convert.ToInt32(cChar), geometry.ToGeoObjectType())
            {
                Angle =
                    UtilFunctions.ToFloat(symbolLayerOptions.FirstOrDefault(x => x.Name == "angle")?.Value, 0)
            };
        }

        /// <summary>
        /// Reads color, style and width, converts the width to pixels by its unit, and applies the
        /// offset as read.
        /// </summary>
        private static SimpleLineSymbol MakeSimpleLineSymbol(QGisOptionOption[] symbolLayerOptions, string geometry)
        {
            SymbolColor color =
                new SymbolColor(QGisUtils.QGisColorToColor(symbolLayerOptions.FirstOrDefault(x => x.Name == "line_color")?.Value));

            var lineStyle = QGisEnumUtils.GetIntrasisLineStyle(symbolLayerOptions.FirstOrDefault(x => x.Name == "line_style")?.Value);
            var width = UtilFunctions.ToDouble(symbolLayerOptions.FirstOrDefault(x => x.Name == "line_width")?.Value, 0);
            var size_unit = symbolLayerOptions.FirstOrDefault(o => o.Name == "line_width_unit")?.Value;

            var simpleLineSymbol = new SimpleLineSymbol(QGisUtils.ToPixelSize(width, size_unit, 96), color, lineStyle);
            simpleLineSymbol.Offset = UtilFunctions.ToFloat(symbolLayerOptions.FirstOrDefault(x => x.Name == "offset")?.Value, 0);

            // With use_custom_dash set to "1" and a non-blank customdash, the dash text replaces
            // the style chosen from line_style.
            if (symbolLayerOptions.FirstOrDefault(o => o.Name == "use_custom_dash")?.Value == "1")
            {
                var customDash = symbolLayerOptions.FirstOrDefault(o => o.Name == "customdash")?.Value;
                if (!string.IsNullOrWhiteSpace(customDash))
                {
                    simpleLineSymbol.LineStyle = CustomDashToLineSymbolStyle(customDash);
                }
            }

            return simpleLineSymbol;
        }

        /// <summary>
        /// Maps a dash pattern string, compared exactly as text, to Dashed or DashDot. Any unlisted
        /// pattern, including the same numbers written differently such as "2.0;1", gives DashDot.
        /// </summary>
        public static LineSymbolStyle CustomDashToLineSymbolStyle(string customDash)
        {
            switch (customDash)
            {
                case "0.8;0.6": return LineSymbolStyle.Dashed;
                case "1.2;0.7": return LineSymbolStyle.Dashed;
                case "1.4;0.8": return LineSymbolStyle.Dashed;
                case "1.5;0.6": return LineSymbolStyle.Dashed;
                case "2;1": return LineSymbolStyle.DashDot;
                case "3;2": return LineSymbolStyle.Dashed;
                case "3.5;3.5": return LineSymbolStyle.Dashed;
                case "4;1": return LineSymbolStyle.Dashed;
                case "4;3": return LineSymbolStyle.Dashed;
                case "5;2": return LineSymbolStyle.Dashed;
                case "5;3": return LineSymbolStyle.DashDot;
                case "6;3": return LineSymbolStyle.DashDot;
                case "6;5": return LineSymbolStyle.DashDot;
                case "8;3": return LineSymbolStyle.DashDot;
                case "10;10": return LineSymbolStyle.DashDot;
                case "13;7": return LineSymbolStyle.DashDot;
                case "12;4": return LineSymbolStyle.DashDot;
            }
            return LineSymbolStyle.DashDot;
        }

        /// <summary>
        /// Builds a marker line from enabled layers. A layer with a nested symbol supplies the
        /// marker and one without supplies the line; the last of each kind wins. The interval
        /// defaults to 4 and is converted to pixels with interval_unit. Either part stays null when
        /// no such layer is enabled.
        /// </summary>
        private static MarkerLineSymbol MakeMarkerLineSymbol(QGisProjectLayersMapLayerRendererV2Symbol rendererV2Symbol, string geometry)
        {
            var interval = UtilFunctions.ToDouble(rendererV2Symbol.FirstLayer.Option.Option.FirstOrDefault(o => o.Name == "interval")?.Value, 4);
            var interval_unit = rendererV2Symbol.FirstLayer.Option.Option.FirstOrDefault(o => o.Name == "interval_unit")?.Value;
            interval = QGisUtils.ToPixelSize(interval, interval_unit, 96);

            IMarkerSymbol mrkSymb = null;
            ISimpleLineSymbol simLine = null;

            //Using few symbol layers instead of one MarkerLineSymbol-layer
            foreach (QGisProjectLayersMapLayerRendererV2SymbolLayer qGisProjectLayersMapLayerRendererV2SymbolLayer in rendererV2Symbol.layer.Where(lyr => lyr.Enabled == 1))
            {
                QGisProjectLayersMapLayerRendererV2Symbol symbol = qGisProjectLayersMapLayerRendererV2SymbolLayer.Symbol;
                if (symbol != null)
                {
                    switch (symbol.FirstLayer.Class.ToLower())
                    {
                        case "fontmarker":
                            mrkSymb = MakeCharacterMarkerSymbol(symbol.FirstLayer.Option.Option, @"Point");
                            break;
                        case "simplemarker":
                            var sSimpleMarker = MakeSimpleMarkerSymbol(symbol.FirstLayer.Option.Option, @"Point");
                            var sizeSimple = UtilFunctions.ToDouble(symbol.FirstLayer.Option.Option.FirstOrDefault(o => o.Name == "size")?.Value, 0);
                            var sizeUnit = symbol.FirstLayer.Option.Option.FirstOrDefault(o => o.Name == "size_unit")?.Value;
                            // The simple marker's size is reset to its pixel size after building,
                            // replacing the size the builder set.
                            if (sSimpleMarker != null)
                                sSimpleMarker.Size = (float)QGisUtils.ToPixelSize(sizeSimple, sizeUnit, 96);
                            mrkSymb = sSimpleMarker;
                            break;
                    }
                }
                else
                {
                    simLine = MakeSimpleLineSymbol(qGisProjectLayersMapLayerRendererV2SymbolLayer.Option.Option, "");
                }
            }
            return new MarkerLineSymbol(simLine, mrkSymb, interval);
        }

        /// <summary>
        /// Assembles a marker line from the nested symbol of a single symbol layer by the same
        /// rules. The interval, default 4, is used as read, without unit conversion.
        /// </summary>
        private static MarkerLineSymbol MakeMarkerLineSymbol(QGisProjectLayersMapLayerRendererV2SymbolLayer renderSymbolLayer, string geometry)
        {
            var interval = UtilFunctions.ToDouble(renderSymbolLayer.Option.Option.FirstOrDefault(o => o.Name == "interval")?.Value, 4);
            IMarkerSymbol mrkSymb = null;
            ISimpleLineSymbol simLine = null;

            foreach (QGisProjectLayersMapLayerRendererV2SymbolLayer symbollayer in renderSymbolLayer.Symbol.layer.Where(lyr => lyr.Enabled == 1))
            {
                if (symbollayer.Symbol != null)
                {
                    switch (symbollayer.Symbol.FirstLayer.Class.ToLower())
                    {
                        case "fontmarker":
                            mrkSymb = MakeCharacterMarkerSymbol(symbollayer.Symbol.FirstLayer.Option.Option, @"Point");
                            break;

                        case "simplemarker":
                            var sSimpleMarker = MakeSimpleMarkerSymbol(symbollayer.Symbol.FirstLayer.Option.Option, @"Point");
                            var sizeSimple = UtilFunctions.ToDouble(symbollayer.Symbol.FirstLayer.Option.Option.FirstOrDefault(o => o.Name == "size")?.Value, 0);
                            var sizeUnit = symbollayer.Symbol.FirstLayer.Option.Option.FirstOrDefault(o => o.Name == "size_unit")?.Value;
                            if (sSimpleMarker != null)
                                sSimpleMarker.Size = (float)QGisUtils.ToPixelSize(sizeSimple, sizeUnit, 96);
                            mrkSymb = sSimpleMarker;
                            break;
                    }
                }
                else
                {
                    simLine = MakeSimpleLineSymbol(symbollayer.Option.Option, "");
                }
            }
            return new MarkerLineSymbol(simLine, mrkSymb, interval);
        }

        /// <summary>
        /// Builds a solid line pattern fill. The line color comes from the nested symbol's first
        /// layer; width and spacing are the values passed in.
        /// </summary>
        private static IFillSymbol MakeLinePatternFill(double distance, string distanceUnit, double lineWidth, QGisProjectLayersMapLayerRendererV2Symbol rendererV2Symbol)
        {
            SymbolColor lineclr = new SymbolColor(QGisUtils.QGisColorToColor(rendererV2Symbol.FirstLayer.Symbol.FirstLayer.Option.Option.FirstOrDefault(o => o.Name == "line_color")?.Value));

            return new LinePatternFillSymbol(new SimpleLineSymbol(lineWidth, lineclr, LineSymbolStyle.Solid), distance);
        }

        /// <summary>
        /// Reads the spacing from the outer layer and the line color and width from the nested
        /// symbol's first layer. Spacing and width default to 0 and the line is solid.
        /// </summary>
        private static IFillSymbol MakeLinePatternFill(QGisProjectLayersMapLayerRendererV2Symbol rendererV2Symbol)
        {
            var distance = UtilFunctions.ToDouble(rendererV2Symbol.FirstLayer.Option.Option.FirstOrDefault(o => o.Name == "distance")?.Value, 0);
            SymbolColor clr = new SymbolColor(QGisUtils.QGisColorToColor(rendererV2Symbol.FirstLayer.Symbol.FirstLayer.Option.Option.FirstOrDefault(o => o.Name == "line_color")?.Value));


            var width = UtilFunctions.ToDouble(rendererV2Symbol.FirstLayer.Symbol.FirstLayer.Option.Option.FirstOrDefault(o => o.Name == "line_width")?.Value, 0);
            SymbolColor fillClr = new SymbolColor(QGisUtils.QGisColorToColor(rendererV2Symbol.FirstLayer.Option.Option.FirstOrDefault(o => o.Name == "color")?.Value));

            return new LinePatternFillSymbol(new SimpleLineSymbol(width, clr, LineSymbolStyle.Solid), distance);
        }
    }
}
