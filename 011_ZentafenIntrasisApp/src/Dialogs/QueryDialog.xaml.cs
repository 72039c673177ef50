/*
 * Subscribes to the view model's two caret events whenever the DataContext changes, so only the
 * current QueryDialogViewModel can move the caret or focus the box, while each selection change
 * flows the other way.
 */
using System.Windows;
using Zentafen.IntrasisApp.Dialogs.ViewModels;

namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// The query builder of QueryDialogViewModel. The expression box's caret and selection are plain
/// properties, not bindable: this window passes them to the view model and back.
/// </summary>
public partial class QueryDialog : Window
{
    public QueryDialog() => InitializeComponent();

    private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // The old view model is unhooked first, so one that was replaced can no longer move this
        // window's caret.
        if (e.OldValue is QueryDialogViewModel old)
        {
            old.SetCaretIndexEvent -= SetCaretIndex;
            old.SetExpressionTextBoxStatusEvent -= SetExpressionTextBoxStatus;
        }
        if (e.NewValue is QueryDialogViewModel vm)
        {
            vm.SetCaretIndexEvent += SetCaretIndex;
            vm.SetExpressionTextBoxStatusEvent += SetExpressionTextBoxStatus;
        }
    }

    private void SetCaretIndex(int index) => ExpressionTextBox.CaretIndex = index;

    /// <summary>
    /// A null index leaves the caret where it is, so the view model can ask for focus alone.
    /// </summary>
    private void SetExpressionTextBoxStatus(int? index, bool setFocus)
    {
        if (index.HasValue)
            ExpressionTextBox.CaretIndex = index.Value;
        if (setFocus)
            ExpressionTextBox.Focus();
    }

    private void ExpressionTextBox_SelectionChanged(object sender, RoutedEventArgs e)
    {
        // With no QueryDialogViewModel as DataContext, selection changes are not recorded.
        if (DataContext is not QueryDialogViewModel vm)
            return;
        vm.CaretIndex = ExpressionTextBox.CaretIndex;
        vm.SelectionStart = ExpressionTextBox.SelectionStart;
        vm.SelectedText = ExpressionTextBox.SelectedText;
    }
}
