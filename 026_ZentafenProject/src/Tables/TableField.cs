/*
 * Describes a column that can be serialized as a data contract. Its name, alias and visibility are
 * each compared with a baseline to report IsDirty. The constructors set the name baseline
 * directly, the Alias and IsVisible setters capture the prior value on the first change, and Reset
 * either rolls back to the baselines or adopts the current values. The same Reset(false) runs
 * after deserialization, so a loaded field starts with no pending changes.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Zentafen.Project.Tables;

[DebuggerDisplay("Name = {Name}, Alias = {Alias}, DataType = {DataType}")]
[DataContract(Name = "TableField", Namespace = "http://www.zalmerex.se/Intrasis")]
public class TableField : ITableField, ICloneable
{
	/// <summary>
	/// Goes through the five-argument constructor, which writes the backing fields directly, so the
	/// copy starts with no pending changes.
	/// </summary>
	public TableField(TableField tf) : this(tf.Name, tf.IsVisible, tf.DataType, tf.Alias, tf.Length)
	{
		IsLongText = tf.IsLongText;
	}

	private TableField()
	{
	}
	public TableField(string alias, string name)
	{
		Name = _startName = name;
		Alias = alias;
	}

	public TableField(string alias, string name, TableFieldDataType dataType)
	{
		Name = _startName = name;
		Alias = alias;
		DataType = dataType;
	}
	public TableField(string name, bool isVisible, TableFieldDataType dataType, string alias, int length)
	{
		Name = _startName = name;
		_alias = alias;
		// A null, empty or whitespace alias falls back to the name, so this constructor gives a
		// non-blank alias whenever the name is non-blank.
		if (string.IsNullOrWhiteSpace(_alias))
		{
			_alias = Name;
		}
		_isVisible = isVisible;
		DataType = dataType;
		Length = length;
	}

	/// <summary>
	/// Gets the field's name.
	/// </summary>
	[DataMember(Order = 2)]
	public string Name
	{
		get => _name;

		set
		{
			if (string.CompareOrdinal(_name, value) == 0)
			{
				return;
			}
			_name = value;
		}
	}

	/// <summary>
	/// Gets or sets the header text of the field.
	/// </summary>
	[DataMember(Order = 3)]
	public string Alias
	{
		get => _alias;

		set
		{
			if (string.CompareOrdinal(_alias, value) == 0)
			{
				return;
			}

			// Keeps the earliest prior alias: once a baseline is set, later edits do not overwrite
			// it.
			if (string.IsNullOrEmpty(_startAlias))
			{
				_startAlias = _alias;
			}
			_alias = value;
		}
	}
	/// <summary>
	/// Gets or sets a value indicating whether this instance is visible.
	/// </summary>
	[DataMember(Order = 1)]
	public bool IsVisible
	{
		get => _isVisible;

		set
		{
			if (_isVisible == value)
			{
				return;
			}

			if (!_startVisibility.HasValue)
			{
				_startVisibility = _isVisible;
			}
			_isVisible = value;
		}
	}

	/// <summary>
	/// Gets or sets the data type.
	/// </summary>
	/// <value>The data type.</value>
	[DataMember(Order = 4)]
	public TableFieldDataType DataType { get; set; }

	/// <summary>
	/// Gets or sets the length. -1 indicates max length.
	/// </summary>
	[DataMember(Order = 5)]
	public int Length { get; set; }

	[DataMember(Order = 6)]
	public bool IsLongText { get; set; }

	[IgnoreDataMember]
	public int? MaxLength
	{
		// A Length of -1 means maximum length and maps to null, while a value such as 50 is
		// returned as 50.
		get => Length != -1 ? Length : null;
	}

	public void Reset(bool fullReset)
	{
		if (fullReset)
		{
			if (_startVisibility != null)
			{
				_isVisible = (bool)_startVisibility;
			}
			if (_startAlias != null)
			{
				_alias = _startAlias;
			}
			_name = _startName;
		}
		_startVisibility = null;
		_startAlias = null;
		// The current name becomes the new baseline whether or not this is a full reset.
		_startName = _name;
	}

	[IgnoreDataMember]
	public bool IsDirty
	{
		// The alias counts only after a baseline has been captured, while the name is compared
		// with _startName from the constructor or the last Reset.
		get{ return (_startVisibility ?? _isVisible) != _isVisible || _startAlias != null && string.CompareOrdinal(_startAlias, _alias) != 0 || string.CompareOrdinal(_startName, _name) != 0; }
	}

	public object Clone()
	{
		TableField target = new TableField();

		target._alias = _alias;
		target._startAlias = _startAlias;
		target._startName = _startName;
		target._isVisible = _isVisible;
		target._startVisibility = _startVisibility;
		target.Name = Name;
		target.Length = Length;
		target.DataType = DataType;
		target.IsLongText = IsLongText;

		return target;
	}

	public override string ToString()
	{
		return $"Name = {Name}, Alias = {Alias}, DataType = {DataType}";
	}

	[OnDeserialized]
	private void OnDeserialized(StreamingContext context)
	{
		// The serializer assigns values through the setters, which can capture baselines, so
		// clearing them here leaves a freshly loaded field not dirty.
		Reset(false);
	}

	#region - Private variables -
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _alias;
	private string _startAlias;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _name;
	private string _startName;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _isVisible;
	private bool? _startVisibility;
	#endregion
}
