/*
 * Pairs a timestamp with an integer user id; the parameterless constructor leaves both at their
 * default values.
 */
using System;

namespace Zentafen.Db.Common
{
    public class DateTimeInfo
    {
        public DateTime Timestamp { get; set; }

        public int UserId { get; set; }

        public DateTimeInfo()
        {
        }

        public DateTimeInfo(DateTime timestamp, int userId)
        {
            Timestamp = timestamp;
            UserId = userId;
        }
    }
}
