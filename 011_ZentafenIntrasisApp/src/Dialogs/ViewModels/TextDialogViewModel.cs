/*
 * Edits how a text label looks: its text, font family, size, color and style flags. GetTextSymbol
 * then turns those choices into a new ITextSymbol at a given point. One constructor starts from
 * defaults, 12-point Arial in black, and the other copies an existing symbol. Setting TextColor
 * also builds a matching FontColor brush, and the three alignment flags exclude each other. The
 * color command opens a color picker, and only an accepted color replaces TextColor.
 */
namespace Zentafen.IntrasisApp.Dialogs.ViewModels;
using System;
using System.Globalization;
using System.Windows.Input;
using System.Windows.Media;
using Zentafen.LibSymbol.Symbol;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Strings = Zentafen.Translations.Strings;

public class TextDialogViewModel : BaseDialogViewModel
{
    public static string TextColorProperty => $"TextColor";

    public static string FontColorProperty => "FontColor";

    public static string FontSizeStringProperty => $"FontSizeString";

    public static string FontSizeProperty => $"FontSize";

    public static string FontProperty => $"Font";

    public static string AlignLeftCheckedProperty => $"AlignLeftChecked";

    public static string AlignCenterCheckedProperty => $"AlignCenterChecked";

    public static string AlignRightCheckedProperty => $"AlignRightChecked";

    public static string TextSymbolProperty => $"TextSymbol";

    public static string IsUnderlinedProperty => $"IsUnderlined";

    public static string IsItalicProperty => $"IsItalic";

    public static string IsBoldProperty => $"IsBold";

    public TextDialogViewModel(bool showText = true)
    {
        this._fontSize = 12;
        // Formatting with the invariant culture lets the FontSizeString setter parse the text back
        // into the same size.
        this.FontSizeString = this._fontSize.ToString(CultureInfo.InvariantCulture);
        var fontList = new FontList();
        // When no font's Source is "Arial", the first entry of FontList is used. No symbol is
        // attached here, so TextSymbol and Text start null.
        var myFont = fontList[0];
        foreach (var font in fontList)
        {
            if (font.Source != "Arial")
            {
                continue;
            }

            myFont = font;
            break;
        }

        this.ShowText = showText;
        this.Font = myFont;
        this.IsItalic = false;
        this.IsBold = false;
        this.IsUnderlined = false;

        // The field is set directly and the brush is assigned separately, so no TextColor change
        // is raised; both start black.
        this._textColor = Colors.Black;
        this.FontColor = Brushes.Black;

        this.OkCommand = new RelayCommand(this.OnOk);
        this.CancelCommand = new RelayCommand(this.OnCancel);
        this.SetTextColorCommand = new RelayCommand(this.OnSetTextColor);
    }

    /// <summary>
    /// Values are copied from the symbol, including bold, italic and underline. A font name the
    /// list lacks falls back to its first entry. The size is rounded to two
    /// decimals.
    /// </summary>
    public TextDialogViewModel(ITextSymbol textSymbol, bool showText)
    {
        this._textSymbol = textSymbol;
        this.ShowText = showText;
        this.Text = this._textSymbol.Text;

        // Going through the property also builds FontColor from the symbol's color.
        this.TextColor = this._textSymbol.Color.Color;

        this.IsBold = this._textSymbol.Bold;
        this.IsItalic = this._textSymbol.Italic;
        this.IsUnderlined = this._textSymbol.Underlined;

        this._fontSize = Math.Round(this._textSymbol.Size, 2);
        this.FontSizeString = this._fontSize.ToString(CultureInfo.InvariantCulture);
        var fontList = new FontList();
        var myFont = fontList[0];
        foreach (var font in fontList)
        {
            if (font.Source != this._textSymbol.Font)
            {
                continue;
            }

            myFont = font;
            break;
        }

        this.Font = myFont;
        this.OkCommand = new RelayCommand(this.OnOk);
        this.CancelCommand = new RelayCommand(this.OnCancel);
        this.SetTextColorCommand = new RelayCommand(this.OnSetTextColor);
    }

    public ICommand OkCommand { get; }

    public ICommand CancelCommand { get; }

    public ICommand SetTextColorCommand { get; }

    private bool _isBold;

    /// <summary>
    /// 文字是否要粗體
    /// </summary>
    public bool IsBold
    {
        get { return this._isBold; }
        set
        {
            // Setting the value it already has raises no notification; the italic and underline
            // setters behave the same way.
            if (this._isBold == value)
            {
                return;
            }

            this._isBold = value;

            OnPropertyChanged(IsBoldProperty);
        }
    }

    private bool _isItalic;

    /// <summary>
    /// 文字是否要斜體
    /// </summary>
    public bool IsItalic
    {
        get { return this._isItalic; }
        set
        {
            if (this._isItalic == value)
            {
                return;
            }

            this._isItalic = value;

            OnPropertyChanged(IsItalicProperty);
        }
    }

    private bool _isUnderlined;

    /// <summary>
    /// 文字是否有底線
    /// </summary>
    public bool IsUnderlined
    {
        get { return this._isUnderlined; }
        set
        {
            if (this._isUnderlined == value)
            {
                return;
            }

            this._isUnderlined = value;

            OnPropertyChanged(IsUnderlinedProperty);
        }
    }

    private bool _alignLeftChecked;

    /// <summary>
    /// 左對齊
    /// </summary>
    public bool AlignLeftChecked
    {
        get { return this._alignLeftChecked; }
        set
        {
            if (this._alignLeftChecked == value)
            {
                return;
            }

            this._alignLeftChecked = value;
            // Turning one alignment on turns the other two off through their setters, whose
            // notifications come before this one. Turning it off selects nothing else, so all
            // three can be false. Example: with Center on, setting Left to true sets Center to
            // false and raises AlignCenterChecked, then raises AlignLeftChecked.
            if (this._alignLeftChecked)
            {
                this.AlignCenterChecked = false;
                this.AlignRightChecked = false;
            }

            OnPropertyChanged(AlignLeftCheckedProperty);
        }
    }

    private bool _alignCenterChecked;

    /// <summary>
    /// 置中對齊
    /// </summary>
    public bool AlignCenterChecked
    {
        get { return this._alignCenterChecked; }
        set
        {
            if (this._alignCenterChecked == value)
            {
                return;
            }

            this._alignCenterChecked = value;
            if (this._alignCenterChecked)
            {
                this.AlignLeftChecked = false;
                this.AlignRightChecked = false;
            }

            OnPropertyChanged(AlignCenterCheckedProperty);
        }
    }

    private bool _alignRightChecked;

    /// <summary>
    /// 右對齊
    /// </summary>
    public bool AlignRightChecked
    {
        get { return this._alignRightChecked; }
        set
        {
            if (this._alignRightChecked == value)
            {
                return;
            }

            this._alignRightChecked = value;
            if (this._alignRightChecked)
            {
                this.AlignCenterChecked = false;
                this.AlignLeftChecked = false;
            }

            OnPropertyChanged(AlignRightCheckedProperty);
        }
    }

    public bool ShowText { get; }

    /// <summary>
    /// 標記的文字
    /// </summary>
    public string Text { get; set; }

    private ITextSymbol _textSymbol;

    public ITextSymbol TextSymbol
    {
        get { return this._textSymbol; }
        set
        {
            this._textSymbol = value;

            OnPropertyChanged(TextSymbolProperty);
        }
    }

    private double _fontSize;

    /// <summary>
    /// 文字大小
    /// </summary>
    public string FontSizeString
    {
        // Always formatted with the invariant culture, so a size of 12.5 reads "12.5" in every
        // culture.
        get { return this._fontSize.ToString(CultureInfo.InvariantCulture); }
        set
        {
            // Parses with the invariant culture used by the getter, then with the current culture;
            // text that does not parse is ignored and the previous size is kept.
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double outSize) && !double.TryParse(value, out outSize))
            {
                return;
            }

            this._fontSize = outSize;

            // Raises only FontSizeString, although FontSize reads the same field.
            OnPropertyChanged(FontSizeStringProperty);
        }
    }

    /// <summary>
    /// 文字大小
    /// </summary>
    public double FontSize
    {
        get { return this._fontSize; }
        set
        {
            // Raises only FontSize, not FontSizeString.
            this._fontSize = value;

            OnPropertyChanged(FontSizeProperty);
        }
    }

    private FontFamily _fontFamily;

    /// <summary>
    /// 文字字型
    /// </summary>
    public FontFamily Font
    {
        get { return this._fontFamily; }
        set
        {
            this._fontFamily = value;

            OnPropertyChanged(FontProperty);
        }
    }

    private Brush _fontColor;

    /// <summary>
    /// 文字顏色
    /// </summary>
    public Brush FontColor
    {
        get { return this._fontColor; }
        set
        {
            this._fontColor = value;

            OnPropertyChanged(FontColorProperty);
        }
    }

    private Color _textColor = Colors.Black;

    public Color TextColor
    {
        get { return this._textColor; }
        set
        {
            // Returns early only when the color is unchanged and the brush already prints the same
            // "#AARRGGBB" text as the color. Otherwise the brush is rebuilt, even for an equal
            // color when FontColor is still null.
            if ((this._textColor == value) && this._fontColor != null && (this._textColor.ToString() == this._fontColor.ToString()))
            {
                return;
            }

            this._textColor = value;

            // BrushConverter turns the hex text, for example "#FF000000" for black, into a solid
            // brush.
            this.FontColor = (Brush)new BrushConverter().ConvertFrom(this._textColor.ToString());

            OnPropertyChanged(TextColorProperty);
        }
    }

    private void OnSetTextColor(object param)
    {
        // A transparent color is offered to the picker as black.
        var vm = new ColorPickerViewModel(this.TextColor == Colors.Transparent ? Colors.Black : this.TextColor, Strings.SelectColor, false);
        DialogService.Instance.ShowDialog<UIBase.Dialogs.ColorPickerDialog>(this, vm);
        // Only an accepted picker result changes the color; any other result leaves it unchanged.
        if (vm.DialogResult == true)
        {
            this.TextColor = vm.SelectedColor;
        }
    }

    public void OnOk(object param)
    {
        this.DialogResult = true;
    }

    public void OnCancel(object p)
    {
        this.DialogResult = false;
    }

    /// <summary>
    /// Builds a new symbol instead of updating TextSymbol. The size is narrowed to float, the angle
    /// is always 0, and the font is stored by its FontFamily Source name.
    /// </summary>
    public ITextSymbol GetTextSymbol(double x, double y)
    {
        return new TextSymbol
        {
            X = x,
            Y = y,
            Text = this.Text,
            Size = (float)this.FontSize,
            Color = new SymbolColor(this.TextColor),
            Font = this.Font.Source,
            Bold = this.IsBold,
            Italic = this.IsItalic,
            Underlined = this.IsUnderlined,
            Angle = 0
        };
    }
}
