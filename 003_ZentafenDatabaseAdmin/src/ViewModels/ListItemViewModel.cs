using System.Windows.Media.Imaging;
using Zentafen.UIBase;

namespace Zentafen.DatabaseAdmin.ViewModels
{
	/// <summary>
	/// One page of the settings list beside the meta tree: its text, icon and the property area
	/// content it shows when selected.
	/// </summary>
	public class ListItemViewModel : BaseViewModel
	{
		private bool _isSelected;

		public static string IsSelectedProperty => nameof(IsSelected);

		public ListItemViewModel(string text, BitmapImage icon, PropertyAreaContent propertyAreaContent)
		{
			Text = text;
			Icon = icon;
			PropertyAreaContent = propertyAreaContent;
		}

		public string Text { get; }

		public BitmapImage Icon { get; }

		public PropertyAreaContent PropertyAreaContent { get; }

		public bool IsSelected
		{
			get => _isSelected;
			set
			{
				if (_isSelected == value)
				{
					return;
				}
				_isSelected = value;
				OnPropertyChanged(IsSelectedProperty);
			}
		}
	}
}
