/*
 * View models for a dialog that builds selection queries over GIS layers, tables and scene layers.
 * Small item classes wrap the pickable entries: data sources, class and subclass definitions,
 * attributes, fields and values. ExpressionRowItemViewModel combines either a class attribute, a
 * base attribute, or a source and field with an operator and a list of values. From these it
 * produces two strings: BuildQuery makes the text sent to the data source, and Text/BuildText make
 * the readable line shown in the dialog. Both join one clause per value with OR and share
 * ValueToString for value formatting, where forQuery selects query or display output.
 */
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Map.Interfaces;
using Zentafen.Project.Scene;
using Zentafen.Project.Tables;
using Zentafen.Translations;
using Zentafen.Map.Entities;
using Zentafen.UIBase;
using Zentafen.UIBase.Components.CheckComboBox;
using MapWinGIS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{    
    /// <summary>
    /// Bundles one data source with the GIS view view model. Each constructor fills only one of
    /// Layer, SceneLayer or Table and leaves the other two null until a setter assigns them.
    /// </summary>
    public class GisViewParameter
    {
        public GisViewParameter(ILayer layer, ProjectWindow.ViewModels.GISViewViewModel gisViewViewModel)
        {
            Layer = layer;
            GisViewViewModel = gisViewViewModel;
        }

        public GisViewParameter(SceneLayer sceneLayer, ProjectWindow.ViewModels.GISViewViewModel gisViewViewModel)
        {
            SceneLayer = sceneLayer;
            GisViewViewModel = gisViewViewModel;
        }

        public GisViewParameter(GISTable table, ProjectWindow.ViewModels.GISViewViewModel gisViewViewModel)
        {
            Table = table;
            GisViewViewModel = gisViewViewModel;
        }

        public ILayer Layer { get; set; }
        public GISTable Table { get; set; }
        public SceneLayer SceneLayer { get; set; }
        public ProjectWindow.ViewModels.GISViewViewModel GisViewViewModel { get; set; }
    }

    /// <summary>
    /// Represents a single item in the from combo box.
    /// </summary>
    public class FromItemViewModel : BaseViewModel
    {
        /// <summary>
        /// With no data object, Layer, Table and SceneLayer all return null, so GetSelectionCount
        /// returns -1 for this item.
        /// </summary>
        public FromItemViewModel(string name)
        {
            Name = name;
        }

        public FromItemViewModel(string name, object data)
        {
            Data = data;
            Name = name;
        }

        /// <summary>
        /// The typed properties below cast Data with as, so each returns null whenever Data is not
        /// of that type.
        /// </summary>
        public object Data { get; }

        public ILayer Layer => Data as ILayer;

        public Zentafen.Project.Tables.Table Table => Data as Zentafen.Project.Tables.Table;

        public SceneLayer SceneLayer => Data as SceneLayer;

        public string Name { get; private set; }

        public bool IsIntrasisLayer
        {
            get
            {
                // True only for feature layers whose ZentafenLayer flag is set; table, scene-layer
                // and name-only items give false.
                return Layer is IFeatureLayer { ZentafenLayer: true };
            }
        }

        /// <summary>
        /// Checks the table first, then a feature layer, then a scene layer, and the first match
        /// decides. A table is counted by scanning every unwrapped row for IsSelected. A feature
        /// layer uses the shapefile's own selected count. A scene layer uses the size of its
        /// selected-id set. -1 means none of these applied.
        /// </summary>
        public int GetSelectionCount()
        {
            if (Table != null)
            {
                return Table.Rows.UnwrappedItems.Count(row => row.IsSelected);
            }

            if (Layer is IFeatureLayer featureLayer)
            {
                return featureLayer.Shapefile.NumSelected;
            }

            if (SceneLayer != null)
            {
                return SceneLayer.SceneTable.SelectedObjectIds.Count;
            }

            return -1;
        }
    }

    /// <summary>
    /// Holds either a plain name or a class definition; Name prefers the definition's name and
    /// falls back to the stored string only when no definition was given.
    /// </summary>
    public class ClassDefItemViewModel : BaseViewModel
    {
        private readonly string _name;

        public ClassDefItemViewModel(string name)
        {
            _name = name;
        }

        public ClassDefItemViewModel(IClassDef classDef)
        {
            ClassDef = classDef;
            _name = null;
        }

        public IClassDef ClassDef { get; }

        public string Name
        {
            get
            {
                if (ClassDef == null)
                {
                    return _name;
                }

                return ClassDef.Name;
            }
        }
    }

    /// <summary>
    /// Same pattern as the class item: the definition's name wins, and the stored string is used
    /// only when no subclass definition was passed in.
    /// </summary>
    public class SubClassDefItemViewModel : BaseViewModel
    {
        private readonly string _name;

        public SubClassDefItemViewModel(string name)
        {
            _name = name;
        }

        public SubClassDefItemViewModel(ISubClassDef subClassDef)
        {
            SubClassDef = subClassDef;
            _name = null;
        }

        public ISubClassDef SubClassDef { get; }

        public string Name
        {
            get
            {
                if (SubClassDef == null)
                {
                    return _name;
                }

                return SubClassDef.Name;
            }
        }
    }

    [System.Diagnostics.DebuggerDisplay("AttributeItemViewModel.Name: {Name}")]
    public class AttributeItemViewModel : BaseViewModel
    {
        private readonly string _name;

        public AttributeItemViewModel(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Maps the base attribute to its localized display label. A value with no case here leaves
        /// _name null, so Name would return null.
        /// </summary>
        public AttributeItemViewModel(BaseAttribute baseAttribute)
        {
            switch (baseAttribute)
            {
            case BaseAttribute.Id:
                _name = Strings.Id;
                break;

            case BaseAttribute.Name:
                _name = Strings.Name;
                break;

            case BaseAttribute.Created:
                _name = Strings.Created;
                break;

            case BaseAttribute.CreatedBy:
                _name = Strings.CreatedBy;
                break;

            case BaseAttribute.Class:
                _name = Strings.Class;
                break;

            case BaseAttribute.SubClass:
                _name = Strings.Subclass;
                break;

            case BaseAttribute.Origin:
                _name = Strings.Origin;
                break;

            case BaseAttribute.GeoObjectType:
                _name = Strings.GeoObjectType_Bracketed;
                break;

            case BaseAttribute.SymbolCode:
                _name = Strings.SymbolCode_Bracketed;
                break;
            }

            // Set even when the switch matched nothing; BuildQuery, BuildText and ValueToString
            // all route on this value rather than on the label.
            BaseAttributeType = baseAttribute;
        }

        /// <summary>
        /// For a defined attribute, BaseAttributeType stays null and Name returns the definition's
        /// Label, not the stored name.
        /// </summary>
        public AttributeItemViewModel(IAttributeDef attributeDef)
        {
            AttributeDef = attributeDef;
            _name = null;
        }

        public IAttributeDef AttributeDef { get; }

        public BaseAttribute? BaseAttributeType { get; }

        public string Name
        {
            get
            {
                if (AttributeDef == null)
                {
                    return _name;
                }

                return AttributeDef.Label;
            }
        }

        /// <summary>
        /// Builds the column name for a defined attribute. The prefix is "Attr" for
        /// InternalAttrFormat, otherwise "_SCA" for subclass attributes and "_CA" for class
        /// attributes. Example: MetaId 42, SquareBrackets, a non-internal format, class attribute
        /// gives "[_CA_42]". SquareBracketsAdvanced ignores the prefix and brackets the label
        /// instead.
        /// </summary>
        public static string MakeQueryLabel(QuoteMode fieldQuoteMode, FieldFormat fieldFormat, IAttributeDef attributeDef, bool isSubClassAttribute = false)
        {
            string queryAttributeFormat = fieldFormat == FieldFormat.InternalAttrFormat ? "Attr" :
                isSubClassAttribute ? "_SCA" : "_CA";

            switch (fieldQuoteMode)
            {
            case QuoteMode.None:
                return $"{queryAttributeFormat}_{attributeDef.MetaId}";

            case QuoteMode.SquareBrackets:
                return $"[{queryAttributeFormat}_{attributeDef.MetaId}]";

            case QuoteMode.DoubleQuotes:
                return $"\"{queryAttributeFormat}_{attributeDef.MetaId}\"";

            case QuoteMode.SquareBracketsAdvanced:
                return $"[{attributeDef.Label}]";
            }

            // Reached for quote modes without a case above, such as SingleQuote or
            // SquareBracketsFolded. It returns the unquoted "Attr_" form whatever fieldFormat was.
            return $"Attr_{attributeDef.MetaId}";
        }
    }

    /// <summary>
    /// Wraps either a MapWinGIS shapefile field, addressed by its index, or a named field described
    /// by an internal name, a .NET type and a data type.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("FieldItemViewModel(Name: {Name}, InternalName: {InternalName})")]
    public class FieldItemViewModel : BaseViewModel
    {
        private readonly string _name;
        private readonly string _internalName;

        /// <summary>
        /// Name-only item: Type stays null and InternalName falls back to this name.
        /// </summary>
        public FieldItemViewModel(string name)
        {
            _name = name;
            ZentafenDataType = ZentafenDataType.NotSet;
        }

        public FieldItemViewModel(string name, string internalName, Type type, ZentafenDataType intrasisDataType)
        {
            _name = name;
            _internalName = internalName;
            Type = type;
            ZentafenDataType = intrasisDataType;
        }

        /// <summary>
        /// This constructor writes back into the passed IField's Alias, so the change is visible to
        /// every other holder of that field object.
        /// </summary>
        public FieldItemViewModel(IField field, int index)
        {
            // Some shapefile tables have "Field1".."Field90001" or "ID" fields with
            // an empty alias value. This sets the alias name equal to the actual
            // field name
            if (string.IsNullOrWhiteSpace(field.Alias))
            {
                // A leading underscore is dropped from the alias. Example: field "_Area" with a
                // blank alias gets alias "Area", while "Field1" keeps "Field1".
                field.Alias = field.Name[0] == '_' ? field.Name.Substring(1, field.Name.Length - 1) : field.Name;
            }
            else if (field.Name == "_PublicId" && field.Alias == "PublicId")
            {
                // The public id field, with its default alias, is shown under the localized label
                // instead.
                field.Alias = Strings.IntrasisId;
            }

            Field = field;
            Index = index;

            // Field types not listed leave Type null. BuildQuery's text-field test then depends on
            // Field.Type alone.
            switch (field.Type)
            {
            case FieldType.INTEGER_FIELD:
                Type = typeof(int);
                break;
            case FieldType.BOOLEAN_FIELD:
                Type = typeof(bool);
                break;
            case FieldType.DOUBLE_FIELD:
                Type = typeof(double);
                break;
            case FieldType.STRING_FIELD:
                Type = typeof(string);
                break;
            case FieldType.DATE_FIELD:
                Type = typeof(DateTime);
                break;
            }
            // For the public id field, _name takes the alias set above, and Name returns _name for
            // exactly that field. All other fields show their alias through Name.
            _name = field.Name == TableFieldKeys.PublicId ? field.Alias : field.Name;

            ZentafenDataType = ZentafenDataType.NotSet;
        }

        public IField Field { get; }

        public int Index { get; private set; }

        public Type Type { get; }

        public ZentafenDataType ZentafenDataType { get; }

        public string Name => Field != null && Field.Name != TableFieldKeys.PublicId ? Field.Alias : _name;

        /// <summary>
        /// Order of preference: shapefile field name, then the explicit internal name, then the
        /// display name.
        /// </summary>
        public string InternalName => Field?.Name ?? _internalName ?? _name;

        /// <summary>
        /// With a shapefile field, returns the field's name or its alias. Otherwise returns
        /// InternalName or Name. The queryTarget argument does not affect the result.
        /// </summary>
        public string GetTargetCorrectName(QueryTarget queryTarget, bool internalName)
        {
            if (Field != null)
            {
                return internalName ? Field.Name : Field.Alias;
            }
            else
            {
                return internalName ? InternalName ?? Name : Name;
            }
        }
    }

    /// <summary>
    /// One selectable value in the check combo box; the parameterless constructor creates the
    /// placeholder entry that stands for an empty value.
    /// </summary>
    public class ValueItemViewModel : BaseViewModel, ICheckComboBoxItem
    {
        public ValueItemViewModel()
        {
            Value = Strings.Empty_Bracketed;
        }

        public ValueItemViewModel(string value)
        {
            Value = value;
            IsChecked = false;
        }

        public static string IsCheckedProperty => "IsChecked";

        public string Value { get; }

        /// <summary>
        /// A value counts as null when it is blank or equals the placeholder text, ignoring case.
        /// BuildQuery turns such values into null or blank tests instead of comparisons.
        /// </summary>
        public bool IsNullValue => string.IsNullOrWhiteSpace(Value) || string.Compare(Value, Strings.Empty_Bracketed, StringComparison.OrdinalIgnoreCase) == 0;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _isChecked;

        /// <summary>
        /// Raises the change notification only when the checked state actually changes.
        /// </summary>
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;
                    OnPropertyChanged(IsCheckedProperty);
                }
            }
        }

        public override string ToString()
        {
            return Value;
        }
    }

    /// <summary>
    /// One condition row in the dialog, with three possible shapes. A base attribute is an
    /// AttributeItemViewModel with BaseAttributeType set. A class attribute is ClassDef plus an
    /// AttributeItemViewModel with AttributeDef. A source field is FromItem plus a
    /// FieldItemViewModel. Each value in Values becomes one OR-joined clause.
    /// </summary>
    public class ExpressionRowItemViewModel : BaseViewModel
    {
        /// <summary>
        /// Class-level row: delegates with a null subclass, so BuildText shows only the class in
        /// its prefix.
        /// </summary>
        public ExpressionRowItemViewModel(IClassDef classDef, AttributeItemViewModel attribute, List<ValueItemViewModel> values, QueryExpression queryExpression) :
            this(classDef, null, attribute, values, queryExpression)
        {
            ;
        }

        public ExpressionRowItemViewModel(IClassDef classDef, ISubClassDef subClassDef, AttributeItemViewModel attribute, List<ValueItemViewModel> values, QueryExpression queryExpression)
        {
            ClassDef = classDef;
            SubClassDef = subClassDef;
            AttributeItemViewModel = attribute;
            QueryExpression = queryExpression;
            Values = values;
        }

        public ExpressionRowItemViewModel(FromItemViewModel fromItem, FieldItemViewModel field, List<ValueItemViewModel> values, QueryExpression queryExpression)
        {
            FromItem = fromItem;
            FieldItemViewModel = field;
            QueryExpression = queryExpression;
            Values = values;
        }

        public static string TextProperty => "Text";

        /// <summary>
        /// Recomputed on every read; there is no cached text to invalidate.
        /// </summary>
        public string Text => BuildText();

        public IClassDef ClassDef { get; }

        public ISubClassDef SubClassDef { get; }

        public FromItemViewModel FromItem { get; private set; }

        public AttributeItemViewModel AttributeItemViewModel { get; }

        public FieldItemViewModel FieldItemViewModel { get; }

        public List<ValueItemViewModel> Values { get; }

        public QueryExpression QueryExpression { get; }

        private bool _lastRow;

        public bool LastRow
        {
            get => _lastRow;
            // Always raises a Text change, even when the value is unchanged, because BuildText
            // adds or drops the trailing " OR" based on this flag.
            set
            {
                _lastRow = value;
                OnPropertyChanged(TextProperty);
            }
        }

        /// <summary>
        /// Build the query text that will be sent to the data source.
        /// </summary>
        public string BuildQuery(QuoteMode fieldQuoteMode, QueryTarget queryTarget, FieldFormat fieldFormat)
        {
            // Each value is appended as its own clause, with " OR " added before every clause
            // except the first (tested by result.Length > 0). Example: a string field Name,
            // SquareBrackets, a non-external format, a target other than FromTable and values "a"
            // and "b" give "UPPER([Name]) <op> 'A' OR UPPER([Name]) <op> 'B'".
            var result = new StringBuilder();

            // Only ExternalFormat switches to aliases; every other format uses internal field
            // names.
            bool useInternalFieldName = fieldFormat != FieldFormat.ExternalFormat;

            // Base attribute branch: the column names are fixed bracketed identifiers and
            // fieldQuoteMode is not applied to them.
            if (AttributeItemViewModel != null && AttributeItemViewModel.BaseAttributeType.HasValue)
            {
                string sqlClause;
                switch (AttributeItemViewModel.BaseAttributeType.Value)
                {
                case BaseAttribute.Id:
                    sqlClause = "[Id]";
                    break;

                case BaseAttribute.Name:
                    sqlClause = "[Name]";
                    break;

                case BaseAttribute.Class:
                    sqlClause = "[Class]";
                    break;

                case BaseAttribute.SubClass:
                    sqlClause = "[SubClass]";
                    break;

                case BaseAttribute.Created:
                    sqlClause = "[Created]";
                    break;

                case BaseAttribute.CreatedBy:
                    sqlClause = "[CreatedBy]";
                    break;

                case BaseAttribute.GeoObjectType:
                    sqlClause = "[GeoObjectType]";
                    break;

                case BaseAttribute.SymbolCode:
                    sqlClause = "[SymbolCode]";
                    break;

                // Any base attribute without a column mapping above lands here, including Origin,
                // which still gets a display label in the constructor.
                default:
                    throw new ApplicationException("Unknown BaseAttributeType: " + AttributeItemViewModel.BaseAttributeType.Value);
                }

                foreach (var value in Values)
                {
                    if (value.IsNullValue)
                    {
                        // Among base attributes, an empty value is accepted only for Name. With
                        // Equal it matches null or blank names; with any other operator it matches
                        // names that are non-null and non-blank.
                        if (AttributeItemViewModel.BaseAttributeType != BaseAttribute.Name)
                        {
                            throw new ApplicationException("Null value for base attribute is not allowed.");
                        }

                        if (QueryExpression == QueryExpression.Equal)
                        {
                            var s = $"({sqlClause} = Null OR {sqlClause}.Trim() = string.Empty)";
                            result.AppendFormat(result.Length > 0 ? " OR {0}" : "{0}", s);
                        }
                        else
                        {
                            var s = $"({sqlClause} <> Null AND {sqlClause}.Trim() <> string.Empty)";
                            result.AppendFormat(result.Length > 0 ? " OR {0}" : "{0}", s);
                        }
                    }
                    else
                    {
                        // useInternalFieldName is passed as the lowercase flag, so for every
                        // format except ExternalFormat the Name, CreatedBy, Class and SubClass
                        // values are lowercased.
                        string valueAsText = ValueToString(value, useInternalFieldName, true);
                        result.AppendFormat(result.Length > 0 ? " OR {0} {1} {2}" : "{0} {1} {2}",
                            sqlClause, QueryExpression.ToExpression(), valueAsText);
                    }
                }
            }
            else if (FieldItemViewModel != null)
            {
                // A field counts as text if it is a shapefile string field or its .NET type is
                // named String, so both field shapes can qualify.
                bool isTextField = (FieldItemViewModel.Field != null && FieldItemViewModel.Field.Type == FieldType.STRING_FIELD) ||
                    (FieldItemViewModel.Type != null && FieldItemViewModel.Type.Name == "String");
                bool toLower = useInternalFieldName && isTextField;
                string sqlClause = QuoteString(FieldItemViewModel.GetTargetCorrectName(queryTarget, useInternalFieldName), fieldQuoteMode);
                // Case-insensitive matching uppercases both sides. For FromTable the column is
                // left unwrapped while the value below is still uppercased.
                string formattedSqlClause = toLower && queryTarget != QueryTarget.FromTable ? $"UPPER({sqlClause})" : sqlClause;

                foreach (var value in Values)
                {
                    if (value.IsNullValue)
                    {
                        bool equal = QueryExpression == QueryExpression.Equal;

                        // Empty values on text fields match null or blank entries, or exclude them
                        // for other operators. Non-text fields get a plain is / is not Null test.
                        if (isTextField)
                        {
                            if (equal)
                            {
                                var s = $"({formattedSqlClause} is Null OR Trim({formattedSqlClause}) = '')";
                                result.AppendFormat(result.Length > 0 ? " OR {0}" : "{0}", s);
                            }
                            else
                            {
                                var s = $"({formattedSqlClause} is not Null AND Trim({formattedSqlClause}) is not '')";
                                result.AppendFormat(result.Length > 0 ? " OR {0}" : "{0}", s);
                            }
                        }
                        else
                        {
                            var s = $"{formattedSqlClause} {(equal ? "is" : "is not")} Null";
                            result.AppendFormat(result.Length > 0 ? " OR {0}" : "{0}", s);
                        }
                    }
                    else
                    {
                        // ValueToString lowercases and the result is then uppercased, so the
                        // literal matches the UPPER(...) column. Without toLower the value keeps
                        // its case.
                        string valueAsText = toLower ? ValueToString(value, true, true).ToUpper() : ValueToString(value, false, true);
                        string s = $"{formattedSqlClause} {QueryExpression.ToExpression()} {valueAsText}";

                        // When the value is a false boolean, records where the field is NULL
                        // don't show up, so add this here.
                        if (typeof(string) == FieldItemViewModel.Type && QueryExpression == QueryExpression.Equal && valueAsText == "false")
                        {
                            result.AppendFormat(result.Length > 0 ? " OR {0} {1} = Null" : "{0} {1} = Null", s, formattedSqlClause);
                        }
                        else
                        {
                            result.AppendFormat(result.Length > 0 ? " OR {0}" : "{0}", s);
                        }
                    }
                }
            }
            else if (ClassDef != null && AttributeItemViewModel != null)
            {
                string sqlClause;

                // Any target other than the enum's default value quotes the attribute's label with
                // fieldQuoteMode. The default target uses MakeQueryLabel, which here always gets
                // the class-attribute prefix because isSubClassAttribute is left false.
                if (queryTarget != default(QueryTarget))
                {
                    sqlClause = AttributeItemViewModel.AttributeDef.Label;
                    sqlClause = QuoteString(sqlClause, fieldQuoteMode);
                }
                else
                {
                    sqlClause = AttributeItemViewModel.MakeQueryLabel(fieldQuoteMode, fieldFormat, AttributeItemViewModel.AttributeDef);
                }

                foreach (var value in Values)
                {
                    if (value.IsNullValue)
                    {
                        // For string-like types, an empty value supports only Equal and NotEqual;
                        // other operators throw. All other data types compare the column directly
                        // against Null with the row's operator.
                        switch (AttributeItemViewModel.AttributeDef.ZentafenDataType)
                        {
                        case ZentafenDataType.String:
                        case ZentafenDataType.StringArray:
                        case ZentafenDataType.HTMLString:
                        case ZentafenDataType.Value:
                            if (QueryExpression == QueryExpression.Equal)
                            {
                                var s = $"({sqlClause} = Null OR {sqlClause}.Trim() = string.Empty)";
                                result.AppendFormat(result.Length > 0 ? " OR {0}" : "{0}", s);
                            }
                            else if (QueryExpression == QueryExpression.NotEqual)
                            {
                                var s = $"({sqlClause} <> Null AND {sqlClause}.Trim() <> string.Empty)";
                                result.AppendFormat(result.Length > 0 ? " OR {0}" : "{0}", s);
                            }
                            else
                            {
                                throw new InvalidOperationException("BuildQuery");
                            }
                            break;
                        default:
                            var s2 = sqlClause + " " + QueryExpression.ToExpression() + " Null";
                            result.AppendFormat(result.Length > 0 ? " OR {0}" : "{0}", s2);
                            break;
                        }
                    }
                    else
                    {
                        string valueAsText = ValueToString(value, useInternalFieldName, true);

                        var s = $"{sqlClause} {QueryExpression.ToExpression()} {valueAsText}";

                        // When the value is a false boolean, records where the boolean field is NULL
                        // don't show up, so add this here.
                        if (AttributeItemViewModel.AttributeDef.ZentafenDataType == ZentafenDataType.Boolean && QueryExpression == QueryExpression.Equal && valueAsText == "false")
                        {
                            result.AppendFormat(result.Length > 0 ? " OR {0} OR {1} = Null" : "{0} OR {1} = Null", s, sqlClause);
                        }
                        else
                        {
                            result.AppendFormat(result.Length > 0 ? " OR {0}" : "{0}", s);
                        }
                    }
                }
            }
            else
            {
                // Reached when no row shape applies, for example a row holding a class definition
                // but no attribute item.
                throw new ApplicationException("Unknown attribute/field selected!");
            }

            return result.ToString();
        }

        /// <summary>
        /// Wraps the name in the chosen delimiters, e.g. "Area" with SquareBrackets gives "[Area]".
        /// Modes without a case return the value unchanged.
        /// </summary>
        public static string QuoteString(string value, QuoteMode quoteMode)
        {
            switch (quoteMode)
            {
                case QuoteMode.None:
                    return value;
                case QuoteMode.SingleQuote:
                    return "\'" + value + "\'";
                case QuoteMode.DoubleQuotes:
                    return "\"" + value + "\"";
                case QuoteMode.SquareBrackets:
                    return "[" + value + "]";
                case QuoteMode.SquareBracketsAdvanced: 
                case QuoteMode.SquareBracketsFolded:
                    return "[" + value + "]";
                default:
                    return value;
            }
        }

        /// <summary>
        /// Builds the readable line, using display names and ValueToString with forQuery false. It
        /// checks the class-attribute shape before the field shape, whereas BuildQuery checks field
        /// first; no constructor sets both. The class prefix is inserted at the front, and a
        /// trailing " OR" is added unless the row is last.
        /// </summary>
        private string BuildText()
        {
            var result = new StringBuilder();

            if (AttributeItemViewModel != null && AttributeItemViewModel.BaseAttributeType != null)
            {
                string text = QuoteString(AttributeItemViewModel.Name, QuoteMode.SquareBrackets);
                foreach (var value in Values)
                {
                    // Symbol codes are shown raw, so the null marker is not rewritten as it is for
                    // queries.
                    string valueAsText = AttributeItemViewModel.BaseAttributeType != BaseAttribute.SymbolCode ?
                        ValueToString(value, false, false) : value.Value;

                    result.AppendFormat(result.Length > 0 ? " OR {0} {1} {2}" : "{0} {1} {2}",
                                        text, QueryExpression.ToExpression(), valueAsText);
                }
            }
            else if (ClassDef != null && AttributeItemViewModel != null)
            {
                // Uses the definition's label when present, otherwise the item's Name.
                string text = AttributeItemViewModel.AttributeDef != null ?
                    AttributeItemViewModel.AttributeDef.Label : AttributeItemViewModel.Name;
                foreach (var value in Values)
                {
                    string valueAsText = ValueToString(value, false, false);
                    result.AppendFormat(result.Length > 0 ? " OR {0} {1} {2}" : "{0} {1} {2}",
                                        text, QueryExpression.ToExpression(), valueAsText);
                }
            }
            else if (FieldItemViewModel != null)
            {
                // Shapefile fields show their name as is; other fields are bracketed.
                string text = FieldItemViewModel.Field != null ? FieldItemViewModel.Name :
                    QuoteString(FieldItemViewModel.Name, QuoteMode.SquareBrackets);
                foreach (var value in Values)
                {
                    string valueAsText = ValueToString(value, false, false);
                    result.AppendFormat(result.Length > 0 ? " OR {0} {1} {2}" : "{0} {1} {2}",
                                        text, QueryExpression.ToExpression(), valueAsText);
                }
            }

            // Inserted after all clauses are built, so it prefixes the whole OR chain once rather
            // than each value.
            if (ClassDef != null)
            {
                if (SubClassDef == null)
                {
                    result.Insert(0, $"({Strings.Class}: {ClassDef.Name}) ");
                }
                else
                {
                    result.Insert(0, $"({Strings.Class}: {ClassDef.Name} {Strings.Subclass}: {SubClassDef.Name}) ");
                }
            }

            // Rows are displayed as one continuous OR chain, so every row but the last ends with "
            // OR".
            if (!LastRow)
            {
                result.Append(" OR");
            }

            return result.ToString();
        }

        /// <summary>
        /// Formats one value for a query or for display. Field-based values are single-quoted and
        /// attribute-based text values are double-quoted. NameContains wraps the value in %
        /// wildcards. stringToLower lowercases text, and forQuery controls the boolean mapping and
        /// placeholder handling.
        /// </summary>
        private string ValueToString(ValueItemViewModel value, bool stringToLower, bool forQuery)
        {
            string resultString;

            bool nameContains = (QueryExpression == QueryExpression.NameContains);

            if (FieldItemViewModel != null)
            {
                // Fields without a shapefile field, and date fields, are always single-quoted and
                // never lowercased, even when stringToLower is set.
                if (FieldItemViewModel.Field == null || FieldItemViewModel.Field.Type == FieldType.DATE_FIELD)
                {
                    resultString = string.Format(nameContains ? "\'%{0}%\'" : "\'{0}\'", value.Value);
                }
                else if (FieldItemViewModel.Field.Type == FieldType.STRING_FIELD)
                {
                    string input = stringToLower ? value.Value.ToLower() : value.Value;
                    resultString = string.Format(nameContains ? "\'%{0}%\'" : "\'{0}\'", input);
                }
                else if (FieldItemViewModel.Field.Type == FieldType.DOUBLE_FIELD)
                {
                    // Support for non-English translations (e.g. Spanish, French, etc)
                    resultString = value.Value.Replace(',', '.');
                }
                else
                {
                    resultString = value.Value;
                }
            }
            else if (AttributeItemViewModel != null)
            {
                if (AttributeItemViewModel.AttributeDef != null)
                {
                    switch (AttributeItemViewModel.AttributeDef.ZentafenDataType)
                    {
                    case ZentafenDataType.Date:
                    case ZentafenDataType.StringArray:
                    case ZentafenDataType.String:
                    case ZentafenDataType.HTMLString:
                        // Embedded double quotes are removed before the value is wrapped in double
                        // quotes.
                        string input = value.Value.Replace("\"", string.Empty);
                        resultString = string.Format(nameContains ? "\"%{0}%\"" : "\"{0}\"", stringToLower ? input.ToLower() : input);
                        break;

                    case ZentafenDataType.Boolean:
                        if (forQuery)
                        {
                            // Only the localized Yes maps to "true"; any other text, including No
                            // or an empty value, becomes "false".
                            resultString = (value.Value == Strings.Yes) ? "true" : "false";
                        }
                        else
                        {
                            resultString = value.Value;
                        }
                        break;

                    default:
                        resultString = value.Value;
                        break;
                    }
                }
                else
                {
                    if (AttributeItemViewModel.BaseAttributeType != null)
                    {
                        switch (AttributeItemViewModel.BaseAttributeType)
                        {
                        case BaseAttribute.Id:
                            resultString = value.Value;
                            break;

                        case BaseAttribute.Name:
                        case BaseAttribute.CreatedBy:
                        case BaseAttribute.Class:
                        case BaseAttribute.SubClass:
                            resultString = string.Format(nameContains ? "\"%{0}%\"" : "\"{0}\"", stringToLower ? value.Value.ToLower() : value.Value);
                            break;

                        case BaseAttribute.Created:
                        case BaseAttribute.GeoObjectType:
                            resultString = string.Format(nameContains ? "\"%{0}%\"" : "\"{0}\"", value.Value);
                            break;

                        case BaseAttribute.SymbolCode:
                            // The literal "<null>" (ignoring case) becomes the null keyword; any
                            // other symbol code passes through unquoted.
                            resultString = string.Compare(value.Value, "<null>", StringComparison.CurrentCultureIgnoreCase) != 0 ? value.Value : "null";
                            break;

                        default:
                            resultString = value.Value;
                            break;
                        }
                    }
                    else
                    {
                        resultString = value.Value;
                    }
                }
            }
            else
            {
                throw new ApplicationException("ValueToString()");
            }

            // For display, a double-quoted placeholder is shown without its quotes. Single-quoted
            // field values keep theirs, because only the double-quoted form is replaced.
            if (!forQuery && value.IsNullValue)
            {
                resultString = resultString.Replace("\"" + Strings.Empty_Bracketed + "\"", Strings.Empty_Bracketed);
            }

            return resultString;
        }
    }
}
