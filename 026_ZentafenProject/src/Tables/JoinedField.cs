/*
 * Describes a column that can be serialized as a data contract, holding a name, alias, data type,
 * a SourceIndexer object and a visibility flag. It tracks whether visibility has changed since the
 * last Reset. The IsVisible setter records the value held before the first change, IsDirty
 * compares the current value with that baseline, and Reset either restores the baseline or accepts
 * the current value as the new one.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Zentafen.Project.Tables;

[DebuggerDisplay("JoinedField Name = {Name}, Alias = {Alias}, DataType = {DataType}")]
[DataContract(Name = "JoinedField", Namespace = "http://www.zalmerex.se/Intrasis")]
public class JoinedField : ITableField, ICloneable
{
	/// <summary>
	/// Copies only Name, IsVisible and DataType, so Alias and SourceIndexer stay null.
	/// </summary>
	public JoinedField(JoinedField tf) : this(tf.Name, tf.IsVisible, tf.DataType)
	{
	}

	private JoinedField()
	{
	}

	internal JoinedField(string name, object sourceIndexer, bool isVisible, Type type)
	{
		Name = name;
		IsVisible = isVisible;
		SourceIndexer = sourceIndexer;
		// Only the nullable types are matched, so typeof(int), as opposed to typeof(int?), falls
		// through to String.
		if (type == typeof(int?))
		{
			DataType = TableFieldDataType.Int;
		}
		else if (type == typeof(short?))
		{
			DataType = TableFieldDataType.Short;
		}
		else if (type == typeof(float?))
		{
			DataType = TableFieldDataType.Single;
		}
		else if (type == typeof(double?))
		{
			DataType = TableFieldDataType.Double;
		}
		else if (type == typeof(DateTime?))
		{
			DataType = TableFieldDataType.DateTime;
		}
		else
		{
			DataType = TableFieldDataType.String;
		}
	}

	/// <summary>
	/// IsVisible is set through its property, so passing true records false as the baseline, and
	/// the new field reports IsDirty until Reset is called.
	/// </summary>
	internal JoinedField(string name, bool isVisible, TableFieldDataType dataType)
	{
		Name = name;
		IsVisible = isVisible;
		DataType = dataType;
	}
	#region Properties

	/// <summary>
	/// Gets the field's name.
	/// </summary>
	[DataMember]
	public string Name { get; set; }

	[DataMember]
	public object SourceIndexer { get; set; }

	/// <summary>
	/// Gets the data type.
	/// </summary>
	/// <value>The data type.</value>
	[DataMember]
	public TableFieldDataType DataType { get; set; }

	/// <summary>
	/// Gets or sets the header text of the field.
	/// </summary>
	[DataMember]
	public string Alias { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether this instance is visible.
	/// </summary>
	[DataMember]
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

	[IgnoreDataMember]
	public bool IsDirty
	{
		// For example, a baseline of false with a current value of true is dirty, and setting it
		// back to false clears that.
		get { return (_startVisibility ?? _isVisible) != _isVisible; }
	}
	#endregion Properties
	public int? MaxLength => null;

	public void Reset(bool fullReset)
	{
		if (fullReset && _startVisibility.HasValue)
		{
			_isVisible = (bool)_startVisibility;
		}
		_startVisibility = null;
	}

	public object Clone()
	{
		// Unlike the copy constructor, this also copies the baseline, so the clone keeps the same
		// IsDirty state.
		JoinedField target = new JoinedField();

		target._isVisible = _isVisible;
		target._startVisibility = _startVisibility;
		target.Name = Name;
		target.Alias = Alias;
		target.DataType = DataType;
		target.SourceIndexer = SourceIndexer;
		return target;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _isVisible;
	private bool? _startVisibility;
}
