/*
 * One entry of a value-based style: a raw field value, an optional display label and the single
 * style used for that value. Each setter raises a notification under the names in ValueProperty,
 * LabelProperty and StyleProperty. GetSceneSymbolInfo produces the entry's legend row, and Clone
 * copies the entry with a cloned style.
 */
using System;
using System.Runtime.Serialization;
using Zentafen.Common;

namespace Zentafen.Project.Scene.Style
{
    [Serializable]
    [DataContract(Name = "ValueStyle", Namespace = "http://www.zalmerex.se/Intrasis")]
    public class ValueStyle : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Leaves Label null, so the legend text falls back to the trimmed value.
        /// </summary>
        public ValueStyle(string value, ISingleStyle style )
        {
            Value = value;
            Style = style;
        }

        public ValueStyle(string value, string label, ISingleStyle style )
        {
            Value = value;
            Label = label;
            Style = style;
        }

        public static string ValueProperty => "Value";
        public static string LabelProperty => "Label";
        public static string StyleProperty => "Style";

        [DataMember]
        public string Value
        {
            get { return _value; }
            set
            { 
                _value = value;
                OnPropertyChanged( ValueProperty );
            }
        }
        [DataMember]
        public string Label
        {
            get { return _label; }
            set
            { 
                _label = value;
                OnPropertyChanged( LabelProperty );
            }
        }
        [DataMember]
        public ISingleStyle Style
        {
            get { return _style; }
            set
            { 
                _style = value;
                OnPropertyChanged( StyleProperty );
            }
        }

        /// <summary>
        /// Takes the style's own row and replaces its text with Label, or with the trimmed Value
        /// when Label is null. An empty Label still wins over Value. With no label, a Value of " 12
        /// " shows as "12".
        /// </summary>
        public SceneSymbolInfo GetSceneSymbolInfo( string field )
        {
            var symbolInfo = Style.GetSceneSymbolInfo( );
            symbolInfo.SymbolText = Label ?? Value?.Trim( );
            return symbolInfo;
        }

        /// <summary>
        /// Copies the value and label and clones the style, so the copy's style can be edited
        /// independently.
        /// </summary>
        public ValueStyle Clone( )
        {
            return new ValueStyle(_value, _label, _style.Clone( ) );
        }

        private string _value;
        private string _label;
        private ISingleStyle _style;
    }
}
