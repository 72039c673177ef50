using System.Diagnostics;

using Zentafen.DataAccess.Entities;
using Zentafen.Db.Common;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Components.CheckComboBox;
using Zentafen.SystemUtils;


namespace Zentafen.IntrasisApp.Components.Attributes
{
  /// <summary>
  /// Wrapper for one of the possible string values of one alternative defintion
  /// </summary>
  [DebuggerDisplay("AlternativeViewModel.Value: {Value}")]
  public class AlternativeViewModel : BaseViewModel, ICheckComboBoxItem, IToolTipViewModel
  {
    /// <summary>
    /// Name of the Value-Property
    /// </summary>
    public static string IsCheckedProperty
    {
      get { return nameof(IsChecked); }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _isChecked;


    /// <summary>
    /// A null member stands for the "no value" choice; its Value is the bracketed none text.
    /// </summary>
    public AlternativeViewModel(IAlternativeMember alternativeMember)
    {
      this.AlternativeMember = alternativeMember;
      this.ToolTipText = alternativeMember?.AlternativeDef.Definition?.ToolTip;
    }

    #region Public properties

    public IAlternativeMember AlternativeMember { get; }

    public virtual string Value
    {
      get
      {
        if (this.AlternativeMember != null)
        {
          return AlternativeMember.AlternativeDef.Value;
        }
        // Empty choice shows the bracketed none text, which the alternative view models compare
        // against for "no value".
        return  Strings.None_Bracketed;
      }
    }

    /// <inheritdoc/>
    public string ToolTipText { get; set; }

    /// <summary>
    /// Indicates if the item is checked or not.
    /// </summary>
    /// <remarks>Is not mapped to an attribute in the DB.</remarks>
    public bool IsChecked
    {
      get
      {
        return this._isChecked;
      }
      set
      {
        // Raises a change notice only on a real change, which avoids loops with two-way bindings.
        if (this._isChecked == value)
        {
          return;
        }
        this._isChecked = value;
        this.OnPropertyChanged(IsCheckedProperty);
      }
    }

    #endregion

  }
}
