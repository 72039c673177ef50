/*
 * Where a query reads from: database, table, or layer.
 */
namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public enum QueryTarget
    {
        FromDb,
        FromTable,
        FromLayer
    }
}
