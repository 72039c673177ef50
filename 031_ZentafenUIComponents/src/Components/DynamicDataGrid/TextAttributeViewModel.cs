/*
 * Adds a text-editing command to the cell view model, created once on first use and shown through
 * the shared dialog service.
 */
using System.Windows.Input;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs;

namespace Zentafen.UIComponents.Components.DynamicDataGrid
{
    public partial class TextAttributeViewModel
    {
        /// <summary>
        /// Kept after the first read, so every binding gets the same command instance.
        /// </summary>
        private ICommand _editTextCommand;

        /// <summary>Opens the text dialog on the cell's object and attribute, then redraws the cell.</summary>
        public ICommand EditTextCommand => _editTextCommand ??= new RelayCommand(_ =>
        {
            // With a null owner the service picks the active or main window as owner; the call
            // blocks until the dialog closes, so the refresh below runs whether the dialog was
            // accepted or cancelled.
            DialogService.Instance.ShowDialog<TextEditDialog>(null,
                new TextEditDialogViewModel(Owner.Session, Owner.Object, Owner.GetAttributeDef(), true));
            Owner.OnPropertyChanged(DynamicAttributeViewModel.StaticValueProperty);
        });
    }
}
