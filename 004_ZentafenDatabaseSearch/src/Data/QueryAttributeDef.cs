using Zentafen.Db.Common;

namespace Zentafen.DatabaseSearch.Data;

/// <summary>
/// An attribute used in a built class search: its definition in the template database, the
/// expression that yields its value and the join that brings it in (DbMgr.UpdateSql rewrites
/// both for each database).
/// </summary>
public class QueryAttributeDef
{
    public IAttributeDef AttributeDef { get; set; }
    public string ValueExp { get; set; }
    public string JoinExp { get; set; }
}
