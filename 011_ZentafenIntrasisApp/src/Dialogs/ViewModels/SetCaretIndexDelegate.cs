/*
 * Callback that moves a text box caret to the given index.
 */
namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public delegate void SetCaretIndexDelegate(int index);
}
