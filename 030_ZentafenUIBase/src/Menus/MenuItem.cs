using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Media;

namespace Zentafen.UIBase.Menus;

/// <summary>
/// An entry of a menu the view models build; views bind to it (header, image, command, children).
/// </summary>
public abstract class MenuItem : BaseViewModel
{
	protected MenuItem(string name)
	{
		Name = name;
	}

	public string Name { get; set; }

	public object Tag { get; set; }

	public ObservableCollection<MenuItem> Children { get; } = new();
}

/// <summary>
/// A menu entry that runs a command; with no command it is a sub menu holding its Children.
/// </summary>
public class MenuItemCommand : MenuItem
{
	private bool _isChecked;

	public MenuItemCommand(string name) : base(name)
	{
	}

	public MenuItemCommand(string name, ICommand command, bool isChecked = false, bool isSeparatorVisible = true) : base(name)
	{
		Command = command;
		_isChecked = isChecked;
		IsSeparatorVisible = isSeparatorVisible;
	}

	public MenuItemCommand(string name, ImageSource image, ICommand command) : this(name, command)
	{
		Image = image;
	}

	public ImageSource Image { get; set; }

	public ICommand Command { get; set; }

	public bool IsSeparatorVisible { get; set; } = true;

	public bool IsChecked
	{
		get => _isChecked;
		set { _isChecked = value; OnPropertyChanged(nameof(IsChecked)); }
	}
}

/// <summary>
/// A separator line between menu entries.
/// </summary>
public class MenuItemSeparator : MenuItem
{
	public MenuItemSeparator() : base(string.Empty)
	{
	}
}
