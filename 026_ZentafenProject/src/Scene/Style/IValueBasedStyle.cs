namespace Zentafen.Project.Scene.Style
{
    /// <summary>
    /// Style whose symbol depends on the value found in ValueField of each object.
    /// </summary>
    public interface IValueBasedStyle
    {
        ISingleStyle GetStyle(string value);

        /// <summary>
        /// Is used when displaying features in the legend. 
        /// Should return the overall style in case of gradiated styles
        /// </summary>
        /// <returns></returns>
        ISingleStyle GetFirstStyle();

        /// <summary>
        /// AliasValueField is the display name for ValueField.
        /// </summary>
        string ValueField { get; }
        string AliasValueField { get; }

        ISingleStyle GetStyleByLabel(string label);
        ISingleStyle GetStyleByValue(string value);

        /// <summary>
        /// Replaces the style stored under name with singleStyle.
        /// </summary>
        void ReplaceStyle(string name, ISingleStyle singleStyle);
    }
}
