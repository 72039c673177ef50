/*
 * Runs the database conversion on a background worker when the wizard finishes, and shows the
 * converter's progress as a growing list of text lines. Finish starts the worker. The worker
 * builds a Converter from the values the main wizard copied in and subscribes to its progress
 * events. Each event is formatted and added to the list on the UI dispatcher. A conversion error,
 * whether from a thrown exception or a fatal progress event, is kept in ConversionError, which
 * decides on completion whether the page becomes complete or shows an error dialog.
 */
namespace Zentafen.DBConverter.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Zentafen.Common;
    using Zentafen.Converter.Lib;
    using Zentafen.Db.Common;
    using Zentafen.SystemUtils;
    using Zentafen.Translations;
    using Zentafen.UIBase;
    using Zentafen.UIBase.Commands;
    using Zentafen.UIBase.Components;
    using Zentafen.UIBase.Dialogs.Service;
    using Npgsql;

    public class ProgressViewModel : WizardProgressStepBaseViewModel
    {
        private delegate void ProgressLogDelegate(ProgressEventType eventType, string format, params object[] args);

        #region Constructor

        public ProgressViewModel()
            : base(Strings.RunningConversion, Strings.ConverterProgressLog)
        {
            ProgressItems = new ObservableCollection<string>();
            ShowInFullWidth = true; // log messages needs full wisth in the GUI, so show always full width.
            CopyTextCommand = new RelayCommand(CopyTextAction);
        }

        #endregion constructor

        #region PubProperties

        /// <summary>
        /// Property name raised with OnPropertyChanged whenever the progress list changes.
        /// </summary>
        public static string ProgressItemsProperty => "ProgressItems";

        /// <summary>
        /// Set by the main wizard before Finish. These values are read once, when the worker
        /// creates the converter.
        /// </summary>
        public Zentafen.Converter.Lib.IsfFile IsfFile { get; internal set; }

        public string TargetDirectory { get; internal set; }

        public NpgsqlConnectionStringBuilder ConnectionStringBuilder { get; internal set; }

        public int HorizontalSrid { get; internal set; }

        public int VerticalSrid { get; internal set; }

        public ObservableCollection<string> ProgressItems { get; private set; }

        public ICommand CopyTextCommand { get; private set; }

        /// <summary>
        /// Empty means success. It is set by the worker on an exception or by ProgressLog on a
        /// fatal event, then read on completion.
        /// </summary>
        private string ConversionError { get; set; }

        private ProgressViewModel ViewModel => this;

        #endregion PubProperties

        #region Helper methods

        /// <summary>
        /// On a non-empty error, the message box is shown first and the error text is then appended
        /// to the log. IsComplete stays false in that case.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(ConversionError))
            {
                IsComplete = true;
            }
            else
            {
                DialogService.Instance.ShowMessageBox(
                    this,
                    ConversionError,
                    Strings.Zentafen,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);

                Application.Current.Dispatcher.Invoke(
                    DispatcherPriority.Normal,
                    new Action(() =>
                    {
                        ProgressItems.Add(ConversionError);
                    }));
            }
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // do the heavy lifting on the background thread
                ConversionError = string.Empty;
                // The converter is created on the worker thread. The SRIDs are set and the handler
                // attached before ConvertDb, so the settings apply and no progress event is
                // missed.
                _converter = new Zentafen.Converter.Lib.Converter(IsfFile, TargetDirectory, ConnectionStringBuilder);
                _converter.HorizontalSrid = HorizontalSrid;
                _converter.VerticalSrid = VerticalSrid;
                _converter.ProgressEvent += converter_ProgressEvent;
                _converter.ConvertDb();
            }
            catch (Exception ex)
            {
                // If ConvertDb throws after a fatal progress event, this full exception text
                // replaces the message set in ProgressLog.
                ConversionError = ex.ToString();
            }
        }

        private void converter_ProgressEvent(ProgressEventType eventType, string format, params object[] args)
        {
            ProgressLog(eventType, format, args);
        }

        /// <summary>
        /// Dispatcher.Invoke blocks the caller until the UI has handled the line. The lock on the
        /// converter keeps calls from different threads from passing through here at the same time.
        /// </summary>
        private void ProgressLog(ProgressEventType eventType, string format, params object[] args)
        {
            try
            {
                Monitor.Enter(_converter);
                Application.Current.Dispatcher.Invoke(
                    DispatcherPriority.Normal,
                    new Action(() =>
                    {
                        string text = string.Format(format, args);
                        // A StartingBlock line followed by BlockIsDone is replaced by the BlockIsDone
                        // line. StartingBlock followed by StartingBlock adds a second line.
                        if (eventType == ProgressEventType.BlockIsDone && _lastProgressEvent == ProgressEventType.StartingBlock)
                        {
                            // overwrite progress with success
                            ProgressItems.RemoveAt(ProgressItems.Count- 1);
                            OnPropertyChanged(ProgressItemsProperty);
                        }

                        // For example, StartingBlock "Copying tables" followed by BlockIsDone
                        // "Tables copied" leaves only "Tables copied" in the list.
                        ProgressItems.Add(text);
                        OnPropertyChanged(ProgressItemsProperty);
                        // The event type is remembered so the next event can tell whether it
                        // finishes the block just started.
                        _lastProgressEvent = eventType;
                        if (eventType == ProgressEventType.FatalError)
                        {
                            ConversionError = string.Format(Strings.UnrecoverableErrorInConversion_TheCreatedDatabaseAndFilesWillBeRemoved_0, _converter.ErrorMessage);
                            try
                            {    // remove database and site
                                // Pointing the connection at the server's postgres database lets
                                // the cleanup connect without using the database that was being
                                // created.
                                _converter.ConnectionStringBuilder.Database = "postgres";
                                _converter.CacheLogText();  // the log files must be cached before the site is deleted.
                                _converter.CleanupFailedConversion();
                            }
                            catch (Exception ex1)
                            {
                                // A failing cleanup is logged and shown in the list but does not
                                // change ConversionError.
                                Kernel32.DebugLog(ex1.ToString());
                                ProgressItems.Add(ex1.ToString());
                            }
                        }
                    }));
            }
            catch (Exception exp)
            {
                // Errors while logging go only to the debug log, so the converter's event call
                // returns normally.
                Kernel32.DebugLog(exp.ToString());
            }
            finally
            {
                Monitor.Exit(_converter);
            }
        }

        #endregion helper methods

        #region Partent implementation

        public override void Finish()
        {
            // When Finish is called we start out convertion asyncroniously on a backgroud
            // thread. Asyncroniously abortion from gui will be done manually.
            _workerThread = new BackgroundWorker();
            _workerThread.DoWork += BackgroundWorker_DoWork;
            _workerThread.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
            // RunWorkerAsync returns at once. BackgroundWorker raises RunWorkerCompleted on the
            // synchronization context captured here, which is the UI thread when Finish is called
            // from the UI.
            _workerThread.RunWorkerAsync();
        }

        #endregion Parent implementation

        #region PrivateMembers

        private BackgroundWorker _workerThread;
        private Zentafen.Converter.Lib.Converter _converter;
        private ProgressEventType _lastProgressEvent;

        #endregion PrivateMembers

        private void CopyTextAction(object param)
        {
            // Copies the converter's whole log text to the clipboard, using the converter the
            // worker created.
            Clipboard.SetText(_converter.GetLogText());
        }
    }
}
