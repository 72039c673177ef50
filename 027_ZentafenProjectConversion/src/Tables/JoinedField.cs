/*
 * Describes one exported column that is joined onto the table. It carries a name, a source
 * indexer, a data type and a visibility flag that remembers its value from before the first
 * change. The internal constructor turns a CLR type into a TableFieldDataType. The alias is always
 * empty, and IsDirty compares the current visibility with the remembered starting value.
 */
using Zentafen.Db.Common;
using Zentafen.SystemUtils;
using System;
using System.Xml.Serialization;

namespace Zentafen.ProjectConversion.Tables
{
    /// <summary>
    /// A joined field represents a field that is joined with the exported column.
    /// </summary>
    [Serializable]
    public class JoinedField : ITableField
    {
        public JoinedField()
        {
        }

        public JoinedField(JoinedField tf)
            : this(tf.Name, tf.IsVisible, tf.DataType)
        {
        }

        /// <summary>
        /// Only the nullable forms are matched, so typeof(int?) gives Int. Plain typeof(int), or
        /// any unlisted type such as decimal?, falls through to String.
        /// </summary>
        internal JoinedField(string name, object sourceIndexer, bool isVisible, Type type)
        {
            Name = name;
            IsVisible = isVisible;
            SourceIndexer = sourceIndexer;
            if (type == typeof(int?))
                DataType = TableFieldDataType.Int;
            else if (type == typeof(Int16?))
                DataType = TableFieldDataType.Short;
            else if (type == typeof(Single?))
                DataType = TableFieldDataType.Single;
            else if (type == typeof(Double?))
                DataType = TableFieldDataType.Double;
            else if (type == typeof(DateTime?))
                DataType = TableFieldDataType.DateTime;
            else
                DataType = TableFieldDataType.String;
        }

        internal JoinedField(string name, bool isVisible, TableFieldDataType dataType)
        {
            Name = name;
            IsVisible = isVisible;
            DataType = dataType;
        }

        public string Name { get; set; }
        public object SourceIndexer { get; set; }

        public TableFieldDataType DataType { get; set; }

        /// <summary>
        /// Always returns an empty string and is not written to XML.
        /// </summary>
        [XmlIgnore]
        public string Alias { get { return String.Empty; } }

        #region IsVisible property

        private bool _isVisible;
        private bool? _startVisibility;

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                // Assigning the current value returns early, so a no-op assignment never records a
                // starting visibility.
                if (_isVisible == value)
                    return;
                // Only the first real change stores the old value. Going from true to false and
                // back to true leaves the start at true.
                if (!_startVisibility.HasValue)
                    _startVisibility = _isVisible;
                _isVisible = value;
            }
        }
        #endregion

        [XmlIgnore]
        public bool IsDirty
        {
            get
            {
                // True once visibility differs from its value before the first change; setting it
                // back makes this false again.
                return _startVisibility != _isVisible;
            }
        }
    }
}
