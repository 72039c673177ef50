/*
 * First wizard page: the user picks a source file, and the page shows its identifying fields and
 * checks that its database can be reached. Picking a file through BrowseCommand sets IsfFile. Its
 * setter copies the file's Id, Name, Server and Database into bindable properties and runs a test
 * query. The page becomes complete only when the file is valid and the query succeeds. The main
 * wizard reads IsfFile from here to feed every later page.
 */
namespace Zentafen.DBConverter.ViewModels
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Input;
    using Zentafen.Common;
    using Zentafen.Converter.Lib;
    using Zentafen.SystemUtils;
    using Zentafen.Translations;
    using Zentafen.UIBase.Commands;
    using Zentafen.UIBase.Components;
    using Zentafen.UIBase.Dialogs.Service;
    using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.OpenFile;

    /// <summary>
    /// The viewmodel for the first wizard step.
    /// </summary>
    public class Step1ViewModel : WizardStepBaseViewModel
    {
        #region Constructor

        public Step1ViewModel()
            :base(Strings.WelcomeToTheDatabaseConversionWizard,Strings.ThisWizardEnablesYouConvertAnZentafenDatabaseFromVersion)
        {
            BrowseCommand = new RelayCommand(BrowseAction);
        }

        #endregion Contructor

        #region Public properties

        /// <summary>
        /// Property names passed to OnPropertyChanged so bindings refresh.
        /// </summary>
        public static string IsfFileProperty => "IsfFile";
        public static string FileNameProperty => "FileName";
        public static string IdProperty => "Id";
        public static string NameProperty => "Name";
        public static string DatabaseProperty => "Database";
        public static string ServerProperty => "Server";
        public static string StatusProperty => "Status";

        public Zentafen.Converter.Lib.IsfFile IsfFile
        {
            get
            {
                return _isfFile;
            }

            // A new file raises its change notice first and then fills or clears the display
            // fields, so bindings see IsfFile change before Id, Name, Server and Database.
            private set
            {
                if (_isfFile == value)
                {
                    return;
                }

                _isfFile = value;
                OnPropertyChanged(IsfFileProperty);
                // A null or invalid file clears the four display fields and marks the page
                // incomplete, without any connection attempt.
                if (_isfFile != null && _isfFile.IsValid)
                {
                    Id = _isfFile.Id;
                    Name = _isfFile.Name;
                    Server = _isfFile.Server;
                    Database = _isfFile.Database;
                    try
                    {
                        // The status first shows a testing message, then the server's reply to the
                        // version query. The test runs synchronously on the calling thread, so the
                        // page waits for it.
                        Status = Strings.TestingDatabaseConnection;
                        SqlDbManger sqlDbManger = new SqlDbManger(IsfFile);
                        object version = sqlDbManger.ExecuteScalar("select @@version");
                        Status = version.ToString();
                        IsComplete = true;
                    }
                    catch (Exception exp)
                    {
                        // Any failure, whether opening the connection or running the query, shows
                        // the full exception text and leaves the page incomplete.
                        DialogService.Instance.ShowMessageBox(
                            this,
                            exp.ToString(),
                            Strings.DatabaseConnectionVerificationFailed,
                            MessageBoxButton.OK,
                            MessageBoxImage.Error);

                        Status = Strings.DatabaseConnectionIsFailing;
                        IsComplete = false;
                    }
                }
                else
                {
                    Id = string.Empty;
                    Name = string.Empty;
                    Server = string.Empty;
                    Database = string.Empty;
                    IsComplete = false;
                }
            }
        }

        /// <summary>
        /// Like the other string properties here, the setter raises a change notice only when the
        /// value differs.
        /// </summary>
        public string FileName
        {
            get
            {
                return _filename;
            }

            private set
            {
                if (_filename == value)
                {
                    return;
                }

                _filename = value;
                OnPropertyChanged(FileNameProperty);
            }
        }

        public string Id
        {
            get
            {
                return _id;
            }

            private set
            {
                if (_id == value)
                {
                    return;
                }

                _id = value;
                OnPropertyChanged(IdProperty);
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }

            private set
            {
                if (_name == value)
                {
                    return;
                }

                _name = value;
                OnPropertyChanged(NameProperty);
            }
        }

        public string Database
        {
            get
            {
                return _database;
            }

            private set
            {
                if (_database == value)
                {
                    return;
                }

                _database = value;
                OnPropertyChanged(DatabaseProperty);
            }
        }

        public string Server
        {
            get
            {
                return _server;
            }

            private set
            {
                if (_server == value)
                {
                    return;
                }

                _server = value;
                OnPropertyChanged(ServerProperty);
            }
        }

        public string Status
        {
            get
            {
                return _status;
            }

            private set
            {
                if (_status == value)
                {
                    return;
                }

                _status = value;
                OnPropertyChanged(StatusProperty);
            }
        }

        public ICommand BrowseCommand { get; }
        #endregion Public properties

        #region Helper methods

        private void BrowseAction(object param)
        {
            OpenFileDialogViewModel fileDialog = new OpenFileDialogViewModel
            {
                DefaultExt = ".isf",
                Filter = Strings.IsfFileFilter,
            };

            // The previous choice, if any, seeds the dialog's file name and folder. A path the
            // Path helpers cannot parse is logged, and the dialog opens with its defaults.
            if (!string.IsNullOrWhiteSpace(FileName))
            {
                try
                {
                    fileDialog.FileName = Path.GetFileName(FileName);
                    fileDialog.InitialDirectory = Path.GetDirectoryName(FileName);
                }
                catch (Exception exp)
                {
                    Kernel32.DebugLog(exp.ToString());
                }
            }

            // The dialog returns a nullable result, so only an explicit true counts. Cancelling
            // leaves the current file unchanged.
            if (DialogService.Instance.ShowOpenFileDialog(this, fileDialog) == true)
            {
                // IsfFile is set before FileName, so the connection test and any error dialog
                // happen before the displayed file name changes.
                IsfFile = new Zentafen.Converter.Lib.IsfFile(fileDialog.FileName);
                FileName = fileDialog.FileName;
            }
        }

        #endregion Helper methods

        #region Private members
        /// <summary>
        /// Backing fields for the properties above; only their setters write them.
        /// </summary>
        private Zentafen.Converter.Lib.IsfFile _isfFile;
        private string _filename;
        private string _id;
        private string _name;
        private string _database;
        private string _server;
        private string _status;
        #endregion Private members
    }
}
