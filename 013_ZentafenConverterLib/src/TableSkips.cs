/*
 * Holds row-skipping data for one table, plus a timestamp paired with an event id.
 * TableRowSkipInfo keeps a set of ids whose rows are dropped and a separate id-to-text list for
 * ids to log. SkipRow and LogSkipping check membership and return false when the collection is
 * null. EventTime parses text dates with DateTime.Parse.
 */
#pragma warning disable CS8618 // Non-nullable property must contain a non-null value when exiting constructor.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;

namespace Zentafen.Converter.Lib
{
    public class TableRowSkipInfo
    {
        public string TableName { get; set; }
        public int ColumnIndex { get; set; }
        /// <summary>
        /// The setter lets callers replace or null this set, which is why SkipRow checks for null.
        /// </summary>
        public HashSet<int> DeleteIds { get; set; }
        /// <summary>
        /// LogSkipping only tests keys, so the string values are not read here. Entries stay sorted
        /// by id.
        /// </summary>
        public SortedList<int, string>? LogDeleteIds { get; set; }

        public TableRowSkipInfo()
        {
            DeleteIds = [];
            LogDeleteIds = new SortedList<int, string>();
        }

        public TableRowSkipInfo(string name, int index)
        {
            TableName = name;
            ColumnIndex = index;
            DeleteIds = [];
            LogDeleteIds = new SortedList<int, string>();
        }

        /// <summary>
        /// Stores the caller's set itself rather than a copy, so later changes to that set change
        /// SkipRow's answers.
        /// </summary>
        public TableRowSkipInfo(string name, int index, HashSet<int> deleteHash)
        {
            TableName = name;
            ColumnIndex = index;
            DeleteIds = deleteHash;
            LogDeleteIds = new SortedList<int, string>();
        }

        public bool SkipRow(int idValue)
        {
            return DeleteIds != null && DeleteIds.Contains(idValue);
        }

        internal bool LogSkipping(int idValue)
        {
            return LogDeleteIds != null && LogDeleteIds.ContainsKey(idValue);
        }
    }

    public class EventTime
    {
        public DateTime DateTime { get; set; }
        public int EventId { get; set; }

        public EventTime()
        {
        }

        public EventTime(string date, int eventId)
        {
            // Parses with the current culture. Text it cannot parse throws FormatException, and
            // null throws ArgumentNullException.
            DateTime = DateTime.Parse(date);
            EventId = eventId;
        }

        public EventTime(DateTime dt, int eventId)
        {
            DateTime = dt;
            EventId = eventId;
        }
     }
}
