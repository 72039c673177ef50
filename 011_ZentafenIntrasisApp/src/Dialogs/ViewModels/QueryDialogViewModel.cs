/*
 * Builds and runs query expressions for a dialog, then applies the matches to the current
 * selection. The target is either the object database or a map layer, scene layer or attribute
 * table. Load reads the constructor parameter to set FromDbView and fill the source lists. From
 * there the selection setters cascade: class to subclasses, attributes and values on the database
 * side, and source to fields and values on the layer/table side. In simple mode each Add creates
 * an ExpressionRowItemViewModel, and rows are OR-joined; in advanced mode (tab index 1) the user
 * edits ExpressionText directly, and entering that tab renders the rows into text. QueryAction
 * sends the query to the database, layer or table path, and each path leaves its ids in
 * _hsResults, flagged by _resultAsPublicIds as public ids or row/shape indexes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.IntrasisApp.Components.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Import.Utils;
using Zentafen.Map;
using Zentafen.Map.Utils;
using Zentafen.Project.Scene;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs;
using System.Linq.Dynamic.Core;
using System.Text;
using MapWinGIS;
using Zentafen.DataAccess.Entities;

using Zentafen.Map.Entities;
using Zentafen.IntrasisApp.Components;
using Zentafen.Map.Interfaces;
using FieldInfo = Zentafen.Project.Tables.FieldInfo;
using Table = Zentafen.Project.Tables.Table;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels;

/// <summary>
/// Dialog state bound to the view. Every notifying setter raises OnPropertyChanged with a name from
/// the static ...Property accessors, and some also raise dependent names (for example AdvancedMode
/// together with SelectedTabIndex) so derived bindings refresh.
/// </summary>
public class QueryDialogViewModel : BaseDialogViewModel
{
	/// <summary>
	/// Session whose DbFacade supplies class and subclass definitions, attribute values, object
	/// lists and creators, both for filling the value lists and for running database queries.
	/// </summary>
	private readonly SessionBase _dbSession;

	/// <summary>
	/// Raised around programmatic writes to ExpressionText so that the setter does not call
	/// ClearSimple; without it, converting rows to advanced text would wipe the very rows just
	/// rendered.
	/// </summary>
	private bool _ignoreChange;
	/// <summary>
	/// Owning database window; used to read its current selection and to select, unselect or
	/// intersect objects on the map by public id.
	/// </summary>
	private readonly DatabaseViewViewModel _databaseWindowViewModel;
	/// <summary>
	/// Class the current database expression rows were built for. While it is non-null, assigning
	/// SelectedClass rebuilds subclasses and title even when the same item is assigned again. It is
	/// cleared by ClearAction and when the last row is removed.
	/// </summary>
	private ClassDefItemViewModel _expressionClassDef;
	/// <summary>
	/// Only set when Load receives a GisViewParameter; QueryFromLayerAsTable uses it to announce
	/// selection changes and refresh map tools and table views.
	/// </summary>
	private GISViewViewModel _gisViewViewModel;

	/// <summary>
	/// Ids from the latest query after they are combined with the selection method. They are public
	/// ids or layer/table indexes, depending on _resultAsPublicIds; null until a query or database
	/// Load sets it.
	/// </summary>
	private HashSet<int> _hsResults;
	/// <summary>
	/// True when _hsResults holds object public ids. It gates AddResultToSelectionFolderCommand,
	/// because only public ids can be added to the object tree.
	/// </summary>
	private bool _resultAsPublicIds;

	/// <summary>
	/// Caret and selection positions of the expression text box; AddAdvancedSql reads them to
	/// decide where to insert text and whether to pad with spaces.
	/// </summary>
	private int _caretIndex;
	private int _selectionStart;
	/// <summary>
	/// Index of the active tab; 1 means advanced (free text) mode, any other value means simple
	/// (row) mode.
	/// </summary>
	private int _selectedTabIndex;
	/// <summary>
	/// Index into the selection method list, cast to SelectionMethod, so the list order must match
	/// the enum order.
	/// </summary>
	private int _selectedMarkMethodIndex;
	/// <summary>
	/// Index cast to QueryExpression for the comparison used by new simple-mode rows.
	/// </summary>
	private int _selectedExpressionIndex;
	/// <summary>
	/// Grid row positions of the field/values buttons, set once in Load. Database mode shows an
	/// extra class/subclass row, so its buttons sit one row lower.
	/// </summary>
	private int _addFieldButtonRow;
	private int _getUniqueValuesButtonRow;
	private int _addButtonRow;
	private int _valuesListBoxRowSpan;

	/// <summary>
	/// Current picks that drive the cascading list refresh; on the database side each setter
	/// repopulates the list below it.
	/// </summary>
	private ClassDefItemViewModel _selectedClass;
	private SubClassDefItemViewModel _selectedSubClass;
	private FromItemViewModel _selectedFromItem;
	private AttributeItemViewModel _selectedAttributeItem;
	private FieldItemViewModel _selectedField;

	private ValueItemViewModel _selectedValue;
	private string _expressionText;
	private string _statusText;
	private string _title;
	private string _selectedText;

	/// <summary>
	/// False while the chosen comparison is QueryExpression.Any, so the view can disable typing a
	/// value.
	/// </summary>
	private bool _valuesTextSearchEnabled;
	private bool _focusOnExpressionTextBoxNow;
	/// <summary>
	/// Text such as the number of selected objects; rebuilt by UpdateCurrentSelectionInfo after
	/// Load and after every query.
	/// </summary>
	private string _currentSelectionInfo;
	private bool _haveQueryResult;

	/// <summary>
	/// Load runs before any command is created, so the selection cascade it triggers must not touch
	/// command properties. The CanExecute lambdas are re-evaluated when CommandManager requeries,
	/// which UpdateCurrentSelectionInfo and QueryFromDb request explicitly.
	/// </summary>
	public QueryDialogViewModel(SessionBase dbSession, object param, DatabaseViewViewModel databaseWindowViewModel)
	{
		_dbSession = dbSession;
		_databaseWindowViewModel = databaseWindowViewModel;
		_ignoreChange = false;
		_selectedText = string.Empty;
		_expressionText = string.Empty;
		_statusText = "";
		FromItems = new ObservableCollection<FromItemViewModel>();
		Classes = new ObservableCollection<ClassDefItemViewModel>();
		SubClasses = new ObservableCollection<SubClassDefItemViewModel>();
		Attributes = new ObservableCollection<AttributeItemViewModel>();
		Fields = new ObservableCollection<FieldItemViewModel>();
		Values = new ObservableCollection<ValueItemViewModel>();
		Expressions = new ObservableCollection<ExpressionRowItemViewModel>();

		// The handler is attached to a static event, which holds a reference to this instance;
		// CloseAction removes it again.
		ComboBoxConfirmationValueBindingBehaviour.ValidateOnSelectionChanged += ComboBoxConfirmationValueBindingBehaviour_ValidateOnSelectionChanged;
		Load(param);

		// Enabled only when a real field (layer/table mode) or attribute (database mode) is
		// chosen, not the Strings.All_Bracketed placeholder that every list starts with.
		AddFieldCommand = new RelayCommand(AddFieldAction, _ => (SelectedField != null && SelectedField.Name != Strings.All_Bracketed) || (SelectedAttributeItem != null && SelectedAttributeItem.Name != Strings.All_Bracketed));
		// Operator commands pass a non-null string, which makes AddAction insert that text into
		// the advanced expression instead of building a row; "( )" is inserted literally.
		AddEqualCommand = new RelayCommand(_ => AddAction("="));
		AddGreaterThanCommand = new RelayCommand(_ => AddAction(">"));
		AddLessThanCommand = new RelayCommand(_ => AddAction("<"));
		AddIsCommand = new RelayCommand(_ => AddAction("Is"));
		AddNotSameCommand = new RelayCommand(_ => AddAction("<>"));
		AddGreaterThanOrSameCommand = new RelayCommand(_ => AddAction(">="));
		AddLessThanOrSameCommand = new RelayCommand(_ => AddAction("<="));
		AddParenthesesCommand = new RelayCommand(_ => AddAction("( )"));
		AddLikeCommand = new RelayCommand(_ => AddAction("Like"));
		AddAndCommand = new RelayCommand(_ => AddAction("And"));
		AddOrCommand = new RelayCommand(_ => AddAction("Or"));
		AddNotCommand = new RelayCommand(_ => AddAction("Not"));
		// Initial value; afterwards it is kept in step by the SelectedExpressionIndex setter.
		ValuesTextSearchEnabled = SelectedQueryExpression != QueryExpression.Any;
		ValuesListBoxDoubleClickCommand = new RelayCommand(ValuesListBoxDoubleClickAction);
		GetUniqueValuesCommand = new RelayCommand(GetUniqueValuesAction, _ => (SelectedField != null && SelectedField.Name != Strings.All_Bracketed) || (SelectedAttributeItem != null && SelectedAttributeItem.Name != Strings.All_Bracketed));
		// Clear stays available while either representation (rows or advanced text) has content.
		ClearCommand = new RelayCommand(ClearAction, _ => Expressions.Count > 0 || !string.IsNullOrEmpty(ExpressionText));
		AddCommand = new RelayCommand(AddAction, _ => (SelectedField != null && SelectedField.Name != Strings.All_Bracketed) || (SelectedAttributeItem != null && SelectedAttributeItem.Name != Strings.All_Bracketed));
		RemoveCommand = new RelayCommand(RemoveAction, _ => SelectedExpressionRow != null);
		// Because && binds tighter than ||, this reads as: simple mode with at least one row, or
		// advanced mode with non-blank text.
		QueryCommand = new RelayCommand(QueryAction, _ => !AdvancedMode && Expressions.Count > 0 || AdvancedMode && !string.IsNullOrWhiteSpace(ExpressionText));
		// Requires a finished query with at least one id, and ids that are public ids; layer index
		// results cannot be sent to the object tree.
		AddResultToSelectionFolderCommand = new RelayCommand(AddResultToSelectionFolderAction, _ => HaveQueryResult && _hsResults != null && _hsResults.Count > 0 && _resultAsPublicIds);
		CloseCommand = new RelayCommand(CloseAction);
	}

	/// <summary>
	/// Lets the view move the caret in the expression text box.
	/// </summary>
	public event SetCaretIndexDelegate SetCaretIndexEvent;

	public void SetCaretIndex(int index)
	{
		SetCaretIndexEvent?.Invoke(index);
	}

	/// <summary>
	/// The view sets the caret to the given index (if any) and optionally focuses the box;
	/// AddAdvancedSql uses this to place the caret after inserted text.
	/// </summary>
	public event SetExpressionTextBoxStatusDelegate SetExpressionTextBoxStatusEvent;

	public void SetExpressionTextBoxStatus(int? index, bool setFocus)
	{
		SetExpressionTextBoxStatusEvent?.Invoke(index, setFocus);
	}

	/// <summary>
	/// Property names used for change notification, kept in one place so that setters notify with a
	/// compile-checked name.
	/// </summary>
	public static string TitleProperty => nameof(Title);
	public static string SelectedTabIndexProperty => nameof(SelectedTabIndex);
	public static string AddFieldButtonRowProperty => nameof(AddFieldButtonRow);
	public static string GetUniqueValuesButtonRowProperty => nameof(GetUniqueValuesButtonRow);
	public static string AddButtonRowProperty => nameof(AddButtonRow);
	public static string ValuesListBoxRowSpanProperty => nameof(ValuesListBoxRowSpan);
	public static string AdvancedModeProperty => nameof(AdvancedMode);
	public static string SelectedMarkMethodIndexProperty => nameof(SelectedMarkMethodIndex);
	public static string SelectedSelectionMethodProperty => nameof(SelectedSelectionMethod);
	public static string CurrentSelectionInfoProperty => nameof(CurrentSelectionInfo);
	public static string HaveQueryResultProperty => nameof(HaveQueryResult);
	public static string SubClassesProperty => nameof(SubClasses);
	public static string AttributesProperty => nameof(Attributes);
	public static string FieldsProperty => nameof(Fields);
	public static string ValuesProperty => nameof(Values);
	public static string SelectedClassProperty => nameof(SelectedClass);
	public static string SelectedSubClassProperty => nameof(SelectedSubClass);
	public static string SelectedFromItemProperty => nameof(SelectedFromItem);
	public static string SelectedAttributeItemProperty => nameof(SelectedAttributeItem);
	public static string SelectedFieldProperty => nameof(SelectedField);
	public static string SelectedExpressionIndexProperty => nameof(SelectedExpressionIndex);
	public static string SelectedQueryExpressionProperty => nameof(SelectedQueryExpression);
	public static string SelectedValueProperty => nameof(SelectedValue);
	public static string ExpressionsProperty => nameof(Expressions);
	public static string ExpressionTextProperty => nameof(ExpressionText);
	public static string FocusOnExpressionTextBoxNowProperty => nameof(FocusOnExpressionTextBoxNow);
	public static string CaretIndexProperty => nameof(CaretIndex);
	public static string SelectedTextProperty => nameof(SelectedText);
	public static string SelectionStartProperty => nameof(SelectionStart);
	public static string StatusTextProperty => nameof(StatusText);
	public static string ValuesTextSearchEnabledProperty => nameof(ValuesTextSearchEnabled);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public string Title
	{
		get => _title;
		private set
		{
			if (_title == value)
			{
				return;
			}

			_title = value;
			OnPropertyChanged(TitleProperty);
		}
	}

	/// <summary>
	/// Set to true after a layer or table query changed a selection. It is never reset in this
	/// class, so a true value means at least one such query ran.
	/// </summary>
	public bool NeedSelectionRefresh { get; private set; }

	public int SelectedTabIndex
	{
		get => _selectedTabIndex;
		// The setter always notifies, even for the same value. On entering advanced mode, the
		// current rows are rendered into ExpressionText, one row per line, with " OR" after every
		// row except the one marked LastRow. For example, rows A and B become "A OR", "B".
		set
		{
			_selectedTabIndex = value;
			OnPropertyChanged(SelectedTabIndexProperty);
			OnPropertyChanged(AdvancedModeProperty);
			if (!AdvancedMode)
			{
				return;
			}

			QueryTarget queryTarget;
			// The rendering target matters because each row quotes field names differently for the
			// database, a layer or a table.
			if (FromDbView)
			{
				queryTarget = QueryTarget.FromDb;
			}
			else
			{
				// A from item with a Layer queries as a layer; any other item (table or scene
				// layer without Layer) is rendered as a table query.
				queryTarget = SelectedFromItem.Layer != null ? QueryTarget.FromLayer : QueryTarget.FromTable;
			}

			StringBuilder sbExpression = new StringBuilder();
			foreach (ExpressionRowItemViewModel exp in Expressions)
			{
				sbExpression.AppendLine(string.Format(exp.LastRow ? "{0}" : "{0} OR", exp.BuildQuery(QuoteMode.SquareBracketsAdvanced, queryTarget, FieldFormat.ExternalFormat)));
			}

			// Suppresses the ExpressionText setter's ClearSimple so the rows survive the
			// conversion and are still there if the user switches back.
			_ignoreChange = true;
			ExpressionText = sbExpression.ToString();
			_ignoreChange = false;
		}
	}

	/// <summary>
	/// Derived only from the tab index, so it changes whenever SelectedTabIndex is set; the setter
	/// raises its notification.
	/// </summary>
	public bool AdvancedMode => SelectedTabIndex == 1;

	/// <summary>
	/// Grid row bound by the view; the values written in Load differ between database mode and
	/// layer/table mode.
	/// </summary>
	public int AddFieldButtonRow
	{
		get => _addFieldButtonRow;
		private set
		{
			_addFieldButtonRow = value;
			OnPropertyChanged(AddFieldButtonRowProperty);
		}
	}

	public int GetUniqueValuesButtonRow
	{
		get => _getUniqueValuesButtonRow;
		private set
		{
			_getUniqueValuesButtonRow = value;
			OnPropertyChanged(GetUniqueValuesButtonRowProperty);
		}
	}

	public int AddButtonRow
	{
		get => _addButtonRow;
		private set
		{
			_addButtonRow = value;
			OnPropertyChanged(AddButtonRowProperty);
		}
	}

	/// <summary>
	/// Constant 4 in both modes; set in Load.
	/// </summary>
	public int ValuesListBoxRowSpan
	{
		get => _valuesListBoxRowSpan;
		private set
		{
			_valuesListBoxRowSpan = value;
			OnPropertyChanged(ValuesListBoxRowSpanProperty);
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int SelectedMarkMethodIndex
	{
		get => _selectedMarkMethodIndex;
		set
		{
			// Changing the selection method discards the expression rows and text through
			// ClearAction, so a query is always built fresh for the new method.
			if (_selectedMarkMethodIndex == value)
			{
				return;
			}

			_selectedMarkMethodIndex = value;
			OnPropertyChanged(SelectedMarkMethodIndexProperty);
			OnPropertyChanged(SelectedSelectionMethodProperty);
			ClearAction(null);
		}
	}

	/// <summary>
	/// Enum view of SelectedMarkMethodIndex; it reads the same backing value, so both notifications
	/// are raised from either setter.
	/// </summary>
	public SelectionMethod SelectedSelectionMethod
	{
		get => (SelectionMethod)SelectedMarkMethodIndex;
		set
		{
			SelectedMarkMethodIndex = (int)value;
			OnPropertyChanged(SelectedSelectionMethodProperty);
			OnPropertyChanged(SelectedMarkMethodIndexProperty);
		}
	}

	public string CurrentSelectionInfo
	{
		get => _currentSelectionInfo;
		set
		{
			_currentSelectionInfo = value;
			OnPropertyChanged(CurrentSelectionInfoProperty);
		}
	}

	/// <summary>
	/// True after a query left a non-empty _hsResults; it feeds the CanExecute of
	/// AddResultToSelectionFolderCommand.
	/// </summary>
	public bool HaveQueryResult
	{
		get => _haveQueryResult;
		private set
		{
			_haveQueryResult = value;
			OnPropertyChanged(HaveQueryResultProperty);
		}
	}

	/// <summary>
	/// Chosen once in Load: true for database queries (object tree parameter or no parameter),
	/// false for GIS view or table parameters.
	/// </summary>
	public bool FromDbView { get; private set; }

	/// <summary>
	/// Visibility switches set in Load: class, subclass and attribute lists show in database mode,
	/// while from items and fields show otherwise.
	/// </summary>
	public bool ShowClasses { get; private set; }

	public bool ShowSubClasses { get; private set; }

	public bool ShowFromItems { get; private set; }

	public bool ShowAttributes { get; private set; }

	public bool ShowFields { get; private set; }

	/// <summary>
	/// Each list begins with a placeholder item (All or None) at index 0, and the update methods
	/// select index 0 after refilling.
	/// </summary>
	public ObservableCollection<ClassDefItemViewModel> Classes { get; }

	public ObservableCollection<SubClassDefItemViewModel> SubClasses { get; }

	public ObservableCollection<FromItemViewModel> FromItems { get; }

	public ObservableCollection<AttributeItemViewModel> Attributes { get; }

	public ObservableCollection<FieldItemViewModel> Fields { get; }

	public ObservableCollection<ValueItemViewModel> Values { get; }

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ClassDefItemViewModel SelectedClass
	{
		get => _selectedClass;
		set
		{
			// Returns early only if the item is unchanged and no rows are tied to a class.
			// Otherwise it rebuilds title and subclasses, which cascades through UpdateAttributes
			// to UpdateValues. Existing expression rows are not cleared here.
			if (_selectedClass == value && _expressionClassDef == null)
			{
				return;
			}

			_selectedClass = value;
			OnPropertyChanged(SelectedClassProperty);
			UpdateTitle();
			UpdateSubClasses();
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public SubClassDefItemViewModel SelectedSubClass
	{
		get => _selectedSubClass;
		set
		{
			// A new subclass rebuilds the attribute list, since subclass attributes and the
			// Class/SubClass base attributes depend on it.
			if (_selectedSubClass == value)
			{
				return;
			}

			_selectedSubClass = value;
			OnPropertyChanged(SelectedSubClassProperty);
			UpdateTitle();
			UpdateAttributes();
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public FromItemViewModel SelectedFromItem
	{
		get => _selectedFromItem;
		set
		{
			// A new from item rebuilds the field list. For tables this can also change
			// SelectedClass and SelectedSubClass to the table's source class.
			if (_selectedFromItem == value)
			{
				return;
			}

			_selectedFromItem = value;
			OnPropertyChanged(SelectedFromItemProperty);
			UpdateTitle();
			UpdateFields();
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public AttributeItemViewModel SelectedAttributeItem
	{
		get => _selectedAttributeItem;
		set
		{
			// Refills the value list for the new attribute. It passes forced=false, so nothing is
			// loaded while in advanced mode.
			if (_selectedAttributeItem == value)
			{
				return;
			}

			_selectedAttributeItem = value;
			OnPropertyChanged(SelectedAttributeItemProperty);
			UpdateValues(false);
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public FieldItemViewModel SelectedField
	{
		get => _selectedField;
		set
		{
			// Refills the value list for the new field, except in advanced mode (forced=false).
			if (_selectedField == value)
			{
				return;
			}

			_selectedField = value;
			OnPropertyChanged(SelectedFieldProperty);
			UpdateValues(false);
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int SelectedExpressionIndex
	{
		get => _selectedExpressionIndex;
		set
		{
			if (_selectedExpressionIndex == value)
			{
				return;
			}

			// Also raises SelectedQueryExpression, which is the same value cast, and updates
			// whether a value can be typed.
			_selectedExpressionIndex = value;
			OnPropertyChanged(SelectedExpressionIndexProperty);
			OnPropertyChanged(SelectedQueryExpressionProperty);
			ValuesTextSearchEnabled = SelectedQueryExpression != QueryExpression.Any;
		}
	}

	/// <summary>
	/// Enum view of SelectedExpressionIndex; the cast assumes the combo box order matches
	/// QueryExpression.
	/// </summary>
	public QueryExpression SelectedQueryExpression
	{
		get => (QueryExpression)SelectedExpressionIndex;
		set
		{
			SelectedExpressionIndex = (int)value;
			OnPropertyChanged(SelectedQueryExpressionProperty);
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ValueItemViewModel SelectedValue
	{
		get => _selectedValue;
		set
		{
			if (_selectedValue == value)
			{
				return;
			}

			_selectedValue = value;
			OnPropertyChanged(SelectedValueProperty);
		}
	}

	/// <summary>
	/// Text typed in the value box. AddAction falls back to it when no value is checked.
	/// </summary>
	public string ValueText { get; set; }

	public ObservableCollection<ExpressionRowItemViewModel> Expressions { get; }

	/// <summary>
	/// Row picked in the expression list; RemoveCommand needs it to be non-null.
	/// </summary>
	public ExpressionRowItemViewModel SelectedExpressionRow { get; set; }

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public string ExpressionText
	{
		get => _expressionText;
		set
		{
			if (_expressionText == value)
			{
				return;
			}

			_expressionText = value;
			OnPropertyChanged(ExpressionTextProperty);
			// A user edit of the advanced text discards the simple rows, so the two
			// representations can never disagree. Programmatic writes under _ignoreChange keep
			// them.
			if (!_ignoreChange)
			{
				ClearSimple();
			}
		}
	}

	public string StatusText
	{
		get => _statusText;
		set
		{
			_statusText = value;
			OnPropertyChanged(StatusTextProperty);
		}
	}

	public bool ValuesTextSearchEnabled
	{
		get => _valuesTextSearchEnabled;
		set
		{
			_valuesTextSearchEnabled = value;
			OnPropertyChanged(ValuesTextSearchEnabledProperty);
		}
	}

	public bool FocusOnExpressionTextBoxNow
	{
		get => _focusOnExpressionTextBoxNow;
		set
		{
			_focusOnExpressionTextBoxNow = value;
			OnPropertyChanged(FocusOnExpressionTextBoxNowProperty);
		}
	}

	public int CaretIndex
	{
		get => _caretIndex;
		set
		{
			_caretIndex = value;
			OnPropertyChanged(CaretIndexProperty);
		}
	}

	public string SelectedText
	{
		get => _selectedText;
		set
		{
			_selectedText = value;
			OnPropertyChanged(SelectedTextProperty);
		}
	}

	/// <summary>
	/// Start of the text box selection; AddAdvancedSql uses it to decide on a leading space.
	/// </summary>
	public int SelectionStart
	{
		get => _selectionStart;
		set
		{
			if (_selectionStart == value)
			{
				return;
			}

			_selectionStart = value;
			OnPropertyChanged(SelectionStartProperty);
		}
	}

	public ICommand AddFieldCommand { get; }

	public ICommand AddEqualCommand { get; }

	public ICommand AddGreaterThanCommand { get; }

	public ICommand AddLessThanCommand { get; }

	public ICommand AddIsCommand { get; }

	public ICommand AddNotSameCommand { get; }

	public ICommand AddGreaterThanOrSameCommand { get; }

	public ICommand AddLessThanOrSameCommand { get; }

	public ICommand AddParenthesesCommand { get; }

	public ICommand AddLikeCommand { get; }

	public ICommand AddAndCommand { get; }

	public ICommand AddOrCommand { get; }

	public ICommand AddNotCommand { get; }

	public ICommand ValuesListBoxDoubleClickCommand { get; }

	public ICommand GetUniqueValuesCommand { get; }

	public ICommand ClearCommand { get; }

	public ICommand AddCommand { get; }

	public ICommand RemoveCommand { get; }

	public ICommand QueryCommand { get; }

	public ICommand AddResultToSelectionFolderCommand { get; }

	public ICommand CloseCommand { get; }

	private void ValuesListBoxDoubleClickAction(object param)
	{
		// Double-clicking a value inserts it as a literal into the advanced text, quoted for the
		// selected field or attribute type. Nothing happens without a selected value.
		if (SelectedValue == null)
		{
			return;
		}

		if (!FromDbView)
		{
			// Layer or scene fields carry a Field. Strings are single-quoted ("null" for the empty
			// item), dates wrapped in '#', and decimal commas turned into dots, so "3,5" becomes
			// 3.5.
			if (SelectedField.Field != null) // file or layerdb
			{
				switch (SelectedField.Field.Type)
				{
					case FieldType.STRING_FIELD:
						AddAdvancedSql(SelectedValue.IsNullValue ? "null" : "'" + SelectedValue.Value + "'");
						break;

					case FieldType.DATE_FIELD:
						AddAdvancedSql("#" + SelectedValue.Value + "#");
						break;

					case FieldType.DOUBLE_FIELD:
						AddAdvancedSql(SelectedValue.Value.Replace(",", "."));
						break;

					default:
						AddAdvancedSql(SelectedValue.Value);
						break;
				}
			}
			else // Table fields
			{
				// Table fields use the CLR type name, lowercased. A nullable type is unwrapped to
				// its argument, so int? reads as "Nullable`1" and then becomes "int32", which
				// falls to the default case.
				string fieldType = SelectedField.Type.Name.ToLower();
				if (fieldType.StartsWith("nullable"))
				{
					fieldType = SelectedField.Type.GenericTypeArguments[0].Name.ToLower();
				}

				string valueText;
				switch (fieldType)
				{
					case "string":
						// Only the string case reaches the shared AddAdvancedSql call below; the
						// other cases insert and return directly.
						valueText = SelectedValue.IsNullValue ? "Null" : "'" + SelectedValue.Value + "'";
						break;

					case "datetime":
						AddAdvancedSql("#" + SelectedValue.Value + "#");
						return;

					case "double":
						AddAdvancedSql(SelectedValue.Value.Replace(",", "."));
						return;

					default:
						AddAdvancedSql(SelectedValue.Value);
						return;
				}

				AddAdvancedSql(valueText);
			}
		}
		else if (SelectedAttributeItem != null)
		{
			if (SelectedAttributeItem.AttributeDef != null)
			{
				// Database string attributes are double-quoted and lowercased, because the query
				// projections lowercase stored string values. For example, Oak is inserted as
				// "oak".
				if (SelectedAttributeItem.AttributeDef.ZentafenDataType == ZentafenDataType.String || SelectedAttributeItem.AttributeDef.ZentafenDataType == ZentafenDataType.LongString)
				{
					AddAdvancedSql("\"" + SelectedValue.Value.ToLower() + "\"");
				}
				else
				{
					AddAdvancedSql(SelectedValue.Value);
				}
			}
			else if (SelectedAttributeItem.BaseAttributeType != null)
			{
				// Id and Origin are inserted bare as numbers; the other listed base attributes are
				// double-quoted without lowercasing. Any other base attribute inserts nothing.
				switch (SelectedAttributeItem.BaseAttributeType.Value)
				{
					case BaseAttribute.Id:
					case BaseAttribute.Origin:
						AddAdvancedSql(SelectedValue.Value);
						break;

					case BaseAttribute.Name:
					case BaseAttribute.Created:
					case BaseAttribute.CreatedBy:
					case BaseAttribute.Class:
					case BaseAttribute.SubClass:
					case BaseAttribute.GeoObjectType:
					case BaseAttribute.SymbolCode:
						AddAdvancedSql("\"" + SelectedValue.Value + "\"");
						break;
				}
			}
		}
	}

	/// <summary>
	/// Forced load, so values appear even in advanced mode, where the automatic refresh is skipped.
	/// </summary>
	private void GetUniqueValuesAction(object param)
	{
		UpdateValues(true);
	}

	/// <summary>
	/// Resets both representations. Setting ExpressionText to empty also reaches ClearSimple when
	/// the text was non-empty, which is harmless because the rows are already gone.
	/// </summary>
	private void ClearAction(object param)
	{
		Expressions.Clear();
		_expressionClassDef = null;
		ExpressionText = string.Empty;
	}

	private void AddFieldAction(object param)
	{
		// The field is preferred over the attribute and inserted as a bracketed name, for example
		// [Depth], at the caret.
		if (SelectedField != null)
		{
			AddAdvancedSql($"[{SelectedField.Name}]");
		}
		else if (SelectedAttributeItem != null)
		{
			AddAdvancedSql($"[{SelectedAttributeItem.Name}]");
		}
	}

	private void AddAction(object param)
	{
		// A null parameter comes from the Add button and builds a simple-mode row; any other
		// parameter is operator text for the advanced box.
		if (param == null)
		{
			// Checked values take priority and are used without validation. With none checked, the
			// selected value is used if it equals the typed text; otherwise the typed text becomes
			// a new temporary item.
			List<ValueItemViewModel> valueItemViewModels = Values.Where(v => v.IsChecked).ToList();
			if (valueItemViewModels.Count == 0)
			{
				if (SelectedValue != null && SelectedValue.Value == ValueText)
				{
					valueItemViewModels.Add(SelectedValue);
				}
				else if (ValueText != null)
				{
					ValueItemViewModel temp = new ValueItemViewModel(ValueText);
					valueItemViewModels.Add(temp);
				}

				// Only the first candidate is validated. A missing value is passed as null, which
				// ValidateValue treats as empty, for example to allow "is empty" on nullable
				// fields.
				string value = valueItemViewModels.Count > 0 ? valueItemViewModels[0].Value : null;
				if (FromDbView ? !ValidateValue(SelectedAttributeItem, value) : !ValidateValue(SelectedField, value))
				{
					string errMsg = string.Format(Strings.TheValue_0_IsInvalidForDatatype_1_ThisExpCantBeAdded, valueItemViewModels.Count == 0 ? "''" : valueItemViewModels[0].Value, FromDbView ? Strings.Attribute : Strings.Field);
					DialogService.Instance.ShowMessageBox(this, errMsg, Strings.Query, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
			}

			// An empty value may only be combined with equals or not-equals; any other comparison
			// shows an error and adds nothing.
			if (valueItemViewModels.Any(v => v.IsNullValue))
			{
				switch (SelectedQueryExpression)
				{
					case QueryExpression.EqualsTo:
					case QueryExpression.NotEqualsTo:
						break;

					default:
						DialogService.Instance.ShowMessageBox(this, Strings.EmptyValuesCanOnlyBeUsedWith, Strings.Query, MessageBoxButton.OK, MessageBoxImage.Error);
						return;
				}
			}

			ExpressionRowItemViewModel expRow;
			if (FromDbView)
			{
				// A row is bound to the subclass when a specific one is chosen, else to the class
				// alone. SelectedClass.ClassDef is null for the All item, which yields a row
				// queried over all objects.
				if (SelectedSubClass?.SubClassDef != null)
				{
					expRow = new ExpressionRowItemViewModel(SelectedClass.ClassDef, SelectedSubClass.SubClassDef, SelectedAttributeItem, valueItemViewModels, SelectedQueryExpression);
				}
				else
				{
					expRow = new ExpressionRowItemViewModel(SelectedClass.ClassDef, SelectedAttributeItem!, valueItemViewModels, SelectedQueryExpression);
				}

				// Remembering the class makes the next SelectedClass assignment always rebuild the
				// lists, even for the same item.
				_expressionClassDef = SelectedClass;
			}
			else
			{
				expRow = new ExpressionRowItemViewModel(SelectedFromItem, SelectedField, valueItemViewModels, SelectedQueryExpression);
			}

			// Keeps the rule that exactly the last row has LastRow set; the advanced-tab rendering
			// relies on it to place the OR separators.
			expRow.LastRow = true;
			if (Expressions.Count > 0)
			{
				Expressions[Expressions.Count - 1].LastRow = false;
			}

			Expressions.Add(expRow);
		}
		else
		{
			string paramText = param.ToString();
			AddAdvancedSql(paramText);
		}
	}

	private void RemoveAction(object param)
	{
		// After removal, LastRow is recomputed for every row so that only the new last row carries
		// it. When no rows remain, the remembered class is dropped.
		Expressions.Remove(SelectedExpressionRow);
		if (Expressions.Count > 0)
		{
			for (int i = 0; i < Expressions.Count; i++)
			{
				Expressions[i].LastRow = Expressions.Count - 1 == i;
			}
		}
		else
		{
			_expressionClassDef = null;
		}
	}

	private void QueryAction(object param)
	{
		// Layer and scene-layer items go through DataTable selection on their attribute table;
		// plain tables use their own rows. Database mode uses dynamic LINQ over objects.
		if (FromDbView)
		{
			QueryFromDb();
		}
		else
		{
			if (SelectedFromItem.Layer != null || SelectedFromItem.SceneLayer != null)
			{
				QueryFromLayerAsTable();
			}
			else
			{
				QueryFromTable();
			}
		}

		// Evaluated after the query path has combined results; a failed query leaves _hsResults as
		// it was.
		HaveQueryResult = _hsResults is { Count: > 0 };
		UpdateCurrentSelectionInfo();
	}

	private void AddResultToSelectionFolderAction(object param)
	{
		// Only public ids can be added to the object tree selection folder; index results are
		// ignored.
		if (_resultAsPublicIds)
		{
			_databaseWindowViewModel.ObjectTreeViewModel.AddToSelectionAction(_hsResults.ToList());
		}
	}

	private void CloseAction(object param)
	{
		// Detaches the static event handler before the dialog result is set to false.
		ComboBoxConfirmationValueBindingBehaviour.ValidateOnSelectionChanged -= ComboBoxConfirmationValueBindingBehaviour_ValidateOnSelectionChanged;
		DialogResult = false;
	}

	private void AddAdvancedSql(string sqlText)
	{
		// Inserts the text at the caret. A leading space is added when the selection does not
		// start at 0 and the whole text does not already end in a space (the end of the text is
		// checked, not the character before the caret).
		int rememberSelectionStart = SelectionStart;
		StringBuilder keyword = new StringBuilder(sqlText);
		if (rememberSelectionStart > 0 && !ExpressionText.EndsWith(" "))
		{
			keyword.Insert(0, " ");
		}

		// A trailing space is added when the text is longer than 3 characters and the character
		// after the selection is not a space. For example, inserting "=" at position 3 of "[A]x"
		// checks 'x' and yields " = ".
		int selectionEnd = rememberSelectionStart + SelectedText.Length;
		if (ExpressionText.Length > 3 && selectionEnd < ExpressionText.Length && ExpressionText[selectionEnd] != ' ')
		{
			keyword.Append(" ");
		}

		// Worked example: ExpressionText "[Name]", caret 6, no selection, keyword "=" becomes "
		// =". The result is "[Name] =", and the caret goes to 6 + 2 = 8.
		int rememberCaretIndex = CaretIndex;
		ExpressionText = ExpressionText.Insert(CaretIndex, keyword.ToString());
		SelectedText = keyword.ToString();
		FocusOnExpressionTextBoxNow = true;
		// Both branches pass the position just after the inserted text, since a caret of 0 plus
		// the length equals the length.
		if (rememberCaretIndex > 0)
		{
			SetExpressionTextBoxStatus(rememberCaretIndex + keyword.Length, true);
		}
		else
		{
			SetExpressionTextBoxStatus(keyword.Length, true);
		}
	}

	/// <summary>
	/// Called from the ExpressionText setter on user edits, so advanced text and simple rows never
	/// both define the query.
	/// </summary>
	private void ClearSimple()
	{
		Expressions.Clear();
	}

	private void QueryFromDb()
	{
		try
		{
			// Matches from all rows (simple) or from the single advanced expression are collected
			// here, then combined with the selection method.
			HashSet<int> hsPublicIds = new HashSet<int>();

			if (!AdvancedMode)
			{
				// One queryable per row. Ids from all rows are unioned, which gives the rows OR
				// semantics.
				var queryables = BuildQueryablesForExpressions();

				foreach (var enumerable in queryables)
				{
					PropertyInfo pInfo = null;
					foreach (object item in enumerable)
					{
						// Each projected item exposes the source object as "Object"; the property
						// is resolved once per row queryable and reused. A missing object aborts
						// the whole query with an exception.
						pInfo ??= item.GetType().GetProperty("Object");
						IObject obj = pInfo?.GetValue(item, null) as IObject;
						if (obj == null)
						{
							throw new ApplicationException("obj is null, Invalid Object property in result!");
						}

						hsPublicIds.Add(obj.PublicId);
					}
				}
			}
			else
			{
				// The external-format text is used only to decide which columns to project,
				// because it still contains the labels as the user typed them.
				string whereQueryText = BuildWhereQuery(QueryTarget.FromDb, FieldFormat.ExternalFormat);
				Kernel32.DebugLog("QueryFromDb() Where: {0}", whereQueryText);

				IQueryable queryable = BuildQueryableAttributes(whereQueryText);

				// The where clause is rebuilt with internal names, and the brackets are removed so
				// the names match the projected property names in dynamic LINQ.
				whereQueryText = BuildWhereQuery(QueryTarget.FromDb, FieldFormat.InternalAttrFormat);
				whereQueryText = whereQueryText.Replace("[", string.Empty).Replace("]", string.Empty);
				queryable = queryable.Where(whereQueryText);
				PropertyInfo pInfo = null;
				foreach (object item in queryable)
				{
					if (pInfo == null)
					{
						Type type = item.GetType();
						// BuildQueryableAttributes always projects "PublicId as Id", so Id is
						// normally found. Only int values are collected.
						pInfo = type.GetProperty("Id") ?? type.GetProperty("PublicId");
					}

					if (pInfo != null)
					{
						object value = pInfo.GetValue(item, null);
						if (value is int intValue)
						{
							hsPublicIds.Add(intValue);
						}
					}
				}

				Kernel32.DebugLog(Strings._0_objectsFound, hsPublicIds.Count);
			}

			// Ensures a set exists before Add, Subtract or Intersect combine with it.
			_hsResults ??= new HashSet<int>();

			// The selection method is applied only when something matched. With zero matches, both
			// the map and _hsResults stay unchanged, and the status below reports the previous
			// count if that count is non-zero.
			if (hsPublicIds.Count > 0)
			{
				switch (SelectedSelectionMethod)
				{
					case SelectionMethod.Replace:
						// Replace clears the map selection first (true flag) and adopts the new
						// ids as the result; Add keeps the existing map selection and unions the
						// ids.
						_databaseWindowViewModel.SelectInMapByPublicId(hsPublicIds, true);
						_hsResults = hsPublicIds;
						break;

					case SelectionMethod.Add:
						_databaseWindowViewModel.SelectInMapByPublicId(hsPublicIds, false);
						_hsResults.UnionWith(hsPublicIds);
						break;

					case SelectionMethod.Subtract:
						_databaseWindowViewModel.UnselectInMap(hsPublicIds, true);
						// ReSharper disable once SuspiciousArgumentOfLinqExpression
						_hsResults.Remove(hsPublicIds);
						break;

					case SelectionMethod.Intersect:
						// Intersect narrows the map selection to those ids already selected, and
						// narrows _hsResults in the same way.
						_databaseWindowViewModel.SelectFromCurrentSelectionInMap(hsPublicIds);
						_hsResults = _hsResults.Intersect(hsPublicIds);
						break;
				}
			}

			StatusText = _hsResults.Count > 0 ? string.Format(Strings._0_objectsFound, _hsResults.Count) : Strings.NoObjectsFoundThatMatchedTheQuery;
			// Database results are always public ids. Requerying lets WPF re-enable
			// AddResultToSelectionFolderCommand.
			_resultAsPublicIds = true;
			CommandManager.InvalidateRequerySuggested();
		}
		catch (Exception queryEx)
		{
			// Any failure, including dynamic LINQ parse errors in the typed text, is shown to the
			// user and logged, and the status is cleared.
			string text = Strings.ExceptionCaughtWhenExecutingQuery_colon + queryEx.Message;
			DialogService.Instance.ShowMessageBox(this, text, Strings.Query, MessageBoxButton.OK, MessageBoxImage.Error);
			Kernel32.DebugLog(queryEx.ToString());
			StatusText = string.Empty;
		}
	}

	private void QueryFromLayerAsTable()
	{
		try
		{
			// Reads the layer's attribute table into a DataTable, selects rows with the where
			// clause, and turns matching OIDs into zero-based shape indexes.
			ITable iTable = null;
			int firstRowOid = 0;
			IFeatureLayer featureLayer = SelectedFromItem.Layer as IFeatureLayer;
			GISTable gisTable = SelectedFromItem.Table as GISTable;
			SceneLayer sceneLayer = SelectedFromItem.SceneLayer;
			if (featureLayer != null)
			{
				iTable = featureLayer.Table;
			}
			else if (sceneLayer != null)
			{
				// Scene layers supply their table and the OID of their first row. A GISTable from
				// item overrides firstRowOid just below.
				iTable = sceneLayer.SceneTable.GetTable();
				firstRowOid = sceneLayer.SceneTable.FirstRowOid;
			}

			if (gisTable != null)
			{
				firstRowOid = gisTable.FirstRowOid;
			}

			if (iTable == null)
			{
				throw new ApplicationException("Failed to find ITable to query");
			}

			// The scene layer's AdjustOid flag is passed through; feature layers always pass
			// false.
			DataTable dataTable = TableIO.ConvertITableToDataTable(iTable, "QueryTable", true, sceneLayer?.AdjustOid ?? false);
			MapUtils.DumpColumns(dataTable.Columns);
			// DataTable.Select compares strings case-insensitively once CaseSensitive is false, so
			// typed literals need not match case.
			dataTable.CaseSensitive = false;

			// The clause uses the table target and external field names, since the DataTable
			// columns carry the layer's own field names.
			string whereQueryText = BuildWhereQuery(QueryTarget.FromTable, FieldFormat.ExternalFormat);
			MapUtils.DumpFieldsEx(iTable, "QueryFromLayerAsTable() iTable");
			DataRow[] rows = dataTable.Select(whereQueryText);
			int matchingRows = rows.Length;
			Kernel32.DebugLog("QueryFromLayerAsTable() Matching rows: {0}", matchingRows);

			// The identifier column is taken from the first of OID, FID or OBJECTID that exists.
			int oidIdx = dataTable.Columns.IndexOf("OID");
			if (oidIdx == -1)
			{
				oidIdx = dataTable.Columns.IndexOf("FID");
			}

			if (oidIdx == -1)
			{
				oidIdx = dataTable.Columns.IndexOf("OBJECTID");
			}

			HashSet<int> hsMatchingObjects = new HashSet<int>();
			foreach (int oid in rows.Select(dataRow => Convert.ToInt32(dataRow[oidIdx])))
			{
				// A non-zero firstRowOid means OIDs are one-based, so 1 is subtracted. For
				// example, firstRowOid 1 and OID 5 give index 4, while with 0 the OID is used
				// unchanged.
				hsMatchingObjects.Add(firstRowOid == 0 ? oid : oid - 1);
			}

			bool stateChanged = false;

			// Reports the raw match count, before it is combined with the existing selection.
			StatusText = string.Format(Strings._0_featuresFound, hsMatchingObjects.Count);

			if (featureLayer != null)
			{
				// The configured selection color is applied before selecting, so the highlighted
				// shapes use the application color.
				MapUtils.SetSelectionColor(featureLayer.Shapefile, ZentafenOptions.Instance.SelectionColor);
				switch (SelectedSelectionMethod)
				{
					case SelectionMethod.Replace:
						featureLayer.Shapefile.SelectNone();
						// Replace clears the shapefile selection and selects the matches. The
						// other methods add, remove or intersect, and each call reports whether
						// the selection changed.
						stateChanged = featureLayer.Shapefile.SelectByIndex(hsMatchingObjects);
						_hsResults = hsMatchingObjects.ToHashSet();
						break;

					case SelectionMethod.Add:
						stateChanged = featureLayer.Shapefile.SelectByIndex(hsMatchingObjects);
						break;

					case SelectionMethod.Subtract:
						stateChanged = featureLayer.Shapefile.UnSelectByIndex(hsMatchingObjects);
						break;

					case SelectionMethod.Intersect:
						stateChanged = featureLayer.Shapefile.SelectFromCurrentSelection(hsMatchingObjects);
						break;
				}

				// The selection-changed notification is only sent when the shapefile reported a
				// change; the tool refresh and table sync below run in any case.
				if (stateChanged)
				{
					_gisViewViewModel.GISViewMapViewModel.MapControl.SendSelectionChanged(featureLayer);
				}

				_gisViewViewModel.GISViewMapViewModel.MapToolsContainer.Refresh();
				// The table view of the matching GIS layer is synced with the new shape selection.
				GISLayer layer = _gisViewViewModel.GisViewContent.Layers.FirstOrDefault(t => MapUtils.IsLayersEqual(t.Layer, featureLayer));

				if (layer != null)
				{
					_gisViewViewModel.GISViewMapViewModel.UpdateTableSelection(layer, featureLayer);
				}

				if (SelectedFromItem.IsIntrasisLayer)
				{
					// For application layers, results are read back as public ids of the whole
					// resulting selection, not just the matches, so Add and Intersect yield the
					// combined set.
					_hsResults = MapUtils.GetSelectedPublicIds(featureLayer);
					_resultAsPublicIds = true;
				}

				// Non-application layers, or a null read-back, fall back to selected shape indexes
				// and mark the result as not being public ids.
				if (!SelectedFromItem.IsIntrasisLayer || _hsResults == null)
				{
					_hsResults = MapUtils.GetSelectedIndexes(featureLayer);
					_resultAsPublicIds = false;
				}
			}
			else
			{
				switch (SelectedSelectionMethod)
				{
					// For scene layers, Replace adopts the matches directly; the other methods
					// read back the scene table's selected ids after selecting. _resultAsPublicIds
					// is not changed on this path.
					case SelectionMethod.Replace:
						_hsResults = hsMatchingObjects.ToHashSet();
						sceneLayer.SelectObjects(SelectedSelectionMethod, hsMatchingObjects);
						break;

					case SelectionMethod.Add:
					case SelectionMethod.Subtract:
					case SelectionMethod.Intersect:
						sceneLayer.SelectObjects(SelectedSelectionMethod, hsMatchingObjects);
						_hsResults = sceneLayer.SceneTable.SelectedObjectIds.ToHashSet();
						break;
				}
			}

			NeedSelectionRefresh = true;
		}
		catch (Exception queryEx)
		{
			string text = Strings.ExceptionCaughtWhenExecutingQuery_colon + queryEx.Message;
			DialogService.Instance.ShowMessageBox(this, text, Strings.Query, MessageBoxButton.OK, MessageBoxImage.Error);
			Kernel32.DebugLog(queryEx.ToString());
			StatusText = string.Empty;
		}
	}

	private void QueryFromTable()
	{
		try
		{
			// Only plain table sources are expected here; layer and scene items are routed to
			// QueryFromLayerAsTable.
			if (SelectedFromItem.Table == null)
			{
				throw new ApplicationException("Table query without table!");
			}

			DataTable dataTable;
			GISTable gisTable;
			if ((gisTable = SelectedFromItem.Table as GISTable) != null)
			{ // must be unique otherwise columns happens to be duplicated
				string tableName = $"QueryDataTable_{Guid.NewGuid():N}";
				// The master table is preferred over the table itself when the GIS table data has
				// one.
				dataTable = TableIO.ConvertITableToDataTable(gisTable.GisTableData.MasterTable ?? gisTable.GisTableData.Table, tableName, false, false);
			}
			else
			{
				dataTable = SelectedFromItem.Table.ToDataTable(false, false, true);
			}

			dataTable.CaseSensitive = false;
			// Table columns use internal names, so the clause is built in InternalCsFormat, with
			// string literals lowercased for base name/class attributes.
			string whereQueryText = BuildWhereQuery(QueryTarget.FromTable, FieldFormat.InternalCsFormat);
			DataRow[] rows = dataTable.Select(whereQueryText);
			int matchingRows = rows.Length;
			Kernel32.DebugLog("QueryFromTable() Matching rows: {0}", matchingRows);

			var rowsSelector = SelectedFromItem.Table.Rows.UnwrappedItems;
			// Rows are handled by public id only when every row wraps an object (also true for an
			// empty table); otherwise rows are matched by position.
			bool publicIdValues = rowsSelector.All(tblRow => tblRow.ZentafenObject != null);

			if (publicIdValues)
			{
				int publicIdIndex = -1;
				List<DataColumn> tmp = dataTable.Columns.Cast<DataColumn>().Select(column => column).ToList();
				Kernel32.DebugLog("Count: {0}", tmp.Count);
				// Takes the first column, in column order, named as the public id key, "Id" or
				// "IntrasisId" as the source of each matched row's public id.
				foreach (DataColumn column in dataTable.Columns.Cast<DataColumn>()
					         .Where(column => column.ColumnName == TableFieldKeys.PublicId || column.ColumnName == "Id" || column.ColumnName == "IntrasisId"))
				{
					publicIdIndex = column.Ordinal;
					break;
				}

				HashSet<int> hsPublicIds = new HashSet<int>();
				foreach (DataRow dataRow in rows)
				{
					hsPublicIds.Add(Convert.ToInt32(dataRow[publicIdIndex]));
				}

				// The rows' public ids are already extracted, so the DataTable contents are
				// discarded before the table rows are updated.
				dataTable.Clear();
				switch (SelectedSelectionMethod)
				{
					case SelectionMethod.Replace:
						// When the table offers a selection delegate, it is called with the id
						// set; otherwise each TableRow's IsSelected is set to whether its object's
						// id matched.
						if (SelectedFromItem.Table.SelectionBoosterDelegate != null)
						{
							SelectedFromItem.Table.SelectionBoosterDelegate(hsPublicIds, true, false);
						}
						else
						{
							foreach (TableRow tblRow in rowsSelector)
							{
								tblRow.IsSelected = hsPublicIds.Contains(tblRow.ZentafenObject.PublicId);
							}
						}

						break;

					case SelectionMethod.Add:
						if (SelectedFromItem.Table.SelectionBoosterDelegate != null)
						{
							SelectedFromItem.Table.SelectionBoosterDelegate(hsPublicIds, true, true);
						}
						else
						{
							// Add only turns on matched rows and leaves other selections as they
							// are.
							foreach (TableRow tblRow in rowsSelector.Where(tblRow => hsPublicIds.Contains(tblRow.ZentafenObject.PublicId)))
							{
								tblRow.IsSelected = true;
							}
						}

						break;

					case SelectionMethod.Subtract:
						if (SelectedFromItem.Table.DeselectionBoosterDelegate != null)
						{
							SelectedFromItem.Table.DeselectionBoosterDelegate(true, hsPublicIds);
						}
						else
						{
							// Subtract turns off matched rows that are currently selected.
							foreach (TableRow tblRow in rowsSelector.Where(tblRow => tblRow.IsSelected && hsPublicIds.Contains(tblRow.ZentafenObject.PublicId)))
							{
								tblRow.IsSelected = false;
							}
						}

						break;

					case SelectionMethod.Intersect:
						if (SelectedFromItem.Table.SelectionBoosterDelegate != null)
						{
							// Intersect through the delegate computes current ∩ matches and
							// replaces the selection with that. For example, current {1,2,3} and
							// matches {2,3,4} give {2,3}; the loop path gets the same by AND-ing
							// each row.
							HashSet<int> hsCurrSelection = rowsSelector.Where(row => row.IsSelected).Select(row => row.ZentafenObject.PublicId).ToHashSet();
							HashSet<int> hsToBeSelected = hsPublicIds.Intersect(hsCurrSelection).ToHashSet();
							SelectedFromItem.Table.SelectionBoosterDelegate(hsToBeSelected, true, false);
						}
						else
						{
							foreach (TableRow tblRow in rowsSelector)
							{
								tblRow.IsSelected &= hsPublicIds.Contains(tblRow.ZentafenObject.PublicId);
							}
						}

						break;
				}
			}
			else
			{
				// Positional matching assumes the DataTable row i corresponds to
				// UnwrappedItems[i]; a row counts as matched when it is in the selected array.
				for (int i = 0; i < dataTable.Rows.Count; i++)
				{
					var row = dataTable.Rows[i];
					switch (SelectedSelectionMethod)
					{
						case SelectionMethod.Replace:
							rowsSelector[i].IsSelected = rows.Contains(row);
							break;

						case SelectionMethod.Add:
							if (rows.Contains(row))
							{
								rowsSelector[i].IsSelected = true;
							}

							break;

						case SelectionMethod.Subtract:
							if (rows.Contains(row))
							{
								rowsSelector[i].IsSelected = false;
							}

							break;

						case SelectionMethod.Intersect:
							rowsSelector[i].IsSelected &= rows.Contains(row);
							break;
					}
				}
			}

			if (publicIdValues)
			{
				// The result is every selected row after combining, not only the matches: public
				// ids when available, else row Oids.
				_hsResults = rowsSelector.Where(r => r.IsSelected).Select(r => r.ZentafenObject.PublicId).ToHashSet();
			}
			else
			{
				_hsResults = rowsSelector.Where(r => r.IsSelected).Select(r => r.Oid).ToHashSet();
			}

			_resultAsPublicIds = publicIdValues;
			UpdateCurrentSelectionInfo();
			// Notifies listeners of the table's IsModified property after selection flags were
			// changed row by row.
			SelectedFromItem.Table.OnPropertyChanged(Table.IsModifiedProperty);
			StatusText = string.Format(Strings._0_objectsFound, _hsResults.Count);
			NeedSelectionRefresh = true;
		}
		catch (Exception queryEx)
		{
			// Errors are reported and logged; unlike the other query paths, the status text is
			// left as it was.
			string text = Strings.ExceptionCaughtWhenExecutingQuery_colon + queryEx.Message;
			DialogService.Instance.ShowMessageBox(this, text, Strings.Query, MessageBoxButton.OK, MessageBoxImage.Error);
			Kernel32.DebugLog(queryEx.ToString());
		}
	}

	private void UpdateTitle()
	{
		// Database mode names class and subclass; layer/table mode names the Layer, else the
		// Table, else the scene layer. A from item with none of these leaves the title unchanged.
		if (FromDbView)
		{
			if (SelectedClass?.ClassDef != null)
			{
				if (SelectedSubClass?.SubClassDef != null)
				{
					Title = string.Format(Strings.Query_0_1, SelectedClass.ClassDef.Name, SelectedSubClass.SubClassDef.Name);
				}
				else
				{
					Title = string.Format(Strings.Query_0, SelectedClass.ClassDef.Name);
				}
			}
			else
			{
				Title = Strings.Query_empty;
			}
		}
		else if (SelectedFromItem != null)
		{
			if (SelectedFromItem.Layer != null)
			{
				Title = string.Format(Strings.Query_0, SelectedFromItem.Layer.Name);
			}
			else if (SelectedFromItem.Table != null)
			{
				Title = string.Format(Strings.Query_0, SelectedFromItem.Table.TableName);
			}
			else if (SelectedFromItem.SceneLayer != null)
			{
				Title = string.Format(Strings.Query_0, SelectedFromItem.SceneLayer.Name);
			}
		}
		else
		{
			Title = Strings.Query_empty;
		}
	}

	private void UpdateCurrentSelectionInfo()
	{
		// -1 marks "nothing to report" and produces an empty info text. A from item takes
		// precedence, then database results, then the window's current selection.
		long selectedObjectCount = -1;
		if (SelectedFromItem != null)
		{
			selectedObjectCount = SelectedFromItem.GetSelectionCount();
		}
		else if (FromDbView)
		{
			selectedObjectCount = _hsResults != null ? _hsResults.Count : _databaseWindowViewModel.GetSelectedPublicIds(false).Count;
		}

		CurrentSelectionInfo = selectedObjectCount != -1 ? string.Format(Strings._0_ObjectsSelected, selectedObjectCount) : "";
		// Requery so commands depending on results, such as adding to the selection folder,
		// refresh their enabled state.
		CommandManager.InvalidateRequerySuggested();
	}

	private IEnumerable<IQueryable> BuildQueryablesForExpressions()
	{
		try
		{
			// Select is deferred, so each row's queryable is built while QueryFromDb enumerates
			// the sequence; errors raised then are handled by QueryFromDb's catch.
			return Expressions.Select(BuildQueryableFromExpressRow);
		}
		catch (Exception queryEx)
		{
			string text = Strings.ExceptionCaughtWhenExecutingQuery_colon + queryEx.Message;
			DialogService.Instance.ShowMessageBox(this, text, Strings.Query, MessageBoxButton.OK, MessageBoxImage.Error);
			Kernel32.DebugLog(queryEx.ToString());
			return null;
		}
	}

	private IQueryable BuildQueryableFromExpressRow(ExpressionRowItemViewModel exp)
	{
		// Builds a dynamic LINQ projection "new (it as Object, ...)" that exposes every column
		// named in the row's where text, so the Where below can refer to them. For example, [Name]
		// = "oak" projects "Name != null ? Name.ToLower() : string.Empty as Name".
		StringBuilder sbSelectQuery = new StringBuilder("new (it as Object");
		string whereQueryText = exp.BuildQuery(QuoteMode.SquareBrackets, QueryTarget.FromDb, FieldFormat.InternalAttrFormat);
		// At most one base attribute is projected from this chain, the first one found in this
		// order.
		if (whereQueryText.Contains("[Name]"))
		{
			sbSelectQuery.Append($", Name != null ? Name.ToLower() : string.Empty as Name");
		}
		else if (whereQueryText.Contains("[Id]"))
		{
			sbSelectQuery.Append(", PublicId as Id");
		}
		else if (whereQueryText.Contains("[Created]"))
		{
			sbSelectQuery.Append(", Created");
		}
		else if (whereQueryText.Contains("[CreatedBy]"))
		{
			sbSelectQuery.Append(", CreatedBy.ToLower() as CreatedBy");
		}
		else if (whereQueryText.Contains("[GeoObjectType]"))
		{
			sbSelectQuery.Append(", GeoObjectType");
		}
		else if (whereQueryText.Contains("[SymbolCode]"))
		{
			sbSelectQuery.Append(", SymbolCode");
		}

		IQueryable queryable;
		if (exp.ClassDef != null)
		{
			// Attributes of the class and, when set, the subclass are scanned. Each label found in
			// the where text is projected from the typed value dictionary by MetaId; for example,
			// an Integer attribute with MetaId 12 adds ", IntAttributeValues[12] as <label>".
			IList<IAttributeMember> members = exp.SubClassDef?.ObjectDef.AttributeMembers ?? new List<IAttributeMember>();
			foreach (IAttributeMember attribMember in exp.ClassDef.ObjectDef.AttributeMembers.Union(members))
			{
				string attribLabel = AttributeItemViewModel.MakeQueryLabel(QuoteMode.SquareBrackets, FieldFormat.InternalAttrFormat, attribMember.AttributeDef, false);
				if (whereQueryText.Contains(attribLabel))
				{
					string attrName = attribLabel.Replace("[", string.Empty).Replace("]", string.Empty);
					switch (attribMember.AttributeDef.ZentafenDataType)
					{
						case ZentafenDataType.String:
						case ZentafenDataType.LongString:
							// String and text values are lowercased in the projection so that
							// lowercased literals compare equal regardless of stored case.
							sbSelectQuery.AppendFormat(", StringAttributeValues[{0}].ToLower() as {1}", attribMember.AttributeDef.MetaId, attrName);
							break;

						case ZentafenDataType.ClassId:
						case ZentafenDataType.Integer:
							sbSelectQuery.AppendFormat(", IntAttributeValues[{0}] as {1}", attribMember.AttributeDef.MetaId, attrName);
							break;

						case ZentafenDataType.Boolean:
							sbSelectQuery.AppendFormat(", BooleanAttributeValues[{0}] as {1}", attribMember.AttributeDef.MetaId, attrName);
							break;

						case ZentafenDataType.Date:
							sbSelectQuery.AppendFormat(", DateTimeAttributeValues[{0}] as {1}", attribMember.AttributeDef.MetaId, attrName);
							break;

						case ZentafenDataType.Decimal:
							sbSelectQuery.AppendFormat(", DecimalAttributeValues[{0}] as {1}", attribMember.AttributeDef.MetaId, attrName);
							break;

						case ZentafenDataType.Text:
							sbSelectQuery.AppendFormat(", TextAttributeValues[{0}].ToLower() as {1}", attribMember.AttributeDef.MetaId, attrName);
							break;

						default:
							// Any other data type referenced in the expression aborts the query
							// with an exception.
							throw new ApplicationException("Unsupported DataType: " + attribMember.AttributeDef.ZentafenDataType.ToString());
					}
				}
			}

			// Closes the projection, adding a lowercased subclass name only when [SubClass] is
			// referenced.
			sbSelectQuery.Append(whereQueryText.Contains("[SubClass]") ? ", SubClassName.ToLower() as SubClass)" : ")");
			if (exp.SubClassDef != null)
			{
				// Objects are loaded into a list first, so the dynamic Select and Where run in
				// memory over entity objects.
				queryable = _dbSession.DbFacade.ListObjectsBySubClass(exp.SubClassDef.MetaId).Select(obj => obj as Zentafen.DataAccess.Entities.Object).ToList().AsQueryable().Select(sbSelectQuery.ToString());
			}
			else
			{
				queryable = _dbSession.DbFacade.ListObjectsByClass(exp.ClassDef.MetaId).Select(obj => obj as Zentafen.DataAccess.Entities.Object).ToList().AsQueryable().Select(sbSelectQuery.ToString());
			}
		}
		else
		{
			// Without a class, all objects are queried, and a class or subclass name is projected
			// when referenced.
			if (whereQueryText.Contains("[Class]"))
			{
				sbSelectQuery.Append(", ClassName.ToLower() as Class");
			}
			else if (whereQueryText.Contains("[SubClass]"))
			{
				sbSelectQuery.Append(", SubClassName.ToLower() as SubClass");
			}

			sbSelectQuery.Append(")");
			Kernel32.DebugLog("sbSelectQuery: {0}", sbSelectQuery.ToString());
			// Cast must be added, otherwise runtime generator will create non-existing type
			queryable = _dbSession.DbFacade.ListEntitiesOfIType<IObject>().Select(obj => obj as Zentafen.DataAccess.Entities.Object).AsQueryable().Select(sbSelectQuery.ToString());
		}

		// The where text is rebuilt and stripped of brackets so the names match the projected
		// members; a null queryable stays null.
		whereQueryText = exp.BuildQuery(QuoteMode.SquareBrackets, QueryTarget.FromDb, FieldFormat.InternalAttrFormat);
		whereQueryText = whereQueryText.Replace("[", string.Empty).Replace("]", string.Empty);

		return queryable?.Where(whereQueryText);
	}

	private IQueryable BuildQueryableAttributes(string whereQueryText)
	{
		try
		{
			// Advanced-mode counterpart of BuildQueryableFromExpressRow. It finds attribute labels
			// as the user typed them ("[Label]") but projects them under internal names, and
			// always projects "PublicId as Id" for QueryFromDb.
			StringBuilder sbSelectQuery = new StringBuilder("new (it as Object");
			if ((whereQueryText.Contains("[Name]")))
			{
				sbSelectQuery.Append(", Name != null ? Name.ToLower() : string.Empty as Name");
			}
			else if (whereQueryText.Contains("[Created]"))
			{
				sbSelectQuery.Append(", Created");
			}
			else if (whereQueryText.Contains("[CreatedBy]"))
			{
				sbSelectQuery.Append(", CreatedBy.ToLower() as CreatedBy");
			}
			else if (whereQueryText.Contains("[GeoObjectType]"))
			{
				sbSelectQuery.Append(", GeoObjectType");
			}
			else if (whereQueryText.Contains("[SymbolCode]"))
			{
				sbSelectQuery.Append(", SymbolCode");
			}

			sbSelectQuery.Append(", PublicId as Id");
			if (SelectedClass?.ClassDef != null)
			{
				IList<IAttributeMember> members = SelectedSubClass?.SubClassDef?.ObjectDef.AttributeMembers ?? new List<IAttributeMember>();
				foreach (IAttributeMember attribMember in SelectedClass.ClassDef.ObjectDef.AttributeMembers.Union(members))
				{
					// The label is matched in the bracketed form used in the advanced text; the
					// projected name comes from MakeQueryLabel in internal format, to match the
					// internal where clause.
					string attribLabel = "[" + attribMember.AttributeDef.Label + "]";
					if (whereQueryText.Contains(attribLabel))
					{
						string attrName = AttributeItemViewModel.MakeQueryLabel(QuoteMode.None, FieldFormat.InternalAttrFormat, attribMember.AttributeDef, false);
						switch (attribMember.AttributeDef.ZentafenDataType)
						{
							case ZentafenDataType.String:
							case ZentafenDataType.LongString:
								sbSelectQuery.AppendFormat(", StringAttributeValues[{0}].ToLower() as {1}", attribMember.AttributeDef.MetaId, attrName);
								break;

							case ZentafenDataType.ClassId:
							case ZentafenDataType.Integer:
								sbSelectQuery.AppendFormat(", IntAttributeValues[{0}] as {1}", attribMember.AttributeDef.MetaId, attrName);
								break;

							case ZentafenDataType.Boolean:
								sbSelectQuery.AppendFormat(", BooleanAttributeValues[{0}] as {1}", attribMember.AttributeDef.MetaId, attrName);
								break;

							case ZentafenDataType.Date:
								sbSelectQuery.AppendFormat(", DateTimeAttributeValues[{0}] as {1}", attribMember.AttributeDef.MetaId, attrName);
								break;

							case ZentafenDataType.Decimal:
								sbSelectQuery.AppendFormat(", DecimalAttributeValues[{0}] as {1}", attribMember.AttributeDef.MetaId, attrName);
								break;

							case ZentafenDataType.Text:
								sbSelectQuery.AppendFormat(", TextAttributeValues[{0}].ToLower() as {1}", attribMember.AttributeDef.MetaId, attrName);
								break;

							default:
								throw new ApplicationException("Unsupported DataType: " + attribMember.AttributeDef.ZentafenDataType.ToString());
						}
					}
				}

				// The subclass check here ignores case, and this projection does not lowercase the
				// subclass name.
				sbSelectQuery.Append(whereQueryText.ToLower().Contains("[subclass]") ? ", SubClassName as SubClass)" : ")");
				Kernel32.DebugLog("sbSelectQuery: {0}", sbSelectQuery.ToString());
				IQueryable queryableAttrs;
				if (SelectedSubClass?.SubClassDef != null)
				{
					// Unlike the simple-mode path, the facade result is queried directly without
					// ToList.
					queryableAttrs = _dbSession.DbFacade.ListObjectsBySubClass(SelectedSubClass.SubClassDef.MetaId).AsQueryable().Select(sbSelectQuery.ToString());
				}
				else
				{
					queryableAttrs = _dbSession.DbFacade.ListObjectsByClass(SelectedClass.ClassDef.MetaId).AsQueryable().Select(sbSelectQuery.ToString());
				}

				return queryableAttrs;
			}

			if (whereQueryText.Contains("[Class]"))
			{
				sbSelectQuery.Append(", ClassName.ToLower() as Class");
			}
			else if (whereQueryText.Contains("[SubClass]"))
			{
				sbSelectQuery.Append(", SubClassName.ToLower() as SubClass");
			}

			sbSelectQuery.Append(")");
			Kernel32.DebugLog("sbSelectQuery: {0}", sbSelectQuery.ToString());
			return _dbSession.DbFacade.ListEntitiesOfIType<IObject>().AsQueryable().Select(sbSelectQuery.ToString());
		}
		catch (Exception queryEx)
		{
			Kernel32.DebugLog(queryEx.ToString());
			// Logs and returns null; QueryFromDb then fails inside its own try block and reports
			// the error.
			return null;
		}
	}

	private string BuildWhereQuery(QueryTarget queryTarget, FieldFormat fieldFormat)
	{
		StringBuilder sbWhereQuery = new StringBuilder();
		// A trailing CRLF, as left by the advanced-tab rendering, is stripped before the text is
		// used.
		string exprText = !ExpressionText.EndsWith("\r\n") ? ExpressionText : ExpressionText[..^2];
		if (AdvancedMode)
		{
			if (fieldFormat != FieldFormat.ExternalFormat)
			{
				string qryText = exprText;
				// Advanced text in an internal format: user-visible attribute labels are replaced
				// with internal column names taken from the selected class and subclass
				// definitions.
				IList<IAttributeMember> classAttribs = SelectedClass?.ClassDef == null ? new List<IAttributeMember>() : SelectedClass.ClassDef.ObjectDef.AttributeMembers;
				IList<IAttributeMember> subClassAttribs = SelectedSubClass?.SubClassDef == null ? new List<IAttributeMember>() : SelectedSubClass.SubClassDef.ObjectDef.AttributeMembers;
				if (queryTarget == QueryTarget.FromDb)
				{
					foreach (IAttributeMember classAttribMember in classAttribs.Union(subClassAttribs))
					{
						string queryLabel = "[" + classAttribMember.AttributeDef.Label + "]";
						// Database target: each "[Label]" becomes its internal name, and for
						// string attributes the next double-quoted literal is lowercased to match
						// the lowercased projection.
						if (qryText.Contains(queryLabel))
						{
							string queryValue = AttributeItemViewModel.MakeQueryLabel(QuoteMode.None, fieldFormat, classAttribMember.AttributeDef, false);
							qryText = qryText.Replace(queryLabel, queryValue);
							if (classAttribMember.AttributeDef.ZentafenDataType == ZentafenDataType.String || classAttribMember.AttributeDef.ZentafenDataType == ZentafenDataType.LongString)
							{
								qryText = MakeStringValueLowerCase(queryValue, qryText, '\"');
							}
						}
					}
				}
				else if (queryTarget == QueryTarget.FromTable)
				{
					// Table target: labels are matched in external SquareBracketsAdvanced form and
					// replaced with internal names, with single-quoted literals lowercased.
					// Subclass attributes pass true to MakeQueryLabel so they map to subclass
					// columns.
					foreach (IAttributeMember classAttribMember in classAttribs)
					{
						string queryLabel = AttributeItemViewModel.MakeQueryLabel(QuoteMode.SquareBracketsAdvanced, FieldFormat.ExternalFormat, classAttribMember.AttributeDef, false);
						string queryValue = AttributeItemViewModel.MakeQueryLabel(QuoteMode.None, fieldFormat, classAttribMember.AttributeDef, false);
						if (qryText.Contains(queryLabel))
						{
							qryText = qryText.Replace(queryLabel, queryValue);
							if (classAttribMember.AttributeDef.ZentafenDataType == ZentafenDataType.String || classAttribMember.AttributeDef.ZentafenDataType == ZentafenDataType.LongString)
							{
								qryText = MakeStringValueLowerCase(queryValue, qryText, '\'');
							}
						}
					}

					foreach (IAttributeMember subClassAttribMember in subClassAttribs)
					{
						string queryLabel = AttributeItemViewModel.MakeQueryLabel(QuoteMode.SquareBracketsAdvanced, FieldFormat.ExternalFormat, subClassAttribMember.AttributeDef, false);
						string queryValue = AttributeItemViewModel.MakeQueryLabel(QuoteMode.None, fieldFormat, subClassAttribMember.AttributeDef, true);
						if (qryText.Contains(queryLabel))
						{
							qryText = qryText.Replace(queryLabel, queryValue);
							if (subClassAttribMember.AttributeDef.ZentafenDataType == ZentafenDataType.String || subClassAttribMember.AttributeDef.ZentafenDataType == ZentafenDataType.LongString)
							{
								qryText = MakeStringValueLowerCase(queryValue, qryText, '\'');
							}
						}
					}

					// Related-table fields in a GIS table appear in the text under their alias and
					// are replaced by the field name.
					if (SelectedFromItem.Table is GISTable gisTable)
					{
						foreach (ParentRelation parentRelation in gisTable.TableFieldProperties.ParentRelations)
						{
							foreach (TableField tableField in parentRelation.Fields)
							{
								string queryLabel = $"[{tableField.Alias}]";
								if (qryText.Contains(queryLabel))
								{
									string fieldName = tableField.Name;
									qryText = qryText.Replace(queryLabel, fieldName);
								}
							}
						}
					}
				}

				if (fieldFormat == FieldFormat.InternalCsFormat)
				{
					// Lowercases the literal after each base string attribute, then renames the
					// base attributes to the underscore-prefixed internal column names.
					ToLowerBaseStringAttributes("Name", ref qryText);
					ToLowerBaseStringAttributes("Class", ref qryText);
					ToLowerBaseStringAttributes("Subclass", ref qryText);
					ToLowerBaseStringAttributes("CreatedBy", ref qryText);
					qryText = qryText.Replace("[IntrasisId]", "[_PublicId]");
					qryText = qryText.Replace("[Name]", "[_Name]");
					qryText = qryText.Replace("[Class]", "[_Class]");
					qryText = qryText.Replace("[Subclass]", "[_Subclass]");
				}

				sbWhereQuery.Append(qryText);
			}
			else // fieldFormat == FieldFormat.ExternalFormat
			{
				// External format keeps the text as typed, except that [Id] is renamed to
				// [IntrasisId].
				exprText = exprText.Replace("[Id]", "[IntrasisId]");
				sbWhereQuery.Append(exprText);
			}
		}
		else
		{
			// Simple mode joins rows with " OR ", for example rows A and B give "A OR B". Layer
			// targets quote field names in folded square brackets.
			foreach (ExpressionRowItemViewModel exp in Expressions)
			{
				QuoteMode quoteMode = queryTarget == QueryTarget.FromLayer ? QuoteMode.SquareBracketsFolded : QuoteMode.SquareBracketsAdvanced;
				sbWhereQuery.AppendFormat(sbWhereQuery.Length > 0 ? " OR {0}" : "{0}", exp.BuildQuery(quoteMode, queryTarget, fieldFormat));
			}
		}

		return sbWhereQuery.ToString();
	}

	private static void ToLowerBaseStringAttributes(string baseAttributeName, ref string query)
	{
		// dynamic attributes does need tolower transform, they are handled in ExpressionRowItemViewModel.BuildQuery()
		string attributeLabel = "[" + baseAttributeName + "]";
		// Lowercases only the first quoted literal after the first occurrence of the label. The
		// quote character is a single quote if the query contains any, else a double quote; for
		// example, [Name] = 'Oak' becomes [Name] = 'oak'.
		if (!query.Contains(attributeLabel))
		{
			return;
		}

		int pos = query.IndexOf(attributeLabel, StringComparison.Ordinal);
		if (pos == -1)
		{
			return;
		}

		char stringQuoteChar = query.Contains("'") ? '\'' : '\"';
		pos += attributeLabel.Length;
		int valueStart = query.IndexOf(stringQuoteChar, pos);
		int valueEnd = query.IndexOf(stringQuoteChar, valueStart + 1);

		Kernel32.DebugLog("valueStart: {0}, valueEnd: {1}", valueStart, valueEnd);

		// No literal after the label, or an unclosed one, leaves the query unchanged.
		if (valueStart == -1 || valueEnd == -1)
		{
			return;
		}

		string head = query[..valueStart];
		string value = query.Substring(valueStart, valueEnd - valueStart + 1);
		string tail = query[(valueEnd + 1)..];
		query = head + value.ToLower() + tail;
	}

	private static string MakeStringValueLowerCase(string queryLabel, string exprText, char stringQuoteChar)
	{
		// Lowercases the first quoted literal after the first occurrence of queryLabel, from the
		// opening quote up to the closing one. For example, label "x" in x = "Oak" gives x =
		// "oak"; an absent label or a missing closing quote returns the text unchanged.
		int pos = exprText.IndexOf(queryLabel, StringComparison.Ordinal);
		if (pos == -1)
		{
			return exprText;
		}

		bool done = false;
		for (int i = pos + queryLabel.Length; i < exprText.Length && !done; i++)
		{
			if (exprText[i] == stringQuoteChar)
			{
				int length = exprText.IndexOf(stringQuoteChar, i + 1);
				if (length > 0)
				{
					exprText = exprText[..i] + exprText.Substring(i, length - i).ToLower() + exprText[length..];
				}

				done = true;
			}
		}

		return exprText;
	}

	private void Load(object param)
	{
		// The parameter's runtime type picks the mode. An object tree item or null means database;
		// a GisViewParameter lists layers, scene layers and tables; a Table lists that one table.
		ObjectTreeItemViewModel objectTreeItemViewModel = param as ObjectTreeItemViewModel;
		GisViewParameter gisViewParam = param as GisViewParameter;
		Table tableViewModel = param as Table;
		// FromDbView is still false here, so this reduces to: database mode when an object tree
		// item or no parameter was given.
		FromDbView = objectTreeItemViewModel != null || (!FromDbView && param == null);
		AddFieldButtonRow = FromDbView ? 3 : 2;
		GetUniqueValuesButtonRow = FromDbView ? 4 : 3;
		AddButtonRow = FromDbView ? 4 : 3;
		ValuesListBoxRowSpan = 4;
		ShowClasses = FromDbView;
		ShowSubClasses = FromDbView;
		ShowFromItems = !FromDbView;
		ShowAttributes = FromDbView;
		ShowFields = !FromDbView;

		// Classes are filled in every mode, because table sources look up their class here in
		// UpdateFields.
		FromItems.Clear();

		Classes.Add(new ClassDefItemViewModel(Strings.All_Bracketed));
		// Only visible classes that have objects are offered, sorted by name, after the All
		// placeholder at index 0.
		foreach (IClassDef classDef in _dbSession.DbFacade.ListClassesWithObjects().Where(cd => cd.ObjectDef.IsVisible).OrderBy(cd => cd.Name).ToList())
		{
			Classes.Add(new ClassDefItemViewModel(classDef));
		}

		if (objectTreeItemViewModel != null)
		{
			// A class node preselects its class (looked up by MetaId); any other tree item starts
			// with All.
			SelectedClass = objectTreeItemViewModel.NodeType == TreeItemNodeType.ClassNode ? GetClassDefItem(objectTreeItemViewModel.GetSourceClass()) : Classes[0];
		}
		else if (gisViewParam?.GisViewViewModel != null)
		{
			_gisViewViewModel = gisViewParam.GisViewViewModel;
			FromItemViewModel temp = null;
			ZentafenGISLayerTable intrasisGisLayerTable = gisViewParam.Table as ZentafenGISLayerTable;
			// From items are listed as selectable layers, then selected scene layers, then tables.
			// When several match the parameter, the last match is preselected.
			foreach (ILayer layer in gisViewParam.GisViewViewModel.SelectableLayers)
			{
				FromItems.Add(new FromItemViewModel(layer.Name, layer));
				if (gisViewParam.Layer != null && gisViewParam.Layer.Name == layer.Name)
				{
					temp = FromItems[FromItems.Count - 1];
				}
				else if (intrasisGisLayerTable?.FeatureLayer != null && MapUtils.IsLayersEqual(intrasisGisLayerTable.FeatureLayer, layer))
				{
					temp = FromItems[FromItems.Count - 1];
				}
			}

			foreach (SceneLayer sceneLayer in gisViewParam.GisViewViewModel.SelectedSceneLayers)
			{
				FromItems.Add(new FromItemViewModel(sceneLayer.Name, sceneLayer));
				if (gisViewParam.SceneLayer == sceneLayer)
				{
					temp = FromItems[FromItems.Count - 1];
				}
			}

			foreach (GISTable table in gisViewParam.GisViewViewModel.GisViewContent.Tables)
			{
				FromItems.Add(new FromItemViewModel(table.TableName, table));
				if (gisViewParam.Table != null && gisViewParam.Table == table)
				{
					temp = FromItems[FromItems.Count - 1];
				}
			}

			// An external table not found by reference is matched by table name.
			if (temp == null)
			{
				GISTable table = gisViewParam.Table;
				if (table is ExternalTable extTable)
				{
					temp = FromItems.FirstOrDefault(fi => fi.Name == extTable.TableName);
				}
			}

			SelectedFromItem = temp ?? FromItems[0];
		}
		else if (tableViewModel != null)
		{
			FromItems.Add(new FromItemViewModel(tableViewModel.TableName, tableViewModel));
			SelectedFromItem = FromItems[0];
		}
		else
		{
			SelectedClass = Classes[0];
		}

		if (FromDbView)
		{
			// In database mode the starting result is the window's current selection, so Add,
			// Subtract and Intersect combine with what is already selected.
			_hsResults = _databaseWindowViewModel.GetSelectedPublicIds(false);
			_resultAsPublicIds = true;
		}

		UpdateCurrentSelectionInfo();
		UpdateTitle();
	}

	private ClassDefItemViewModel GetClassDefItem(IClassDef classDef)
	{
		// Returns null when the class is not in the list, for example because it is hidden or has
		// no objects.
		return Classes.FirstOrDefault(item => item.ClassDef != null && item.ClassDef.MetaId == classDef.MetaId);
	}

	private void UpdateSubClasses()
	{
		// All classes gives only the None placeholder. A specific class gives All plus its visible
		// subclasses with objects, sorted by name. Selecting index 0 then rebuilds attributes.
		if (SelectedClass.ClassDef == null)
		{
			SubClasses.Clear();
			SubClasses.Add(new SubClassDefItemViewModel(Strings.None_Bracketed));
			OnPropertyChanged(SubClassesProperty);
			SelectedSubClass = SubClasses[0];
		}
		else
		{
			SubClasses.Clear();
			SubClasses.Add(new SubClassDefItemViewModel(Strings.All_Bracketed));
			foreach (ISubClassDef subClassDef in _dbSession.DbFacade.ListSubClassesWithObjects(SelectedClass.ClassDef.MetaId).Where(scd => scd.ObjectDef.IsVisible).OrderBy(scd => scd.Name).ToList())
			{
				SubClasses.Add(new SubClassDefItemViewModel(subClassDef));
			}

			OnPropertyChanged(SubClassesProperty);
			SelectedSubClass = SubClasses[0];
		}
	}

	private void UpdateAttributes()
	{
		Attributes.Clear();
		// Order: All, base attributes, class attributes, subclass attributes, then geo attributes.
		// Class appears only for all classes, SubClass only when no specific subclass is chosen,
		// and BLOB and attribute-value-id attributes are left out.
		Attributes.Add(new AttributeItemViewModel(Strings.All_Bracketed));

		Attributes.Add(new AttributeItemViewModel(BaseAttribute.Id));
		Attributes.Add(new AttributeItemViewModel(BaseAttribute.Name));
		Attributes.Add(new AttributeItemViewModel(BaseAttribute.Created));
		Attributes.Add(new AttributeItemViewModel(BaseAttribute.CreatedBy));
		if (SelectedClass != null && SelectedClass.ClassDef == null)
		{
			Attributes.Add(new AttributeItemViewModel(BaseAttribute.Class));
		}

		if (SelectedSubClass != null && SelectedSubClass.SubClassDef == null)
		{
			Attributes.Add(new AttributeItemViewModel(BaseAttribute.SubClass));
		}

		Attributes.Add(new AttributeItemViewModel(BaseAttribute.Origin));
		if (SelectedClass?.ClassDef != null)
		{
			foreach (IAttributeMember attrMember in SelectedClass.ClassDef.ObjectDef.AttributeMembers
				         .Where(am => am.IsVisible && am.AttributeDef.ZentafenDataType != ZentafenDataType.BLOB && am.AttributeDef.ZentafenDataType != ZentafenDataType.AttributeValueId)
				         .OrderBy(am => am.AttributeDef.Label))
			{
				Attributes.Add(new AttributeItemViewModel(attrMember.AttributeDef));
			}
		}

		if (SelectedSubClass?.SubClassDef != null)
		{
			foreach (IAttributeMember attrMember in SelectedSubClass.SubClassDef.ObjectDef.AttributeMembers
				         .Where(am => am.IsVisible && am.AttributeDef.ZentafenDataType != ZentafenDataType.BLOB && am.AttributeDef.ZentafenDataType != ZentafenDataType.AttributeValueId)
				         .OrderBy(am => am.AttributeDef.Label))
			{
				Attributes.Add(new AttributeItemViewModel(attrMember.AttributeDef));
			}
		}

		// GeoObjectType and SymbolCode are offered only when the class, and the chosen subclass if
		// any, have connected geo objects.
		if (SelectedClass?.ClassDef != null && _dbSession.DbFacade.HaveConnectedGeoObjects(SelectedClass.ClassDef))
		{
			if (SelectedSubClass?.SubClassDef == null || _dbSession.DbFacade.HaveConnectedGeoObjects(SelectedSubClass.SubClassDef))
			{
				Attributes.Add(new AttributeItemViewModel(BaseAttribute.GeoObjectType));
				Attributes.Add(new AttributeItemViewModel(BaseAttribute.SymbolCode));
			}
		}

		OnPropertyChanged(AttributesProperty);
		// Selecting the All placeholder loads no values, since UpdateValues finds no definition or
		// base type on it.
		SelectedAttributeItem = Attributes[0];
	}

	private void UpdateFields()
	{
		Fields.Clear();
		// Starts with the All placeholder; with no from item the list stays at that single entry.
		Fields.Add(new FieldItemViewModel(Strings.All_Bracketed));
		if (SelectedFromItem == null)
		{
			return;
		}

		if (SelectedFromItem.Layer is IFeatureLayer || SelectedFromItem.SceneLayer != null)
		{
			IFields tableFields = null;
			IFeatureLayer fLayer = SelectedFromItem.Layer as IFeatureLayer;
			if (fLayer != null)
			{
				tableFields = fLayer.Table.Fields();
			}
			else if (SelectedFromItem.SceneLayer != null)
			{
				tableFields = SelectedFromItem.SceneLayer.SceneTable.GetFields();
			}

			if (tableFields != null)
			{
				for (int i = 0; i < tableFields.FieldCount; i++)
				{
					IField field = tableFields.get_Field(i);
					// The reserved object id field and fields holding BLOB attributes are skipped;
					// every other field keeps its column index for reading values later.
					if (field.Name == TableFieldKeys.ObjectId)
					{
						//Skip reserved Shapefile field
						continue;
					}

					if (TableFieldKeys.IsClassAttributeKey(field.Name, out int attributeDefId) || TableFieldKeys.IsSubClassAttributeKey(field.Name, out attributeDefId))
					{
						IAttributeDef attributeDef = _dbSession.DbFacade.Get<IAttributeDef>(attributeDefId);
						if (attributeDef != null && attributeDef.ZentafenDataType == ZentafenDataType.BLOB)
						{
							continue;
						}
					}

					Fields.Add(new FieldItemViewModel(field, i));
				}

				SelectedField = Fields[0];
			}
		}
		else if (SelectedFromItem.Table != null)
		{
			// The table's source class is selected first, which rebuilds SubClasses, so the
			// subclass lookup below finds the new list. BuildWhereQuery needs these definitions to
			// translate labels.
			if (SelectedFromItem.Table.Source.ClassId != null)
			{
				SelectedClass = Classes.FirstOrDefault(cdItem => cdItem.ClassDef != null && cdItem.ClassDef.MetaId == SelectedFromItem.Table.Source.ClassId.Value);
			}

			if (SelectedFromItem.Table.Source.SubClassId != null)
			{
				SelectedSubClass = SubClasses.FirstOrDefault(cdItem => cdItem.SubClassDef != null && cdItem.SubClassDef.MetaId == SelectedFromItem.Table.Source.SubClassId.Value);
			}

			// Fields of type Color are excluded, as are BLOB attribute fields identified by their
			// internal key.
			foreach (FieldInfo fieldInfo in SelectedFromItem.Table.GetTableFieldInfos().Where(fi =>
			         {
				         var type = fi.Type;
				         return type == null || type.Name != "Color";
			         }))
			{
				if (TableFieldKeys.IsClassAttributeKey(fieldInfo.InternalName, out int attributeDefId) || TableFieldKeys.IsSubClassAttributeKey(fieldInfo.InternalName, out attributeDefId))
				{
					IAttributeDef attributeDef = _dbSession.DbFacade.Get<IAttributeDef>(attributeDefId);
					if (attributeDef != null && attributeDef.ZentafenDataType == ZentafenDataType.BLOB)
					{
						continue;
					}
				}

				Fields.Add(new FieldItemViewModel(fieldInfo.Name, fieldInfo.InternalName, fieldInfo.Type, fieldInfo.ZentafenDataType));
			}

			SelectedField = Fields[0];
		}
		else
		{
			// A from item without a feature layer, scene layer or table is rejected.
			throw new ApplicationException("Invalid FromItem: " + SelectedFromItem);
		}
	}

	private void UpdateValues(bool forced)
	{
		// Collects distinct values as strings in a SortedSet, then converts them into a typed,
		// ordered collection for the list.
		using (new BusySection())
		{
			IList<ValueItemViewModel> valuesCol = null;
			var ssValues = new SortedSet<string>();
			if (FromDbView)
			{
				if (SelectedTabIndex == 1 && !forced)
				{
					// cant add values in advanced mode, so unless forced dont bother with update...
					return;
				}

				if (SelectedAttributeItem == null)
				{
					return;
				}

				if (SelectedAttributeItem.AttributeDef != null)
				{
					// Attribute-value-id and class-id attributes get no value list.
					if (SelectedAttributeItem.AttributeDef.ZentafenDataType != ZentafenDataType.AttributeValueId && SelectedAttributeItem.AttributeDef.ZentafenDataType != ZentafenDataType.ClassId)
					{
						// The class is non-null here, because attribute definitions are only
						// listed when a specific class is selected.
						int classId = SelectedClass.ClassDef.MetaId;
						if (SelectedSubClass?.SubClassDef != null)
						{
							int subClassId = SelectedSubClass.SubClassDef.MetaId;
							// Values come from attributes of objects in both the class and the
							// subclass; only the first value of each attribute is used, and
							// booleans are normalized through StringToBool/BoolToString.
							foreach (IAttribute attrib in _dbSession.DbFacade.ListAttributesByAttributeDef(SelectedAttributeItem.AttributeDef.MetaId).Where(a => a.Object.ClassId == classId && (a.Object.SubClassId == subClassId)))
							{
								if (attrib.AttributeValues is { Count: > 0 })
								{
									if (SelectedAttributeItem.AttributeDef.ZentafenDataType == ZentafenDataType.Boolean)
									{
										bool? value = attrib.AttributeValues[0].Value.StringToBool();
										ssValues.Add(value.BoolToString());
									}
									else
									{
										ssValues.Add(attrib.AttributeValues[0].Value);
									}
								}
							}
						}
						else
						{
							IEnumerable<IAttribute> attrList = _dbSession.DbFacade.ListAttributesByAttributeDef(SelectedAttributeItem.AttributeDef.MetaId).Where(a => a.Object.ClassId == classId);
							if (SelectedAttributeItem.AttributeDef.ZentafenDataType == ZentafenDataType.Text)
							{
								foreach (IAttribute attrib in attrList)
								{
									if (attrib.FreeTexts is { Count: > 0 })
									{
										// Text attributes show their first free text decoded from
										// RTF and shortened to the display length.
										string value = attrib.FreeTexts[0].DecodeRTF(false, true, Constants.FreeTextDisplayLength);
										ssValues.Add(value);
									}
								}
							}
							else if (SelectedAttributeItem.AttributeDef.ZentafenDataType == ZentafenDataType.Boolean)
							{
								foreach (IAttribute attrib in attrList)
								{
									if (attrib.AttributeValues is { Count: > 0 })
									{
										bool? value = attrib.AttributeValues[0].Value.StringToBool();
										ssValues.Add(value.BoolToString());
									}
								}
							}
							else
							{
								foreach (IAttribute attrib in attrList)
								{
									if (attrib.AttributeValues is { Count: > 0 })
									{
										ssValues.Add(attrib.AttributeValues[0].Value);
									}
								}
							}
						}

						// Integer and decimal values are ordered numerically; everything else
						// keeps string order.
						switch (SelectedAttributeItem.AttributeDef.ZentafenDataType)
						{
							case ZentafenDataType.ClassId:
							case ZentafenDataType.Integer:
								valuesCol = IntToOrderedCollection(ssValues);
								break;

							case ZentafenDataType.Decimal:
								valuesCol = DoubleToOrderedCollection(ssValues);
								break;

							default:
								valuesCol = ToValuesCollection(ssValues);
								break;
						}
					}
				}
				else if (SelectedAttributeItem.BaseAttributeType != null)
				{
					switch (SelectedAttributeItem.BaseAttributeType.Value)
					{
						// Id and Origin get no value list.
						case BaseAttribute.Id:
						case BaseAttribute.Origin:
							break;

						case BaseAttribute.Name:
							if (SelectedClass.ClassDef != null)
							{
								if (SelectedSubClass.SubClassDef != null)
								{
									ssValues = _dbSession.DbFacade.ListObjectNames(SelectedClass.ClassDef.MetaId, SelectedSubClass.SubClassDef.MetaId);
								}
								else
								{
									ssValues = _dbSession.DbFacade.ListObjectNames(SelectedClass.ClassDef.MetaId);
								}
							}
							else
							{
								ssValues = _dbSession.DbFacade.ListObjectNames();
							}

							valuesCol = ToValuesCollection(ssValues);
							break;

						case BaseAttribute.CreatedBy:
							// Creator display names are added once each.
							foreach (IObject creator in _dbSession.DbFacade.ListCreators().Where(obj => !ssValues.Contains(obj.DisplayName())))
							{
								ssValues.Add(creator.DisplayName());
							}

							valuesCol = ToValuesCollection(ssValues);
							break;

						case BaseAttribute.Created:
							// Created times are shown as short date plus long time in the current
							// culture. They are ordered as strings, not chronologically.
							foreach (DateTime timeCreated in _dbSession.DbFacade.ListCreatedTimes())
							{
								string dateText = timeCreated.ToShortDateString();
								string timeText = timeCreated.ToLongTimeString();
								ssValues.Add(dateText + " " + timeText);
							}

							valuesCol = ToValuesCollection(ssValues);
							break;

						case BaseAttribute.Class:
							foreach (IClassDef classDef in _dbSession.DbFacade.LoadClassDefs())
							{
								ssValues.Add(classDef.Name);
							}

							valuesCol = ToValuesCollection(ssValues);
							break;

						case BaseAttribute.SubClass:
							if (SelectedClass.ClassDef != null)
							{
								foreach (ISubClassDef subClassDef in _dbSession.DbFacade.ListSubClassesWithObjects(SelectedClass.ClassDef.MetaId).Where(scd => scd.ObjectDef.IsVisible))
								{
									ssValues.Add(subClassDef.Name);
								}
							}
							else
							{
								foreach (ISubClassDef subClassDef in _dbSession.DbFacade.ListSubClassesWithObjects().Where(sc => sc.ObjectDef.IsVisible))
								{
									ssValues.Add(subClassDef.Name);
								}
							}

							valuesCol = ToValuesCollection(ssValues);
							break;

						case BaseAttribute.GeoObjectType:
							foreach (IGeoObjectDef geoDef in _dbSession.DbFacade.ListEntitiesOfIType<IGeoObjectDef>())
							{
								ssValues.Add(geoDef.Definition.Name);
							}

							valuesCol = ToValuesCollection(ssValues);
							break;

						case BaseAttribute.SymbolCode:
							if (SelectedClass.ClassDef != null)
							{
								if (SelectedSubClass.SubClassDef != null)
								{
									foreach (IObject tbSelected in _dbSession.DbFacade.ListObjectsBySubClass(SelectedSubClass.SubClassDef.MetaId))
									{
										// A missing symbol code is listed as
										// Strings.Empty_Bracketed, which IntToOrderedCollection
										// turns into the empty item.
										ssValues.Add(tbSelected.SymbolCode == null ? Strings.Empty_Bracketed : tbSelected.SymbolCode.ToString());
									}
								}
								else
								{
									foreach (IObject tbSelected in _dbSession.DbFacade.ListObjectsByClass(SelectedClass.ClassDef.MetaId))
									{
										ssValues.Add(tbSelected.SymbolCode == null ? Strings.Empty_Bracketed : tbSelected.SymbolCode.ToString());
									}
								}
							}
							else
							{
								IEnumerable<ISymbolDef> query = _dbSession.DbFacade.ListEntitiesOfIType<ISymbolDef>().Where(sd => sd.Code != null);
								ssValues.Add(Strings.Empty_Bracketed);
								foreach (ISymbolDef symbolDef in query)
								{
									ssValues.Add(symbolDef.Code.ToString());
								}
							}

							valuesCol = IntToOrderedCollection(ssValues);
							break;
					}
				}
			}
			else
			{
				if (SelectedTabIndex == 1 && !forced)
				{
					// cant add values in advanced mode, so unless forced dont bother with update...
					return;
				}

				if (SelectedFromItem == null)
				{
					return;
				}

				if (SelectedField == null)
				{
					return;
				}

				if (SelectedField.Field != null)
				{
					// For layer fields, every row's cell at the field's column index is read from
					// the feature layer table, or else the scene table; null cells become empty
					// strings.
					ITable table = SelectedFromItem?.Layer is IFeatureLayer fl ? fl.Table : null;
					table ??= SelectedFromItem?.SceneLayer?.SceneTable.GetTable();
					if (table != null)
					{
						for (int i = 0; i < table.NumRows; i++)
						{
							string value = table.get_CellValue(SelectedField.Index, i)?.ToString() ?? string.Empty;
							ssValues.Add(value);
						}

						if (SelectedField.Field.Type == FieldType.INTEGER_FIELD)
						{
							valuesCol = IntToOrderedCollection(ssValues);
						}
						else
						{
							valuesCol = ToValuesCollection(ssValues);
						}
					}
				}
				else if (SelectedField.Name != Strings.All_Bracketed)
				{
					// Table fields are read through the property descriptor whose name equals the
					// field's internal name.
					PropertyDescriptor pd = SelectedFromItem.Table?.Rows.GetPropertyDescriptors().FirstOrDefault(pd => pd.Name == SelectedField.InternalName);
					if (pd != null)
					{
						IAttributeDef attributeDef = null;
						bool firstValue = true;
						foreach (TableRow row in SelectedFromItem.Table.Rows.UnwrappedItems)
						{
							var itemValue = pd.GetValue(row);
							// Dynamic attribute cells contribute their static value; the first
							// non-null one also supplies the attribute definition used to choose
							// numeric ordering.
							if (itemValue is IDynamicAttributeViewModel dynamicAttributeVm)
							{
								if (dynamicAttributeVm.StaticValue == null)
								{
									ssValues.Add(string.Empty);
								}
								else
								{
									ssValues.Add(dynamicAttributeVm.StaticValue);
									if (firstValue)
									{
										attributeDef = dynamicAttributeVm.GetAttributeDef();
										firstValue = false;
									}
								}
							}
							else
							{
								string strValue = Convert.ToString(itemValue);
								ssValues.Add(strValue ?? string.Empty);
							}
						}

						// Id key fields, int or int? properties, and integer or class-id
						// attributes sort as integers; double? properties and decimal attributes
						// sort as doubles; all others sort as strings.
						bool nullableInt = pd.PropertyType == typeof(int?) || pd.PropertyType == typeof(int);
						if (SelectedField.InternalName == TableFieldKeys.ObjectId || SelectedField.InternalName == TableFieldKeys.PublicId || SelectedField.InternalName == TableFieldKeys.ClassId || SelectedField.InternalName == TableFieldKeys.SymbolId ||
						    SelectedField.InternalName == TableFieldKeys.GeoObjectId ||
						    nullableInt ||
						    (attributeDef != null && (attributeDef.ZentafenDataType == ZentafenDataType.ClassId || attributeDef.ZentafenDataType == ZentafenDataType.Integer)))
						{
							valuesCol = IntToOrderedCollection(ssValues);
						}
						else if (pd.PropertyType == typeof(double?) || (attributeDef != null && attributeDef.ZentafenDataType == ZentafenDataType.Decimal))
						{
							valuesCol = DoubleToOrderedCollection(ssValues);
						}
						else
						{
							valuesCol = ToValuesCollection(ssValues);
						}
					}
				}
			}

			// The list is always cleared. SelectedValue changes only when a collection was built,
			// and then becomes its first item or null.
			Values.Clear();
			if (valuesCol != null)
			{
				foreach (ValueItemViewModel item in valuesCol)
				{
					Values.Add(item);
				}

				SelectedValue = Values.Count > 0 ? Values[0] : null;
			}

			OnPropertyChanged(ValuesProperty);
		}
	}

	private bool ComboBoxConfirmationValueBindingBehaviour_ValidateOnSelectionChanged(object selectedValue)
	{
		// Always accepts the combo box selection.
		return true;
	}

	private static ObservableCollection<ValueItemViewModel> IntToOrderedCollection(IEnumerable<string> ssValues)
	{
		// Blank strings and the Empty_Bracketed text collapse into one empty item placed first;
		// the rest are parsed with Convert.ToInt32 and sorted numerically. For example, "10", "9",
		// "" become empty, 9, 10.
		SortedSet<int> ssIntValues = new SortedSet<int>();
		bool hasEmptyValue = false;
		foreach (string str in ssValues)
		{
			if (string.IsNullOrWhiteSpace(str) || string.Compare(str, Strings.Empty_Bracketed, StringComparison.OrdinalIgnoreCase) == 0)
			{
				hasEmptyValue = true;
			}
			else
			{
				ssIntValues.Add(Convert.ToInt32(str));
			}
		}

		ObservableCollection<ValueItemViewModel> valueCol = new ObservableCollection<ValueItemViewModel>();
		if (hasEmptyValue)
		{
			valueCol.Add(new ValueItemViewModel());
		}

		foreach (int value in ssIntValues)
		{
			valueCol.Add(new ValueItemViewModel(value.ToString(CultureInfo.InvariantCulture)));
		}

		return valueCol;
	}

	private static ObservableCollection<ValueItemViewModel> DoubleToOrderedCollection(IEnumerable<string> ssValues)
	{
		// Commas become dots, values are parsed as en-us and sorted numerically, then shown in the
		// current culture. For example, "3,5" and "10.25" give 3.5 and 10.25.
		SortedSet<double> ssDoubleValues = new SortedSet<double>();
		bool hasEmptyValue = false;
		var ci = CultureInfo.GetCultureInfo("en-us");
		foreach (string str in ssValues)
		{
			if (string.IsNullOrWhiteSpace(str) || string.Compare(str, Strings.Empty_Bracketed, StringComparison.OrdinalIgnoreCase) == 0)
			{
				hasEmptyValue = true;
			}
			else
			{
				ssDoubleValues.Add(Convert.ToDouble(str.Replace(",", "."), ci));
			}
		}

		ObservableCollection<ValueItemViewModel> valueCol = new ObservableCollection<ValueItemViewModel>();
		if (hasEmptyValue)
		{
			valueCol.Add(new ValueItemViewModel());
		}

		foreach (double value in ssDoubleValues)
		{
			valueCol.Add(new ValueItemViewModel(value.ToString(CultureInfo.CurrentCulture.NumberFormat)));
		}

		return valueCol;
	}

	private static ObservableCollection<ValueItemViewModel> ToValuesCollection(IEnumerable<string> ssValues)
	{
		// Keeps the input order (the SortedSet's order when called from UpdateValues) and puts a
		// single empty item first if any blank or Empty_Bracketed value was seen.
		ObservableCollection<ValueItemViewModel> valueCol = new ObservableCollection<ValueItemViewModel>();
		bool hasEmptyValue = false;
		foreach (string str in ssValues)
		{
			if (string.IsNullOrWhiteSpace(str) || string.Compare(str, Strings.Empty_Bracketed, StringComparison.OrdinalIgnoreCase) == 0)
			{
				hasEmptyValue = true;
			}
			else
			{
				valueCol.Add(new ValueItemViewModel(str));
			}
		}

		if (hasEmptyValue)
		{
			valueCol.Insert(0, new ValueItemViewModel());
		}

		return valueCol;
	}

	private static bool ValidateValue(FieldItemViewModel fieldItem, object value)
	{
		bool valueIsValid = true;
		// An empty value is valid for table fields (no Field) and for nullable layer fields.
		if (string.IsNullOrEmpty(value == null ? null : value.ToString()))
		{
			return fieldItem.Field == null || fieldItem.Field.IsNullable();
		}

		string temp = value.ToString();
		if (fieldItem.Field != null)
		{
			switch (fieldItem.Field.Type)
			{
				case FieldType.INTEGER_FIELD:
					// Integer fields accept whole numbers in the current culture, so "12" passes
					// and "1.5" fails; double fields accept any number; dates must parse in the
					// current culture.
					valueIsValid = double.TryParse(temp, NumberStyles.Integer, CultureInfo.CurrentCulture.NumberFormat, out _);
					break;

				case FieldType.DOUBLE_FIELD:
					valueIsValid = double.TryParse(temp, NumberStyles.Number, CultureInfo.CurrentCulture.NumberFormat, out _);
					break;

				case FieldType.DATE_FIELD:
					try
					{
						DateTime.Parse(temp, CultureInfo.CurrentCulture);
					}
					catch (FormatException)
					{
						valueIsValid = false;
					}

					break;
			}
		}
		else
		{
			// Table fields accept any non-empty text; empty text was already handled above.
			valueIsValid = temp.Length > 0;
		}

		return valueIsValid;
	}

	private static bool ValidateValue(AttributeItemViewModel attributeItem, object value)
	{
		bool valueIsValid = true;
		// An empty value or the Empty_Bracketed text is always valid for Name, and otherwise only
		// for an attribute definition that is not NotNull. Other base attributes reject it.
		if (string.IsNullOrEmpty(value == null ? null : value.ToString()) || string.Compare(value.ToString(), Strings.Empty_Bracketed, StringComparison.OrdinalIgnoreCase) == 0)
		{
			if (attributeItem.BaseAttributeType != BaseAttribute.Name)
			{
				return attributeItem.AttributeDef != null && !attributeItem.AttributeDef.NotNull;
			}

			return true;
		}

		string temp = value.ToString();
		if (attributeItem.AttributeDef != null)
		{
			switch (attributeItem.AttributeDef.ZentafenDataType)
			{
				case ZentafenDataType.Boolean:
					// Booleans must equal the localized Yes or No, ignoring case.
					valueIsValid = string.Compare(temp, Strings.Yes, StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(temp, Strings.No, StringComparison.OrdinalIgnoreCase) == 0;
					break;

				case ZentafenDataType.Integer:
				case ZentafenDataType.ClassId:
					valueIsValid = double.TryParse(temp, NumberStyles.Integer, CultureInfo.CurrentCulture.NumberFormat, out _);
					break;

				case ZentafenDataType.Decimal:
					valueIsValid = double.TryParse(temp, NumberStyles.Number, CultureInfo.CurrentCulture.NumberFormat, out _);
					break;

				case ZentafenDataType.Date:
					try
					{
						DateTime.Parse(temp, CultureInfo.CurrentCulture);
					}
					catch (FormatException)
					{
						valueIsValid = false;
					}

					break;

				// Id and BLOB types cannot be compared against a typed value and are rejected.
				case ZentafenDataType.AttributeDefId:
				case ZentafenDataType.AttributeValueId:
				case ZentafenDataType.BLOB:
					valueIsValid = false;
					break;
			}
		}
		else if (attributeItem.BaseAttributeType != null)
		{
			switch (attributeItem.BaseAttributeType.Value)
			{
				// Id and Origin need whole numbers, and Created needs a date in the current
				// culture; other base attributes accept any non-empty text.
				case BaseAttribute.Id:
				case BaseAttribute.Origin:
					valueIsValid = double.TryParse(temp, NumberStyles.Integer, CultureInfo.CurrentCulture.NumberFormat, out _);
					break;

				case BaseAttribute.Created:
					try
					{
						DateTime.Parse(temp, CultureInfo.CurrentCulture);
					}
					catch (FormatException)
					{
						valueIsValid = false;
					}

					break;
			}
		}
		else
		{
			// An item with neither a definition nor a base type is rejected with an exception.
			throw new ApplicationException("Invalid AttributeItemViewModel: " + attributeItem);
		}

		return valueIsValid;
	}
}
