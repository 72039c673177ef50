using System.Collections.Generic;
using System.Linq;
using Zentafen.Common.Interfaces;
using Zentafen.LibSymbol.Entities;
using Zentafen.UIBase;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels;

/// <summary>
/// The stored colour ramps as preview items, one of which is selected; the selected item's text
/// is the colour scheme name kept with a symbol.
/// </summary>
public class GalleryColorRampViewModel : BaseViewModel
{
    private ColorRampItemViewModel? _selectedItem;

    public GalleryColorRampViewModel()
    {
        var i = 0;
        ColorRampItems = new StoredColorRamps().Select(c => new ColorRampItemViewModel(i++, c, c.Name, null)).ToList();
    }

    public static string SelectedItemProperty => nameof(SelectedItem);

    public List<ColorRampItemViewModel> ColorRampItems { get; }

    public ColorRampItemViewModel? SelectedItem
    {
        get => _selectedItem;
        set
        {
            if (_selectedItem == value)
                return;
            _selectedItem = value;
            OnPropertyChanged(SelectedItemProperty);
        }
    }

    /// <summary>Selects the item of that name; no match clears the selection.</summary>
    public void SetSelectedItem(string name) => SelectedItem = ColorRampItems.FirstOrDefault(cri => cri.Text == name);

    /// <summary>Null when nothing is selected.</summary>
    public string? GetColorScheme() => SelectedItem?.Text;

    public IColorRamp? GetColorRamp() => SelectedItem?.ColorRamp;
}
