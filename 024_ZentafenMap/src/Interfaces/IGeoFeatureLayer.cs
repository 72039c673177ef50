/*
 * Contract for a layer's visibility and selection switches, plus dynamic visibility.
 */
namespace Zentafen.Map.Interfaces
{
    public interface IGeoFeatureLayer : IDynamicVisibility
    {
		bool Visible { get; set; }

		bool Selectable { get; set; }

		bool SupportsSelection { get; }
	}
}
