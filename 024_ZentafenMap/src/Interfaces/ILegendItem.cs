/*
 * Gives a legend entry a settable name and description.
 */
namespace Zentafen.Map.Interfaces
{
	public interface ILegendItem
	{
		string Name { set; get; }
		string Description { set; get; }


	}
}
