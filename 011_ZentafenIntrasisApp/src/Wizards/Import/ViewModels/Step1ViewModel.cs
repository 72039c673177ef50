/*
 * Lets the user pick the files to import for one chosen kind, turns each picked path into an
 * import-file object by kind and extension, and marks the step complete once at least one file
 * loads. FileType and Files read and write the shared ImportData directly, so they hold no copies
 * of their own. BrowseAction builds a dialog for the current kind and picks a start folder. If the
 * user confirms and the new selection drops any path from the previous one, it raises
 * OnClearMapRequired and discards unsaved entities before AddSelectedFiles rebuilds Files.
 * Changing FileType clears Files and resets IsComplete.
 */
using Zentafen.DataAccess;
using Zentafen.Db.Common;
using Zentafen.Import.FileImport;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Components;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.OpenFile;
using Zentafen.UIComponents.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels
{
    public class Step1ViewModel : WizardStepBaseViewModel
    {
        #region Data Members

        private readonly ImportData _importData;
        private readonly IDbSession _dbSession;
        /// <summary>
        /// Holds the folder of the last path handled by AddSelectedFiles, whether or not that file
        /// loaded; the dialog starts here only while Files is empty.
        /// </summary>
        private string? _lastDir;
        /// <summary>
        /// Holds every path given to the latest AddSelectedFiles call, including ones that failed
        /// to load; it stays null until the first call, so the first browse never raises
        /// OnClearMapRequired.
        /// </summary>
        private List<string>? _previouslySelectedFiles;

        #endregion

        #region ENUMERATIONS

        public static string FileTypeProperty => nameof(FileType);

        #endregion

        #region Constructor

        public Step1ViewModel(IDbSession dbSession, ImportData importData)
            : base(Strings.SelectImportFile, Strings.ChooseWhichTypeOfFileToImport)
        {
            _dbSession = dbSession;
            _importData = importData;
            BrowseCommand = new RelayCommand(BrowseAction);
        }

        /// <summary>
        /// Raised by BrowseAction when a confirmed selection leaves out a previously selected path,
        /// before any unsaved entities are discarded.
        /// </summary>
        public event EventHandler? OnClearMapRequired;

        #endregion

        #region Commands

        public ICommand BrowseCommand { get; }

        #endregion

        public ObservableCollection<IImportFile> Files => _importData.ImportFiles;

        #region Properties

        /// <summary>
        /// Setting a new kind empties Files and resets IsComplete, since the loaded files were
        /// built for the old kind; setting the same value returns early and keeps them.
        /// </summary>
        public ImportFileType FileType
        {
            get
            {
                return _importData.ImportFileType;
            }
            set
            {
                if (_importData.ImportFileType == value)
                    return;
                _importData.ImportFileType = value;
                Files.Clear();
                OnPropertyChanged(FileTypeProperty);
                IsComplete = false;
            }
        }

        /// <summary>
        /// Adds up Size over all files, giving 0 when Files is empty.
        /// </summary>
        public double ImportFileSize => Files.Sum(file => file.Size);

        /// <summary>
        /// True only for exactly one file that is a ShpImportFile; for zero files, two files, or
        /// one file of another type it is false.
        /// </summary>
        public bool IsSingleShapefile
        {
            get
            {
                if (Files.Count != 1)
                    return false;
                return Files[0] is ShpImportFile;
            }
        }

        #endregion

        #region Commands

        private void BrowseAction(object param)
        {
            OpenFileDialogViewModel dialog = new();
            // Document and Raster allow several files and XLS and Survey allow one; only Document
            // also sets view flags, and any other kind keeps the dialog defaults.
            switch (FileType)
            {
                case ImportFileType.Document:
                    dialog.Filter = Strings.DocumentFileFilter;
                    dialog.Multiselect = true;
                    dialog.DialogViewType = DialogViewType.Filtered | DialogViewType.Documents | DialogViewType.Spatial | DialogViewType.Multiselect | DialogViewType.SelectButtonVisible;
                    break;
                case ImportFileType.XLS:
                    dialog.Filter = Strings.ObjectFileFilter;
                    dialog.Multiselect = false;
                    break;
                case ImportFileType.Raster:
                    dialog.Filter = Strings.RasterFileFilter;
                    dialog.Multiselect = true;
                    break;
                case ImportFileType.Survey:
                    dialog.Filter = Strings.SurveyFileFilter;
                    dialog.Multiselect = false;
                    break;
            }
            // For example, with no files loaded and _lastDir null or empty, the dialog opens in
            // the session's import path; once files are loaded, it opens in the folder of the
            // first one.
            if (Files.Count == 0)//First time
            {
                dialog.InitialDirectory = string.IsNullOrEmpty(_lastDir) ? _dbSession.IdfFile.ImportPath : _lastDir;
            }
            else //After first time
            {
                dialog.InitialDirectory = Path.GetDirectoryName(Files[0].FullPath);
            }

            // A cancelled or null dialog result returns here, so Files and the stored previous
            // selection stay as they were.
            if (!DialogService.Instance.ShowOpenFileDialog(this, dialog).GetValueOrDefault(false))
                return;

            if (_previouslySelectedFiles != null)
            {
                // For example, previous {a, b} and new {b, c} gives true because a is gone, while
                // previous {a} and new {a, c} gives false.
                var selectionHasRemovedAtLeastOneFile = _previouslySelectedFiles.Any(file =>
                    !dialog.FileNames.Contains(file));

                // This runs only when the facade is a DbaFacade; the map-clear event fires before
                // unsaved entities are discarded.
                if (_dbSession.DbFacade is DbaFacade dbFacade && selectionHasRemovedAtLeastOneFile)
                {
                    OnClearMapRequired?.Invoke(this, EventArgs.Empty);

                    if (dbFacade.HaveUnsavedEntities())
                        dbFacade.DiscardUnsavedEntities();
                }
            }

            AddSelectedFiles(dialog.FileNames);
        }

        /// <summary>
        /// Rebuilds Files from scratch from the given paths. IsComplete ends true only if at least
        /// one file was added.
        /// </summary>
        internal void AddSelectedFiles(string[] fileNames)
        {
            using (new BusySection())
            {
                Files.Clear();
                IsComplete = false;
                foreach (var fileName in fileNames)
                {
                    var ext = Path.GetExtension(fileName);
                    // This is set on each pass, so it ends as the folder of the last path even
                    // when that file fails to load.
                    _lastDir = Path.GetDirectoryName(fileName);

                    IImportFile? importFile = null;
                    try
                    {
                        switch (FileType)
                        {
                            case ImportFileType.Document:
                                importFile = new DocumentImportFile(_dbSession, fileName);
                                break;
                            case ImportFileType.XLS:
                                // Extensions are tested in a fixed order and the first match wins;
                                // the same pattern is used for Raster and Survey.
                                if (XlsImportFile.IsValidExtension(ext, onlyCheckForXls: false))
                                {
                                    importFile = new XlsImportFile(_dbSession, fileName);
                                }
                                else if (DbfImportFile.IsValidExtension(ext))
                                {
                                    importFile = new DbfImportFile(_dbSession, fileName);
                                }
                                else if (TxtImportFile.IsValidExtension(ext))
                                {
                                    importFile = new TxtImportFile(_dbSession, fileName);
                                }
                                else if (MdbImportFile.IsValidExtension(ext))
                                {
                                    importFile = new MdbImportFile(_dbSession, fileName);
                                }
                                break;
                            case ImportFileType.Raster:
                                if (TifImportFile.IsValidExtension(ext))
                                {
                                    importFile = new TifImportFile(_dbSession, fileName);
                                }
                                else if (JpgImportFile.IsValidExtension(ext))
                                {
                                    importFile = new JpgImportFile(_dbSession, fileName);
                                }
                                else if (PngImportFile.IsValidExtension(ext))
                                {
                                    importFile = new PngImportFile(_dbSession, fileName);
                                }
                                else if (GifImportFile.IsValidExtension(ext))
                                {
                                    importFile = new GifImportFile(_dbSession, fileName);
                                }
                                break;
                            case ImportFileType.Survey:
                                if (IsdImportFile.IsValidExtension(ext))
                                {
                                    importFile = IsdImportFile.Load(_dbSession, fileName);
                                }
                                else if (GsiImportFile.IsValidExtension(ext))
                                {
                                    importFile = GsiImportFile.Load(_dbSession, fileName);
                                }
                                else if (ShpImportFile.IsValidExtension(ext))
                                {
                                    importFile = new ShpImportFile(_dbSession, fileName);
                                }
                                else if (XyzImportFile.IsValidExtension(ext))
                                {
                                    importFile = new XyzImportFile(_dbSession, fileName);
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // If a constructor or Load call throws, the message is shown as a warning
                        // and that path is skipped, so the remaining paths are still processed.
                        DialogService.Instance.ShowMessageBox(this, ex.Message, Strings.Import, MessageBoxButton.OK, MessageBoxImage.Warning);
                        continue;
                    }
                    // An extension that fits none of the branches for the current kind throws
                    // here. The throw is not caught, so it leaves Files partly filled and
                    // _previouslySelectedFiles unchanged.
                    if (importFile == null)
                        throw new NotSupportedException();

                    Files.Add(importFile);

                    // This is set after each successful add, so one loaded file is enough to
                    // complete the step.
                    IsComplete = true;
                }

                // The selection is recorded only when the loop finishes without an escaping
                // exception.
                _previouslySelectedFiles = fileNames.ToList();
            }
        }

        #endregion
    }
}
