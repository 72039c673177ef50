/*
 * Callback setting an expression box's caret index, which may be null, and focus.
 */
namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public delegate void SetExpressionTextBoxStatusDelegate(int? index, bool setFocus);
}
