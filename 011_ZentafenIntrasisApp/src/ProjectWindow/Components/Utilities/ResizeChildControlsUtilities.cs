using System.Windows.Controls;

namespace Zentafen.IntrasisApp.ProjectWindow.Components.Utilities;

public static class ResizeChildControlsUtilities<T> where T : UserControl
{
    /// <summary>
    /// Assumes sender is a T inside a ContentControl inside a Canvas inside ResizeChildControls;
    /// any other nesting throws a NullReferenceException.
    /// </summary>
    public static void UpdateInnerContent(object sender)
    {
        // Access T (the child control) and its Parent (the ContentControl)
        var parent = ((sender as T)!.Parent as ContentControl)!.Parent;
        // Access the Parent (the Canvas) and its Parent (the ResizeableChildControls)
        var childContent = ((parent as Canvas)!.Parent as ResizeChildControls);
        var inner = childContent!.InnerContent;
        // Swap out the InnerContent to force the control's size to recalculate
        childContent.InnerContent = null;
        childContent.InnerContent = inner;
    }
}
