/*
 * Serialisable legend settings for a print layout. It holds a title, two lists of Symbol entries,
 * and separate font settings for the title and for the items: family, size, foreground, weight,
 * style, decoration flag and horizontal alignment. It also holds a background colour and opacity.
 * Font weight, font style and colours are stored as strings, and decorations as a single flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;

namespace Zentafen.Project.Layout
{
    [Serializable]
    [DataContract(Name = "LayoutLegend",Namespace = "http://www.zalmerex.se/Intrasis")]
    public class LayoutLegend : LayoutControlSettings
    {
        #region Properties

        [DataMember] 
        public string Title { get; set; }

        /// <summary>
        /// Neither symbol list has an initializer, so both stay null until they are assigned or
        /// deserialised.
        /// </summary>
        [DataMember]
        public List<Symbol> ActiveSymbols { get; set; }

        [DataMember]
        public List<Symbol> AvailableSymbols { get; set; }

        [DataMember]
        public string FontFamilyTitle { get; set; }

        [DataMember]
        public double FontSizeTitle { get; set; }

        [DataMember]
        public string ForegroundTitle { get; set; }

        [DataMember]
        public string FontWeightTitle { get; set; }

        [DataMember]
        public string FontStyleTitle { get; set; }

        [DataMember]
        public bool TextDecorationsTitle { get; set; }

        /// <summary>
        /// Stored as the WPF enum, so a serializer writes the member name rather than a number.
        /// </summary>
        [DataMember]
        public HorizontalAlignment HorizontalAlignmentTitle { get; set; }

        [DataMember]
        public string FontFamilyItem { get; set; }

        [DataMember]
        public double FontSizeItem { get; set; }

        [DataMember]
        public string ForegroundItem { get; set; }

        [DataMember]
        public string FontWeightItem { get; set; }

        [DataMember]
        public string FontStyleItem { get; set; }

        [DataMember]
        public bool TextDecorationsItem { get; set; }

        [DataMember]
        public HorizontalAlignment HorizontalAlignmentItem { get; set; }

        [DataMember]
        public double LegendBackgroundOpacity { get; set; }

        [DataMember]
        public string LegendBackgroundColor { get; set; }

        #endregion Properties
    }
}
