/*
 * Wraps the given DataTable in a DataView and then a ListCollectionView so a dialog can bind to
 * its rows. The OK command closes the dialog with a true result.
 */
using System.Data;
using GongSolutions.Wpf.DragDrop;
using Zentafen.Translations;
using System.Windows;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Commands;
using System.Windows.Input;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public class ImportSourceViewModel : BaseDialogViewModel
    {
        public ImportSourceViewModel(DataTable dataTable)
        {
            var dataView = new DataView(dataTable);

            ImportData = new System.Windows.Data.ListCollectionView(dataView);
            // The command ignores its parameter and only sets DialogResult to true.
            OkCommand = new RelayCommand(p => this.DialogResult = true);
        }

        public ICommand OkCommand { get; private set; }

        /// <summary>
        /// Called by the window once it is closed.
        /// </summary>
        public System.EventHandler OnCloseHandler { get; set; }
        
        public System.Windows.Data.ListCollectionView ImportData { get; private set; }
    }
}
