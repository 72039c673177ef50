/*
 * GPKG and Gpkg are aliases sharing value 1, so they compare equal.
 */
namespace Zentafen.IntrasisApp.Wizards.AddData.ViewModels
{
    public enum SourceType { Gdb = 0, GPKG = 1, Gpkg = GPKG }
}
