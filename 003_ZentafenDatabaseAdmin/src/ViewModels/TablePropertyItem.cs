using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Zentafen.UIBase;

namespace Zentafen.DatabaseAdmin.ViewModels;

/// <summary>
/// Base class for property items of a table's properties that can be modified
/// </summary>
public abstract class TablePropertyItem : BaseViewModel, IValueModifier, System.ComponentModel.IDataErrorInfo
{
    /// <summary>
    /// Returns an extra error message for the item, or null or empty when it has none; it is
    /// consulted only after the item's own check passes.
    /// </summary>
    public delegate string? ExternalErrorValidator(TablePropertyItem sender);

    /// <summary>
    /// The value of this item
    /// </summary>
    protected object? _value;

    /// <summary>
    /// The original value of this item as it has been stored by the database
    /// </summary>
    protected object? _originalValue;

    /// <summary>
    /// Abstract base class for regular table property items.
    /// </summary>
    /// <param name="name">The name of this property</param>
    /// <param name="isMandatory">True if the value of this item must be set, default: false</param>
    /// <param name="isReadOnly">True if the value of this item can't be modified by the user, default: false</param>
    /// <param name="entity">
    /// The underlying object that this item relates to, the object will be type checked using reflection
    /// and an exception will be thrown if a type mismatch is detected.
    /// </param>
    /// <param name="field">
    /// The underlying object field that this item relates to, the is used in combination with a
    /// type check against the provided entity, an exception will be thrown if a type mismatch is detected.
    /// </param>
    protected TablePropertyItem([NotNull] string name, bool isMandatory, bool isReadOnly, object? entity, string? field)
    {
        // Without an entity the item has no stored value, so it counts as unmodified against null.
        if (entity != null)
        {
            // Field must be set whenever an entity is given; an unknown field name yields a null
            // original value instead of an error.
            PropertyInfo? propertyInfo = entity.GetType().GetProperty(field!);
            _originalValue = propertyInfo?.GetValue(entity);
        }
        else
        {
            _originalValue = null;
        }
        Entity = entity;
        Field = field;
        Name = name;
        IsMandatory = isMandatory;
        IsReadOnly = isReadOnly;
    }

    private bool _isMandatory;
    private bool _isEnabled = true;

    /// <summary>
    /// Bindings and validation listen for this name; IsMandatory and IsEnabled raise it so that
    /// errors are re-evaluated.
    /// </summary>
    public static string ValueProperty => "Value";

    public static string IsEnabledProperty => nameof(IsEnabled);

    public string Name { get; }

    public object? Entity { get; private set; }

    public string? Field { get; private set; }

    public bool IsReadOnly { get; protected set; }

    public bool IsMandatory
    {
        // A disabled item is never mandatory, whatever was passed in.
        get { return _isMandatory && _isEnabled; }
        set
        {
            if (_isMandatory == value) return;
            _isMandatory = value;
            OnPropertyChanged(ValueProperty);
        }
    }

    public bool IsEnabled
    {
        get { return _isEnabled; }
        set
        {
            if (_isEnabled == value) return;
            _isEnabled = value;
            OnPropertyChanged(IsEnabledProperty);
            // Disabling changes what Value returns and clears the error, so Value is announced as
            // well.
            OnPropertyChanged(ValueProperty);
        }
    }

    public ExternalErrorValidator? ExternalErrorHandler { get; set; }

    /// <summary>
    /// Performs validation to see whether the property has a valid value in respect of
    /// business rules and restrictions stated in the model/underlying database model.
    /// <para>
    /// Parent view model objects can use this information to determine whether or not an
    /// action that depends on the property is to be allowed to proceed.
    /// </para>
    /// </summary>
    /// <returns>True if this property item has a valid value</returns>
    public bool IsValid()
    {
        // A disabled item is always valid, and any non-empty error message makes the item invalid.
        return !IsEnabled || string.IsNullOrEmpty(this[""]);
    }

    /// <summary>
    /// Queries whether the value in the <see cref="TablePropertyItem"/> is different from what is stored in the database.
    /// </summary>
    /// <returns>True if the value has been modified in relation to what is stored in the database.</returns>
    public bool IsModified()
    {
        // Changes to a disabled item are ignored when deciding whether to save.
        return IsEnabled && GetIsModified();
    }

    public void ForceValidation()
    {
        OnPropertyChanged(ValueProperty);
    }

    /// <summary>
    /// Sets the current <see cref="_value"/> and notifies if a change has been detected.
    /// </summary>
    /// <param name="newValue"></param>
    protected void SetValue(object? newValue)
    {
        // Reference comparison on object, so equal strings held in different instances still count
        // as a change and raise a notification.
        if (_value == newValue)
            return;
        _value = newValue;
        OnPropertyChanged(ValueProperty);
    }

    /// <inheritdoc />
    public string Error => this[""];

    /// <inheritdoc />
    public string? this[string columnName]
    {
        get
        {
            // Disabled items report no error, so the bound control shows no error marker.
            if (!IsEnabled)
                return null;
            string? mandatoryError = GetValidationErrorString();
            if (ExternalErrorHandler == null)
                return mandatoryError;
            // The item's own check wins; the external validator runs only when that check reports
            // nothing.
            return string.IsNullOrEmpty(mandatoryError) ? ExternalErrorHandler(this) : mandatoryError;
        }
    }

    /// <inheritdoc cref="IValueModifier.ApplyValue"/>
    public abstract bool ApplyValue(object entity);

    protected abstract bool GetIsModified();

    protected abstract string? GetValidationErrorString();

    protected override void DisposeAndCleanUp()
    {
        // References are dropped so the entity and the validator delegate are not kept alive
        // through this item.
        base.DisposeAndCleanUp();
        Entity = null;
        ExternalErrorHandler = null;
        Field = null;
        _value = null;
        _originalValue = null;
    }
}
