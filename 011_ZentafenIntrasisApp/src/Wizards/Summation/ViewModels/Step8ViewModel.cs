/*
 * Backs the wizard step that chooses how a summation result is output: as a layer, a table and/or
 * an object table. The constructor fills LayerNames and TableNames with proposed names built from
 * the summation's class, subclass, filter values or source file, avoiding names already in the GIS
 * view, and picks a free object table name. Each later name change runs CheckLayerName or
 * CheckTableName. These may ask the user whether to replace an existing layer or table, and the
 * answer sets the Replace flags and the validity flags that the IDataErrorInfo indexer reports.
 * The step is complete once any output is checked.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using Zentafen.Db.Common;
using Zentafen.Map.Interfaces;
using Zentafen.Project.Tables;
using Zentafen.Translations;
using Zentafen.UIBase.Components;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.UIBase.Dialogs.Service;

namespace Zentafen.IntrasisApp.Wizards.Summation.ViewModels;

public class Step8ViewModel : WizardStepBaseViewModel, IDataErrorInfo
{
  private readonly SummationData _summationData;
  private readonly GISViewViewModel _gvViewModel;
  private string _layerName;
  private string _tableName;
  private string _objectTableName;
  private bool _layerIsChecked;
  private bool _tableIsChecked;
  private bool _objectTableIsChecked;
  private bool _layerNameIsValid;
  private bool _tableNameIsValid;
  private bool _objectTableNameIsValid;

  /// <summary>
  /// gvViewModel may be null; the existence checks then report no clash and no dialog is shown.
  /// </summary>
  public Step8ViewModel(SummationData summationData, GISViewViewModel? gvViewModel)
    : base(Strings.OutputOptions, Strings.SelectHowToDisplayTheResult)
  {
    _summationData = summationData;
    _gvViewModel = gvViewModel;
    CanResize = true;
    IsComplete = false;
    LayerNames = new ObservableCollection<NameItemViewModel>();
    TableNames = new ObservableCollection<NameItemViewModel>();
    ReplaceLayer = false;
    ReplaceTable = false;
    ReplaceObjectTable = false;
    // Called last because it adds to both collections, and each new NameItemViewModel calls back
    // into CheckLayerName, which reads LayerNames.
    BuildNames();
  }

  #region Property LayerName

  public static string LayerNameProperty
  {
    get
    {
      return "LayerName";
    }
  }

  public string LayerName
  {
    get
    {
      return _layerName;
    }

    set
    {
      if (_layerName == value)
        return;
      _layerName = value;
      // The return value is dropped; the outcome reaches the view through _layerNameIsValid. The
      // indexer reads that flag when the change below is raised, so the check must run first.
      CheckLayerName(LayerName, GetGeoObjectTypeToCreate());
      OnPropertyChanged(LayerNameProperty);
    }
  }

  public ObservableCollection<NameItemViewModel> LayerNames { get; }

  #endregion

  #region Property TableName

  public static string TableNameProperty
  {
    get
    {
      return "TableName";
    }
  }

  public string TableName
  {
    get
    {
      return _tableName;
    }

    set
    {
      if (_tableName == value)
        return;
      _tableName = value;
      // Checked as an ordinary table, so only _tableNameIsValid and ReplaceTable can change here.
      CheckTableName(TableName, false);
      OnPropertyChanged(TableNameProperty);
    }
  }

  public ObservableCollection<NameItemViewModel> TableNames { get; }

  #endregion

  #region Property ObjectTableName

  public static string ObjectTableNameProperty
  {
    get
    {
      return "ObjectTableName";
    }
  }

  public string ObjectTableName
  {
    get
    {
      return _objectTableName;
    }

    set
    {
      if (_objectTableName == value)
        return;
      _objectTableName = value;
      CheckTableName(ObjectTableName, true);
      OnPropertyChanged(ObjectTableNameProperty);
    }
  }

  #endregion

  #region Property LayerIsChecked

  public static string LayerIsCheckedProperty
  {
    get
    {
      return "LayerIsChecked";
    }
  }

  public bool LayerIsChecked
  {
    get
    {
      return _layerIsChecked;
    }

    set
    {
      if (_layerIsChecked == value)
        return;
      _layerIsChecked = value;
      // IsComplete is true while at least one of the three outputs is checked; each checkbox
      // setter recomputes it from all three.
      IsComplete = LayerIsChecked || TableIsChecked || ObjectTableIsChecked;
      OnPropertyChanged(LayerIsCheckedProperty);
    }
  }
  #endregion

  #region Property TableIsChecked

  public static string TableIsCheckedProperty
  {
    get
    {
      return "TableIsChecked";
    }
  }

  public bool TableIsChecked
  {
    get
    {
      return _tableIsChecked;
    }

    set
    {
      if (_tableIsChecked == value)
        return;
      _tableIsChecked = value;
      IsComplete = LayerIsChecked || TableIsChecked || ObjectTableIsChecked;
      OnPropertyChanged(TableIsCheckedProperty);
    }
  }

  #endregion

  #region Property ObjectTableIsChecked

  public static string ObjectTableIsCheckedProperty
  {
    get
    {
      return "ObjectTableIsChecked";
    }
  }

  public bool ObjectTableIsChecked
  {
    get
    {
      return _objectTableIsChecked;
    }

    set
    {
      if (_objectTableIsChecked == value)
        return;
      _objectTableIsChecked = value;
      IsComplete = LayerIsChecked || TableIsChecked || ObjectTableIsChecked;
      OnPropertyChanged(ObjectTableIsCheckedProperty);
    }
  }

  #endregion

  /// <summary>
  /// Set only by the replace dialogs in CheckLayerName and CheckTableName. There is one flag per
  /// output kind, shared by all entries of that kind, so the last answer wins.
  /// </summary>
  public bool ReplaceLayer { get; private set; }

  public bool ReplaceTable { get; private set; }

  public bool ReplaceObjectTable { get; private set; }

  /// <summary>
  /// Reports whether the GIS view already has a layer with this name; false when there is no GIS
  /// view or the name is null.
  /// </summary>
  private bool LayerNameExist(string layerName, GeoObjectType? geoObjectType)
  {
    if (_gvViewModel is null)
      return false;

    if (layerName is null)
      return false;

    // NotSet is used as a marker for "no geometry type"; the geometry-suffixed match below is skipped
    // for it.
    geoObjectType ??= GeoObjectType.NotSet;
    // For name "N" and a Point type this is "N (" + the translated Point name + ")".
    string geomLayerName = layerName + " (" + geoObjectType.Value.ToTranslatedName() + ")";

    // A layer matches either by its bare name or by the name with the translated geometry type in
    // parentheses. The first matching layer is used if more than one layer matches.
    ILayer layer = _gvViewModel.SelectableLayers.FirstOrDefault(
      l => l.Name == layerName || ((geoObjectType.Value != GeoObjectType.NotSet) && l.Name == geomLayerName));
    return layer != null;
  }


  /// <summary>
  /// Unlike the layer check, only the exact table name matches. SingleOrDefault throws
  /// InvalidOperationException if the view holds two tables with that name.
  /// </summary>
  private bool TableNameExist(string tableName)
  {
    if (_gvViewModel is null)
      return false;

    if (tableName is null)
      return false;

    GISTable table = _gvViewModel.GisViewContent.Tables.SingleOrDefault(
      t => t.TableName == tableName);
    return table != null;
  }

  /// <summary>
  /// Tries numbers 0, 1, 2 and so on until the GIS view has no such layer. For example, if
  /// candidate 0 exists but candidate 1 does not, the numbered form with 1 is returned. Only the
  /// GIS view is consulted, not the entries already in LayerNames.
  /// </summary>
  private string MakeLayerName(string value)
  {
    string newLayerName = null;
    int i = 0;

    // newLayerName starts as null, so the first candidate is always built.
    while (newLayerName == null || LayerNameExist(newLayerName, GetGeoObjectTypeToCreate()))
      newLayerName = MakeLayerName(value, i++);

    return newLayerName;
  }

  /// <summary>
  /// Same search as MakeLayerName(value), but against the GIS view's tables.
  /// </summary>
  private string MakeTableName(string value)
  {
    string newTableName = null;
    int i = 0;

    while (newTableName == null || TableNameExist(newTableName))
      newTableName = MakeTableName(value, i++);

    return newTableName;
  }

  private void BuildNames()
  {
    string layerName;

    // Without even division, one layer entry and one table entry are proposed with an empty
    // attribute value. These final names carry the creation time and are not checked for
    // uniqueness here.
    if (_summationData.ValueHandling != ValueHandlingType.DivideEquallyOverObjects)
    {
      #region AttributeValue = null
      layerName = MakeFinalLayerName(null, "");
      LayerNames.Add(new NameItemViewModel(this, layerName, "", isLayer: true));

      layerName = MakeFinalTableName(null);
      TableNames.Add(new NameItemViewModel(this, layerName, "", isLayer: false));
      #endregion
    }
    else
    {
      // With even division there is one layer entry and one table entry per filter value, each
      // made unique against the GIS view.
      if (_summationData.FilterAttribute is not null)
      {
        var filterValues = _summationData.FilterAttribute.Values;
        foreach (string attributeValue in filterValues)
        {
          #region Layer
          layerName = MakeLayerName(attributeValue);
          LayerNames.Add(new NameItemViewModel(this, layerName, attributeValue, isLayer: true));
          #endregion

          #region Table
          layerName = MakeTableName(attributeValue);
          TableNames.Add(new NameItemViewModel(this, layerName, attributeValue, isLayer: false));
          #endregion
        }
      }

      // If there is no filter attribute or it has no values, a single entry is added with a null
      // attribute value, which the name builder leaves out.
      if (LayerNames.Count == 0)
      {
        #region Layer
        layerName = MakeLayerName(null);
        LayerNames.Add(new NameItemViewModel(this, layerName, null, isLayer: true));
        #endregion
      }

      if (TableNames.Count == 0)
      {
        #region Table
        layerName = MakeTableName(null);
        TableNames.Add(new NameItemViewModel(this, layerName, null, isLayer: false));
        #endregion
      }
    }

    #region Object table
    // Object table name: number 0 is tried first, then numbered variants, until no table with that
    // name exists.
    layerName = null;
    int j = 0;
    while (layerName == null || TableNameExist(layerName))
      layerName = MakeObjectTableName(j++);
    // Written to the field instead of through the setter, so no replace dialog or change event
    // fires. The name is known to be free, so it is marked valid.
    _objectTableName = layerName;
    _objectTableNameIsValid = true;
    #endregion

    return;
  }

  /// <summary>
  /// The base text is Class or Class/SubClass, with "_(value)" appended when value is set; for
  /// example, class C, subclass S and value v give "C/S_(v)". With file data, the base is the file
  /// name without its extension and value is ignored. Number 0 uses Summation_of_0; other numbers
  /// use Summation_0_of_1.
  /// </summary>
  private string MakeLayerName(string value, int number)
  {
    string classNameModified;

    if (_summationData.FileData == null)
    {
      classNameModified = _summationData.SubClass != null ? _summationData.Class.Name + "/" + _summationData.SubClass.Name : _summationData.Class.Name;
      if (value != null)
        classNameModified += "_(" + value + ")";
    }
    else
    {
      classNameModified = Path.GetFileNameWithoutExtension(_summationData.FileDataPath);
    }

    if (number == 0)
      return string.Format(Strings.Summation_of_0, classNameModified);
    return string.Format(Strings.Summation_0_of_1, number, classNameModified);
  }

  /// <summary>
  /// Builds exactly the same string as MakeLayerName(value, number); only the callers' uniqueness
  /// checks differ.
  /// </summary>
  private string MakeTableName(string value, int number)
  {
    string classNameModified;

    if (_summationData.FileData == null)
    {
      classNameModified = _summationData.SubClass != null ? _summationData.Class.Name + "/" + _summationData.SubClass.Name : _summationData.Class.Name;
      if (value != null)
        classNameModified += "_(" + value + ")";
    }
    else
    {
      classNameModified = Path.GetFileNameWithoutExtension(_summationData.FileDataPath);
    }

    if (number == 0)
      return string.Format(Strings.Summation_of_0, classNameModified);
    return string.Format(Strings.Summation_0_of_1, number, classNameModified);
  }

  /// <summary>
  /// The attribute suffix is the filter attribute's definition label, else the first numerical
  /// attribute's name, each in " (…)" form, else nothing. The text is ObjectsInSum, the class or
  /// class/subclass, the suffix, and the creation time as yyyy-MM-dd HH:mm. Number 0 returns it
  /// unchanged; other numbers go through Summation_0_object_1.
  /// </summary>
  private string MakeObjectTableName(int number)
  {
    string classNameModified;

    if (_summationData.FileData == null)
    {
      string attrLabel = _summationData.FilterAttribute?.AttributeDef?.Label;
      // A missing label becomes null rather than empty so that the ?? below falls back to the
      // numerical attribute.
      attrLabel = attrLabel != null ? " (" + attrLabel + ")" : null;

      DefViewModel numAttr = _summationData.NumericalAttributes.FirstOrDefault();
      string numAttrLabel = numAttr != null ? " (" + numAttr.Name + ")" : "";
      string attribute = attrLabel ?? numAttrLabel;

      if (_summationData.SubClass != null)
      {
        classNameModified =
          $"{Strings.ObjectsInSum} {_summationData.Class.Name}/{_summationData.SubClass.Name}{attribute} {_summationData.CreatedDateTime:yyyy-MM-dd HH:mm}";
      }
      else
      {
        classNameModified =
          $"{Strings.ObjectsInSum} {_summationData.Class.Name}{attribute} {_summationData.CreatedDateTime:yyyy-MM-dd HH:mm}";
      }
    }
    else
    {
      classNameModified = Path.GetFileNameWithoutExtension(_summationData.FileDataPath);
    }

    if (number == 0)
      return classNameModified;
    return string.Format(Strings.Summation_0_object_1, number, classNameModified);
  }

  /// <summary>
  /// Only Point maps to Point; Line, Area and any other value produce Polygon.
  /// </summary>
  internal GeoObjectType GetGeoObjectTypeToCreate()
  {

    switch (_summationData.GeographicSummationType)
    {
      case GeographicSummationType.Point:
        return GeoObjectType.Point;
      case GeographicSummationType.Line:
        return GeoObjectType.Polygon;
      case GeographicSummationType.Area:
        return GeoObjectType.Polygon;
      default:
        return GeoObjectType.Polygon;
    }
  }

  /// <summary>
  /// Produces the GetLayerName text, a space, and the creation time as yyyy-MM-dd HH:mm. A non-null
  /// geoObjectType appends its translated name after another space.
  /// </summary>
  internal string MakeFinalLayerName(GeoObjectType? geoObjectType, string filterAttributeValue)
  {
    if (geoObjectType is null)
      return $"{GetLayerName(filterAttributeValue)} " +
             $"{_summationData.CreatedDateTime:yyyy-MM-dd HH:mm}";

    return
      $"{GetLayerName(filterAttributeValue)} " +
      $"{_summationData.CreatedDateTime:yyyy-MM-dd HH:mm} " +
      $"{geoObjectType.Value.ToTranslatedName()}";
  }

  /// <summary>
  /// Same text as MakeFinalLayerName with a null geometry type.
  /// </summary>
  internal string MakeFinalTableName(string filterAttributeValue)
  {
    return
      $"{GetLayerName(filterAttributeValue)} " +
      $"{_summationData.CreatedDateTime:yyyy-MM-dd HH:mm}";
  }

  /// <summary>
  /// The attribute name is the filter attribute's definition label, else its data column name, else
  /// the first numerical attribute's name. With a subclass, the result is "Sum C/S (attr)" or "Sum
  /// C/S", and filterAttributeValue is not used. Otherwise the class part is " C", or the
  /// translated File word plus the file name in parentheses when no class is set. This gives "Sum C
  /// (attr: value)", "Sum C (attr)" for a blank value, or "Sum C" when there is no attribute.
  /// </summary>
  internal string GetLayerName(string filterAttributeValue)
  {

    string attrName = null;
    if (_summationData.FilterAttribute is not null)
    {

      attrName = _summationData.FilterAttribute.AttributeDef?.Label;
      attrName ??= _summationData.FilterAttribute.DataColumn?.ColumnName;

    }

    DefViewModel numAttr = _summationData.NumericalAttributes.FirstOrDefault();

    if (attrName == null && numAttr != null)
      attrName = numAttr.Name;

    if (_summationData.SubClass != null)
    {
      if (attrName != null)
        return $"Sum {_summationData.Class.Name}/{_summationData.SubClass.Name} ({attrName})";
      return "Sum " + _summationData.Class.Name + "/" + _summationData.SubClass.Name;
    }

    string className = _summationData.Class != null
      ? " " + _summationData.Class.Name
      : $" {Strings.File} ({Path.GetFileNameWithoutExtension(_summationData.FileDataPath)})";

    if (attrName != null)
    {
      if (string.IsNullOrWhiteSpace(filterAttributeValue))
        return $"Sum{className} ({attrName})";
      return $"Sum{className} ({attrName}: {filterAttributeValue})";
    }

    return "Sum" + className;
  }

  /// <summary>
  /// Like GetLayerName, but the attribute comes only from the first numerical attribute and there
  /// is no file-data branch.
  /// </summary>
  internal string GetTableName(string filterAttributeValue)
  {

    DefViewModel numAttr = _summationData.NumericalAttributes.FirstOrDefault();

    if (_summationData.SubClass != null)
    {
      if (numAttr != null)
        return $"Sum {_summationData.Class.Name}/{_summationData.SubClass.Name} ({numAttr.Name})";
      return "Sum " + _summationData.Class.Name + "/" + _summationData.SubClass.Name;
    }

    if (numAttr != null)
      return $"Sum {_summationData.Class.Name} ({numAttr.Name})";
    return "Sum " + _summationData.Class.Name;
  }

  /// <summary>
  /// Returns 0 when the name is usable, -2 when more than one entry in LayerNames has this name,
  /// and -1 when a matching layer exists and the user did not choose to replace it. Matching
  /// follows LayerNameExist. _layerNameIsValid is reset to true first and left false on Cancel or
  /// No. A -2 result leaves it true, so only NameItemViewModel reports that case.
  /// </summary>
  internal int CheckLayerName(string layerName,
    GeoObjectType? geoObjectType)
  {
    _layerNameIsValid = true;

    // An entry in LayerNames that calls this has already stored its new name, so it counts itself;
    // more than one match means another entry shares the name.
    if (LayerNames.Count(ln => ln.Name == layerName) > 1)
      return -2;

    if (_gvViewModel is null)
      return 0;

    geoObjectType ??= GeoObjectType.NotSet;
    string geomLayerName = layerName + " (" + geoObjectType.Value.ToTranslatedName() + ")";
    ILayer layer = _gvViewModel.SelectableLayers.FirstOrDefault(
      l => l.Name == layerName || ((geoObjectType.Value != GeoObjectType.NotSet) && l.Name == geomLayerName));
    if (layer == null)
      return 0;

    _layerNameIsValid = false;
    string message =
      string.Format(Strings.ThereIsAlreadyAnExistingLayerNamed_0_DoYouWantToReplaceIt,
        layer.Name);
    // Blocks on a Yes/No/Cancel dialog that names the matched layer, which may be the
    // geometry-suffixed name.
    MessageBoxResult result = DialogService.Instance.ShowMessageBox(this,
      message, Strings.Intrasis, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
    // Cancel leaves ReplaceLayer as it was.
    if (result == MessageBoxResult.Cancel)
      return -1;

    ReplaceLayer = result == MessageBoxResult.Yes;
    _layerNameIsValid = ReplaceLayer;
    if (!_layerNameIsValid)
      return -1;

    return 0;
  }

  /// <summary>
  /// Returns true when the name is free or the user agreed to replace the table, and false on No or
  /// Cancel, leaving that kind's validity flag false. Without a GIS view it always returns true.
  /// </summary>
  internal bool CheckTableName(string tableName, bool isObjectTable)
  {
    // Only the flag of the kind of table being checked is reset and written.
    if (isObjectTable)
      _objectTableNameIsValid = true;
    else
      _tableNameIsValid = true;

    if (_gvViewModel is null)
      return true;

    GISTable table = _gvViewModel.GisViewContent.Tables.SingleOrDefault(t => t.TableName == tableName);
    if (table == null)
      return true;

    if (isObjectTable)
      _objectTableNameIsValid = false;
    else
      _tableNameIsValid = false;
    string message = string.Format(Strings.ThereIsAlreadyAnExistingTableNamed_0_DoYouWantToReplaceIt, tableName);
    MessageBoxResult result = DialogService.Instance.ShowMessageBox(this,
      message, Strings.Intrasis, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
    // Cancel keeps the previous replace flag.
    if (result == MessageBoxResult.Cancel)
      return false;

    if (isObjectTable)
    {
      ReplaceObjectTable = result == MessageBoxResult.Yes;
      // Yes sets the replace flag and the validity flag together; No clears both.
      return _objectTableNameIsValid = ReplaceObjectTable;
    }

    ReplaceTable = result == MessageBoxResult.Yes;
    return _tableNameIsValid = ReplaceTable;
  }

  public string Error
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// Maps each of the three name properties to its message using the validity flags written by the
  /// checks. Any other column, including the checkbox properties, has no error.
  /// </summary>
  public string this[string columnName]
  {
    get
    {
      if (string.Compare(columnName, LayerNameProperty, System.StringComparison.CurrentCulture) == 0)
      {
        if (!_layerNameIsValid)
          return Strings.LayerNameAlreadyExist;

        return null;
      }

      if (string.Compare(columnName, TableNameProperty, System.StringComparison.CurrentCulture) == 0)
      {
        if (!_tableNameIsValid)
          return Strings.TableNameAlreadyExist;

        return null;
      }

      if (string.Compare(columnName, ObjectTableNameProperty, System.StringComparison.CurrentCulture) == 0)
      {
        if (!_objectTableNameIsValid)
          return Strings.ObjectTableNameAlreadyExist;

        return null;
      }

      return null;
    }
  }
}
