/*
 * Shows document thumbnails for the current object and for the objects related to it as parents
 * and children, loading them on a BackgroundWorker so the UI stays responsive. The worker reads
 * through a cloned session and adds items to the locked list _threadList. Each ReportProgress lets
 * the ProgressChanged handler copy new items into ListViewItems. Reload cancels a running pass,
 * and the completion handler then clears the view and restarts, so the new pass reads the latest
 * _currentObjectId. When nothing is found, a placeholder with public id -1 is shown. Context-menu
 * actions use the UI session; delete removes the file data in a transaction, refreshes both
 * sessions and reloads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Zentafen.Common;
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Menus;
using Zentafen.UIComponents;
using NLog;

namespace Zentafen.IntrasisApp.ObjectBrowser.ViewModels
{
 public class DocumentTabViewModel : ObjectBrowserTabItemViewModel
 {
  /// <summary>
  /// Receives either a single public id or a list of public ids, depending on whether items are
  /// selected.
  /// </summary>
  private readonly ICommand _addToSelectionCommand;
  private readonly BackgroundWorker _backgroundWorker;
  /// <summary>
  /// Session used on the UI thread for delete and view, and handed to every thumbnail item.
  /// </summary>
  private readonly SessionBase _dbSession;
  private readonly SessionBase _dbSessionWorker;
  private readonly bool _isReadOnly;
  private readonly ObjectBrowserWindowViewModel _parentWindow;
  /// <summary>
  /// Items built on the worker thread; every access is made under lock(_threadList), and
  /// ProgressChanged copies them into ListViewItems.
  /// </summary>
  private readonly List<ThumbnailItemViewModel> _threadList;
  /// <summary>
  /// Only the id crosses threads; DoWork loads the object again through the worker session.
  /// </summary>
  private int _currentObjectId;
  private IObject _currentObject;

  public DocumentTabViewModel(IObject currentObject, SessionBase dbSession, bool isReadOnly, ObjectBrowserWindowViewModel parentWindow, ICommand addToSelectionCommand)
   : base(Strings.Documents)
  {
   _isReadOnly = isReadOnly;
   _parentWindow = parentWindow;
   _addToSelectionCommand = addToSelectionCommand;
   ZentafenOptions.Instance.PropertyChanged += IntrasisOptions_PropertyChanged;

   ListViewItems = new ObservableCollection<ThumbnailItemViewModel>();
   _dbSession = dbSession;

   // I need to clone the session for the Worker thread, because only one thread can utilize the session.
   _dbSessionWorker = dbSession.CloneSession(DialogService.Instance) as SessionBase;
   _threadList = new List<ThumbnailItemViewModel>();
   if (_backgroundWorker == null)
   {
    _backgroundWorker = new BackgroundWorker();

    // Register if you want it to be a Cancelbel Thread
    _backgroundWorker.WorkerSupportsCancellation = true;

    // Register if you want it to be able to update the progress of the user relative to the completeness of the task.
    _backgroundWorker.WorkerReportsProgress = true;
   }

   _backgroundWorker.DoWork += BackgroundWorker_DoWork;
   _backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
   _backgroundWorker.ProgressChanged += BackgroundWorker_ProgressChanged;

   // Starts the first load at once, which is why the worker handlers are attached above first.
   Reload(currentObject, dbSession);
  }

  public static string FontSizeProperty
  {
   get { return "FontSize"; }
  }

  public ObservableCollection<ThumbnailItemViewModel> ListViewItems { get; }
  /// <summary>
  /// Replaced by a new empty collection on every Reload; Browse, View and Delete are enabled only
  /// while it holds fewer than two entries.
  /// </summary>
  public Collection<ThumbnailItemViewModel> SelectedListViewItems { get; private set; }

  public int ThumbnailSize
  {
   get { return 128; }
  }

  public override void Dispose()
  {
   base.Dispose();
   if (_backgroundWorker == null)
   {
    return;
   }

   _backgroundWorker.DoWork -= BackgroundWorker_DoWork;
   _backgroundWorker.RunWorkerCompleted -= BackgroundWorker_RunWorkerCompleted;
  }

  public void Reload(IObject currentObject, SessionBase dbSession)
  {
   // Set before the busy check so that a pass restarted after cancellation picks up this id.
   _currentObjectId = currentObject.ObjectId;
   SelectedListViewItems = new Collection<ThumbnailItemViewModel>();
   // RunWorkerAsync cannot be called while IsBusy, so cancellation only sets a flag and
   // RunWorkerCompleted does the clear and restart.
   if (_backgroundWorker.IsBusy)
   {
    // Then abort, then redraw
    _backgroundWorker.CancelAsync();
   }
   else
   {
    lock (_threadList)
    {
     _threadList.Clear();
    }

    ListViewItems.Clear();

    _backgroundWorker.RunWorkerAsync();
   }
  }

  private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
  {
   // Can't Touche the UI objects, since that belongs to another thread.
   lock (_threadList)
   {
    // Clears whenever the shared list holds at most one item, that is at the start of a pass or
    // after its first item, so items left from an earlier pass disappear; Contains then skips
    // items already copied by an earlier report.
    if (_threadList.Count <= 1)
    {
     ListViewItems.Clear();
    }

    foreach (ThumbnailItemViewModel t in _threadList)
    {
     if (!ListViewItems.Contains(t))
     {
      ListViewItems.Add(t);
     }
    }
   }
  }

  private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
  {
   // Only a cancelled run restarts. Example: Reload(A) then Reload(B) while A loads; A's pass
   // stops, this handler restarts, and DoWork loads B.
   if (e.Cancelled)
   {
    lock (_threadList)
    {
     _threadList.Clear();
    }

    ListViewItems.Clear();

    _backgroundWorker.RunWorkerAsync();
   }
  }

  private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
  {
   var worker = sender as BackgroundWorker;
   // Reads _currentObjectId when the pass starts, so the object loaded is the one set by the
   // latest Reload.
   _currentObject = _dbSessionWorker.DbFacade.Get<IObject>(_currentObjectId);
   PopulateListView(worker, e);
  }

  private void PopulateListView(BackgroundWorker worker, DoWorkEventArgs e)
  {
   try
   {
    // Reset per pass; AddDocumentsForObject sets it back to true for each thumbnail it adds.
    HasContent = false;
    lock (_threadList)
    {
     _threadList.Clear();
    }

    // Reporting with the list emptied makes ProgressChanged clear the view.
    worker.ReportProgress(0);

    if (_dbSessionWorker == null)
    {
     return;
    }

    // The main object goes first, then each Parent relation, then each Children relation, with
    // cancellation checked after each object.
    AddDocumentsForObject(worker, _currentObject, true);

    if (worker.CancellationPending)
    {
     e.Cancel = true;
     return;
    }

    if (_currentObject?.Parent != null)
    {
     foreach (IObjectRel objectRel in _currentObject.Parent)
     {
      IObject theObject = _dbSessionWorker.DbFacade.Get<IObject>(objectRel.Parent.ObjectId);
      AddDocumentsForObject(worker, theObject, false);
      if (worker.CancellationPending)
      {
       e.Cancel = true;
       return;
      }
     }
    }

    if (_currentObject?.Children != null)
    {
     foreach (IObjectRel objectRel in _currentObject.Children)
     {
      IObject theObject = _dbSessionWorker.DbFacade.Get<IObject>(objectRel.Child.ObjectId);
      AddDocumentsForObject(worker, theObject, false);
      if (worker.CancellationPending)
      {
       e.Cancel = true;
       return;
      }
     }
    }

    int count = 0;
    lock (_threadList)
    {
     count = _threadList.Count;
    }

    // No thumbnails anywhere: a placeholder item is shown instead.
    if (count == 0)
    {
     // Display no document, but let the user link to other documents.

     BitmapImage noDocumensImage = ImageCacheMgr.GetImage("NoThumbnails128");
     // Frozen bitmaps can be read from the UI thread even though this one was obtained on the
     // worker thread.
     noDocumensImage.Freeze();

     // Public id -1 marks the placeholder; ContextMenuBuilder gives it no menu, and every action
     // returns early on -1.
     var item = new ThumbnailItemViewModel(_dbSession, noDocumensImage, -1, false, true, ContextMenuBuilder);
     if (worker.CancellationPending)
     {
      e.Cancel = true;
      return;
     }
     lock (_threadList)
     {
      _threadList.Add(item);
     }

     worker.ReportProgress(0);
    }
    
   }
   catch (Exception ex)
   {
    // Exceptions are logged and swallowed, so RunWorkerCompleted reports no error and the view
    // keeps whatever was already reported.
    Kernel32.DebugLog(ex.ToString());
   }
  }

  private bool AddDocumentsForObject(BackgroundWorker worker, IObject obj, bool isMainItem)
  {
   try
   {
    if (worker.CancellationPending) return false;
    // Cancellation is checked before and after reading the thumbnail; a null image means the
    // object adds nothing and the method returns false.
    BitmapImage image = DocumentUtils.GetThumbnailFromObject(obj, _dbSessionWorker);
    if (worker.CancellationPending) return false;

    if (image != null)
    {
     // The item holds the UI session, not the worker session, because its actions run on the UI
     // thread.
     var item = new ThumbnailItemViewModel(_dbSession, image, obj.PublicId, null, isMainItem, ContextMenuBuilder);
     lock (_threadList)
     {
      _threadList.Add(item);
     }

     worker.ReportProgress(0);
     HasContent = true;
     return true;
    }
   }
   catch (Exception ex)
   {
    Kernel32.DebugLog(ex.ToString());
   }
   return false;
  }
  
  /// <summary>
  /// Returns null for a null item or the placeholder, since no menu entries are built for either.
  /// </summary>
  private List<MenuItem> ContextMenuBuilder(ThumbnailItemViewModel item)
  {
   if (item == null)
   {
    return null;
   }

   var menu = new List<MenuItem>();

   if (item.ObjectPublicId != -1)
   {
    // Invoke runs on the UI dispatcher and blocks until done, so the commands are created there
    // and the menu is filled before the count check below.
    Application.Current.Dispatcher.Invoke(() =>
    {
     menu.Add(new MenuItemCommand(
      Strings.AddToSelectionFolder,
      new RelayCommand(_ => AddToSelectionFolderAction(item),
       _ => !_isReadOnly && !(item.ObjectPublicId == -1)),
      false));

     menu.Add(new MenuItemCommand(
      Strings.Browse,
      new RelayCommand(_ => BrowseAction(item),
       _ => item.ObjectPublicId != -1 && SelectedListViewItems.Count < 2),
      false));

     menu.Add(new MenuItemCommand(
      Strings.View,
      new RelayCommand(_ => ViewAction(item),
       _ => item.ObjectPublicId != -1 && SelectedListViewItems.Count < 2),
      false));

     // Delete needs write access, at most one selected item and item.InDatabase, which
     // DeleteAction clears after deleting.
     menu.Add(new MenuItemCommand(
      Strings.DeleteDocumentFromDatabase, ImageCacheMgr.GetImage("Cross"),
      new RelayCommand(_ => DeleteAction(item),
       _ => !_isReadOnly && item.ObjectPublicId != -1 && SelectedListViewItems.Count < 2 && item.InDatabase)));
    });
   }

   if (menu.Count == 0)
   {
    return null;
   }

   return menu;
  }

  private void DeleteAction(ThumbnailItemViewModel item)
  {
   if (item == null || item.ObjectPublicId == -1)
   {
    return;
   }

   var ino = _dbSession.DbFacade.GetObjectByPublicId(item.ObjectPublicId);
   // Collects every stored blob of the object plus its file-name attribute, if present, so both
   // are removed together.
   var attribs = _dbSession.DbFacade.GetExistingBlobs(ino, BLOBType.All).ToList();
   int fileAttributeMetaId = _dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeFileNameMetaId);
   var mainAttribute = ino.GetAttribute(fileAttributeMetaId);
   if (mainAttribute != null)
   {
    attribs.Add(mainAttribute);
   }

   // All removals share one transaction; on failure it is rolled back, handled and rethrown, so
   // the item stays in the list.
   IDbTransaction trans = _dbSession.DbFacade.BeginTransaction();
   try
   {
    foreach (IAttribute attribute in attribs)
    {
     _dbSession.DbFacade.DataDAO.DeleteAttributeValue(attribute);
     ((Zentafen.DataAccess.Entities.Object)ino).RemoveAttribute(attribute);
     _dbSession.DbFacade.Evict(attribute);
    }

    trans.Commit();
   }
   catch (Exception e)
   {
    trans.Rollback();
    this.HandleDbTransactionException(e, _dbSession);
    throw;
   }

   item.InDatabase = false;
   ListViewItems.Remove(item);
   CommandManager.InvalidateRequerySuggested();
   _dbSession.DbFacade.Refresh(ino);

   // The worker session loads objects separately, so its copy is refreshed too before the next
   // pass reads it.
   var otherIno = _dbSessionWorker.DbFacade.Get<IObject>(ino.ObjectId);
   if (otherIno != null)
   {
    _dbSessionWorker.DbFacade.Refresh(otherIno);
   }
   // Reload centres the tab on the object whose document was deleted, which may be a parent or
   // child rather than the previous current object.
   Reload(ino, _dbSession);
  }

  private void AddToSelectionFolderAction(ThumbnailItemViewModel item)
  {
   // A selection takes priority and sends a list of ids; otherwise only the clicked item's id is
   // sent.
   if (SelectedListViewItems.Count > 0)
   {
    _addToSelectionCommand.Execute(SelectedListViewItems.Select(i => i.ObjectPublicId).ToList());
   }
   else if (item != null)
   {
    _addToSelectionCommand.Execute(item.ObjectPublicId);
   }
  }

  private void BrowseAction(ThumbnailItemViewModel item)
  {
   if (item.ObjectPublicId != -1)
   {
    // Setting the parent window's object name to the invariant-culture id string navigates to that
    // object.
    _parentWindow.ObjectName = item.ObjectPublicId.ToString(CultureInfo.InvariantCulture);
   }
  }

  private void ViewAction(ThumbnailItemViewModel item)
  {
   if (item.ObjectPublicId == -1)
   {
    Kernel32.DebugLog("ViewAction(item.ObjectPublicId == -1)");
    return;
   }

   // The UI session looks up the object and reads the document.
   if (!DocumentUtils.ViewDocumentFromObject(_dbSession.DbFacade.GetObjectByPublicId(item.ObjectPublicId), _dbSession, DialogService.Instance))
   {
    DialogService.Instance.ShowMessageBox(this, Strings.IntrasisCantFindTheImageUsingThePathStoredInTheDatabase, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Exclamation);
   }
  }

  private void ConnectToDocumentReferenceAction(ThumbnailItemViewModel item)
  {
   DialogService.Instance.ShowMessageBox(this, "This is an option (50), and is not implemented.", Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);
  }

  public int FontSize
  {
   get { return ZentafenOptions.Instance.WindowTextSize; }
  }

  /// <summary>
  /// Forwards text-size option changes as FontSize changes so bound views re-read it.
  /// </summary>
  private void IntrasisOptions_PropertyChanged(object sender, PropertyChangedEventArgs e)
  {
   if (e.PropertyName == ZentafenOptions.WindowTextSizeProperty)
   {
    OnPropertyChanged(FontSizeProperty);
   }
  }

  /// <summary>
  /// Detaches all three worker handlers and the options handler so neither keeps this instance
  /// alive.
  /// </summary>
  protected override void DisposeAndCleanUp()
  {
   base.DisposeAndCleanUp();
   _currentObject = null;
   if (_backgroundWorker != null)
   {
    _backgroundWorker.DoWork -= BackgroundWorker_DoWork;
    _backgroundWorker.RunWorkerCompleted -= BackgroundWorker_RunWorkerCompleted;
    _backgroundWorker.ProgressChanged -= BackgroundWorker_ProgressChanged;
   }
   ZentafenOptions.Instance.PropertyChanged -= IntrasisOptions_PropertyChanged;
  }
 }
}
