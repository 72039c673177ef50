/*
 * View model for a path attribute that holds a file path or web link as plain text. It validates
 * mandatory and length rules and commits changes in an attribute transaction, the same way the
 * string view model does. It also adds two commands: one opens a file dialog to pick a new value,
 * and the other opens the current value in the default browser or through the shell.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;

using Zentafen.Translations;
using Zentafen.DataAccess.Entities;
using Zentafen.Db.Common;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.OpenFile;
using Zentafen.UIComponents;
using Zentafen.SystemUtils;


namespace Zentafen.IntrasisApp.Components.Attributes
{
  /// <summary>
  /// ViewModel for a file path. The path is only a string with meta attribute datatype Path.
  /// </summary>
  /// <remarks>This class is a clone of the <see cref="StringAttributeItemViewModel"/> class.</remarks>
  public class PathAttributeItemViewModel : CloneableCommonAttribute<string>
  {
    public PathAttributeItemViewModel(SessionBase session, IObject obj,
      IAttributeMember attributeMember, IAttribute attribute)
      : base(session, obj, attributeMember, attribute)
    {

      // Any other data type is rejected, so the mask setup below always sees Path.
      if (_attributeDef.ZentafenDataType != ZentafenDataType.Path)
      {
        throw new ArgumentException("Only Attribute with ZentafenDataType.Path is supported!");
      }

      this.SetTextBoxMaskType(_attributeDef);
      // A missing length in the definition becomes 0, which validation treats as no limit.
      this.MaxLength = _attributeDef.Length ?? 0;
      this.Value = this.GetPersistedValue();

      // Setup commands
      this.BrowsePathCommand = new RelayCommand(BrowsePathAction);
      this.HyperlinkClickCommand = new RelayCommand(HyperlinkClickAction);
    }

    #region Public properties
    /// <summary>
    /// Name of the Value-Property
    /// </summary>
    public static string ValueWithUnitProperty
    {
      get { return "ValueWithUnit"; }
    }


    /// <summary>
    /// Correct Masking for TextBoxes
    /// </summary>
    public TextBoxMaskType TextBoxMaskType { get; protected set; }

    /// <summary>
    /// Max length of the string. No restriction if 0
    /// </summary>
    public int MaxLength { get; protected set; }

    /// <summary>
    /// Whitespace-only values display as empty, and no unit is appended for paths.
    /// </summary>
    public string ValueWithUnit
    {
      get
      {
        if (string.IsNullOrWhiteSpace(this.Value))
        {
          return string.Empty;
        }
       
        return this.Value;
      }
    }

    public bool IsPassword
    {
      get 
      {
        // Paths are never masked as passwords.
        return false;
      }
    }

    public ICommand BrowsePathCommand { get; }
    public ICommand HyperlinkClickCommand { get; }
    #endregion

    #region Private methods

    private void SetTextBoxMaskType(IAttributeDef attributeDef)
    {
      if (attributeDef.ZentafenDataType == ZentafenDataType.Path)
      {
        TextBoxMaskType = TextBoxMaskType.Text;
      }
      else
      {
        throw new NotSupportedException();
      }

    }
    #endregion

    #region Overriden methods

    /// <summary>
    /// An empty value fails only for mandatory attributes. Otherwise the length limit applies when
    /// MaxLength is non-zero, e.g. 300 characters against a limit of 255 yields ValueIsTooLong.
    /// </summary>
    protected override string GetValidationErrorString()
    {
      if (_attributeDef == null)
        return null;

      // Empty string
      if (string.IsNullOrEmpty(Value))
      {
        if (_attributeDef.NotNull == true)
          return Strings.MandatoryValueIsMissing;
        else
          return null;

      }

      // String to long
      if (MaxLength != 0
        && Value.Length > MaxLength)
        return Strings.ValueIsTooLong;

      return null;
    }

    protected override string GetPersistedValue()
    {
      return _attribute?.GetStringValue(true);
    }

    /// <summary>
    /// Sets the value of the path attribute.
    /// </summary>
    /// <param name="newValue"></param>
    public override bool CommitValue(string newValue)
    {

      // This flag marks exceptions that have already gone through rollback and
      // HandleDbTransactionException, and those are rethrown. Any other exception is logged and
      // turned into a false result.
      var transOpen = false;
      try
      {
        var originalValue = GetPersistedValue();

        // Check for nothing to save
        if (!IsEnabled ||
          !IsValid ||
          string.CompareOrdinal(newValue, originalValue) == 0 ||
          (string.IsNullOrEmpty(originalValue) && string.IsNullOrEmpty(newValue)))
        {
          // Null and empty are treated as equal, so clearing an unset path does nothing and
          // returns false.
          return false;
        }

        // Set the attribute value
        var transaction = _session.DbFacade.BeginAttributeTransaction();
        try
        {
          _session.DbFacade.DataDAO.SetAttributeValue(
              _object, _attributeDef.MetaId, newValue, AttributeHandling.Attribute);

          transaction?.Commit();

          var newAttribute = _object.GetAttribute(_attributeDef.MetaId, AttributeHandling.Cached);
          // Save the new IAttribute Object
          if (newAttribute != null)
            this._attribute = newAttribute;

          SignalOnValueCommitted();

        }
        catch (Exception ex)
        {
          transaction?.Rollback();
          this.HandleDbTransactionException(ex, _session);
          transOpen = true;
          throw;
        }


        if (this._attribute == null)
          _attribute = _object.GetAttribute(_attributeDef.MetaId, AttributeHandling.Cached);

        // The event fires only when the value changes between empty (null, empty or the
        // placeholder) and filled, e.g. null to a path passes true. The flag passed reflects only
        // whether newValue is non-empty.
        if ((string.IsNullOrEmpty(originalValue) 
          || string.CompareOrdinal(originalValue, Strings.None_Bracketed) == 0)
          != (string.IsNullOrEmpty(newValue) || string.CompareOrdinal(newValue, Strings.None_Bracketed) == 0))
        {
          TriggerControlAttributeChangedEvent(!string.IsNullOrEmpty(newValue));
        }

        return true;
      }
      catch (Exception ex)
      {
        if (transOpen)
        {
          throw;
        }
        Kernel32.DebugLog(ex.ToString());
        return false;
      }
    }


    protected override void ApplyClonedValue(AttributeBaseItemViewModel originalItem)
    {
      base.ApplyClonedValue(originalItem);
      // ValueWithUnit is derived from Value, so bindings to it must be refreshed after a clone.
      OnPropertyChanged(PathAttributeItemViewModel.ValueWithUnitProperty);
    }
    #endregion

    #region Command actions
    private void BrowsePathAction(object param)
    {
      var initialDir = param?.ToString();

      var ofDialogVM = new OpenFileDialogViewModel();
      if (!string.IsNullOrWhiteSpace(initialDir))
      {
        var dir = new DirectoryInfo(initialDir);
        // If the parameter is not an existing directory it is treated as a file, e.g.
        // C:\docs\a.txt gives C:\docs as the initial folder.
        ofDialogVM.InitialDirectory = dir.Exists ? initialDir : Path.GetDirectoryName(initialDir);
      }

      var res = DialogService.Instance.ShowOpenFileDialog(this, ofDialogVM);
      if (res == true)
      {
        // Only a confirmed dialog sets Value.
        this.Value = ofDialogVM.FileName;
      }
    }

    private void HyperlinkClickAction(object param)
    {

      if (string.IsNullOrWhiteSpace(this.Value))
      {
        return;
      }

      // Test if it is an internet address.
      if (this.Value.StartsWith("http", StringComparison.CurrentCultureIgnoreCase))
      {
        // Values starting with http, in any case, are handed to the shell as links; everything
        // else goes to explorer.
        OpenUrlWithDefaultProgram(this.Value);
        return;
      }

      OpenFileWithDefaultProgram(this.Value);
    }

    /// <summary>
    /// Opens a URL Address with the default application
    /// </summary>
    /// <param name="url">The URL Addresss to open</param>
    private static void OpenUrlWithDefaultProgram(string url)
    {
      try
      {
        // UseShellExecute lets the system open the link in its registered handler, and any failure
        // to start is ignored.
        Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Opens a path or file with the default application
    /// </summary>
    /// <param name="path">The path or file to open</param>
    private static void OpenFileWithDefaultProgram(string path)
    {
      // The path is quoted so that spaces survive as one argument; unlike the URL case, start
      // failures propagate to the caller.
      new Process { StartInfo = { FileName = "explorer", Arguments = $"\"{path}\"" } }.Start();
    }

    #endregion


  }

}
