/*
 * Assigns class symbols to numeric values by range, using five parallel per-class lists: symbol,
 * label, description, lower bound and upper bound. BreakCount sizes all five together, and the
 * index setters fill them one slot at a time. GetStyle treats each class as low-inclusive and
 * high-exclusive, while GetStyleByValue includes both ends. A value exactly on an upper bound can
 * therefore resolve to different classes through the two methods. The lists serialize through
 * private array properties, and MakeSceneSymbolInfos turns the classes into legend entries headed
 * by the field name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.Translations;

namespace Zentafen.Project.Scene.Style
{
    [Serializable]
    [DataContract(Name = "GraduateSymbolStyle", Namespace = GlobalConsts.INTRASISNAMESPACE)]
    public class GraduateSymbolStyle : Style, IValueBasedStyle, IClassBreaksStyle
    {
        public GraduateSymbolStyle()
        {
            // All five lists start empty until BreakCount is set. GeoObjectType throws while the
            // symbol list is empty.
            _symbols = new List<ISingleStyle>();
            _labels = new List<string>();
            _descriptions = new List<string>();
            _lowBreaks = new List<double>();
            _breaks = new List<double>();
        }

        public static string FieldProperty => nameof(Field);
        public static string AliasFieldProperty => nameof(AliasField);
        public static string MethodProperty => nameof(Method);
        public static string ValueStylesProperty => "ValueStyles";
        /// <summary>
        /// These names are the ones the setters below pass to OnPropertyChanged.
        /// </summary>
        public static string BaseStyleProperty => nameof(BaseStyle);
        [DataMember]
        public override StyleType StyleType => StyleType.GraduateSymbol;

        /// <summary>
        /// Read from symbol 0, so this also throws while that slot is still null after BreakCount
        /// is set.
        /// </summary>
        public override GeoObjectType GeoObjectType => _symbols[0].GeoObjectType;

        private string _field;

        [DataMember]
        public string Field
        {
            get => _field;
            set
            {
                _field = value;
                OnPropertyChanged(FieldProperty);
            }
        }

        private string _aliasField;

        [DataMember]
        public string AliasField
        {
            get => _aliasField;
            set
            {
                _aliasField = value;
                OnPropertyChanged(AliasFieldProperty);
            }
        }

        private ClassBreakMethod _method;

        [DataMember]
        public ClassBreakMethod Method
        {
            get => _method;
            set
            {
                _method = value;
                OnPropertyChanged(MethodProperty);
            }
        }

        private Style _baseStyle;

        [DataMember]
        public Style BaseStyle
        {
            get => _baseStyle;
            set
            {
                _baseStyle = value;
                OnPropertyChanged(BaseStyleProperty);
            }
        }

        /// <summary>
        /// Serialization goes through array copies: reading returns a new array and writing
        /// replaces the list, so the caller's array and the style never share storage. Breaks,
        /// Labels, Descriptions and Symbols follow the same pattern.
        /// </summary>
        [DataMember]
        double[] LowBreaks
        {
            get => _lowBreaks.ToArray();
            set => _lowBreaks = value.ToList();
        }

        List<double> _lowBreaks;

        [DataMember]
        double[] Breaks
        {
            get => _breaks.ToArray();
            set => _breaks = value.ToList();
        }

        List<double> _breaks;

        [DataMember]
        string[] Labels
        {
            get => _labels.ToArray();
            set => _labels = value.ToList();
        }

        List<string> _labels;

        [DataMember]
        string[] Descriptions
        {
            get => _descriptions.ToArray();
            set => _descriptions = value.ToList();
        }

        List<string> _descriptions;

        [DataMember]
        ISingleStyle[] Symbols
        {
            get => _symbols.ToArray();
            set => _symbols = value.ToList();
        }

        List<ISingleStyle> _symbols;

        public override List<SceneSymbolInfo> MakeSceneSymbolInfos()
        {
            List<SceneSymbolInfo> symbols = new List<SceneSymbolInfo>();
            // The header entry comes first. It has no icon or style, and its text is AliasField,
            // or Field when AliasField is null.
            symbols.Add(new SceneSymbolInfo(null, AliasField ?? Field, null));
            if (_breaks == null)
            {
                return symbols;
            }
            // _symbols and _labels are read at each break position, so both need at least
            // _breaks.Count entries and no null symbol.
            for (int i = 0; i < _breaks.Count(); i++)
            {
                var symbolInfo = _symbols[i].GetSceneSymbolInfo();
                symbols.Add(new SceneSymbolInfo(symbolInfo.SymbolIcon, _labels[i], symbolInfo.Style));
            }
            return symbols;
        }

        public override Style Clone()
        {
            // This is a deep copy of the per-class lists. ColorScheme is not part of this class.
            var clone = new GraduateSymbolStyle()
            {
                Field = Field,
                AliasField = AliasField,
                Method = Method,
                NormField = NormField,
                MinimumBreak = MinimumBreak,
                BaseStyle = BaseStyle?.Clone(),
                _symbols = _symbols.Select((sym) => sym?.Clone()).ToList(),
                _labels = _labels.Select((lbl) => lbl?.Clone() as string).ToList(),
                _descriptions = _descriptions.Select((lbl) => lbl?.Clone() as string).ToList(),
                _lowBreaks = _lowBreaks.Select((val) => val).ToList(),
                _breaks = _breaks.Select((val) => val).ToList(),
            };
            return clone;
        }

        public string ValueField => Field;
        public string AliasValueField => AliasField;

        public ISingleStyle GetStyle(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }
            var number = Convert.ToDouble(value);

            for (var i = 0; i < _breaks.Count; i++)
            {
                if (_lowBreaks[i] <= number && _breaks[i] > number)
                {
                    return _symbols[i];
                }
            }
            return _symbols.Last();
        }

        public ISingleStyle GetFirstStyle()
        {
            return _symbols.FirstOrDefault();
        }

        /// <summary>
        /// The first matching label wins. Null matches the first null label, which is class 0 right
        /// after BreakCount is set.
        /// </summary>
        public ISingleStyle GetStyleByLabel(string label)
        {
            int index = _labels.IndexOf(label);
            if (index == -1)
            {
                return null;
            }
            return _symbols[index];
        }

        /// <summary>
        /// Uses closed ranges, low &lt;= value &lt;= high, and returns null when no class holds the
        /// value. With the bounds above, "20" gives class 1 here and "25" gives null.
        /// </summary>
        public ISingleStyle GetStyleByValue(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            var number = Convert.ToDouble(value);

            for (var i = 0; i < _breaks.Count; i++)
            {
                if (_lowBreaks[i] <= number && _breaks[i] >= number)
                {
                    return _symbols[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Only the first class carrying the label is replaced. An unknown label is ignored.
        /// </summary>
        public void ReplaceStyle(string label, ISingleStyle newStyle)
        {
            int index = _labels.IndexOf(label);
            if (index != -1)
            {
                _symbols[index] = newStyle;
            }
        }

        /// <summary>
        /// Each accessor works on one list only and throws ArgumentOutOfRangeException for an index
        /// outside the current BreakCount.
        /// </summary>
        public ISingleStyle GetSymbol(int index)
        {
            return _symbols[index];
        }
        public void SetSymbol(int index, ISingleStyle style)
        {
            _symbols[index] = style;
        }
        public string GetLabel(int index)
        {
            return _labels[index];
        }
        public void SetLabel(int index, string label)
        {
            _labels[index] = label;
        }
        public string GetDescription(int index)
        {
            return _descriptions[index];
        }
        public void SetDescription(int index, string text)
        {
            _descriptions[index] = text;
        }
        public double GetLowBreak(int index)
        {
            return _lowBreaks[index];
        }
        public void SetLowBreak(int index, double value)
        {
            _lowBreaks[index] = value;
        }
        public double GetBreak(int index)
        {
            return _breaks[index];
        }
        public void SetBreak(int index, double value)
        {
            _breaks[index] = value;
        }
        /// <summary>
        /// Setting rebuilds all five lists at the new length and drops the existing classes.
        /// Symbols, labels and descriptions become null, and both bounds become 0.0. Example:
        /// BreakCount = 2 gives two empty classes, both with bounds 0.0.
        /// </summary>
        public int BreakCount
        {
            get => _symbols.Count;
            set
            {
                _symbols = Enumerable.Repeat((ISingleStyle)null, value).ToList();
                _labels = Enumerable.Repeat((string)null, value).ToList();
                _descriptions = Enumerable.Repeat((string)null, value).ToList();
                _lowBreaks = Enumerable.Repeat(0.0, value).ToList();
                _breaks = Enumerable.Repeat(0.0, value).ToList();
            }
        }
        [DataMember]
        public string NormField { get; set; }
        [DataMember]
        public double MinimumBreak { get; set; }
    }
}
