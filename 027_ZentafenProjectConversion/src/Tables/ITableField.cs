namespace Zentafen.ProjectConversion.Tables;

/// <summary>
/// An interface for table fields
/// </summary>
public interface ITableField
{
	string Name { set; get; }
	string Alias { get; }
	/// <summary>
	/// Only the setter and getter are declared, and an implementation may ignore either.
	/// </summary>
	bool IsVisible { set; get; }
	TableFieldDataType DataType { set; get; }
}
