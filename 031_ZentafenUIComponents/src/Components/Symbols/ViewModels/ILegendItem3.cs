/*
 * Read-only description of one legend entry: its layer, name, size, and which of layer name,
 * heading, labels and descriptions to show.
 */
using Zentafen.Map.Interfaces;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels
{
    public interface ILegendItem3
    {
        string Name { get; }

        ILayer Layer { get; }

        bool ShowLayerName { get; }
        bool ShowHeading { get; }
        bool ShowLabels { get; }
        bool ShowDescriptions { get; }
        double Width { get; }
        double Height { get; }
    }
}
