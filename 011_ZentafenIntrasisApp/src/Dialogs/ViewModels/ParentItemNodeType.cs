/*
 * Parent tree node kinds: base class or parent class.
 */
namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public enum ParentItemNodeType
    {
        BaseClass,
        ParentClass
    }
}
