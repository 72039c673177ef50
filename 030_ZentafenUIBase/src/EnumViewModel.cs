namespace Zentafen.UIBase;

/// <summary>
/// An enum value with the name a list shows for it.
/// </summary>
public class EnumViewModel : BaseViewModel
{
	public EnumViewModel(string name, System.Enum value)
	{
		Name = name;
		Value = value;
	}

	public string Name { get; }

	public System.Enum Value { get; }

	public override string ToString() => Name;
}
