/*
 * Carries one legend entry: an optional rendered icon, its display text, and the single or value
 * style it stands for.
 */
using System;

namespace Zentafen.Project.Scene.Style
{
    public class SceneSymbolInfo
    {
        private SceneSymbolInfo()
        {
        }
        /// <summary>
        /// ValueStyle defaults to null. The style classes here pass only the first three arguments.
        /// </summary>
        public SceneSymbolInfo(System.Windows.Media.Imaging.BitmapSource symbolIcon, String symbolText, ISingleStyle style, ValueStyle valueStyle = null)
        {
            SymbolIcon = symbolIcon;
            SymbolText = symbolText;
            Style = style;
            ValueStyle = valueStyle;
        }

        public System.Windows.Media.Imaging.BitmapSource SymbolIcon { get; set; }

        public ISingleStyle Style { get; set; }

        public string SymbolText { get; set; }
        public ValueStyle ValueStyle { get; set; }
    }
}
