/*
 * Holds the display state of a layout element that shows the map scale as text, plus the font
 * settings for that text. The constructor listens to the layout's map control view model. Whenever
 * its map scale property changes, it rebuilds the "1 : N" scale string. The font, size, colour,
 * weight, style, underline and alignment properties start from fixed defaults and can be edited
 * through a text properties dialog. Changes only come back from that dialog when it is confirmed,
 * and then the layout is marked dirty.
 */
using System;
using System.Windows;
using System.Windows.Media;

using Zentafen.UIBase.Dialogs.Service;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels;

public class LayoutScaleViewModel : ResizeChildControlsViewModel
{
    private string _scale;
    private Thickness _marginToResizeChildControls;
    private FontFamily _fontFamily;
    private double _fontSize;
    private Brush _foreground;
    private string _fontWeight;
    private string _fontStyle;
    private bool _textDecorations;
    private HorizontalAlignment _horizontalAlignment;

    public LayoutScaleViewModel(LayoutViewModel layoutViewModel, LayoutToolbarViewModel layoutToolbarViewModel) :
        base(layoutViewModel, layoutToolbarViewModel)
    {
        ArgumentNullException.ThrowIfNull(layoutViewModel, nameof(layoutViewModel));
        // The handler stays attached for the life of both objects, so scale text keeps tracking
        // the map as it zooms.
        LayoutViewModel.LayoutMapControlViewModel.PropertyChanged += LayoutMapControlViewModel_PropertyChanged;

        InitializeProperties();
    }


    private void LayoutMapControlViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only map scale changes matter here; other property notifications from the map control
        // are ignored.
        if (e.PropertyName == LayoutMapControlViewModel.MapScaleProperty)
        {
            SetScale();
        }
    }

    public static string ScaleProperty => "Scale";

    /// <summary>
    /// Unlike the font properties, this setter raises a change notification even when the value is
    /// unchanged.
    /// </summary>
    public string Scale
    {
        get => _scale;
        set
        {
            _scale = value;
            OnPropertyChanged(ScaleProperty);
        }
    }


    public static string MarginToResizeChildControlsProperty => "MarginToResizeChildControls";

    public Thickness MarginToResizeChildControls
    {
        get => _marginToResizeChildControls;
        set
        {
            _marginToResizeChildControls = value;
            OnPropertyChanged(MarginToResizeChildControlsProperty);
        }
    }

    public static string TextProperty => "Text";

    public static string FontFamilyProperty => "FontFamily";

    public FontFamily FontFamily
    {
        get => _fontFamily;
        set
        {
            if (Equals(value, _fontFamily)) return;
            _fontFamily = value;
            OnPropertyChanged(FontFamilyProperty);
        }
    }

    public static string FontSizeProperty => "FontSize";

    public double FontSize
    {
        get => _fontSize;
        set
        {
            // Changes smaller than 0.001 are treated as no change, so setting 11.0005 over 11
            // keeps the old value and raises no notification.
            if (Math.Abs(value - _fontSize) < 0.001) return;
            _fontSize = value;
            OnPropertyChanged(FontSizeProperty);
        }
    }

    public static string ForegroundProperty => "Foreground";

    public Brush Foreground
    {
        get => _foreground;
        set
        {
            if (value == _foreground) return;
            _foreground = value;
            OnPropertyChanged(ForegroundProperty);
        }
    }

    public static string FontWeightProperty => "FontWeight";

    /// <summary>
    /// Stored as a string: only "Bold" and "Normal" are written by this class, and the dialog reads
    /// "Bold" back as bold.
    /// </summary>
    public string FontWeight
    {
        get => _fontWeight;
        set
        {
            if (value == _fontWeight) return;
            _fontWeight = value;
            OnPropertyChanged(FontWeightProperty);
        }
    }

    public static string FontStyleProperty => "FontStyle";

    /// <summary>
    /// Only "Italic" and "Normal" are written here, and only "Italic" is read back as italic.
    /// </summary>
    public string FontStyle
    {
        get => _fontStyle;
        set
        {
            if (value == _fontStyle) return;
            _fontStyle = value;
            OnPropertyChanged(FontStyleProperty);
        }
    }

    public static string TextDecorationsProperty => "TextDecorations";

    public bool TextDecorations
    {
        get => _textDecorations;
        set
        {
            if (value == _textDecorations) return;
            _textDecorations = value;
            OnPropertyChanged(TextDecorationsProperty);
        }
    }

    public static string HorizontalAlignmentProperty => "HorizontalAlignment";

    public HorizontalAlignment HorizontalAlignment
    {
        get => _horizontalAlignment;
        set
        {
            if (value == _horizontalAlignment) return;
            _horizontalAlignment = value;
            OnPropertyChanged(HorizontalAlignmentProperty);
        }
    }

    /// <summary>
    /// Every value is set through its property setter, so bindings get notifications for the
    /// defaults.
    /// </summary>
    private void InitializeProperties()
    {
        // The left and top margins are offset by half the resize thumb size supplied by the base
        // class, and the right and bottom margins are zero.
        MarginToResizeChildControls = new Thickness(HalfThumbSize, HalfThumbSize, 0, 0);
        FontFamily = new FontFamily("Arial");
        FontSize = 11;
        FontWeight = "Bold";
        FontStyle = "Normal";
        TextDecorations = false;
        Foreground = Brushes.Black;
        HorizontalAlignment = HorizontalAlignment.Left;
        // Computed last, so the scale string reflects the map scale current at construction.
        SetScale();
    }

    public void OpenPropertiesDialog(object param)
    {
        // The flag passed to the dialog is false when the command parameter is this kind of view
        // model and true otherwise. The current style values are copied into the dialog so it
        // opens showing the present settings.
        Dialogs.ViewModels.TextDialogViewModel dialog = new(!(param is LayoutScaleViewModel))
        {
            Font = FontFamily,
            FontSize = FontSize,
            FontColor = Foreground,
            IsBold = FontWeight.Equals("Bold"),
            IsItalic = FontStyle.Equals("Italic"),
            IsUnderlined = TextDecorations
        };
        ProjectWindow.ViewModels.Utilities.HorizontalAlignmentUtilities.SetToTextDialogViewModel(dialog, HorizontalAlignment);
        // Only a result of true applies changes; false or null leaves every property and the
        // layout's dirty state untouched.
        if (DialogService.Instance.ShowDialog<Dialogs.TextDialog>(this, dialog) != true) return;
        // The layout is marked dirty before the new values are copied back, and it is marked even
        // if the user confirmed without changing anything.
        LayoutViewModel.SetLayoutDirty();
        FontFamily = dialog.Font;
        FontSize = dialog.FontSize;
        Foreground = dialog.FontColor;
        FontWeight = dialog.IsBold ? "Bold" : "Normal";
        FontStyle = dialog.IsItalic ? "Italic" : "Normal";
        TextDecorations = dialog.IsUnderlined;
        HorizontalAlignment = ProjectWindow.ViewModels.Utilities.HorizontalAlignmentUtilities.SetFromTextDialogViewModel(dialog);
    }

    public void SetScale()
    {
        // Math.Round uses banker's rounding, so a map scale of 2499.6 gives "1 : 2500", and 2500.5
        // also gives "1 : 2500".
        Scale = "1 : " + Math.Round(LayoutViewModel.MapToolsContainer.MapScale);
    }
}
