/*
 * Wraps the Windows Forms folder picker for a view model. The constructor copies the description,
 * starting path and new-folder option into the picker. ShowDialog shows it modally and copies the
 * chosen path back, and Dispose releases the picker.
 */
using System;
using System.Windows;

using Forms = System.Windows.Forms;

namespace Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.FolderBrowse
{
	public class FolderBrowserDialog :IDisposable
	{
		private readonly FolderBrowserDialogViewModel _folderBrowserDialogViewModel;
		private Forms.FolderBrowserDialog? _concreteFolderBrowserDialog;


		public FolderBrowserDialog (FolderBrowserDialogViewModel viewModel)
		{
			_folderBrowserDialogViewModel=viewModel;
			_concreteFolderBrowserDialog=new Forms.FolderBrowserDialog ()
			{
				Description=viewModel.Description,
				SelectedPath=viewModel.SelectedPath,
				ShowNewFolderButton=viewModel.ShowNewFolderButton
			};
		}

		public bool? ShowDialog (Forms.IWin32Window owner)
		{
			// True only when the user confirms with OK; any other result gives false, never null.
			bool? ret=_concreteFolderBrowserDialog.ShowDialog (owner)==Forms.DialogResult.OK;
			_folderBrowserDialogViewModel.SelectedPath=_concreteFolderBrowserDialog.SelectedPath;
			return (ret);
		}

		public void Dispose ()
		{
			Dispose (disposing: true);
			GC.SuppressFinalize (this);
		}

		~FolderBrowserDialog ()
		{
			Dispose (disposing: false);
		}

		/// <summary>
		/// Only an explicit Dispose call releases the picker. Setting the field to null afterwards
		/// makes repeat calls do nothing.
		/// </summary>
		protected virtual void Dispose (bool disposing)
		{
			if ((disposing)&&(_concreteFolderBrowserDialog!=null))
			{
				_concreteFolderBrowserDialog.Dispose ();
				_concreteFolderBrowserDialog=null;
			}
		}
	}
}
