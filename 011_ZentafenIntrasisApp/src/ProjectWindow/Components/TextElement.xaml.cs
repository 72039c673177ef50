#region 

using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Zentafen.IntrasisApp.ProjectWindow.Components.Utilities;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project;
using Zentafen.SystemUtils;

#endregion

namespace Zentafen.IntrasisApp.ProjectWindow.Components;

[SuppressMessage("ReSharper", "PossiblyImpureMethodCallOnReadonlyVariable")]
public partial class TextElement
{
    public TextElement()
    {
        InitializeComponent();
        Loaded += TextElement_Loaded;
    }

    private void TextElement_Loaded(object sender, RoutedEventArgs e)
    {
      ResizeChildControlsUtilities<TextElement>.UpdateInnerContent(sender);        
    }
    
    /// <summary>
    /// The height and width of the viewModel need to be set to the display width and height. The viewModel is what is used to 
    /// generate all print files.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TextElement_OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
        try
        {
            if (DataContext is TextElementViewModel vm)
            {
                // The displayed size is copied to the view model because print output is built
                // from these values and not from the control.
                vm.ElementHeight = e.NewSize.Height;
                vm.ElementWidth = e.NewSize.Width;
            }
        }
        catch (Exception ex)
        {
            // Errors from the view-model setters are logged and swallowed so layout continues. The
            // stored size then keeps its previous value.
            Kernel32.DebugLog("Exception: " + ex.Message);
        }
    }

    private void TextBorder_OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
    }
}
