/*
 * Row model for a table grid that pairs an optional DataRow with an optional IObject. It gives
 * typed cell values by column position, a colour from the object's class definition and a
 * selection flag. Changing IsSelected raises a property change and then recomputes the selection
 * of each linked row from that row's own links, with IsLinking keeping the change from spreading
 * further. Rows sort by Oid, which reads as -1 when never set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Media;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Db.Common.Interfaces;
using Zentafen.Imaging;
using Zentafen.SystemUtils;

namespace Zentafen.Map.Entities
{
    public class TableRowOff : NotifyPropertyChangedBase, IDynamicSelectable, IComparable
    {
        /// <summary>
        /// Makes a row with no DataRow, so every GetValue call returns default(T).
        /// </summary>
        internal TableRowOff(
            IDynamicFactory dynamicFactory,
            IDbSession dbSession,
            IObject intrasisObject)
            : this(dynamicFactory, dbSession, null, intrasisObject)
        {
        }

        public TableRowOff(
            IDynamicFactory dynamicFactory,
            IDbSession dbSession,
            DataRow row,
            IObject intrasisObject)
        {
            DbSession = dbSession;
            DynamicFactory = dynamicFactory;
            SourceRow = row;
            IntrasisObject = intrasisObject;
            LinkedRows = new List<TableRowOff>();
            // Color is set only when an object is given; otherwise it keeps the default Color
            // value.
            if (IntrasisObject != null)
                Color = ImgUtils.DbColorToColor(IntrasisObject.Class.ObjectDef.Color);
        }

        public static string IsSelectedProperty => "IsSelected";

        public IObject IntrasisObject { get; }

        public Color Color { get; }

        internal DataRow SourceRow { get; set; }

        protected IDynamicFactory DynamicFactory { get; }

        protected IDbSession DbSession { get; }

        private bool _isSelected = false;
        private int? _oid = null;

        public int Oid
        {
            get => _oid ?? -1;
            private set => _oid = value;
        }

        public bool IsLinking { get; internal set; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                    return;

                _isSelected = value;
                OnPropertyChanged(IsSelectedProperty);

                // A row being updated from a linked row does not pass the change on, so one
                // selection reaches only direct links.
                if (IsLinking)
                    return;

                foreach (var linkedRow in LinkedRows)
                {
                    linkedRow.IsLinking = true;

                    // The linked row becomes selected when any of its own links is selected, this
                    // row included if listed there. Example: if C links to A and B and B is
                    // selected, deselecting A leaves C selected.
                    linkedRow.IsSelected = linkedRow.LinkedRows.Any(r => r.IsSelected);
                    
                    linkedRow.IsLinking = false;
                }
            }
        }

        /// <summary>
        /// Starts empty; links are one-way, so for the recount above to see this row, the linked
        /// row must list it too.
        /// </summary>
        internal IList<TableRowOff> LinkedRows { get; set; }

        public string GetPwdValue(int key)
        {
            var value = this.GetValue<string>(key);
            return Functions.MaskAsPassword(value);
        }

        /// <summary>
        /// Returns default(T) when there is no row, key is past the last column or the cell is
        /// DBNull. A string cell is returned as is for T string; for other types an empty string
        /// gives default, DateTime? is parsed, and anything else is cast directly, as are
        /// non-string cells, so a boxed int read as double? throws. Any exception, such as a
        /// negative key or failed cast, is logged and gives default(T).
        /// </summary>
        public T GetValue<T>(int key)
        {
            try
            {
                if (SourceRow != null && SourceRow.ItemArray.Length > key)
                {
                    var obj = SourceRow[key];
                    if (obj is DBNull)
                        return default(T);
                    else if (obj is string)
                    {
                        if (typeof(T).Name == "String")
                            return (T)obj;
                        var str = obj.ToString();
                        if (string.IsNullOrEmpty(str))
                            return default(T);
                        else if (typeof(T) == typeof(DateTime?))
                            return (T)(object)AttributeExtensions.StringToDate(str);
                        else
                            return (T)obj;
                    }
                    else
                        return (T)obj;
                }
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }

            return default(T);
        }

        /// <summary>
        /// Orders by Oid only; a row whose Oid was never set counts as -1, and a null or
        /// non-TableRowOff argument throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (!(obj is TableRowOff))
                throw new ArgumentException("obj is not of type TableRow!");
            return this.Oid.CompareTo(((TableRowOff)obj).Oid);
        }
        
    }
}
