using Npgsql;

using Zentafen.DataAccess;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.DatabaseSearch.Data;
using Zentafen.DatabaseSearch.Dialogs;
using Zentafen.DatabaseSearch.Properties;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.FolderBrowse;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.OpenFile;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.SaveFile;
using Zentafen.Import.Utils;
using Zentafen.UIComponents.Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using Zentafen.Map;

using MapWinGIS;

namespace Zentafen.DatabaseSearch.ViewModels
{
	public class MainWindowViewModel : BaseViewModel
	{
		#region Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _title;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _statusBarText;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _connectionInfo;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _haveConnection;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _searchQuery;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _selectedTabIndex;

		private DataTable _searchResult;
		private DbMgr _dbMgr;
		private readonly DbSearch _search;

		private readonly AutoResetEvent _searchDoneEvent;
		private bool _queryIsRunning;
		private bool _geometrySearchResult;

		private DbThreadPool _threadPool;

		private const int VK_F5 = 0x74;
		#endregion

		#region Constructors

		public MainWindowViewModel()
		{
			Title = Strings.ZentafenServerSearch;
			_connectionInfo = "";
			SearchQuery = DbMgr.SELECT_USERS_SQL;
			SelectedTabIndex = 1;
			_search = new DbSearch();
			_searchResult = null;
			_threadPool = new DbThreadPool(30, 30);
			_searchDoneEvent = new AutoResetEvent(false);

			DbMgr.Init();

			DbTreeViewModel = new DbTreeViewModel(this);
			DbTreeViewModel.PropertyChanged += DbTreeViewModel_PropertyChanged;
			DbTreeViewModel.OnSelectedTemplateDatabase += DbTreeViewModel_OnSelectedTemplateDatabase;

			ClassAttributeSearchViewModel = new ClassAttributeSearchViewModel();

			ConnectToServerCommand = new RelayCommand(ConnectToServerAction);
			SelectDatabasesFromFileCommand = new RelayCommand(SelectDatabasesFromFileAction, _ => DbTreeViewModel.DatabaseCount > 0);
			SearchCommand = new RelayCommand(SearchAction, _ => !QueryIsRunning
													&& ((SelectedTabIndex == 0
															&& !string.IsNullOrWhiteSpace(SearchQuery)
															&& SearchQuery.Length > 20)
														|| (SelectedTabIndex == 1 && DbTreeViewModel.DatabaseCount > 0)));
			SaveCommand = new RelayCommand(SaveAction, _ => SearchResult?.Rows?.Count > 0);
			ExportToExcelCommand = new RelayCommand(ExportToExcelAction, _ => SearchResult?.Rows?.Count > 0);
			ExportToGeodatabaseCommand = new RelayCommand(ExportToGeodatabaseAction, _ => GeometrySearchResult && SearchResult?.Rows?.Count > 0);
			ListUsersCommand = new RelayCommand(ListUsersAction);
			ValidateGeometryCommand = new RelayCommand(ValidateGeometryAction);
			ValidateClassSymbolsCommand = new RelayCommand(ValidateClassSymbolsAction);
			ListZentafenDatabasesCommand = new RelayCommand(ListZentafenDatabasesAction);
			ClearConnectionsCommand = new RelayCommand(ClearConnectionsAction);

			ThreadPool.GetMinThreads(out var workerThreads, out var completionPortThreads);
			Kernel32.DebugLog("MinThreads workerThreads: {0}, completionPortThreads: {1}", workerThreads, completionPortThreads);
			ThreadPool.SetMaxThreads(50, 50);
			ThreadPool.GetMaxThreads(out workerThreads, out completionPortThreads);
			Kernel32.DebugLog("MaxThreads workerThreads: {0}, completionPortThreads: {1}", workerThreads, completionPortThreads);
			Kernel32.DebugLog("Environment.ProcessorCount: {0}", Environment.ProcessorCount);
		}


		#endregion

		#region Properties

		public static string TitleProperty { get { return "Title"; } }
		public static string StatusBarTextProperty { get { return "StatusBarText"; } }
		public static string ConnectionInfoProperty { get { return "ConnectionInfo"; } }
		public static string HaveConnectionProperty { get { return "HaveConnection"; } }
		public static string SearchQueryProperty { get { return "SearchQuery"; } }
		public static string SearchResultProperty { get { return "SearchResult"; } }
		public static string GeometrySearchResultProperty { get { return "GeometrySearchResult"; } }
		public static string QueryIsRunningProperty { get { return "QueryIsRunning"; } }
		public static string SelectedTabIndexProperty { get { return "SelectedTabIndex"; } }

		public static bool IsDebugBuild
		{
			get
			{
#if DEBUG
				return true;
#else
				return false;
#endif
			}
		}

		// Save for next startup
		public double WindowHeight { get { return Options.Height; } set { Options.Height = value; } }
		public double WindowWidth { get { return Options.Width; } set { Options.Width = value; } }
		public double WindowLeft { get { return Options.Left; } set { Options.Left = value; } }
		public double WindowTop { get { return Options.Top; } set { Options.Top = value; } }
		public WindowState WindowState { get => Options.WindowState; set => Options.WindowState = value; }
		public GridLength GridSplitterWidth { get => Options.SplitterWith; set => Options.SplitterWith = value; }

		public string Title
		{
			get => _title;
			set
			{
				_title = value;
				OnPropertyChanged(TitleProperty);
			}
		}

		public string StatusBarText
		{
			get => _statusBarText;
			set
			{
				_statusBarText = value;
				OnPropertyChanged(StatusBarTextProperty);
			}
		}

		public int SqlTextFontSize { get => 12; }

		public string ConnectionInfo
		{
			get => _connectionInfo;
			set
			{
				_connectionInfo = value;
				OnPropertyChanged(ConnectionInfoProperty);
			}
		}
		public bool HaveConnection
		{
			get => _haveConnection;
			set
			{
				_haveConnection = value;
				OnPropertyChanged(HaveConnectionProperty);
			}
		}

		public string SearchQuery
		{
			get => _searchQuery;
			set
			{
				_searchQuery = value;
				OnPropertyChanged(SearchQueryProperty);
			}
		}

		public ClassAttributeSearchViewModel ClassAttributeSearchViewModel { get; }
		public int TemplateSrid { get; private set; }

		public DataTable SearchResult
		{
			get => _searchResult;
			set
			{
				_searchResult = value;
				OnPropertyChanged(SearchResultProperty);
			}
		}
		public bool GeometrySearchResult
		{
			get => _geometrySearchResult;
			set
			{
				_geometrySearchResult = value;
				OnPropertyChanged(GeometrySearchResultProperty);
			}
		}

		public bool QueryIsRunning
		{
			get => _queryIsRunning;
			set
			{
				_queryIsRunning = value;
				OnPropertyChanged(QueryIsRunningProperty);
			}
		}

		public int SelectedTabIndex
		{
			get => _selectedTabIndex;
			set
			{
				_selectedTabIndex = value;
				OnPropertyChanged(SelectedTabIndexProperty);
			}
		}
		public DbTreeViewModel DbTreeViewModel { get; }

		#endregion

		#region Commands

		public ICommand ConnectToServerCommand { get; }
		public ICommand SelectDatabasesFromFileCommand { get; }
		public ICommand SearchCommand { get; }
		public ICommand SaveCommand { get; }
		public ICommand ExportToExcelCommand { get; }
		public ICommand ExportToGeodatabaseCommand { get; }
		public ICommand ListUsersCommand { get; }
		public ICommand ValidateGeometryCommand { get; }
		public ICommand ValidateClassSymbolsCommand { get; }
		public ICommand ListZentafenDatabasesCommand { get; }
		public ICommand ClearConnectionsCommand { get; }

		private void DbTreeViewModel_OnSelectedTemplateDatabase(object sender, DbTreeItemViewModel dbTreeItem)
		{
			var dbaSession = DbaSession.CreateGuestSession(DialogService.Instance, Strings.ZentafenServerSearch, dbTreeItem.PgDatabase);
			TemplateSrid = ClassAttributeSearchViewModel.Initialize(dbaSession);
		}

		private void DbTreeViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == DbTreeViewModel.DatabaseCountProperty)
			{
				StatusBarText = string.Format(Strings.Found_0_Databases, DbTreeViewModel.DatabaseCount);
			}
		}

		private void ConnectToServerAction(object param)
		{
			try
			{
				var model = new ConnectToServerDialogViewModel();
				var dialogResult = DialogService.Instance.ShowDialog<ConnectToServerDialog>(this, model);
				if (!dialogResult.HasValue || !dialogResult.Value)
				{
					return;
				}

				_dbMgr?.Close();
				DbMgr.ClearConnections();
				_threadPool?.Dispose();

				_dbMgr = model.GetDbManager();
				_dbMgr.MakeInitialDbMgr();

				var connected = _dbMgr?.PostgreSqlVersion != null;
				if (connected)
				{
					ConnectionInfo = string.Format(Strings.ConnectedTo_0_PostgreSQL_Version_1, _dbMgr.ServerAndPort, _dbMgr.PostgreSqlVersion);
					Title = Strings.ZentafenServerSearch + " [" + _dbMgr.ServerAndPort + "]";
				}
				else
				{
					ConnectionInfo = "";
				}
				HaveConnection = connected;
				_threadPool = new DbThreadPool(30, 30);
				ProgressDialogManager.ShowProgress(this, Strings.IdentifyingZentafenDatabases, Strings.IdentifyingZentafenDatabasesOnPostgreSQLServer, ProgressType.Indeterminate);
				TaskUtils.WaitWithPumping(DbTreeViewModel.LoadTree(_dbMgr));
				ProgressDialogManager.CloseProgress();
				ClassAttributeSearchViewModel.Initialize(null);
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				ProgressDialogManager.CloseProgress();
			}
			DbMgr.ThreadCheckEnabled = true;
		}

		private void SelectDatabasesFromFileAction(object param)
		{
			var model = new OpenFileDialogViewModel();
			var filterBuilder = new FileDialogFilterBuilder();
			filterBuilder.Add(@"Text (Tab delimited)", ".txt");
			filterBuilder.Add(@"CSV (Comma delimited)", ".csv");
			model.Filter = filterBuilder.GetFilter(AllOptions.AllSupported);
			model.DefaultExt = filterBuilder.GetDefaultExt();
			model.Multiselect = false;
			model.Title = @"Select text file to load database selection from";
			var dialogResult = DialogService.Instance.ShowOpenFileDialog(this, model);
			if (!dialogResult.HasValue || !dialogResult.Value)
			{
				return;
			}
			using (var reader = new StreamLineReader(model.FileName))
			{
				var strings = new List<string>();
				while (true)
				{
					var s = reader.ReadLine();
					if (s == null)
					{
						break;
					}
					strings.Add(s);
				}
				DbTreeViewModel.SelectByList(strings);
				reader.Close();
			}
		}

		private void SearchAction(object param)
		{
			uint start;
			int lastCount;
			try
			{
				QueryIsRunning = true;
				GeometrySearchResult = false;
				var geometry = ClassAttributeSearchViewModel.GeometrySearch;
				SearchQuery = _search.SetQuery(SearchQuery, SelectedTabIndex == 1 ? ClassAttributeSearchViewModel : null, geometry);

				List<PgDatabase> databases;
				if (DbTreeViewModel.DatabaseCount == 0)
				{
					if (_dbMgr?.Database != null)
						databases = new List<PgDatabase>() { _dbMgr.PgDatabase };
					else
						return;
				}
				else if (DbTreeViewModel.DatabaseCount > 0)
				{
					databases = DbTreeViewModel.ListDatabases();
				}
				else
					return;

				Mouse.OverrideCursor = Cursors.Wait;

				ThreadPool.SetMaxThreads(40, 40);
				StatusBarText = string.Format(Strings.RunningQueryAgainst_0_Databases, databases.Count);
				start = Kernel32.GetTickCount();
				_search.Start(_threadPool, databases, () => Application.Current.Dispatcher?.Invoke(AddQueuedRows));
				SearchResult = _search.SearchResult;
				lastCount = _search.QueryCount;
				TaskUtils.WaitWithPumping(Task.Factory.StartNew(() =>
				{
					while (_search.QueryCount > 0)
					{
						Thread.Sleep(10);
						if (lastCount != _search.QueryCount)
						{
							StatusBarText = string.Format(Strings.RunningQueryAgainst_0_Databases_1_Left, databases.Count, _search.QueryCount);
						}
						lastCount = _search.QueryCount;
					}
					var seconds = (Kernel32.GetTickCount() - start) / 1000.0;
					StatusBarText = string.Format(Strings._0_rowsIn_1_seconds, _searchResult.Rows.Count, seconds.ToString("0.0"));
					Application.Current.Dispatcher?.Invoke(() => { Mouse.OverrideCursor = null; });
					_searchDoneEvent.Set();
				}));

				GeometrySearchResult = _searchResult.Rows.Count > 0 && geometry;
				if (_search.Errors.Count > 0)
				{
					DialogService.Instance.ShowMessageBox(this, _search.ErrorText(), Title, MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
			finally
			{
				QueryIsRunning = false;
			}
		}

		public void SaveAction(object param)
		{
			var model = new SaveFileDialogViewModel();
			var filterBuilder = new FileDialogFilterBuilder();
			filterBuilder.Add(@"Text (Tab delimited)", ".txt");
			filterBuilder.Add(@"Excel", ".xlsx");
			model.Filter = filterBuilder.GetFilter(AllOptions.Disabled);
			model.DefaultExt = filterBuilder.GetDefaultExt();
			model.Title = Strings.Save;
			if (DialogService.Instance.ShowSaveFileDialog(this, model) != true)
			{
				return;
			}
			TableIO.DataTableToFile(SearchResult, model.FileName);
			StatusBarText = $"{SearchResult.Rows.Count} rows saved to {model.FileName}";
		}

		private void ExportToExcelAction(object param)
		{
			var tempFolder = Path.GetTempFileName();
			var xlsxFileName = Path.ChangeExtension(tempFolder, ".xlsx");
			StatusBarText = ExcelMgr.DataTableToExcel(SearchResult, xlsxFileName);
			ExcelMgr.OpenInExcel(xlsxFileName, saveAsTable: true);
		}

		private void ExportToGeodatabaseAction(object param)
		{
			var model = new FolderBrowserDialogViewModel
			{
				Description = Strings.SelectFolderToStoreFilesIn
			};
			if (param is string folderName)
			{
				model.SelectedPath = Path.GetFullPath(folderName);
			}
			var result = DialogService.Instance.ShowFolderBrowserDialog(this, model) == true;
			if (!result)
			{
				return;
			}
			var status = GeomUtils.ExportToGeoDatabases(this, SearchResult, model.SelectedPath, _search.DatabaseSrid, _search.MaxLengths);
			if (status != null)
			{
				StatusBarText = status;
			}
		}
		private void ListUsersAction(object param)
		{
			SelectedTabIndex = 0;
			SearchQuery = DbMgr.SELECT_USERS_SQL;
		}

		private void ValidateGeometryAction(object param)
		{
			SelectedTabIndex = 0;
			SearchQuery = Resources.Select_Invalid_Geometries;
		}

		private void ValidateClassSymbolsAction(object param)
		{
			SelectedTabIndex = 0;
			SearchQuery = Resources.Select_Invalid_Class_Symbols;
		}

		private void ListZentafenDatabasesAction(object param)
		{
			SelectedTabIndex = 0;
			SearchQuery = DbManagerBase.SELECT_VALID_ZENTAFEN;
		}

		private void AddQueuedRows()
		{
			if (_search.AddQueuedRows())
				SearchResult = _search.SearchResult;
		}

		private static void ClearConnectionsAction(object param)
		{
			DbMgr.ClearConnections();
		}

		internal DbThreadPool GetThreadPool()
		{
			return _threadPool;
		}
		#endregion Commands

		#region Methods

		internal void WindowClosing()
		{
			try
			{
				_threadPool?.Dispose();
				DbMgr.ClearConnections();
				_dbMgr?.Close();
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
			Options.Save();
		}

		internal void ProcessGlobalKeyEvent(int keyParam)
		{
			if (keyParam == VK_F5 && SearchCommand.CanExecute(null))
			{
				SearchCommand.Execute(null);
			}
		}
		#endregion
	}
}
