namespace Zentafen.Map.Map
{
    /// <summary>
    /// MapTool is responsible for mouse event and processing.<br></br>
    /// Different MapTools are used for different user actions.<br></br>
    /// Each MapTool offers an individual icon to the control menu.<br></br>
    /// A MapTool is activated by for instance clicking the corresponding icon in the control menu.<br></br>
    /// Only one MapTool can be active on a time and different MapControls have independent MapTools.<br></br>
    /// </summary>
    public enum MapTool_off
    {
        //Reserved numbers of 1-7 (Legacy Net) should not be changed under any circumstance
        None = 0,
        ZoomIn = 1,
        ZoomOut=2,
        Pan = 3,
        ZentafenIdentify = 4,
        Identify = 5,
        SelectFeatures = 6,
        Measure = 7,
        /// <summary>
        /// Values from 8 up are outside the reserved range but still explicit, so inserting a
        /// member elsewhere leaves existing numbers unchanged.
        /// </summary>
        EditShape = 8,
        Sketch = 9,
        SelectElements = 10,
        NewMarker = 11,
        NewLine = 12,
        NewCurve = 13,
        NewFreehandLine = 14,
        NewRectangle = 15,
        NewPolygon = 16,
        NewCircle = 17,
        NewEllipse = 18,
        NewText = 19,
        /// <summary>
        /// A new tool takes 21. Reusing a number would give two names one value.
        /// </summary>
        RotateElement = 20,

    }
}
