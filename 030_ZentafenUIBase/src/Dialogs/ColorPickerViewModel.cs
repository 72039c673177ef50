/*
 * Holds the colour edited in a dialog and exposes its red, green and blue parts for binding. Each
 * part setter builds a new colour from the others and passes it through SelectedColor, which
 * notifies the colour and all three parts. OK and Cancel set DialogResult to true or false.
 */
using System.Windows.Input;
using System.Windows.Media;

using Zentafen.UIBase.Commands;

using Color = System.Windows.Media.Color;

namespace Zentafen.UIBase.Dialogs;

/// <summary>
/// Picks a colour by its red, green and blue parts. In grey scale all three parts move together.
/// </summary>
public class ColorPickerViewModel : BaseDialogViewModel
{
	private Color _selectedColor;

	public ColorPickerViewModel(Color initialColor, string title, bool greyScale)
	{
		Title = title;
		IsGreyScale = greyScale;
		// In grey scale the start colour is reduced to its red part: R 200, G 10, B 10 becomes
		// 200, 200, 200.
		SelectedColor = greyScale ? Grey(initialColor.R, initialColor.A) : initialColor;
		OkCommand = new RelayCommand(_ => DialogResult = true);
		CancelCommand = new RelayCommand(_ => DialogResult = false);
	}

	public string Title { get; }

	public bool IsGreyScale { get; }

	public ICommand OkCommand { get; }

	public ICommand CancelCommand { get; }

	public Color SelectedColor
	{
		get => _selectedColor;
		set
		{
			_selectedColor = value;
			OnPropertyChanged(nameof(SelectedColor));
			OnPropertyChanged(nameof(Red));
			OnPropertyChanged(nameof(Green));
			OnPropertyChanged(nameof(Blue));
		}
	}

	public byte Red
	{
		get => _selectedColor.R;
		// In grey scale, writing any part sets all three parts to that value; alpha is kept.
		set => SelectedColor = IsGreyScale ? Grey(value, _selectedColor.A) : Color.FromArgb(_selectedColor.A, value, _selectedColor.G, _selectedColor.B);
	}

	public byte Green
	{
		get => _selectedColor.G;
		set => SelectedColor = IsGreyScale ? Grey(value, _selectedColor.A) : Color.FromArgb(_selectedColor.A, _selectedColor.R, value, _selectedColor.B);
	}

	public byte Blue
	{
		get => _selectedColor.B;
		set => SelectedColor = IsGreyScale ? Grey(value, _selectedColor.A) : Color.FromArgb(_selectedColor.A, _selectedColor.R, _selectedColor.G, value);
	}

	private static Color Grey(byte value, byte alpha) => Color.FromArgb(alpha, value, value, value);
}
