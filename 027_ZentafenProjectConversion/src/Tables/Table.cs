using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Map;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using System;
using System.Data.Common;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Zentafen.ProjectConversion.Tables
{
    // This class is used to hold the definition of a base table that is exported and that is linked to a specific geo object
    [Serializable]
    [XmlRoot(Namespace = "http://schemas.example/Intrasis")]
    [XmlInclude(typeof(GISTable))]
    public abstract class Table : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Internal constructor used for restoration of tables
        /// </summary>
        internal Table()
        {
            // Restored tables count as already created, while the program constructor leaves
            // IsCreated false.
            IsCreated = true;
        }

        /// <summary>
        /// The constructor of the table used when created through the program
        /// </summary>
        /// <param name="name"></param>
        /// <param name="source"></param>
        /// <param name="type"></param>
        protected Table(string name, GisSource source, TableType type)
        {
            // Sets the backing field directly so that construction raises no property change.
            _tableName = name;
            Source = source;
            Type = type;
        }

        /// <summary>
        /// Always null.
        /// </summary>
        public Uri IconUri { get { return null; } }
        public TableType Type { get; set; }

        #region TableName property

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tableName;

        public string TableName
        {
            get { return _tableName; }
            set
            {
                // A change in letter case only does not count as a rename, so it is neither stored
                // nor reported.
                if (String.Compare(_tableName, value, StringComparison.OrdinalIgnoreCase) == 0)
                    return;
                _tableName = value;
                this.OnPropertyChanged(TableNameProperty);
            }
        }
        /// <summary>
        /// Property name passed to OnPropertyChanged, so listeners can compare against it.
        /// </summary>
        public static string TableNameProperty { get { return nameof(TableName); } }
        #endregion

        /// <summary>
        /// The source info for the table.
        /// </summary>
        public GisSource Source { get; set; }

        /// <summary>
        /// Wheather the table has an intrasis id column or not
        /// </summary>
        [XmlIgnore]
        public bool HasZentafenIdColumn { get; protected set; }

        /// <summary>
        /// The class definition for the rows in the table
        /// </summary>
        [XmlIgnore]
        public IClassDef ClassDef { get; protected set; }

        /// <summary>
        /// The sub class definition for the rows in the table
        /// </summary>
        [XmlIgnore]
        public ISubClassDef SubClassDef { get; protected set; }

        /// <summary>
        /// Wheather or not the rows collection has been generated or not
        /// </summary>
        [XmlIgnore]
        internal bool IsCreated { get; set; }

        #region IsModified property

        /// <summary>
        /// These names are returned as plain strings. Renaming the matching members will not update
        /// them.
        /// </summary>
        public static string IsModifiedProperty { get { return "IsModified"; } }
        #endregion
        #region Rows property

        public static string RowsProperty { get { return "Rows"; } }

        #endregion

        /// <summary>
        /// Not serialized, and it can only be set inside Table.
        /// </summary>
        [XmlIgnore]
        protected DbSession DbSession { get; private set; }
    }
}
