/*
 * Styles features by the value of one attribute field. Each ValueStyle pairs a value and a label
 * with a single style, and lookups match by value or by label, with an optional default style as
 * fallback. One constructor starts empty for any field, while the other builds entries from symbol
 * definitions and accepts only fields ending in "SymbolId". The ValueStyles setter relays changes
 * inside the collection as this style's own ValueStylesProperty notification. MakeSceneSymbolInfos
 * turns the whole style into legend rows, and Clone copies it entry by entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zentafen.Common.Utils;
using Zentafen.Db.Common;

namespace Zentafen.Project.Scene.Style
{
    [Serializable]
    [DataContract( Name = "UniqueValueStyle", Namespace = "http://www.zalmerex.se/Intrasis" )]
    public class UniqueValueStyle : Style, IValueBasedStyle
    {
        /// <summary>
        /// Leaves UseDefaultSymbol false and DefaultStyle null. Entries are added afterwards, for
        /// example through AddValueStyle or by Clone.
        /// </summary>
        public UniqueValueStyle( string field, string aliasField )
        {
            Field = field;
            AliasField = aliasField;
            ValueStyles = new TrulyObservableCollection<ValueStyle>( );
        }

        /// <summary>
        /// Creates one entry for each symbol definition whose geometry is a point, a polyline or a
        /// polygon, and skips any other geometry. The value is the SymbolId as text and the label
        /// is "ClassName (DefinitionName)". scaleFactor multiplies the point size, line width or
        /// border width: the default 1.0 changes nothing, and 2.0 turns a point size of 6 into 12.
        /// </summary>
        public UniqueValueStyle( string field, IEnumerable<ISymbolDef> symbolsDefs, float scaleFactor = 1.0f )
        {
            Field = field;
            // Any other field is rejected with ApplicationException. A null field also fails here,
            // because EndsWith is called on it.
            if ( !field.EndsWith( "SymbolId" ) )
                throw new ApplicationException( string.Format( "Unsupported field: {0} for this constructor of UniqueValueStyle.", field ) );
            // ValueStyles is still null at this point, since this constructor does not call Init.
            // Entries are therefore gathered here and assigned once at the end, which also
            // subscribes and notifies only a single time.
            var valueStyles = new TrulyObservableCollection<ValueStyle>( );
            foreach ( var symbolDef in symbolsDefs )
            {
                if ( symbolDef.GeoDef.GeoObjectType == GeoObjectType.Point ||
                     symbolDef.GeoDef.GeoObjectType == GeoObjectType.Point )
                {
                    var style = new SinglePointStyle( symbolDef );
                    style.Size *= scaleFactor;
                    valueStyles.Add( new ValueStyle( symbolDef.SymbolId.ToString( ), $"{symbolDef.Class.Name} ({symbolDef.Definition.Name})", style ) );
                }
                else if ( symbolDef.GeoDef.GeoObjectType == GeoObjectType.Polyline )
                {
                    var style = new SinglePolylineStyle( symbolDef );
                    style.Width *= scaleFactor;
                    valueStyles.Add( new ValueStyle( symbolDef.SymbolId.ToString( ), $"{symbolDef.Class.Name} ({symbolDef.Definition.Name})", style ) );
                }
                else if ( symbolDef.GeoDef.GeoObjectType == GeoObjectType.Polygon ||
                          symbolDef.GeoDef.GeoObjectType == GeoObjectType.Polygon )
                {
                    var style = new SinglePolygonStyle( symbolDef );
                    style.BorderWidth *= scaleFactor;
                    valueStyles.Add( new ValueStyle( symbolDef.SymbolId.ToString( ), $"{symbolDef.Class.Name} ({symbolDef.Definition.Name})", style ) );
                }
            }

            ValueStyles = valueStyles;
        }

        /// <summary>
        /// A serializer that skips constructors leaves _valueStyles null when the saved data lacks
        /// it. Init gives such an instance an empty collection, so lookups and enumeration work.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod( StreamingContext context )
        {
            Init( );
        }

        /// <summary>
        /// Property names passed to OnPropertyChanged, exposed so that listeners can compare
        /// against them.
        /// </summary>
        public static string FieldProperty => "Field";
        public static string AliasFieldProperty => "AliasField";
        public static string ValueStylesProperty => "ValueStyles";
        public static string DefaultStyleProperty => "DefaultStyle";

        [DataMember]
        public override StyleType StyleType => Scene.Style.StyleType.UniqueValue;
        /// <summary>
        /// Takes the geometry from the first entry, so at least one value style must exist; an
        /// empty collection makes the index fail.
        /// </summary>
        public override GeoObjectType GeoObjectType => ValueStyles[ 0 ].Style.GeoObjectType;

        [DataMember]
        public string Field
        {
            get { return _field; }
            set
            { 
                _field = value;
                OnPropertyChanged( FieldProperty );
            }
        }
        [DataMember]
        public string AliasField
        {
            get { return _aliasField; }
            set
            { 
                _aliasField = value;
                OnPropertyChanged( AliasFieldProperty );
            }
        }

        [DataMember]
        public TrulyObservableCollection<ValueStyle> ValueStyles
        {
            get
            {
                return _valueStyles;
            }
            set
            {
                // Detaches from the old collection first, so a collection that has been replaced
                // no longer raises notifications on this style.
                if ( _valueStyles != null )
                {
                    _valueStyles.ChildPropertyChanged -= ValueStyles_OnChildPropertyChanged;
                }

                _valueStyles = value;

                if ( _valueStyles != null )
                {
                    // Child changes reported by the new collection are relayed as a ValueStyles
                    // change on this style.
                    _valueStyles.ChildPropertyChanged += ValueStyles_OnChildPropertyChanged;
                }
                OnPropertyChanged( ValueStylesProperty );
            }
        }

        /// <summary>
        /// When this is true, a value with no entry falls back to DefaultStyle, and legend building
        /// adds a row labelled DefaultLabel.
        /// </summary>
        [DataMember]
        public bool UseDefaultSymbol { get; set; }

        [DataMember]
        public Style DefaultStyle
        {
            get { return _defaultStyle; }
            set
            {
                _defaultStyle = value;
                OnPropertyChanged( DefaultStyleProperty );
            }
        }

        [DataMember]
        public string DefaultLabel { get; set; }

        [DataMember]
        public string ColorScheme { get; set; }

        /// <summary>
        /// Builds legend rows in a fixed order. First comes a heading row carrying AliasField when
        /// the field is not a SymbolId field, then the default row if it is enabled, then one row
        /// for each entry. For example, field "Type" with two entries and UseDefaultSymbol set
        /// gives four rows.
        /// </summary>
        public override List<SceneSymbolInfo> MakeSceneSymbolInfos( )
        {
            var list = new List<SceneSymbolInfo>( );
            if ( !Field.EndsWith( "SymbolId" ) )
                list.Add( new SceneSymbolInfo( null, AliasField, null, null ) );
            if ( UseDefaultSymbol )
            {
                // Uses only the first row of the default style and relabels it with DefaultLabel,
                // so DefaultStyle must be set whenever UseDefaultSymbol is true.
                var sceneSymbolInfos = DefaultStyle.MakeSceneSymbolInfos();
                var symbolInfo = sceneSymbolInfos[ 0 ];
                symbolInfo.SymbolText = DefaultLabel;
                list.Add( symbolInfo );
            }

            foreach ( var valueStyle in ValueStyles )
            {
                list.Add( valueStyle.GetSceneSymbolInfo( Field ) );
            }

            return list;
        }

        /// <summary>
        /// Clones each ValueStyle together with its style, so editing the copy leaves this instance
        /// untouched. DefaultLabel and DefaultStyle are carried over only when UseDefaultSymbol is
        /// set.
        /// </summary>
        public override Style Clone()
        {
            var clone = new UniqueValueStyle(Field, AliasField);
            foreach ( var valueStyle in ValueStyles )
            {
                clone.ValueStyles.Add( valueStyle.Clone() );
            }
            clone.UseDefaultSymbol = this.UseDefaultSymbol;
            if ( UseDefaultSymbol )
            {
                clone.DefaultLabel = DefaultLabel;
                clone.DefaultStyle = DefaultStyle?.Clone();
            }
            return clone;
        }

        private string _field;
        private string _aliasField;
        private TrulyObservableCollection<ValueStyle> _valueStyles;
        private Style _defaultStyle;

        /// <summary>
        /// Creates a collection only when none exists, so any deserialised entries are kept.
        /// </summary>
        private void Init( )
        {
            if ( ValueStyles == null )
                ValueStyles = new TrulyObservableCollection<ValueStyle>( );
        }

        /// <summary>
        /// Lets listeners that watch only this style see edits made inside individual entries.
        /// </summary>
        private void ValueStyles_OnChildPropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs )
        {
            OnPropertyChanged( ValueStylesProperty );
        }

        #region IValueBasedStyle

        public string ValueField => Field;

        public string AliasValueField => AliasField;

        /// <summary>
        /// An exact value match wins. Only when no entry matches is the default style used, and
        /// only if UseDefaultSymbol is true; a DefaultStyle that is not an ISingleStyle yields
        /// null.
        /// </summary>
        public ISingleStyle GetStyle( string value )
        {
            var style = GetStyleByValue( value );
            if ( style != null )
                return style;
            return UseDefaultSymbol ? DefaultStyle as ISingleStyle : null;
        }

        /// <summary>
        /// Returns null when there are no entries, unlike GeoObjectType, which fails.
        /// </summary>
        public ISingleStyle GetFirstStyle( )
        {
            return _valueStyles.FirstOrDefault( )?.Style;
        }

        /// <summary>
        /// Labels are compared ordinally, so case and whitespace must match exactly. With duplicate
        /// labels the first entry wins.
        /// </summary>
        public ISingleStyle GetStyleByLabel( string label )
        {
            foreach ( var valueStyle in _valueStyles )
            {
                if ( string.CompareOrdinal( valueStyle.Label, label ) == 0 )
                    return valueStyle.Style;
            }

            if ( UseDefaultSymbol && DefaultLabel == label )
            {
                return DefaultStyle as ISingleStyle;
            }

            return null;
        }

        /// <summary>
        /// Uses an ordinal, case-sensitive match on Value, and with duplicate values the earlier
        /// entry wins.
        /// </summary>
        public ISingleStyle GetStyleByValue( string value )
        {
            foreach ( var valueStyle in _valueStyles )
            {
                if ( string.CompareOrdinal( valueStyle.Value, value ) == 0 )
                    return valueStyle.Style;
            }

            if ( UseDefaultSymbol && DefaultLabel == value )
            {
                return DefaultStyle as ISingleStyle;
            }

            return null;
        }

        /// <summary>
        /// Replaces the style of the first entry whose label matches, then stops. The default style
        /// is replaced only when no entry matched, and a newStyle that is not a Style sets
        /// DefaultStyle to null.
        /// </summary>
        public void ReplaceStyle( string label, ISingleStyle newStyle )
        {
            var replaced = false;
            foreach ( var valueStyle in _valueStyles )
            {
                if ( string.CompareOrdinal( valueStyle.Label, label ) == 0 )
                {
                    valueStyle.Style = newStyle;
                    replaced = true;
                    break;
                }
            }

            if ( !replaced && UseDefaultSymbol && DefaultLabel == label )
            {
                DefaultStyle = newStyle as Style;
            }
        }

        /// <summary>
        /// Appends without checking for an existing value. A duplicate value is never returned by
        /// the lookups, which stop at the first match.
        /// </summary>
        public void AddValueStyle(string value, string heading, ISingleStyle style )
        {
            ValueStyles.Add( new ValueStyle( value, heading, style ) );
        }

        #endregion
    }
}
