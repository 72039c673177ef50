/*
 * Holds the editable output name of one layer or table entry and checks it on every change by
 * asking the owning Step8ViewModel whether it clashes, keeping the resulting message for
 * IDataErrorInfo. As a side effect, each check also updates the step's shared validity and replace
 * flags.
 */
using Zentafen.Translations;
using Zentafen.UIBase;
using System.ComponentModel;

namespace Zentafen.IntrasisApp.Wizards.Summation.ViewModels;

public class NameItemViewModel : BaseViewModel, IDataErrorInfo
{
  #region Construction
  private readonly Step8ViewModel _step8ViewModel;
  private string _name;
  private readonly bool _isLayer;
  private string _errorMessage;

  public NameItemViewModel(Step8ViewModel step8ViewModel, string layerName, string attributeValue, bool isLayer)
  {
    _step8ViewModel = step8ViewModel;
    _isLayer = isLayer;
    AttributeValue = attributeValue;
    // Assigned last so that CheckName runs with _isLayer and _step8ViewModel already set.
    Name = layerName;
  }
  #endregion

  #region Name

  public static string NameProperty
  {
    get
    {
      return "Name";
    }
  }

  public string Name
  {
    get
    {
      return _name;
    }

    set
    {
      if (_name == value)
        return;
      _name = value;
      CheckName(Name);
      OnPropertyChanged(NameProperty);
    }
  }
  #endregion

  public string AttributeValue { get; }

  private void CheckName(string name)
  {
    if (_isLayer)
    {
      int mr = _step8ViewModel.CheckLayerName(name, _step8ViewModel.GetGeoObjectTypeToCreate());

      if (mr == 0)
      {
        _errorMessage = null;
        return;
      }

      // -2 means another entry in the step's list has the same name; -1 means an existing layer
      // was found and not replaced.
      _errorMessage = mr == -2
        ? Strings.LayerNameExistInThisList
        : Strings.LayerNameAlreadyExist;
    }
    else
    {
      bool ok = _step8ViewModel.CheckTableName(name, isObjectTable: false);
      _errorMessage = ok ? null : Strings.TableNameAlreadyExist;
    }
  }

  public string Error { get { return null; } }

  public string this[string columnName]
  {
    get
    {
      return _errorMessage;
    }
  }
}
