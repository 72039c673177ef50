/*
 * Unselected and CompleteTable are aliases of None and TableLayer, sharing values 0 and 1.
 */
namespace Zentafen.IntrasisApp.Wizards.ChildRelations
{
    public enum InputDataType
    {
        None = 0,
        TableLayer = 1,
        Object = 2,
        Unselected = None,
        CompleteTable = TableLayer,
    }
}
