/*
 * Maps numeric attribute values to one of several class styles by range. It keeps five parallel
 * per-class lists: symbol, label, description, lower bound and upper bound. Class i runs from
 * LowBreaks[i] to Breaks[i], and the lookups and the legend builder read every list at the same i,
 * so the lists must stay equal in length. BreakCount sizes all five at once, and the index setters
 * then fill each class one slot at a time. The lists are serialized through private array
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;
using Zentafen.Translations;

namespace Zentafen.Project.Scene.Style
{
    [Serializable]
    [DataContract(Name = "GraduateColorStyle", Namespace = GlobalConsts.INTRASISNAMESPACE)]
    public class GraduateColorStyle : Style, IValueBasedStyle, IClassBreaksStyle
    {
        public GraduateColorStyle()
        {
            // All five lists start empty until BreakCount is set or deserialization fills them.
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
        public static string BaseStyleProperty => nameof(BaseStyle);
        [DataMember]
        public override StyleType StyleType => StyleType.GraduateColor;

        /// <summary>
        /// Read from the first class symbol, so this throws while the symbol list is empty, and
        /// also when BreakCount has just been set but symbol 0 has not.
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
        /// <summary>
        /// ColorScheme is a plain auto-property. Unlike Field, AliasField, Method and BaseStyle,
        /// setting it raises no property-changed notification.
        /// </summary>
        [DataMember]
        public string ColorScheme { get; set; }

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
        /// Private serialization view of the lower bounds. The getter hands out an array copy and
        /// the setter replaces the whole list, so editing a returned array never changes the style.
        /// Breaks, Labels, Descriptions and Symbols work the same way.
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
            // The first legend entry is a header with no icon or style. Its text is AliasField, or
            // Field when AliasField is null.
            symbols.Add(new SceneSymbolInfo(null, AliasField ?? Field, null));
            if (_breaks == null) {
                return symbols;
            }
            // One entry is added per break, and _symbols and _labels are read at that same index.
            // Both lists therefore need at least _breaks.Count entries, and every symbol slot must
            // be filled.
            for (int i = 0; i < _breaks.Count(); i++)
            {
                var symbolInfo = _symbols[i].GetSceneSymbolInfo();
                symbols.Add(new SceneSymbolInfo(symbolInfo.SymbolIcon, _labels[i], symbolInfo.Style));
            }
            return symbols;
        }

        public override Style Clone()
        {
            // Symbols, labels and descriptions are cloned per element, and the break values are
            // copied into new lists, so editing the clone never touches this style.
            var clone = new GraduateColorStyle()
            {
                Field = Field,
                AliasField = AliasField,
                Method = Method,
                ColorScheme = ColorScheme,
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
            try
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    return null;
                }
                double number = Convert.ToDouble(value);
                for (var i = 0; i < _breaks.Count; i++)
                {
                    if (_lowBreaks[i] <= number && _breaks[i] >= number)
                    {
                        return _symbols[i];
                    }
                }
                return _symbols.Last();
            }
            catch (Exception exc)
            {
                Kernel32.DebugLog(exc.ToString());
            }
            return null;
        }

        public ISingleStyle GetFirstStyle()
        {
            return _symbols.FirstOrDefault();
        }

        /// <summary>
        /// IndexOf finds the first equal label, so duplicate labels resolve to the lowest class. A
        /// null label matches the first null entry, which is class 0 right after BreakCount is set.
        /// </summary>
        public ISingleStyle GetStyleByLabel(string label)
        {
            int index = _labels.IndexOf(label);
            if (index == -1) {
                return null;
            }
            return _symbols[index];
        }

        /// <summary>
        /// Uses the same closed-range test as GetStyle, but a value outside every class returns
        /// null instead of the last symbol. Parse errors are not caught here.
        /// </summary>
        public ISingleStyle GetStyleByValue(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) {
                return null;
            }
            double number = Convert.ToDouble(value);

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
        /// Only the first class with a matching label is changed. An unknown label leaves the style
        /// untouched.
        /// </summary>
        public void ReplaceStyle(string label, ISingleStyle newStyle)
        {
            int index = _labels.IndexOf(label);
            if (index != -1) {
                _symbols[index] = newStyle;
            }
        }

        /// <summary>
        /// Each accessor touches one list only and throws ArgumentOutOfRangeException outside 0 to
        /// BreakCount - 1. A complete class at index i therefore needs its symbol, label,
        /// description and both bounds set separately.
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
        /// Reading counts the symbols. Writing discards every class and rebuilds all five lists at
        /// the new length. Example: BreakCount = 3 gives three null symbols, labels and
        /// descriptions, plus bounds of [0, 0, 0] in both lists. A negative value makes
        /// Enumerable.Repeat throw.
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
