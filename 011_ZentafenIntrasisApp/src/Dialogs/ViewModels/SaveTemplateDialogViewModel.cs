/*
 * Backs a dialog that picks a file path for saving a layout template, either typed, browsed, or
 * taken from the configured default. Setting UseDefaultValue swaps FullFileName with the default
 * path and stashes the typed path in _tempFileName, so clearing it restores that path. OK is
 * enabled only while FullFileName has non-whitespace text. Browsing opens a save-file dialog
 * seeded from the current path.
 */
using System;
using System.IO;
using System.Windows.Input;
using Zentafen.Common;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.SaveFile;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public class SaveTemplateDialogViewModel : BaseDialogViewModel
	{
		private string _fullFileName;
		/// <summary>
		/// Holds the user's own path while the default is shown; it is restored when
		/// UseDefaultValue is cleared.
		/// </summary>
		private string _tempFileName;
		private bool _useDefaultValue;
		private bool _fileNameIsEnabled;

		public SaveTemplateDialogViewModel()
		{
			FullFileName = string.Empty;
			CancelCommand = new RelayCommand(OnCancel);
			OKCommand = new RelayCommand(OnOK, p => !string.IsNullOrWhiteSpace(FullFileName));
			BrowseFileCommand = new RelayCommand(OnBrowse);
			_tempFileName = string.Empty;
			_useDefaultValue = false;
			FileNameIsEnabled = true;
		}

		public ICommand OKCommand { get; }
		public ICommand CancelCommand { get; }
		public ICommand BrowseFileCommand { get; }
		public string SelectedResolutionValue { get; set; }

		/// <summary>
		/// Property names passed to OnPropertyChanged.
		/// </summary>
		public static string FileNameIsEnabledProperty { get; } = "FileNameIsEnabled";
		public static string FullFileNameProperty { get; } = "FullFileName";
		public static string UseDefaultValueProperty { get; } = "UseDefaultValue";

		public bool UseDefaultValue
		{
			get => _useDefaultValue;
			set
            {
				_useDefaultValue = value;

				if (_useDefaultValue)
                {
					_tempFileName = FullFileName;
					FullFileName = ZentafenOptions.Instance.DefaultLayoutTemplate;
                }
				else
                {
					FullFileName = _tempFileName;
                }
				
				// Toggled on every assignment rather than copied from value. Since it starts true
				// with the flag false, the first tick disables the file name field.
				FileNameIsEnabled = !FileNameIsEnabled;
				OnPropertyChanged(UseDefaultValueProperty);
			}
		}

		public bool FileNameIsEnabled
		{
			get => _fileNameIsEnabled;
			set
			{
				_fileNameIsEnabled = value;
				OnPropertyChanged(FileNameIsEnabledProperty);
			}
		}

		public string FullFileName
		{
			get => _fullFileName;
			set
			{
				_fullFileName = value;
				OnPropertyChanged(FullFileNameProperty);
				// Refreshes the CanExecute of OKCommand, which depends on this value.
				CommandManager.InvalidateRequerySuggested();
			}
		}

		public void OnOK(object p)
		{
			DialogResult = true;
		}
		
		public void OnCancel(object p)
		{
			DialogResult = false;
		}
		
		public void OnBrowse(object p)
		{
			var fileDialogWrapper = new SaveFileDialogViewModel
			{
				Filter = Strings.LayoutFilter, 
				FileName = Path.GetFileName(FullFileName)
			};

			if (!string.IsNullOrWhiteSpace(FullFileName))
			{
				// GetDirectoryName can throw on a malformed path. The exception is ignored and the
				// default directory below is used instead.
				try
				{
					fileDialogWrapper.InitialDirectory = Path.GetDirectoryName(FullFileName);
				}
				catch (Exception)
				{
				}
			}

			// Covers an empty name, a failed lookup, and a path with no directory part, for which
			// GetDirectoryName gives empty text.
			if (string.IsNullOrWhiteSpace(fileDialogWrapper.InitialDirectory))
			{
				fileDialogWrapper.InitialDirectory =
					Path.GetDirectoryName(ZentafenOptions.Instance.DefaultLayoutTemplate);
			}

			fileDialogWrapper.DefaultExt = ".xml";
			fileDialogWrapper.Title = Strings.SaveToFile;

			fileDialogWrapper.CheckPathExists = true;
			// FullFileName changes only when the save dialog returns true.
			if (DialogService.Instance.ShowSaveFileDialog(this, fileDialogWrapper) == true)
				FullFileName = fileDialogWrapper.FileName;
		}
	}
}
