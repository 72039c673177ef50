using ColorMine.ColorSpaces;

namespace Zentafen.Common.Interfaces
{
    public enum ColorRampType { Algorithmic, Gallery, Static }

    /// <summary>
    /// A ramp of Size colours handed out one by one by NextColor after Reset; Store gives the text
    /// that ColorRampUtils.CreateColorRamp reads back.
    /// </summary>
    public interface IColorRamp
    {
        string Name { get; }
        ColorRampType Type { get; }
        int Size { get; set; }
        void Reset();
        IRgb NextColor();
        string Store();
    }
}
