/*
 * Passes the scalebar to ResizeChildControlsUtilities<Scalebar>.UpdateInnerContent once it has
 * loaded, and forwards size changes to its view model. Size changes of both the outer element and
 * the image log the new size, then call RefreshScaleBar with it when the DataContext is a
 * ScalebarViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using Zentafen.IntrasisApp.ProjectWindow.Components.Utilities;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.SystemUtils;

namespace Zentafen.IntrasisApp.ProjectWindow.Components;

/// <summary>
/// Interaction logic for Scalebar.xaml
/// </summary>
public partial class Scalebar
{
    public Scalebar()
    {
        InitializeComponent();
        Loaded += Scalebar_Loaded;
    }

    private void Scalebar_Loaded(object sender, RoutedEventArgs e)
    {
        ResizeChildControlsUtilities<Scalebar>.UpdateInnerContent(sender);
    }

    private void FrameworkElement_OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
       Kernel32.DebugLog($"ScrollbarCtrl Width: {e.NewSize.Width} Height: {e.NewSize.Height}");
       if (DataContext is not ScalebarViewModel vm) return;

       // While LockThumbs is set, size changes are logged but do not refresh the scalebar.
       if (vm.LockThumbs) 	{	return;	}
       vm.RefreshScaleBar(e.NewSize.Width,e.NewSize.Height); 
    }

    private void Image_OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
        Kernel32.DebugLog($"ScrollbarImage Width: {e.NewSize.Width} Height: {e.NewSize.Height}");
        if (DataContext is not ScalebarViewModel vm) return;

        if (vm.LockThumbs) 	{	return;	}
        vm.RefreshScaleBar(e.NewSize.Width,e.NewSize.Height);
    }
}
