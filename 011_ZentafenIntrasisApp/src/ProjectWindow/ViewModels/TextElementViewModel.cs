using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Zentafen.IntrasisApp.GraphWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Interfaces;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels;

/// <summary>
/// A free text on a page layout: the text, its font, colour, style and alignment, and its angle.
/// The control is sized to the measured text, turned by the angle.
/// </summary>
public class TextElementViewModel : ResizeChildControlsViewModel, IRotatable
{
    private string _text = string.Empty;
    private FontFamily _fontFamily = new FontFamily("Arial");
    private double _fontSize = 11;
    private SolidColorBrush _foreground = Brushes.Black;
    private string _fontWeight = "Normal";
    private string _fontStyle = "Normal";
    private bool _textDecorations;
    private HorizontalAlignment _horizontalAlignment = HorizontalAlignment.Center;
    private VerticalAlignment _verticalAlignment = VerticalAlignment.Center;
    private double _angle;

    public TextElementViewModel(LayoutViewModel layoutViewModel, LayoutToolbarViewModel layoutToolbarViewModel)
        : base(layoutViewModel, layoutToolbarViewModel)
    {
        ChangeTextCommand = new RelayCommand(OpenPropertiesDialog);
    }

    public ICommand ChangeTextCommand { get; }

    public string Text { get => _text; set { _text = value; OnPropertyChanged(nameof(Text)); } }
    public FontFamily FontFamily { get => _fontFamily; set { _fontFamily = value; OnPropertyChanged(nameof(FontFamily)); } }
    public double FontSize { get => _fontSize; set { _fontSize = value; OnPropertyChanged(nameof(FontSize)); } }
    public SolidColorBrush Foreground { get => _foreground; set { _foreground = value; OnPropertyChanged(nameof(Foreground)); } }

    /// <summary>"Bold" or "Normal", as the text dialog round trip and the templates store it.</summary>
    public string FontWeight { get => _fontWeight; set { _fontWeight = value; OnPropertyChanged(nameof(FontWeight)); } }

    /// <summary>"Italic" or "Normal".</summary>
    public string FontStyle { get => _fontStyle; set { _fontStyle = value; OnPropertyChanged(nameof(FontStyle)); } }

    /// <summary>Underlined.</summary>
    public bool TextDecorations { get => _textDecorations; set { _textDecorations = value; OnPropertyChanged(nameof(TextDecorations)); } }

    /// <summary>The alignment chosen in the text dialog, for the lines of the text.</summary>
    public HorizontalAlignment HorizontalAlignmentPropertiesDialog { get; set; } = HorizontalAlignment.Left;
    public HorizontalAlignment HorizontalAlignment { get => _horizontalAlignment; set { _horizontalAlignment = value; OnPropertyChanged(nameof(HorizontalAlignment)); } }
    public VerticalAlignment VerticalAlignment { get => _verticalAlignment; set { _verticalAlignment = value; OnPropertyChanged(nameof(VerticalAlignment)); } }

    /// <summary>Clockwise angle of the text in degrees.</summary>
    public double Angle { get => _angle; set { _angle = value; OnPropertyChanged(nameof(Angle)); } }

    /// <summary>Size of the unturned text.</summary>
    public double TextWidth { get; private set; }
    public double TextHeight { get; private set; }

    /// <summary>Size of the displayed element, set by the view.</summary>
    public double ElementWidth { get; set; }
    public double ElementHeight { get; set; }

    /// <summary>
    /// Shows the text dialog with the current text and style; on OK the layout is marked dirty and
    /// the text is measured again.
    /// </summary>
    public void OpenPropertiesDialog(object param)
    {
        Dialogs.ViewModels.TextDialogViewModel dialog = new(true)
        {
            Text = Text,
            Font = FontFamily,
            FontSize = FontSize,
            FontColor = Foreground,
            IsBold = FontWeight.Equals("Bold"),
            IsItalic = FontStyle.Equals("Italic"),
            IsUnderlined = TextDecorations
        };
        Utilities.HorizontalAlignmentUtilities.SetToTextDialogViewModel(dialog, HorizontalAlignmentPropertiesDialog);
        if (DialogService.Instance.ShowDialog<Dialogs.TextDialog>(this, dialog) != true) return;
        LayoutViewModel.SetLayoutDirty();
        Text = dialog.Text ?? string.Empty;
        FontFamily = dialog.Font;
        FontSize = dialog.FontSize;
        Foreground = dialog.FontColor as SolidColorBrush ?? Brushes.Black;
        FontWeight = dialog.IsBold ? "Bold" : "Normal";
        FontStyle = dialog.IsItalic ? "Italic" : "Normal";
        TextDecorations = dialog.IsUnderlined;
        HorizontalAlignmentPropertiesDialog = Utilities.HorizontalAlignmentUtilities.SetFromTextDialogViewModel(dialog);
        UpdateTextSize();
    }

    /// <summary>Measures the text in its font and sizes the control to it.</summary>
    public void UpdateTextSize()
    {
        var formattedText = new FormattedText(Text ?? string.Empty, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
            new Typeface(FontFamily,
                FontStyle == "Italic" ? FontStyles.Italic : FontStyles.Normal,
                FontWeight == "Bold" ? FontWeights.Bold : FontWeights.Normal,
                FontStretches.Normal),
            FontSize, Foreground, 1.0);
        TextWidth = formattedText.WidthIncludingTrailingWhitespace;
        TextHeight = formattedText.Height;
        UpdateControlSize();
    }

    /// <summary>Sizes the control to the bounding box of the turned text.</summary>
    public void UpdateControlSize()
    {
        if (TextWidth == 0 && TextHeight == 0)
        {
            UpdateTextSize();
            return;
        }
        var radians = Angle * Math.PI / 180;
        var cos = Math.Abs(Math.Cos(radians));
        var sin = Math.Abs(Math.Sin(radians));
        ControlWidth = TextWidth * cos + TextHeight * sin;
        ControlHeight = TextWidth * sin + TextHeight * cos;
        Initialize(ControlWidth, ControlHeight);
    }

    #region IRotatable
    public Point RotationCenter { get; set; }
    public bool IsRotating { get; set; }

    public void InitializeRotation()
    {
        RotationCenter = GetThumbsCenter();
    }

    /// <summary>The rotate tool passes the new angle itself, not a change of it.</summary>
    public void Rotate(double rotationAngle)
    {
        IsRotating = true;
        Angle = rotationAngle;
    }

    public void EndRotation()
    {
        IsRotating = false;
        // The control keeps its centre while it takes the size of the turned text.
        var center = GetThumbsCenter();
        UpdateControlSize();
        Location.Value = new Point(center.X - ControlWidth / 2, center.Y - ControlHeight / 2);
        Initialize(ControlWidth, ControlHeight);
    }

    public void RotateClockwise()
    {
        InitializeRotation();
        Rotate(Angle + 90);
        EndRotation();
        LayoutViewModel.OnEndRotation(this);
    }

    public void RotateCounterclockwise()
    {
        InitializeRotation();
        Rotate(Angle - 90);
        EndRotation();
        LayoutViewModel.OnEndRotation(this);
    }
    #endregion
}
