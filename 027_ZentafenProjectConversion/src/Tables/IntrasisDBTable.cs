/*
 * Sealed Table whose object table type can be read from outside but not set.
 */
using Zentafen.Db.Common;

namespace Zentafen.ProjectConversion.Tables;

public sealed class IntrasisDBTable : Table
{
  public IntrasisDBTable()
  { }

  public ZentafenObjectTableType ZentafenObjectTableType { get; private set; }
}
