/*
 * Holds the view models behind four dialogs. A merge dialog filters candidate target objects by
 * geo object type, preselects one, lets the user reorder feature strings, and flashes the first
 * feature on the map. A move dialog lists other objects that can own a geo object, asks for
 * confirmation, moves it through the data layer and keeps a static record of each moved geo
 * object's first owner. A multi-edit dialog either writes one attribute value to many rows or
 * renames many objects in one transaction. A new-table dialog creates an empty geodatabase table
 * and adds it to the GIS view.
 */
using Zentafen.Db.Common;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zentafen.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.Map.Interfaces;
using Zentafen.Project;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using Zentafen.UIComponents.Dialogs;
using MapWinGIS;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels;



/// <summary>
/// Backs the merge dialog: the chosen target object plus an ordered list of feature strings; OK and
/// Cancel only set DialogResult for the caller to act on.
/// </summary>
public class MergeViewModel : BaseDialogViewModel
	{

		private IDbSession _dbSession;
		private readonly IMapViewModel _viewModel;

		/// <summary>
		/// A null geoObjTargetType accepts every target; otherwise a target is kept only when its
		/// class defines a geo object of that type. featureListStrings must have at least one
		/// entry, or the read of its first element throws.
		/// </summary>
		public MergeViewModel(IDbSession dbSession, List<string> featureListStrings, IMapViewModel viewModel, GeoObjectType? geoObjTargetType, List<EditObjectTreeItemViewModel> targetObjects, int firstIntrasisId)
		{
			_dbSession = dbSession;
			_viewModel = viewModel;
			TargetItems = [];
			EditObjectTreeItemViewModel firstTargetItem = null;
			foreach (var t in targetObjects) {
				// With no type filter, each target is accepted without checking its definitions.
				var addTargetItem = !geoObjTargetType.HasValue;
				if (geoObjTargetType.HasValue)
				{
					// The loop does not stop at the first match; any one matching definition is
					// enough to accept the target.
					foreach (var god in t.Object.Class.ObjectDef.GeoObjectDefs)
					{
						if (god.GeoObjectType == geoObjTargetType.Value)
						{
							addTargetItem = true;
						}
					}
				}
				if (addTargetItem) {
					TargetItems.Add(t);
					// If several accepted targets carry firstIntrasisId, the last of them becomes
					// the preselection.
					if (t.Object.ObjectId == firstIntrasisId) {
						firstTargetItem = t;
					}
				}
			}

			if (TargetItems.Count == 0)
			{
				// Raised when filtering leaves nothing to merge into, so the dialog is never built
				// with an empty target list.
				throw new ApplicationException("No valid target objects!");
			}

			// Falls back to the first accepted target; for example, with targets 4 and 9 accepted
			// and firstIntrasisId 7, target 4 is preselected.
			SelectedTargetItem = firstTargetItem ?? TargetItems[0];
			
			ShowTargetObjectSelection = true;
			ShowMoveGeoObjectButtons = false;
			FeatureSelectionStrings = [];
			FeatureListItems = [];
			foreach (var s in featureListStrings) {
				FeatureListItems.Add(s);
			}
			// Only the first feature string is put into the selection; the selection handler reads
			// index 0 of this collection.
			FeatureSelectionStrings.Add(featureListStrings[0]);
			CancelCommand = new RelayCommand(CancelAction);
			OkCommand = new RelayCommand(OkAction);
			// With three items, MoveUp is enabled for indexes 1 and 2, and MoveDown for 0 and 1.
			// With nothing selected the index is -1, so MoveUp is disabled while MoveDown stays
			// enabled; MoveDownAction then ignores the -1.
			MoveUpCommand = new RelayCommand(MoveUpAction, _ => SelectedIndex > 0);
			MoveDownCommand = new RelayCommand(MoveDownAction, _ => SelectedIndex < FeatureListItems.Count - 1);
		}

		/// <summary>
		/// Property names passed to OnPropertyChanged by the setters below.
		/// </summary>
		public static string SelectedTargetItemProperty => "SelectedTargetItem";

		public static string ShowTargetObjectSelectionProperty => "ShowTargetObjectSelection";

		public static string ShowMoveGeoObjectButtonsProperty => "ShowMoveGeoObjectButtons";
		public string DialogTitle { get; set; }
		public string MessageText { get; set; }
		public ObservableCollection<EditObjectTreeItemViewModel> TargetItems { get; }

		/// <summary>
		/// Plain auto-property, so setting it from code raises no change notification.
		/// </summary>
		public EditObjectTreeItemViewModel SelectedTargetItem { get; set; }

		private bool _showTargetObjectSelection;
		public bool ShowTargetObjectSelection
		{
			get => _showTargetObjectSelection;
			set
			{
				_showTargetObjectSelection = value;
				OnPropertyChanged(ShowTargetObjectSelectionProperty);
			}
		}

		private bool _showMoveGeoObjectButtons;
		public bool ShowMoveGeoObjectButtons
		{
			get => _showMoveGeoObjectButtons;
			set
			{
				_showMoveGeoObjectButtons = value;
				OnPropertyChanged(ShowMoveGeoObjectButtonsProperty);
			}
		}
		public ObservableCollection<string> FeatureSelectionStrings { get; set; }
		public ObservableCollection<string> FeatureListItems { get; set; }
		public string SelectedGeoObject { get; set; }
		public IFeatureLayer TargetFeatureLayer { get; set; }
		public IShapefile TargetShapefile { get; set; }
		/// <summary>
		/// Recomputed on every read by a linear search, so command predicates always see the
		/// current list order.
		/// </summary>
		public int SelectedIndex => GetSelectedIndex();
		public ICommand CancelCommand { get; }
		public ICommand OkCommand { get; set; }
		public ICommand MoveUpCommand { get; set; }
		public ICommand MoveDownCommand { get; set; }

		/// <summary>
		/// Returns the position of the first list item equal to SelectedGeoObject, or -1 when
		/// nothing matches; with duplicate strings the earliest one wins.
		/// </summary>
		int GetSelectedIndex()
		{
			var i = 0;
			foreach (var listItem in FeatureListItems) {
				if (SelectedGeoObject == listItem) {
					return i;
				}

				i++;
			}

			return -1;
		}

		/// <summary>
		/// Called by MergeDialog when the selection of its feature list changes.
		/// </summary>
		internal void ListBoxSelectedItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Takes the text before the first tab as the object id, so "12\tsomething" yields 12;
			// text that is not an integer makes Convert.ToInt32 throw.
			var objectId = Convert.ToInt32(FeatureSelectionStrings[0].Split('\t')[0]);
			if (objectId > 0) {
				var listBox = sender as ListBox;
				// Flashes only when the list's first selected item is exactly, by ordinal
				// comparison, the string the id came from.
				if (listBox != null && listBox.SelectedItems.Count > 0 && string.CompareOrdinal(listBox.SelectedItems[0]?.ToString(), FeatureSelectionStrings[0]) == 0)
				{
					// Attaches TargetShapefile to the layer on first use; both TargetFeatureLayer
					// and TargetShapefile must be set before the selection can change.
					if (TargetFeatureLayer.Shapefile == null) {
						TargetFeatureLayer.UpdateShapefile(TargetShapefile);
					}
					_viewModel.MapToolsContainer.FlashFeature(objectId, TargetFeatureLayer);
				}
			}
		}

		private void CancelAction(object obj)
		{
			DialogResult = false;
		}

		private void OkAction(object obj)
		{
			DialogResult = true;
		}

		private void MoveUpAction(object param)
		{
			var index = GetSelectedIndex();
			if (index != -1) {
				// Relies on the MoveUp predicate having ruled out index 0; Move raises a single
				// move notification, so bound lists keep the item selected.
				FeatureListItems.Move(index, index - 1);
			}
		}

		private void MoveDownAction(object param)
		{
			var index = GetSelectedIndex();
			if (index != -1) {
				// Relies on the MoveDown predicate having ruled out the last index.
				FeatureListItems.Move(index, index + 1);
			}
		}
	}


/// <summary>
/// Backs the dialog that reassigns a geo object from the current object to another object in the
/// edit view.
/// </summary>
public class MoveGeoObjectToObjectViewModel : BaseDialogViewModel
	{

		/// <summary>
		/// Maps a geo object id to the id of the object that owned it before its first move here.
		/// It is static, so it is shared by every instance and lasts until ClearCache.
		/// </summary>
		private static readonly IDictionary<int, int> _geoObjectOriginalOwnersCache = new Dictionary<int, int>();

		private readonly SessionBase _session;
		private readonly IObject _currentObject;
		/// <summary>
		/// The geo relation made by the last move; OnOk evicts it from the DbFacade before moving
		/// again and then replaces it.
		/// </summary>
		private IGeoRel _previousGeoRel;

		/// <summary>
		/// Initializes a new instance of the <see cref="MoveGeoObjectToObjectViewModel"/> class.
		/// </summary>
		public MoveGeoObjectToObjectViewModel(IList<IObject> editViewObjects, IGeoObject geoObject, IObject currentObject, SessionBase session, ref IGeoRel previousGeoRel)
			: base()
		{
			_session = session;
			_previousGeoRel = previousGeoRel;
			GeoObject = geoObject;
			_currentObject = currentObject;
			// Removes the current object from the caller's own list, so the caller's list changes
			// too.
			if (editViewObjects.Contains(_currentObject)) { editViewObjects.Remove(_currentObject); }
			EditViewObjects = new List<KeyValuePair<IObject, string>>();
			foreach (var o in editViewObjects)
			{
				// Offers only objects whose class defines a geo object with the same MetaId, each
				// labelled "PublicId, class name" with the subclass name added when one exists.
				if (o.Class.ObjectDef.GeoObjectDefs.FirstOrDefault(god => god.Definition.MetaId == geoObject.MetaId) != null)
				{
					if (o.SubClass != null)
					{
						EditViewObjects.Add(new KeyValuePair<IObject, string>(o, o.PublicId.ToString(CultureInfo.InvariantCulture) + ", " + o.Class.Name + ", " + o.SubClass.Name));
					}
					else
					{
						EditViewObjects.Add(new KeyValuePair<IObject, string>(o, o.PublicId.ToString(CultureInfo.InvariantCulture) + ", " + o.Class.Name));
					}
				}
			}

			// When no object qualifies, SelectedObject keeps a default pair with a null Key, which
			// keeps OK disabled through the predicate below.
			if (EditViewObjects.Count != 0)
			{
				SelectedObject = EditViewObjects[0];
			}
			CancelCommand = new RelayCommand(OnCancel);
			OkCommand = new RelayCommand(OnOk, a => SelectedObject.Key != null);
		}

		public static void ClearCache()
		{
			_geoObjectOriginalOwnersCache.Clear();
		}

		/// <summary>
		/// True while the geo object still has an entry, meaning it is away from its recorded first
		/// owner.
		/// </summary>
		public static bool WasMoved(int geoObjectId)
		{
			return _geoObjectOriginalOwnersCache.TryGetValue(geoObjectId, out var _);
		}

		public IList<KeyValuePair<IObject, string>> EditViewObjects { get; set; }

		public IGeoObject GeoObject { get; set; }

		public KeyValuePair<IObject, string> SelectedObject { get; set; }

		public ICommand OkCommand { get; private set; }

		public ICommand CancelCommand { get; private set; }

		#region Member functions

		/// <summary>
		/// Asks for confirmation, updates the owner cache, then performs the move; declining
		/// returns without setting DialogResult, so the dialog stays open.
		/// </summary>
		public void OnOk(object p)
		{
			string msg;
			if (SelectedObject.Key.SubClass != null) {
				msg = string.Format(
					Strings.MoveSelectedGeoObjectToObject,
					SelectedObject.Key.PublicId.ToString(CultureInfo.InvariantCulture) + ", " + SelectedObject.Key.Class.Name + ", " + SelectedObject.Key.SubClass.Name
				);
			} else {
				msg = string.Format(Strings.MoveSelectedGeoObjectToObject, SelectedObject.Key.PublicId.ToString(CultureInfo.InvariantCulture) + ", " + SelectedObject.Key.Class.Name);
			}
			if (DialogService.Instance.ShowMessageBox(this, msg, Strings.Intrasis, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) {
				return;
			}

			// Geo objects with id 0 are moved without being tracked in the cache.
			if (GeoObject.ObjectId != 0) {
				// For example, geo object 5 owned by 10 and moved to 20 stores {5: 10}; a later
				// move to 30 leaves it unchanged; moving it back to 10 removes the entry, so
				// WasMoved(5) becomes false.
				if (!_geoObjectOriginalOwnersCache.TryGetValue(GeoObject.ObjectId, out var originalOwnerId)) {
					_geoObjectOriginalOwnersCache.Add(GeoObject.ObjectId, _currentObject.ObjectId);
				} else if (originalOwnerId == SelectedObject.Key.ObjectId) {
					_geoObjectOriginalOwnersCache.Remove(GeoObject.ObjectId);
				}
			}

			bool result;
			try {
				if (_previousGeoRel != null) {
					_session.DbFacade.Evict(_previousGeoRel);
				}
				_session.DbFacade.DataDAO.MoveGeoObjectToObject(GeoObject, _currentObject, SelectedObject.Key, out var geoRel);
				_previousGeoRel = geoRel;
				result = true;
			} catch (Exception ex) {
				Kernel32.DebugLog(ex.ToString());
				throw;
			}

			DialogResult = result;
		}

		public void OnCancel(object p)
		{
			DialogResult = false;
		}

		#endregion Member functions
	}


/// <summary>
/// Backs the multi-edit dialog in one of two modes chosen by the constructor: committing one
/// attribute value to every editing row, or setting the name of a list of objects.
/// </summary>
public class MultiEditValuesDialogViewModel : BaseDialogViewModel
	{

		private readonly IDbSession _session;
		private readonly IList<IObject> _objects;
		private readonly DynamicAttributeViewModel _attributeViewModel;
		private readonly IList<DynamicAttributeViewModel> _editingVms;

		/// <summary>
		/// Attribute mode; _objects stays null here, so Ok must take the attribute branch.
		/// </summary>
		public MultiEditValuesDialogViewModel(string columnName, IDbSession session, DynamicAttributeViewModel attributeViewModel, IList<DynamicAttributeViewModel> editingVms)
		{
			CancelCommand = new RelayCommand(Cancel);
			OkCommand = new RelayCommand(Ok);
			_session = session;
			_attributeViewModel = attributeViewModel;

			// EditingViewModel reads _attributeViewModel, so these resets must come after the
			// assignment above; each one clears the editor so the user starts from a neutral
			// value.
			if (EditingViewModel is StringAttributeViewModel stringAttributeViewModel) {
				stringAttributeViewModel.Value = string.Empty;
			}
			if (EditingViewModel is BooleanAttributeViewModel booleanAttributeViewModel) {
				booleanAttributeViewModel.Value = false;
			}
			if (EditingViewModel is DateAttributeViewModel dateAttributeViewModel) {
				dateAttributeViewModel.Value = DateTime.Now;
			}
			if (EditingViewModel is PathAttributeViewModel pathAttributeViewModel) {
				pathAttributeViewModel.Value = string.Empty;
			}
			if (EditingViewModel is MultiAlternativeAttributeViewModel multiAlternativeAttributeViewModel) {
				foreach (var a in multiAlternativeAttributeViewModel.AlternativeValues) {
					a.IsChecked = false;
				}
			}
			if (EditingViewModel is AlternativeAttributeViewModel alternativeAttributeViewModel) {
				// Preselects the first alternative, so the list must have at least one
				// alternative.
				alternativeAttributeViewModel.Value = alternativeAttributeViewModel.AlternativeValues[0].Value;
			}

			// Decides the mode for Ok and Cancel: true only when an attribute view model was
			// given.
			ShowDynamicDataGridEditingCell = _attributeViewModel != null;
			NeedRefresh = false;
			_editingVms = editingVms;
			ColumnName = columnName + ": ";
		}

		/// <summary>
		/// Name mode; it has no attribute view model, which is why Cancel uses a null-conditional
		/// call.
		/// </summary>
		public MultiEditValuesDialogViewModel(string columnName, IDbSession session, IList<IObject> objects, IList<DynamicAttributeViewModel> editingVms)
		{
			CancelCommand = new RelayCommand(Cancel);
			OkCommand = new RelayCommand(Ok);
			_session = session;
			_objects = objects;
			ShowDynamicDataGridEditingCell = false;
			// Prefills the name only when exactly one distinct non-blank name exists: names "A",
			// "A" and "" give "A", while "A" and "B" give an empty box.
			var names = objects.Select(obj => obj.Name).Distinct().Where(name => !string.IsNullOrWhiteSpace(name)).ToList();
			NameText = names.Count == 1 ? names[0] : "";
			NeedRefresh = false;
			_editingVms = editingVms;
			ColumnName = columnName + ": ";
		}

		public ICommand CancelCommand { get; }
		public ICommand OkCommand { get; set; }
		public bool ShowDynamicDataGridEditingCell { get; }
		public string ColumnName { get; }
		public string NameText { get; set; }
		public bool NeedRefresh { get; private set; }
		public DynamicAttributeViewModel AttributeViewModel => _attributeViewModel;
		public DynamicEditAttributeBaseViewModel EditingViewModel => _attributeViewModel?.EditingViewModel;

		private void Ok(object param)
		{
			var newValue = string.Empty;
			if (ShowDynamicDataGridEditingCell) {
				// Builds the text shown in the confirmation only; a boolean shows as "True" or
				// "False", and a date uses the current culture's short date pattern, or empty when
				// null.
				switch (EditingViewModel) {
					case MultiAlternativeAttributeViewModel valueListInBundleMultiEditViewModel:
						newValue = valueListInBundleMultiEditViewModel.GetJointValue;
						break;
					case AlternativeAttributeViewModel valueListInBundleMultiEditViewModel2:
						newValue = valueListInBundleMultiEditViewModel2.Value;
						break;
					case StringAttributeViewModel textEditViewModel:
						newValue = textEditViewModel.Value;
						break;
					case BooleanAttributeViewModel checkboxEditViewModel:
						newValue = checkboxEditViewModel.Value.ToString();
						break;
					case DateAttributeViewModel dateEditViewModel:
						var dateTime = dateEditViewModel.Value;
						newValue = dateTime?.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern) ?? string.Empty;
						break;
					case PathAttributeViewModel pathEditViewModel:
						newValue = pathEditViewModel.Value;
						break;
				}

				// A blank alternative is shown in the message as the bracketed "none" text instead
				// of an empty string.
				if (EditingViewModel is AlternativeAttributeViewModel && string.IsNullOrWhiteSpace(newValue))
				{
					newValue = Strings.None_Bracketed;
				}

				var msg = string.Format(Strings.ThisWillChange_0_SelectedValuesInColumnNamed_1_to_2, _editingVms.Count, ColumnName, newValue);
				// Declining cancels the pending edit and closes the dialog with false.
				if (DialogService.Instance.ShowMessageBox(this, msg, Strings.MultiEditValues, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) {
					_attributeViewModel.CancelEdit();
					DialogResult = false;
					return;
				}
				// The commit passes the typed editor value rather than the display string, and
				// shows the busy state for as long as the commit runs.
				using (new BusySection()) {
					switch (EditingViewModel) {
						case MultiAlternativeAttributeViewModel multiAlternativeAttributeViewModel:
							DynamicEditAttributeBaseViewModel.CommitMultiChanges(this, _session, _editingVms, multiAlternativeAttributeViewModel);
							break;
						case AlternativeAttributeViewModel alternativeAttributeViewModel:
							DynamicEditAttributeBaseViewModel.CommitMultiChanges(this, _session, _editingVms, alternativeAttributeViewModel.Value);
							break;
						case StringAttributeViewModel stringAttributeViewModel:
							DynamicEditAttributeBaseViewModel.CommitMultiChanges(this, _session, _editingVms, stringAttributeViewModel.Value);
							break;
						case BooleanAttributeViewModel booleanAttributeViewModel:
							DynamicEditAttributeBaseViewModel.CommitMultiChanges(this, _session, _editingVms, booleanAttributeViewModel.Value);
							break;
						case DateAttributeViewModel dateAttributeViewModel:
							DynamicEditAttributeBaseViewModel.CommitMultiChanges(this, _session, _editingVms, dateAttributeViewModel.Value);
							break;
						case PathAttributeViewModel pathAttributeViewModel:
							DynamicEditAttributeBaseViewModel.CommitMultiChanges(this, _session, _editingVms, pathAttributeViewModel.Value);
							break;
					}
				}
			} else {
				// Name mode: every object gets the same name inside one ReadCommitted transaction,
				// and NeedRefresh tells the caller to reload.
				var transaction = _session.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
				foreach (var obj in _objects)
				{
					obj.Name = NameText;
				}
				transaction.Commit();
				NeedRefresh = true;
			}

			DialogResult = true;
		}

		private void Cancel(object param)
		{
			_attributeViewModel?.CancelEdit();
			DialogResult = false;
		}
	}


/// <summary>
/// Backs the dialog that creates an empty table in the geodatabase folder and opens it in the GIS
/// view.
/// </summary>
public class NewTableDialogViewModel : BaseDialogViewModel
	{

		private readonly ProjectWindow.ViewModels.DatabaseViewViewModel _dbViewViewModel;
		private string _tableName;

		/// <summary>
		/// Initializes a new instance of the <see cref="NewTableDialogViewModel"/> class.
		/// </summary>
		public NewTableDialogViewModel(ProjectWindow.ViewModels.DatabaseViewViewModel dbViewViewModel)
			: base()
		{
			_tableName = Strings.NewTable;
			_dbViewViewModel = dbViewViewModel;
			CancelCommand = new RelayCommand(_ => DialogResult = false);
			// OK stays disabled for an empty or whitespace-only name.
			OKCommand = new RelayCommand(Ok, _ => !string.IsNullOrWhiteSpace(TableName));
		}

		public string TableName
		{
			get => _tableName;
			set
			{
				_tableName = value;
				// Makes WPF query CanExecute again, so the OK button follows the name as it is
				// typed.
				CommandManager.InvalidateRequerySuggested();
			}
		}

		public ICommand CancelCommand { get; }

		public ICommand OKCommand { get; set; }

		private void Ok(object param)
		{
			// The cleaned name is used for both the duplicate check and the creation, so the check
			// tests the name that will actually be stored.
			var tableName = Zentafen.Map.Utils.MapUtils.CleanName(TableName, false);
			var fileName = ZentafenOptions.GeoDatabaseFolder;
			// On a clash the message is shown and the dialog stays open so the name can be
			// changed.
			if (Zentafen.Map.Utils.MapUtils.NameExistInGdb(tableName, fileName)) {
				var msg = string.Format(Strings.TheName_0_AlreadyExistInTheGeodatabase, tableName);
				DialogService.Instance.ShowMessageBox(this, msg, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}

			// Writing a column-less DataTable named after the table creates the empty table in the
			// geodatabase.
			var emptyDataTable = new System.Data.DataTable(tableName);
			Import.Utils.TableIO.DataTableToGdb(emptyDataTable, fileName, false);

			DialogResult = true;

			var table = Zentafen.Map.Utils.MapUtils.CreateTableFromGdb(fileName, tableName);

			// The layer source is the geodatabase path and the table name joined by "|".
			_dbViewViewModel.AddToGisView(new ProjectWindow.ViewModels.AddDataInfo(table, fileName + "|" + tableName), GisViewContentType.Table);
		}
	}
