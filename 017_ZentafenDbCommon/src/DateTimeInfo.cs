/*
 * Pairs a timestamp with a user id, set through the constructor or the properties.
 */
using System;

namespace Zentafen.Db.Common
{
  public class DateTimeInfo
  {
    public DateTimeInfo() {}
    public DateTimeInfo(DateTime timestamp, int userId)
    {
      Timestamp = timestamp;
      UserId = userId;
    }
    public DateTime Timestamp { get; set; }
    public int UserId { get; set; }
  }
}
