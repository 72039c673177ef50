/*
 * Maps label settings in both directions between the application's ILabelProperties and the XML
 * form of QGIS layer labeling. On write, SetLabeling builds a QGisMapLayerLabelingSettings through
 * SetSettings, which fills a text style and a placement. It then stores that either as a single
 * simple setting or as one rule whose filter is the label expression. On read, the two
 * GetLabelProperties overloads and MakeLabelProperties turn the deserialized settings, rules,
 * buffer, background and data-defined options back into label properties. The type attribute picks
 * the branch on both sides: "simple" pairs with LabelingSettings and "rule-based" pairs with
 * Rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zentafen.Map;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Interfaces;
using Zentafen.LibSymbol.Utils;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing.Drawing2D;
using DayOfWeek = System.DayOfWeek;
using System.Drawing;
using System.Globalization;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;

namespace Zentafen.Map.QGis
{
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "qgisMapLayerLabeling")]
    public class QGisMapLayerLabeling
    {
        private QGisMapLayerLabelingRulesRule[] _rules;
        /// <summary>
        /// Holds "simple" or "rule-based". Both GetLabelProperties overloads branch on this value
        /// and reject any other value.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string type
        {
            get;
            set;
        }

        /// <summary>
        /// Filled only for simple labeling. The rule-based branch of SetLabeling leaves it unset
        /// and puts the settings inside the rule instead.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("settings")]
        public QGisMapLayerLabelingSettings LabelingSettings { get; set; }

        /// <summary>
        /// Serialized as a rules element with one rule child per entry, and filled only for
        /// rule-based labeling.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute("rules")]
        [System.Xml.Serialization.XmlArrayItemAttribute("rule")]
        public QGisMapLayerLabelingRulesRule[] Rules
        {
            get
            {
                return this._rules;
            }
            set
            {
                this._rules = value;
            }
        }

        /// <summary>
        /// Chooses the kind of labeling from the expression. Text with no '=' counts as a plain
        /// field name, so "Name" gives simple labeling whose field is Name. "Type = 'x'" gives
        /// rule-based labeling with that text as the filter of its single rule. In both cases the
        /// settings come from the same SetSettings call.
        /// </summary>
        internal void SetLabeling(ILabelProperties labelProperties, string layerType)
        {
            QGisMapLayerLabelingSettings labelingSettings = new QGisMapLayerLabelingSettings();
            labelingSettings.SetSettings(labelProperties, layerType);
            // Contains('=') is the only test, so any expression that holds an equals sign anywhere
            // goes the rule-based way.
            if (string.IsNullOrEmpty(labelProperties.Expression) || ! labelProperties.Expression.Contains('=') ) // not a true expression
            {
                type = "simple";
                // When the expression is null, the field name stays as SetStyle left it.
                if(labelProperties.Expression is not null)
                    switch (labelProperties.Expression)
                    {
                        // For these two names the first character is dropped, so "_Name" is
                        // written as "Name".
                        case "_PublicId":
                        case "_Name":
                            labelingSettings.TextStyle.fieldName = labelProperties.Expression[1..^0];
                            break;
                        // SymbolId takes the default path and is written unchanged.
                        case "SymbolId":
                        default:
                            labelingSettings.TextStyle.fieldName = labelProperties.Expression;
                            break;
                    }
                LabelingSettings = labelingSettings;
            }
            else
            {
                type = "rule-based";
                // Only one rule is written, and Rules is replaced rather than appended to.
                List<QGisMapLayerLabelingRulesRule> rules = new List<QGisMapLayerLabelingRulesRule>();
                QGisMapLayerLabelingRulesRule rule = new QGisMapLayerLabelingRulesRule();
                rule.Filter = labelProperties.Expression;
                rule.Settings = labelingSettings;
                rules.Add(rule);
                Rules = rules.ToArray();
            }
        }

        /// <summary>
        /// Returns a one-element array for simple labeling, one entry per rule for rule-based
        /// labeling, and null on any failure. An unsupported type, a missing LabelingSettings or
        /// Rules, or a parse error thrown from MakeLabelProperties is logged through
        /// Kernel32.DebugLog instead of thrown, so callers must handle null.
        /// </summary>
        internal ILabelProperties[] GetLabelProperties(QGisProjectLayersMapLayerRendererV2 mapLayerRendererV2, bool enabled)
        {
            try
            {
                if (LabelingSettings is not null && type == "simple")
                {
                    ILabelProperties labelProperties = MakeLabelProperties(LabelingSettings);
                    labelProperties.Expression = LabelingSettings.TextStyle.fieldName;
                    // The enabled argument reaches only this simple branch.
                    labelProperties.Display = enabled;
                    return [labelProperties];
                }
                else if(Rules is not null && type == "rule-based")
                {
                    List<ILabelProperties> lst = new List<ILabelProperties>();
                    foreach (var rule in Rules)
                    {
                        ILabelProperties lp = MakeLabelProperties(rule.Settings);
                        // Every rule is shown, whatever enabled says.
                        lp.Display = true;
                        lp.Expression = rule.Filter;
                        lp.Description = rule.Description;
                        // An empty or whitespace font size leaves LabelSize untouched.
                        if (! string.IsNullOrWhiteSpace(rule.Settings.TextStyle.fontSize))
                        {
                            var pts = QGisUtils.ToPixelSize(UtilFunctions.ToDouble(rule.Settings.TextStyle.fontSize, 8), rule.Settings.TextStyle.fontSizeUnit, 96);
                            var px = (float)pts;
                            var ipx = (int)px;
                            lp.LabelSize = ipx;
                        }
                        // The scale denominators are parsed with the current culture. A missing or
                        // unparsable value leaves MinScale or MaxScale as MakeLabelProperties left
                        // it.
                        if(double.TryParse(rule.scalemindenom, out double mindenom))
                        {
                            lp.MinScale = mindenom;
                        }
                        if (double.TryParse(rule.scalemaxdenom, out double maxdenom))
                        {
                            lp.MaxScale = maxdenom;
                        }
                        // The rule description is matched against renderer category values to
                        // borrow that category's label as the title. With no categories or no
                        // match, Title is not set.
                        var qgscategory = mapLayerRendererV2.categories?.FirstOrDefault(cat => cat.value == rule.Description);
                        if(qgscategory is not null)
                            lp.Title = qgscategory.label;

                        lst.Add(lp);
                    }
                    return lst.ToArray();
                }
                else
                {
                    throw new ApplicationException("Unsupported QGISMapLayerLabelingSettings!");
                }
            }
            catch(Exception exc) 
            {
                Kernel32.DebugLog(exc.ToString());
                return null;
            }
        }

        /// <summary>
        /// Builds a new LabelProperties from one settings block: text colour, field, expression
        /// flag and font. The halo, frame, overlap and data-defined fields are added only when
        /// their XML parts are present. The int.Parse and float.Parse calls throw on text they
        /// cannot read; for example, a size of "1.5" makes int.Parse throw.
        /// </summary>
        private static ILabelProperties MakeLabelProperties(QGisMapLayerLabelingSettings settings)
        {
            LabelProperties labelProperties = new LabelProperties();
            labelProperties.LabelColor = settings.TextStyle.textColor.QGisColorToUint();
            labelProperties.FieldName = settings.TextStyle.fieldName;
            // Only the exact text "1" counts as true, here and in the other flag checks.
            labelProperties.IsExpression = settings.TextStyle.isExpression == "1";
            labelProperties.LabelFont = QGisUtils.GetFontFromSettings(settings);
            if (settings.TextStyle.TextBuffer is not null)
            {
                labelProperties.HaloColor = settings.TextStyle.TextBuffer.bufferColor.QGisColorToUint();
                labelProperties.HaloVisible = settings.TextStyle.TextBuffer.bufferDraw == "1";
                labelProperties.HaloSize = int.Parse(settings.TextStyle.TextBuffer.bufferSize);
            }
            if (settings.TextStyle.Background is not null)
            {
                // Opacity from 0 to 1 is scaled to 0 to 255, so "0.5" gives 127.5. The invariant
                // culture matches the way SetBackground writes the value.
                labelProperties.FrameTransparency = (float)(float.Parse(settings.TextStyle.Background.shapeOpacity, CultureInfo.InvariantCulture) * 255);
                labelProperties.FrameBgColor = settings.TextStyle.Background.shapeFillColor.QGisColorToUint();
                labelProperties.FrameOutlineColor = settings.TextStyle.Background.shapeBorderColor.QGisColorToUint();
                labelProperties.FrameOutlineWidth = int.Parse(settings.TextStyle.Background.shapeBorderWidth);
                labelProperties.FrameVisible = settings.TextStyle.Background.shapeDraw == "1";
                labelProperties.FramePaddingX = int.Parse(settings.TextStyle.Background.shapeSizeX);
                labelProperties.FramePaddingY = int.Parse(settings.TextStyle.Background.shapeSizeY);
                // The null-conditional chain passes null to DashStyleFromQGisOption when the
                // background has no symbol, layer or option.
                labelProperties.FrameOutlineStyle = QGisEnumUtils.DashStyleFromQGisOption(settings.TextStyle.Background.backgroundSymbol?.FirstLayer?.Option?.Option);
            }
            if (settings.Placement is not null)
            {
                // Any overlap mode other than "PreventOverlap", including a missing attribute,
                // means collisions are not avoided.
                labelProperties.AvoidCollisions = settings.Placement?.OverlapHandling == "PreventOverlap";
            }
            if (settings.DdProperties is not null)
            {
                // Expects DdProperties to carry an Option that has a child list. The nested
                // "properties" option holds one child per data-defined property.
                QGisOptionOption op = settings.DdProperties.Option.Option.FirstOrDefault(op => op.Name == "properties");
                if (op is not null && op.Option is not null)
                {
                    string labelRotationField = null;
                    string sizeField = null;
                    foreach (var o in op.Option)
                    {
                        switch (o.Name)
                        {
                            // For rotation, a plain "field" entry wins. Only when that entry is
                            // absent is a field name pulled from the "expression" entry through
                            // SymbolsUtils.ExtractFieldName.
                            case "LabelRotation": labelRotationField = (o.Option.FirstOrDefault(op => op.Name == "field")?.Value);
                                if (labelRotationField is not null) break;
                                SymbolsUtils.ExtractFieldName(o.Option.FirstOrDefault(op => op.Name == "expression")?.Value, out string fieldName);
                                labelRotationField = fieldName;
                                break;
                            // Size reads only the "field" entry, never an expression. Property
                            // names other than these two are ignored.
                            case "Size": sizeField = o.Option.FirstOrDefault(op => op.Name == "field")?.Value; break;
                        }
                    }
                    // Each field keeps its default unless a name was found for it.
                    if (labelRotationField is not null) labelProperties.RotationField = labelRotationField;
                    if (sizeField is not null) labelProperties.SizeField = sizeField;
                }
            }

            return labelProperties;
        }

        /// <summary>
        /// Fills an existing label properties object instead of creating one. It reads from
        /// LabelingSettings for simple labeling, or from the first rule only for rule-based
        /// labeling. Unlike the other overload it does not catch: an unsupported type throws
        /// ApplicationException, and an empty or null Rules array makes First throw. It sets the
        /// expression, colour, font, halo and frame, but not the field name, expression flag,
        /// placement or data-defined fields.
        /// </summary>
        internal void GetLabelProperties(ILabelProperties labelProperties)
        {
            QGisMapLayerLabelingSettings settings;
            if (LabelingSettings is not null && type == "simple")
            {
                settings = LabelingSettings;
                labelProperties.Expression = settings.TextStyle.fieldName;
            }
            else if (type == "rule-based")
            {
                var rule = Rules.First();
                settings = rule.Settings;
                labelProperties.Expression = rule.Filter;
            }
            else
            {
                throw new ApplicationException("Unsupported QGISMapLayerLabelingSettings!");
            }
            labelProperties.LabelColor = settings.TextStyle.textColor.QGisColorToUint();
            labelProperties.LabelFont = QGisUtils.GetFontFromSettings(settings);
            if (settings.TextStyle.TextBuffer is not null)
            {
                labelProperties.HaloColor = settings.TextStyle.TextBuffer.bufferColor.QGisColorToUint();
                labelProperties.HaloVisible = settings.TextStyle.TextBuffer.bufferDraw == "1";
                labelProperties.HaloSize = int.Parse(settings.TextStyle.TextBuffer.bufferSize);
            }
            if (settings.TextStyle.Background is not null)
            {
                labelProperties.FrameTransparency = (float)(float.Parse(settings.TextStyle.Background.shapeOpacity, CultureInfo.InvariantCulture) * 255);
                labelProperties.FrameBgColor = settings.TextStyle.Background.shapeFillColor.QGisColorToUint();
                labelProperties.FrameOutlineColor = settings.TextStyle.Background.shapeBorderColor.QGisColorToUint();
                labelProperties.FrameOutlineWidth = int.Parse(settings.TextStyle.Background.shapeBorderWidth);
                labelProperties.FrameVisible = settings.TextStyle.Background.shapeDraw == "1";
                labelProperties.FramePaddingX = int.Parse(settings.TextStyle.Background.shapeSizeX);
                labelProperties.FramePaddingY = int.Parse(settings.TextStyle.Background.shapeSizeY);
                labelProperties.FrameOutlineStyle = QGisEnumUtils.DashStyleFromQGisOption(settings.TextStyle.Background.backgroundSymbol?.FirstLayer?.Option?.Option);
            }
        }
    }
    /// <summary>
    /// Holds the label background frame as QGIS XML attribute strings. SetBackground writes them
    /// from label properties and SetZentafenFrame reads them back.
    /// </summary>
    public class QGisMapLayerLabelingBackground
    {

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string shapeBorderColor { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string shapeOpacity { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string shapeFillColor { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string shapeBorderWidth { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string shapeDraw { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string shapeSizeY { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string shapeSizeX { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string shapeSizeUnit { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "symbol")]
        public QGisProjectLayersMapLayerRendererV2Symbol backgroundSymbol { get; set; }

        /// <summary>
        /// Colours pass through UIntColorToQGisString here and come back through QGisColorToUint
        /// when read. A FrameTransparency of 127.5 is written as an opacity of 0.5. The border
        /// style is carried by a symbol built from the same label properties and layer type.
        /// </summary>
        public void SetBackground(ILabelProperties labelProperties, string layerType)
        {
            shapeBorderColor = QGisUtils.UIntColorToQGisString(labelProperties.FrameOutlineColor);
            // This uses the invariant culture's decimal separator. The reading side parses with
            // the invariant culture too, so the value round-trips under any culture.
            shapeOpacity = ((float)labelProperties.FrameTransparency / 255f).ToString(CultureInfo.InvariantCulture);
            shapeFillColor = QGisUtils.UIntColorToQGisString(labelProperties.FrameBgColor);
            shapeBorderWidth = labelProperties.FrameOutlineWidth.ToString();
            shapeDraw = labelProperties.FrameVisible ? "1" : "0";
            shapeSizeX = labelProperties.FramePaddingX.ToString();
            shapeSizeY = labelProperties.FramePaddingY.ToString();
            // The unit is fixed to points, and SetZentafenFrame does not read it back.
            shapeSizeUnit = "Point";
            QGisProjectLayersMapLayerRendererV2Symbol symbol = new QGisProjectLayersMapLayerRendererV2Symbol();
            symbol.SetProjectLayersMapLayerRendererV2Symbol(labelProperties, layerType);
            backgroundSymbol = symbol;
        }

        /// <summary>
        /// Reverses SetBackground onto the label properties, with the same parsing as the
        /// background block of MakeLabelProperties. A width or padding that is not an integer
        /// string makes int.Parse throw.
        /// </summary>
        public void SetZentafenFrame(ILabelProperties labelProperties)
        {
            labelProperties.FrameTransparency = (float)(float.Parse(shapeOpacity, CultureInfo.InvariantCulture) * 255);
            labelProperties.FrameBgColor = shapeFillColor.QGisColorToUint();
            labelProperties.FrameOutlineColor = shapeBorderColor.QGisColorToUint();
            labelProperties.FrameOutlineWidth = int.Parse(shapeBorderWidth);
            labelProperties.FrameVisible = shapeDraw == "1" ? true : false;
            labelProperties.FramePaddingX = int.Parse(shapeSizeX);
            labelProperties.FramePaddingY = int.Parse(shapeSizeY);
            labelProperties.FrameOutlineStyle = QGisEnumUtils.DashStyleFromQGisOption(backgroundSymbol?.FirstLayer?.Option?.Option);
        }

    }
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class QGisMapLayerLabelingPlacement
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "layerType")]
        public string LayerType { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "allowDegraded")]
        public string AllowDegraded { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "overlapHandling")]
        public string OverlapHandling { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "placement")]
        public string Placement { get; set; }

        /// <summary>
        /// allowDegraded and placement get fixed values. Only overlapHandling depends on the label
        /// properties, and "PreventOverlap" is the value that MakeLabelProperties reads back as
        /// AvoidCollisions.
        /// </summary>
        public void SetPlacement(ILabelProperties labelProperties, string layerType)
        {
            LayerType = layerType;
            AllowDegraded = "1";
            OverlapHandling = labelProperties.AvoidCollisions ? "PreventOverlap" : "AllowOverlapAtNoCost";
            Placement = "1";
        }

    }
    /// <summary>
    /// Wraps an array of labeling rules under a key. Each array item is serialized as an element
    /// named "rules".
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public class QGisMapLayerLabelingRules
    {
        public QGisMapLayerLabelingRules() { }
        public QGisMapLayerLabelingRules(QGisMapLayerLabelingRulesRule[] labelingRules)
        {
            LabelingRules = labelingRules;
        }
        [XmlAttribute("key")]
        public string Key { get; set; }

        [XmlArrayItem("rules")]
        public QGisMapLayerLabelingRulesRule[] LabelingRules { get; set; }

    }
    /// <summary>
    /// One labeling rule. Filter holds the label expression, and the scale denominators stay
    /// strings until GetLabelProperties parses them.
    /// </summary>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public class QGisMapLayerLabelingRulesRule
    {

        [XmlAttribute("key")]
        public string Key { get; set; }

        /// <summary>
        /// GetLabelProperties compares this text with renderer category values to pick a title.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("description")]
        public string Description { get; set; }

        [XmlAttribute("filter")]
        public string Filter { get; set; }

        [XmlAttribute("scalemindenom")]
        public string scalemindenom { get; set; }

        [XmlAttribute("scalemaxdenom")]
        public string scalemaxdenom { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "settings")]
        public QGisMapLayerLabelingSettings Settings { get; set; }
    }
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class QGisMapLayerLabelingSettings
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "calloutType")]
        public string CalloutType { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "text-style")]
        public QGisLabelingTextStyle TextStyle { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "placement")]
        public QGisMapLayerLabelingPlacement Placement { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "dd_properties")]
        public QGisMapLayerDdProperties DdProperties { get; set; }

        /// <summary>
        /// The callout type is fixed to simple, and the text style and placement are rebuilt from
        /// scratch. DdProperties is left unset, so written settings carry no data-defined fields.
        /// </summary>
        public void SetSettings(ILabelProperties labelProperties, string layerType)
        {
            CalloutType = "simple";
            TextStyle = new QGisLabelingTextStyle();
            TextStyle.SetStyle(labelProperties, layerType);
            Placement = new QGisMapLayerLabelingPlacement();
            Placement.SetPlacement(labelProperties, layerType);
        }
    }
    /// <summary>
    /// Holds the label halo as QGIS buffer attributes, written by SetTextBuffer and read back by
    /// SetZentafenHalo.
    /// </summary>
    public class QGisMapLayerLabelingTextBuffer
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bufferColor { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bufferSize { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bufferSizeUnits { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string bufferDraw { get; set; }

        public void SetTextBuffer(ILabelProperties labelProperties)
        {
            bufferColor = QGisUtils.UIntColorToQGisString(labelProperties.HaloColor);
            bufferSize = labelProperties.HaloSize.ToString();
            bufferDraw = labelProperties.HaloVisible ? "1" : "0";
            // Size units are fixed to points, and SetZentafenHalo does not read them back.
            bufferSizeUnits = "point";

        }

        public void SetZentafenHalo(ILabelProperties labelProperties)
        {
            labelProperties.HaloColor = bufferColor.QGisColorToUint();
            labelProperties.HaloVisible = bufferDraw == "1";
            // bufferSize must be an integer string like the one SetTextBuffer writes, because
            // other text makes int.Parse throw.
            labelProperties.HaloSize = int.Parse(bufferSize);
        }
    }

}
