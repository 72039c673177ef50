/*
 * How content fills an extent: both dimensions, height only, or width only.
 */
namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    public enum ExtentType
    {
        FillWithAndHeight,
        FillHeight,
        FillWidth
    }
}
