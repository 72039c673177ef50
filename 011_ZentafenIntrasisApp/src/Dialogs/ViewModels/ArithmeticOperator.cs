/*
 * The four basic arithmetic operators.
 */
namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public enum ArithmeticOperator
    {
        Add,
        Subtract,
        Multiply,
        Divide
    }
}
