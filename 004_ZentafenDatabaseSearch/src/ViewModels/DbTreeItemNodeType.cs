namespace Zentafen.DatabaseSearch.ViewModels;

/// <summary>
/// The kinds of node in the database tree: the databases root, a database, the template database.
/// </summary>
public enum DbTreeItemNodeType
{
    DatabasesNode,
    DatabaseNode,
    TemplateDatabaseNode
}
