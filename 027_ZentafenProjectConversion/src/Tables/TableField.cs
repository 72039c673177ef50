/*
 * Describes one exported column with a name, alias, visibility, data type and length. Edits to
 * alias and visibility are tracked, so IsDirty can detect them and Reset can undo or accept them.
 * DataType and Length are not written to XML.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Zentafen.ProjectConversion.Tables
{
	/// <summary>
	/// Defines a column in the exported table
	/// </summary>
	[Serializable]
	[XmlRoot(Namespace = "http://schemas.example/Intrasis")]
	[DebuggerDisplay("Name = {Name}, Alias = {Alias}, DataType = {DataType}")]
	public class TableField : ITableField
	{
		/// <summary>
		/// Copies the five current values. The new field has no recorded start state, so it is not
		/// dirty.
		/// </summary>
		public TableField(TableField tf)
			: this(tf.Name, tf.IsVisible, tf.DataType, tf.Alias, tf.Length)
		{
        }

		/// <summary>
		/// Parameterless constructor is required due to serializer
		/// </summary>
		internal TableField() { }

        /// <summary>
        /// Use for concreat properties or attributes
        /// </summary>
        /// <param name="name"></param>
        internal TableField(string name, bool isVisible)
		{
			Name = name;
			_isVisible = isVisible;
		}

		public TableField(string name, bool isVisible, TableFieldDataType dataType, string alias, int length)
		{
			Name = name;
			// Alias and visibility are written to their backing fields, so construction records no
			// start values.
			_alias = alias;
			_isVisible = isVisible;
			DataType = dataType;
			Length = length;
		}

		#region Name property
		public string Name { get; set; }
		#endregion

		#region Alias property

		private string _alias;
		private string _startAlias = null;

		public string Alias
		{
			get { return _alias; }
			set
			{
				// The comparison ignores case under the current culture, so a change in letter
				// case alone is dropped and never marks the field dirty.
				if (String.Compare(_alias, value, StringComparison.CurrentCultureIgnoreCase) == 0)
					return;
				if (String.IsNullOrEmpty(_startAlias))
					_startAlias = _alias;
				_alias = value;
			}
		}
		#endregion

		#region IsVisible property

		private bool _isVisible;
		private bool? _startVisibility;

		public bool IsVisible
		{
			get { return _isVisible; }
			set
			{
				if (_isVisible == value)
					return;
				if (!_startVisibility.HasValue)
					_startVisibility = _isVisible;
				_isVisible = value;
			}
		}
		#endregion

		#region DataType property
		[XmlIgnore]
		public TableFieldDataType DataType { get; set; }
		#endregion

		#region Length property

		[XmlIgnore]
		public int Length { get; set; }
		#endregion

		/// <summary>
		/// With fullReset true, visibility and alias return to their recorded start values. Either
		/// way the start values are cleared, so the current state becomes the new baseline and
		/// IsDirty turns false.
		/// </summary>
		public void Reset(bool fullReset)
		{
			if (fullReset)
			{
				if (_startVisibility.HasValue)
					_isVisible = _startVisibility.Value;
				if (_startAlias != null)
					_alias = _startAlias;
			}
			_startVisibility = null;
			_startAlias = null;
		}

		[XmlIgnore]
		public bool IsDirty
		{
			get
			{
				// With no start visibility recorded, GetValueOrDefault compares the current value
				// with itself and yields false. For example, true set to false is dirty, and
				// setting it back to true makes it clean again.
				return _startVisibility.GetValueOrDefault(_isVisible) != _isVisible
					|| ((_startAlias != null) && (String.Compare(_startAlias, _alias, StringComparison.CurrentCulture) != 0));
			}
		}
	}
}
