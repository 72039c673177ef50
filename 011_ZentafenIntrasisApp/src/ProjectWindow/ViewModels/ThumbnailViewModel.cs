/*
 * Shows the thumbnails of a class's objects, or of a group node's children, in a document pane and
 * loads them on a background worker. Load or Refresh empties the view and drops the session.
 * SetDbSession then starts the worker, whose PopulateListView builds ThumbnailItemViewModels into
 * the locked _threadList and reports progress after each object. The progress handler copies new
 * entries into ListViewItems. The completion handler restarts the worker after a cancelled run, so
 * a session change during loading leads to a fresh pass. StatusBarText is recalculated on each
 * progress, completion and selection change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.Components.ViewModels;
using Zentafen.IntrasisApp.Docking;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Menus;
using MenuItem = Zentafen.UIBase.Menus.MenuItem;
using Zentafen.UIComponents;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
	public class ThumbnailViewModel: DocumentViewModel, GongSolutions.Wpf.DragDrop.IDropInfoBuilder, IDisposable
	{
		public ThumbnailViewModel
			(
			ICommand closeCommand,
			ICommand browseObjectCommand,
			ICommand addToSelectionCommand
			) : base(string.Empty, closeCommand, ImageCacheMgr.GetImage("Images"))
		{
			_browseObjectCommand = browseObjectCommand;
			_addToSelectionCommand = addToSelectionCommand;
			SelectedListViewItems = new Collection<ThumbnailItemViewModel>();
			// Keeps the selected/total count in StatusBarText current as the list box selection
			// changes.
			ListBoxSelectedItems.SelectionChanged += SelectedItems_SelectionChanged;
			ListViewItems = new ObservableCollection<ThumbnailItemViewModel>();
			_threadList = new List<ThumbnailItemViewModel>();
			// Thread
			if (_backgroundWorker == null)
			{
				// _backgroundWorker is static, so it is created only on the first construction and
				// shared by every instance.
				_backgroundWorker = new BackgroundWorker();
				_backgroundWorker.WorkerSupportsCancellation = true;
				_backgroundWorker.WorkerReportsProgress = true;
			}

			// Each instance adds its own handlers to the shared worker, and DisposeAndCleanUp
			// removes them again so a disposed view stops receiving its events.
			_backgroundWorker.DoWork += BackgroundWorker_DoWork;
			_backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
			_backgroundWorker.ProgressChanged += BackgroundWorker_ProgressChanged;
		}

		/// <summary>
		/// Points the view at a new class definition and tree node and empties it; nothing loads
		/// until SetDbSession is called, because PopulateListView returns early and StatusBarText
		/// stays empty without a session.
		/// </summary>
		public void Load(IClassDef classDef, ObjectTreeItemViewModel node)
		{
			Title = MakeTitle(node);
			_classDef = classDef;
			Node = node;
			_dbSession = null;
			ListViewItems.Clear();
			SelectedListViewItems.Clear();
		}
		public void Refresh()
		{
			_dbSession = null;
			ListViewItems.Clear();
			SelectedListViewItems.Clear();
		}
		public static string StatusBarTextProperty
		{
			get { return "StatusBarText"; }
		}
		public static string ListViewItemsProperty
		{
			get { return "ListViewItems"; }
		}
		/// <summary>
		/// Drops everything up to and including the first slash of the node name, so "a/b/c" gives
		/// Thumbnails + "/b/c"; a null node gives just Thumbnails.
		/// </summary>
		private static string MakeTitle(ObjectTreeItemViewModel node)
		{
			if (node != null)
			{
				if (node.Name.Contains("/"))
				{
					return Strings.Thumbnails + "/" + node.Name.Substring(node.Name.IndexOf("/", StringComparison.Ordinal) + 1);
				}
				return Strings.Thumbnails + "/" + node.Name;
			}
			return Strings.Thumbnails;
		}

		public ObjectTreeItemViewModel Node { get; private set; }
		public ObservableCollection<ThumbnailItemViewModel> ListViewItems { get; }
		public Collection<ThumbnailItemViewModel> SelectedListViewItems { get; }
		public string StatusBarText
		{
			get
			{
				if (_dbSession == null)
				{
					return string.Empty;
				}
				if (_backgroundWorker != null && _backgroundWorker.IsBusy)
				{
					// While the worker runs, ListViewItems.Count is the number of thumbnails shown
					// so far, since items are appended progressively.
					return string.Format(Strings.LoadingThumbnails_0_Loaded, ListViewItems.Count);
				}
				return string.Format(Strings.SelectedThumbnails_0_1, SelectedListViewItems.Count, ListViewItems.Count);
			}
		}
		/// <summary>
		/// Render the thumbnail size
		/// </summary>
		public int ThumbnailSize => 128;
		/// <summary>
		/// A running load is only cancelled here; BackgroundWorker_RunWorkerCompleted sees the
		/// cancellation and starts a new run, which reads this new _dbSession. Otherwise both lists
		/// are emptied and a run starts at once.
		/// </summary>
		public void SetDbSession(SessionBase dbSession)
		{
			_dbSession = dbSession;
			if (_backgroundWorker.IsBusy)
			{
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

		/// <summary>
		/// Raised through the synchronization context captured by RunWorkerAsync, and it merges
		/// _threadList into ListViewItems under the same lock the worker uses. An empty _threadList
		/// means a run has just begun, so the visible list is cleared. Otherwise only items not yet
		/// shown are appended, so repeated reports add no duplicates.
		/// </summary>
		private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			lock (_threadList)
			{
				if (_threadList.Count == 0)
				{
					ListViewItems.Clear();
				}

				foreach (var item in _threadList.Where(item => !ListViewItems.Contains(item)))
				{
					ListViewItems.Add(item);
				}
			}

			// show the label
			OnPropertyChanged(StatusBarTextProperty);
		}

		private void SelectedItems_SelectionChanged(object sender,
			SelectionChangedEventArgs e)
		{
			OnPropertyChanged(StatusBarTextProperty);
		}

		/// <summary>
		/// A cancelled run leaves a partial list, so that list is cleared and the worker restarts
		/// with the current session; a run that finished normally keeps its items.
		/// </summary>
		private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Cancelled)
			{
				ListViewItems.Clear();
			}
			OnPropertyChanged(StatusBarTextProperty);

			if (e.Cancelled && !_backgroundWorker.IsBusy)
			{
				_backgroundWorker.RunWorkerAsync();
			}
			// Re-evaluates command CanExecute, such as Delete, which depends on whether the worker
			// is busy.
			CommandManager.InvalidateRequerySuggested();
		}

		private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			CommandManager.InvalidateRequerySuggested();
			var worker = sender as BackgroundWorker;
			PopulateListView(worker, e);
		}

		/// <summary>
		/// Runs on the worker thread. The first ReportProgress, with an empty _threadList, clears
		/// the visible list. Cancellation is checked before and after fetching each image, so a
		/// pending cancel ends the loop and marks the run cancelled. Any exception is logged and
		/// swallowed, so the run completes without an error result.
		/// </summary>
		private void PopulateListView(BackgroundWorker worker, DoWorkEventArgs e)
		{
			try
			{
				lock (_threadList)
				{
					_threadList.Clear();
				}
				worker.ReportProgress(0);
				if (_dbSession == null)
				{
					return;
				}
				IEnumerable<IObject> listObject;
				// we are handling a system classdef e.g.
				// _thumbnail,
				// _mapfile,
				// _document, 
				// _mapproject,
				// _file.
				if (Node.NodeType != TreeItemNodeType.GroupNode)
				{
					// Class nodes list every object of the class, sorted by public id; group nodes
					// keep the order of their children.
					listObject = _dbSession.DbFacade.ListObjectsByClass(_classDef.MetaId);
					listObject = listObject.OrderBy(x => x.PublicId);
				}
				else // If we dont have a class we new to extract the objects by user selection
				{
					// we check against the originating sources.
					listObject = Node.Children.Select(node => node.GetSourceObject()).ToList();
				}
				
				// metaid could be different depending on the project version.
				var thumbnailMetaId = _dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeThumbnailMetaId);
				// Process images first. Always. 
				var res = _dbSession.DbFacade.ListThumbnailAttributeInfos(thumbnailMetaId);
				
				foreach (var obj in listObject)
				{
					if (worker.CancellationPending)
					{
						e.Cancel = true;
						break;
					}
					BitmapImage imageObject;
					var isImageInDb = false;
					// res maps an object id to values read by index: [0] is the thumbnail's blob
					// value id and [1] is 1 when the image is stored in the database. Objects
					// without an entry get their thumbnail from DocumentUtils instead.
					if (res.ContainsKey(obj.ObjectId))
					{
						var blobValueId = res[obj.ObjectId][0];
						isImageInDb = res[obj.ObjectId][1] == 1;
						var data = _dbSession.DbFacade.GetBinaryValue(blobValueId);
						imageObject = ImgUtils.ImageFromByteArray(data);
						// Freezing lets the bitmap, created here on the worker thread, be used by
						// the UI thread.
						imageObject?.Freeze();

					}
					else
					{
						imageObject = DocumentUtils.GetThumbnailFromObject(obj, _dbSession);
					}
					if (worker.CancellationPending)
					{
						e.Cancel = true;
						break;
					}

					// Objects with no obtainable thumbnail are skipped, but each one still
					// triggers a progress report.
					if (imageObject != null)
					{
						var vm = new ThumbnailItemViewModel(_dbSession, imageObject, obj.PublicId, isImageInDb, false, ContextMenuBuilder);

						lock (_threadList)
						{
							_threadList.Add(vm);
						}
					}
					worker.ReportProgress(0);
				}
				// If no object produced a thumbnail, a single placeholder with public id -1 and
				// the NoThumbnails128 image is added, and every context menu command is disabled
				// for it.
				if (_threadList.Count != 0)
				{
					return;
				}
				var noImageDummyFile = ImageCacheMgr.GetImage("NoThumbnails128");
				var noMapsVm = new ThumbnailItemViewModel(_dbSession, noImageDummyFile, -1, false, true, ContextMenuBuilder);

				lock (_threadList)
				{
					_threadList.Add(noMapsVm);
				}
				worker.ReportProgress(0);
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		/// <summary>
		/// The ThumbnailItemViewModel constructor calls this, and PopulateListView runs that
		/// constructor on the worker thread, so the first three menu items are built on the UI
		/// thread through Dispatcher.Invoke. Every command is disabled for the -1 placeholder, and
		/// Delete is also disabled while a load is running.
		/// </summary>
		private List<MenuItem> ContextMenuBuilder(ThumbnailItemViewModel item)
		{
			if (item == null)
			{
				return null;
			}

			var menu = new List<MenuItem>();

			Application.Current.Dispatcher.Invoke(() =>
			{
				menu.Add(new MenuItemCommand(
					Strings.Browse,
					ImageCacheMgr.GetImage("TableBrowse"),
					new RelayCommand(p => BrowseAction(item),
						s => item.ObjectPublicId != -1)));

				menu.Add(new MenuItemCommand(
					Strings.AddToSelectionFolder,
					ImageCacheMgr.GetImage("AddToSelectionsFolder"),
					new RelayCommand(p => AddToSelectionFolderAction(item),
						s => item.ObjectPublicId != -1)));

				menu.Add(new MenuItemCommand(
					Strings.Delete,
					ImageCacheMgr.GetImage("Cross"),
					new RelayCommand(p => DeleteAction(item),
						s => item.ObjectPublicId != -1 && !_backgroundWorker.IsBusy)));
			});


			menu.Add(new MenuItemCommand(
				Strings.View,
				new RelayCommand(p => ViewAction(item),
				s => item.ObjectPublicId != -1),
				false));

			return menu.Count > 0 ? menu : null;
		}

		private void BrowseAction(ThumbnailItemViewModel item)
		{
			if (item == null)
			{
				return;
			}

			_browseObjectCommand.Execute(item.ObjectPublicId);
		}

		/// <summary>
		/// With a non-empty selection the command receives a List of public ids and the clicked
		/// item is ignored; otherwise it receives the clicked item's single int id.
		/// </summary>
		private void AddToSelectionFolderAction(ThumbnailItemViewModel item)
		{
			if (SelectedListViewItems.Count > 0)
			{
				_addToSelectionCommand.Execute(SelectedListViewItems.Select(o => o.ObjectPublicId).ToList());
			}
			else if (item != null)
			{
				_addToSelectionCommand.Execute(item.ObjectPublicId);
			}
		}

		/// <summary>
		/// Asks for confirmation, then removes the item from the view before deleting the object in
		/// a ReadCommitted transaction. On failure the transaction is rolled back, the error is
		/// passed to HandleDbTransactionException, and the exception is rethrown.
		/// </summary>
		private void DeleteAction(ThumbnailItemViewModel item)
		{
			var question = string.Format(Strings.AreYouSureThatYouWantToDeleteObject_FromTheDatabase, item.ObjectPublicId);
			if (DialogService.Instance.ShowMessageBox(this, question, Strings.Intrasis, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
			{
				return;
			}

			var obj = _dbSession.DbFacade.GetObjectByPublicId(item.ObjectPublicId);

			ListViewItems.Remove(item);
			var transaction = _dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
			try
			{
				_dbSession.DbFacade.DataDAO.DeleteObject(obj, Strings.Thumbnails);

				// Commit the deletion.
				transaction.Commit();
			}
			catch (Exception ex)
			{
				transaction.Rollback();
				this.HandleDbTransactionException(ex, _dbSession);
				throw;
			}
		}

		private void ViewAction(ThumbnailItemViewModel item)
		{
			// The -1 placeholder has no object to load, so it only logs and returns.
			if (item.ObjectPublicId == -1)
			{
				Kernel32.DebugLog("ViewAction(item.ObjectPublicId is -1)");
				return;
			}

			var objShow = _dbSession.DbFacade.GetObjectByPublicId(item.ObjectPublicId);
			// A false result from ViewDocumentFromObject is reported as the stored image path not
			// being found.
			if (!DocumentUtils.ViewDocumentFromObject(objShow, _dbSession, DialogService.Instance))
			{
				DialogService.Instance.ShowMessageBox(this,
					Strings.IntrasisCantFindTheImageUsingThePathStoredInTheDatabase,
					Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}

		/// <summary>
		/// Disposes each item in both the visible list and _threadList, which releases their bitmap
		/// streams, and raises ListViewItemsProperty so bindings refresh.
		/// </summary>
		public virtual void Dispose()
		{
			if (ListViewItems != null)
			{
				foreach (var item in ListViewItems)
				{
					item.Dispose();
				}
				ListViewItems.Clear();
				OnPropertyChanged(ListViewItemsProperty);
			}

			if (_threadList != null)
			{
				lock (_threadList)
				{
					foreach (var item in _threadList)
					{
						item.Dispose();
					}
					_threadList.Clear();
				}
			}

			// Forces collection and finalization now, and again through the dispatcher at
			// ApplicationIdle priority, so memory held by the released bitmaps is reclaimed.
			GC.Collect();
			GC.WaitForPendingFinalizers();
			Application.Current.Dispatcher.Invoke(() =>
			{
				GC.Collect();
				GC.WaitForPendingFinalizers();
			}, System.Windows.Threading.DispatcherPriority.ApplicationIdle);

			base.Dispose();
		}

		/// <summary>
		/// Clears state and detaches this instance's handlers from the shared static worker; the
		/// worker itself is neither cancelled nor disposed here.
		/// </summary>
		protected override void DisposeAndCleanUp()
		{
			base.DisposeAndCleanUp();
			ListViewItems.Clear();
			SelectedListViewItems.Clear();
			lock (_threadList)
			{
				_threadList.Clear();
			}
			_dbSession = null;
			Node = null;
			_classDef = null;
			if (_backgroundWorker != null)
			{
				_backgroundWorker.DoWork -= BackgroundWorker_DoWork;
				_backgroundWorker.RunWorkerCompleted -= BackgroundWorker_RunWorkerCompleted;
				_backgroundWorker.ProgressChanged -= BackgroundWorker_ProgressChanged;
			}
		}

		private readonly ICommand _browseObjectCommand;
		private readonly ICommand _addToSelectionCommand;
		private SessionBase _dbSession;
		private IClassDef _classDef;
		private static BackgroundWorker _backgroundWorker;
		/// <summary>
		/// Staging list that the worker thread fills and the progress handler copies into
		/// ListViewItems; both lock on it.
		/// </summary>
		private readonly List<ThumbnailItemViewModel> _threadList;

		/// <summary>
		/// Returns null for every drag event.
		/// </summary>
		public GongSolutions.Wpf.DragDrop.IDropInfo CreateDropInfo(object sender, DragEventArgs e,
			GongSolutions.Wpf.DragDrop.DragInfo dragInfo,
			GongSolutions.Wpf.DragDrop.EventType eventType)
		{
			return null;
		}
	}
}
