/*
 * A dialog view model that edits a layout legend's title, fonts, text alignment and background,
 * and writes most edits straight into the wrapped LayoutLegendViewModel. The background color and
 * opacity setters push each new value into the legend at once. The two font commands open a text
 * dialog filled from the legend's current values, copy the results back only when the user
 * confirms, and then redraw the legend with the filtered active layers from the layers view model.
 * The legend view model must be set before any other property, because those setters dereference
 * it.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.Translations;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Color = System.Windows.Media.Color;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    /// <summary>
    ///     Class to manage LayoutLegendPropertiesDialog
    /// </summary>
    public class LayoutLegendPropertiesViewModel : BaseDialogViewModel
    {
        #region Members

        /// <summary>
        /// Layout legend instance 
        /// </summary>
        private LayoutLegendViewModel _layoutLegendVm;

        /// <summary>
        /// Title of the Layout legend
        /// </summary>
        private string _title;

        /// <summary>
        /// Backgroundcolor of the Layout legend
        /// </summary>
        private Color _legendBackgroundColor;

        /// <summary>
        /// Backgroundopacity of the Layout legend
        /// </summary>
        private double _legendBackgroundOpacity;

        #endregion

        #region Property Names

        /// <summary>
        /// These strings are passed to OnPropertyChanged, so each must match its property's name
        /// exactly for bindings to update.
        /// </summary>
        public static string LayoutLegendVmProperty => "LayoutLegendVm";

        public static string TitleProperty => "Title";

        public static string LegendBackgroundColorProperty => "LegendBackgroundColor";

        public static string LegendBackgroundOpacityProperty => "LegendBackgroundOpacity";
        #endregion

        #region Attributes

        /// <summary>
        ///  Gets or sets the layout legend being edited
        /// </summary>
        public LayoutLegendViewModel LayoutLegendVm
        {
            get => _layoutLegendVm;
            set
            {
                // This is a reference check, so assigning the same legend instance raises no
                // notification.
                if (value == _layoutLegendVm)
                    return;
                _layoutLegendVm = value;
                OnPropertyChanged(LayoutLegendVmProperty);
            }
        }

        /// <summary>
        ///     Gets or sets the LayoutLegendPropertiesLayersViewModel
        /// </summary>
        public LayoutLegendPropertiesLayersViewModel LayoutLegendPropertiesLayersViewModel { get; set; }


        /// <summary>
        ///     Gets the TitleFontCommand
        /// </summary>
        public ICommand TitleFontCommand { get; }

        /// <summary>
        ///     Gets the ItemsFontCommand
        /// </summary>
        public ICommand ItemsFontCommand { get; }

        /// <summary>
        ///     Gets the BackgroundCommand
        /// </summary>
        public ICommand LegendBackgroundCommand { get; }

        /// <summary>
        ///     Gets the OkCommand
        /// </summary>
        public ICommand OkCommand { get; }

        /// <summary>
        ///  Title of the project layout legend
        /// </summary>
        public string Title
        {
            get => _title;

            set
            {
                // There is no equality check, so every assignment notifies. Unlike the background
                // setters, this setter keeps the title in this view model and does not write it to
                // the legend.
                _title = value;
                OnPropertyChanged(TitleProperty);
            }
        }


        /// <summary>
        ///  Opacity of the project layout legend background
        /// </summary>
        public double LegendBackgroundOpacity
        {
            get => _legendBackgroundOpacity;

            set
            {
                // This is an exact double comparison. An equal value returns before the legend is
                // touched and before any notification is raised.
                if (value == _legendBackgroundOpacity) return;
                _legendBackgroundOpacity = value;
                // Update the ViewModel
                _layoutLegendVm.LegendBackgroundOpacity = LegendBackgroundOpacity;

                OnPropertyChanged(LegendBackgroundOpacityProperty);
            }
        }

        /// <summary>
        /// Background color of the project layout legend
        /// </summary>
        public Color LegendBackgroundColor
        {
            get => _legendBackgroundColor;
            set
            {
                // The setter returns early only when the color is unchanged and the legend's brush
                // also prints the same text. Re-assigning the same color therefore still rewrites
                // the legend's brush when that brush differs, for example when it is not a solid
                // brush of that color.
                if (_legendBackgroundColor == value
                    && _layoutLegendVm.LegendBackgroundColor != null
                    && _legendBackgroundColor.ToString().Equals(_layoutLegendVm.LegendBackgroundColor.ToString()))
                {
                    return;
                }
                // The legend receives a new brush, parsed by BrushConverter from the color's
                // #AARRGGBB text. The legend therefore ends up holding a SolidColorBrush.
                _legendBackgroundColor = value;

                // Update the view model
                _layoutLegendVm.LegendBackgroundColor = (Brush)new BrushConverter().ConvertFrom(_legendBackgroundColor.ToString());

                OnPropertyChanged(LegendBackgroundColorProperty);
            }
        }


        #endregion



        /// <summary>
        ///     Initializes a new instance of the LayoutLegendPropertiesViewModel class.
        /// </summary>
        public LayoutLegendPropertiesViewModel(LayoutLegendViewModel layoutLegendVm)
        {
            // This assignment must come first, since the opacity setter used below writes through
            // _layoutLegendVm. A null legend throws here, before anything else is built.
            LayoutLegendVm = layoutLegendVm ?? throw new ArgumentNullException(nameof(layoutLegendVm));
            LayoutLegendPropertiesLayersViewModel = new LayoutLegendPropertiesLayersViewModel(LayoutLegendVm);
            Title = layoutLegendVm.Title;
            // The color goes straight into the field, so no brush is written back to the legend
            // during construction. A brush that is not solid leaves the field at its default
            // Color.
            if (layoutLegendVm.LegendBackgroundColor is SolidColorBrush legendBrush)
            {
                _legendBackgroundColor = legendBrush.Color;
            }
            // This goes through the setter, which writes the value back to the legend unless it
            // equals the field's starting 0. For example, 0.5 differs from 0, so it is written
            // back and notified, while 0 returns early.
            LegendBackgroundOpacity = layoutLegendVm.LegendBackgroundOpacity;
            // Weight and style are stored as strings on the legend. Only "Bold" and "Italic" check
            // the dialog's boxes; any other string reads as unchecked.
            TitleFontCommand = new RelayCommand((_) =>
            {
                TextDialogViewModel vm = new TextDialogViewModel(false)
                {
                    Font = LayoutLegendVm.FontFamilyTitle,
                    FontSize = LayoutLegendVm.FontSizeTitle,
                    FontColor = LayoutLegendVm.ForegroundTitle,
                    IsBold = LayoutLegendVm.FontWeightTitle.Equals("Bold"),
                    IsItalic = LayoutLegendVm.FontStyleTitle.Equals("Italic"),
                    IsUnderlined = LayoutLegendVm.TextDecorationsTitle
                };
                SetHorizontalAlignmentTextDialogViewModel(vm, LayoutLegendVm.HorizontalAlignmentTitle);
                bool? res = DialogService.Instance.ShowDialog<TextDialog>(this, vm);
                // Both a cancelled result (false) and no result (null) leave the legend unchanged.
                if (res != true)
                {
                    return;
                }
                LayoutLegendVm.FontFamilyTitle = vm.Font;
                LayoutLegendVm.FontSizeTitle = vm.FontSize;
                LayoutLegendVm.ForegroundTitle = vm.FontColor;
                // Confirming the dialog maps each flag back to one of two strings. A weight other
                // than Bold, or a style other than Italic, therefore becomes "Normal".
                LayoutLegendVm.FontWeightTitle = vm.IsBold ? "Bold" : "Normal";
                LayoutLegendVm.FontStyleTitle = vm.IsItalic ? "Italic" : "Normal";
                LayoutLegendVm.TextDecorationsTitle = vm.IsUnderlined;
                SetHorizontalAlignmentLayoutLegendViewModel(LayoutLegendVm, vm, true);
                // The legend is redrawn only after all title settings have been copied, so it is
                // rebuilt once with the full change.
                LayoutLegendVm.RefreshLegend(LayoutLegendPropertiesLayersViewModel.FilteredActiveLayers);
            });
            // This mirrors the title command for the item text, and passes false so that the item
            // alignment is the one updated.
            ItemsFontCommand = new RelayCommand((_) =>
            {
                TextDialogViewModel vm = new TextDialogViewModel(false)
                {
                    Font = LayoutLegendVm.FontFamilyItem,
                    FontSize = LayoutLegendVm.FontSizeItem,
                    FontColor = LayoutLegendVm.ForegroundItem,
                    IsBold = LayoutLegendVm.FontWeightItem.Equals("Bold"),
                    IsItalic = LayoutLegendVm.FontStyleItem.Equals("Italic"),
                    IsUnderlined = LayoutLegendVm.TextDecorationsItem
                };
                SetHorizontalAlignmentTextDialogViewModel(vm, LayoutLegendVm.HorizontalAlignmentItem);
                bool? res = DialogService.Instance.ShowDialog<TextDialog>(this, vm);
                if (res != true)
                {
                    return;
                }
                LayoutLegendVm.FontFamilyItem = vm.Font;
                LayoutLegendVm.FontSizeItem = vm.FontSize;
                LayoutLegendVm.ForegroundItem = vm.FontColor;
                LayoutLegendVm.FontWeightItem = vm.IsBold ? "Bold" : "Normal";
                LayoutLegendVm.FontStyleItem = vm.IsItalic ? "Italic" : "Normal";
                LayoutLegendVm.TextDecorationsItem = vm.IsUnderlined;
                SetHorizontalAlignmentLayoutLegendViewModel(LayoutLegendVm, vm, false);
                LayoutLegendVm.RefreshLegend(LayoutLegendPropertiesLayersViewModel.FilteredActiveLayers);
            });
            LegendBackgroundCommand = new RelayCommand((_) =>
            {
                // A transparent background opens the picker on black instead of on the invisible
                // color.
                ColorPickerViewModel vm = new ColorPickerViewModel(LegendBackgroundColor == Colors.Transparent
                    ? Colors.Black
                    : LegendBackgroundColor, Strings.SelectColor, false);
                // Success is read from the picker's own DialogResult rather than from ShowDialog's
                // return value. A confirmed color passes through the setter, so the legend changes
                // at once.
                DialogService.Instance.ShowDialog<ColorPickerDialog>(this, vm);
                if (vm.DialogResult == true)
                {
                    LegendBackgroundColor = vm.SelectedColor;
                }
            });
            OkCommand = new RelayCommand(OnOk);
        }

        /// <summary>
        /// This maps the legend's alignment to one checkbox of the text dialog. Any value other
        /// than Left, Center or Right, such as Stretch, throws ArgumentOutOfRangeException before
        /// the dialog opens.
        /// </summary>
        private void SetHorizontalAlignmentTextDialogViewModel(TextDialogViewModel vm, HorizontalAlignment alignment)
        {
            switch (alignment)
            {
                case HorizontalAlignment.Left:
                    vm.AlignLeftChecked = true;
                    break;
                case HorizontalAlignment.Center:
                    vm.AlignCenterChecked = true;
                    break;
                case HorizontalAlignment.Right:
                    vm.AlignRightChecked = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(alignment), alignment, null);
            }
            
        }

        /// <summary>
        /// The three flags are checked in turn and each true flag overwrites the one before it, so
        /// Right beats Center, and Center beats Left. For example, Left and Center both checked
        /// gives Center. If no flag is checked, the alignment stays as it was.
        /// </summary>
        private void SetHorizontalAlignmentLayoutLegendViewModel(LayoutLegendViewModel lVm, TextDialogViewModel tVm, bool isTitle)
        {
            if (tVm.AlignLeftChecked.Equals(true))
            {
                if (isTitle)
                {
                    lVm.HorizontalAlignmentTitle = HorizontalAlignment.Left;
                }
                else
                {
                    lVm.HorizontalAlignmentItem = HorizontalAlignment.Left;
                }
            }
            if (tVm.AlignCenterChecked.Equals(true))
            {
                if (isTitle)
                {
                    lVm.HorizontalAlignmentTitle = HorizontalAlignment.Center;
                }
                else
                {
                    lVm.HorizontalAlignmentItem = HorizontalAlignment.Center;
                }
            }
            if (tVm.AlignRightChecked.Equals(true))
            {
                if (isTitle)
                {
                    lVm.HorizontalAlignmentTitle = HorizontalAlignment.Right;
                }
                else
                {
                    lVm.HorizontalAlignmentItem = HorizontalAlignment.Right;
                }
            }
        }

        /// <summary>
        /// Ok only closes the dialog with a true result. The edits were already applied to the
        /// legend as they were made, so nothing is copied here.
        /// </summary>
        private void OnOk(object parameter)
        {
            DialogResult = true;
        }
    }
}
