using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Media;
using Zentafen.Db.Common;
using Zentafen.Common;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.Components.Attributes;

public class ControlAttributeEventArgs : EventArgs
{
	public ControlAttributeEventArgs(bool wasSetToValue)
	{
		WasSetToValue = wasSetToValue;
	}

	public bool WasSetToValue { get; }
}

/// <summary>
/// Base class for all attribute related dialogs. This class does not implement vital interfaces as there are different implementations for attributes and class attributes.
/// </summary>
[System.Diagnostics.DebuggerDisplay("AttributeBaseItemViewModel# Name: {Name}  AttributeDefId: {AttributeDef?.MetaId ?? -1}")]
public abstract class AttributeBaseItemViewModel : BaseViewModel, IEditableObject
{
	#region Member variables

	protected SessionBase _session;
	protected IObject _object;
	protected IAttribute _attribute;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected IAttributeMember _attributeMember;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected IAttributeDef _attributeDef;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool _cloneable;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool _clone;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool _inTransaction;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool _isDisabledByControl;

	#endregion

	#region Abstract methods

	public abstract void BeginEdit();
	public abstract void CancelEdit();
	public abstract void EndEdit();

	#endregion

	public static string CloneProperty => nameof(Clone);

	public static string IsEnabledProperty => nameof(IsEnabled);
	public static string IsCloneableProperty => nameof(IsCloneable);
	public static string IsDisabledByControlProperty => nameof(IsDisabledByControl);

	/// <summary>
	/// Determines whether the whole control is valid. 
	/// This means, only if all subviews are valid, then this control is (returns true).
	/// If any of the subviews is invalid, this control is (returns false).
	/// </summary>
	public static string IsValidProperty => nameof(IsValid);

	/// <summary>
	/// Get or set a possible validation message. The message is the result of the combined sub views validation.
	/// If the validation message is an empty or null string, than any subview is valid.
	/// </summary>
	public static string ValidationErrorProperty => "ValidationError";

	/// <summary>
	/// Returns the text color.
	/// </summary>
	public static string TextColorProperty => nameof(TextColor);

	#region Events

	/// <summary>
	/// Raised only when the attribute definition has control attribute members. WasSetToValue says
	/// whether the controlling value was set rather than cleared.
	/// </summary>
	public event EventHandler<ControlAttributeEventArgs> ControlAttributeChangedEvent;
	public event EventHandler<AttributeBaseItemViewModel> OnValueCommitted;
		
	#endregion

	protected bool _isEnabled = true;

	protected AttributeBaseItemViewModel(SessionBase session, IObject obj)
	{
		_object = obj;
		_session = session;
		// The session holds this view model only weakly, so it does not keep it alive as long as
		// the session; the handler removes itself once the view model is gone.
		var weakSelf = new WeakReference<AttributeBaseItemViewModel>(this);
		PropertyChangedEventHandler handler = null;
		handler = (sender, e) =>
		{
			if (weakSelf.TryGetTarget(out var self)) self.DbSession_PropertyChanged(sender, e);
			else session.PropertyChanged -= handler;
		};
		_session.PropertyChanged += handler;

		IsCloneable = true;
	}

	protected AttributeBaseItemViewModel(SessionBase session, IObject obj, IAttributeMember attributeMember, IAttribute attribute)
		: this(session, obj)
	{
		_attribute = attribute;
		_attributeMember = attributeMember;
		// attributeMember must not be null, and neither may its AttributeDef, since Label is read
		// from it right away.
		_attributeDef = _attributeMember.AttributeDef;
		Name = _attributeDef.Label;
		IsCloneable = true;
		ControlAttributeName = _attributeMember.ControlAttributeDef != null ? _attributeMember.ControlAttributeDef.Label : string.Empty;
		// The disabled state is worked out once, from the object at construction time. It must be
		// set again when the controlling attribute changes.
		IsDisabledByControl = _attributeMember.IsDisabledByControlAttribute(_object);
	}

	public IAttributeMember AttributeMember => _attributeMember;
	public IAttributeDef AttributeDef => _attributeDef;

	public bool Clone
	{
		get => _clone;
		set
		{
			if (_clone == value)
			{
				return;
			}
			_clone = value;
			OnPropertyChanged(CloneProperty);
		}
	}

	public string Name { get; protected set; }
	/// <summary>
	/// Always empty, so the grid's tooltip handler suppresses the tooltip for these rows.
	/// </summary>
	public string ToolTipText => "";

	public bool InTransaction => _inTransaction;

	public bool IsCloneable
	{
		get => _cloneable;
		set
		{
			if (_cloneable == value)
			{
				return;
			}
			_cloneable = value;
			OnPropertyChanged(IsCloneableProperty);
		}
	}

	public string ControlAttributeName { get; }

	public bool IsDisabledByControl
	{
		get => _isDisabledByControl;
		set
		{
			if (_isDisabledByControl == value)
			{
				return;
			}
			_isDisabledByControl = value;
			OnPropertyChanged(IsDisabledByControlProperty);
		}
	}

	public bool IsRootAttribute
	{
		get;
		protected set;
	}

	/// <summary>
	/// Whatever a control is enabled only depens in if the control is enabled, the DbUser
	/// is valid and the DbUser has the right to edit a given value. If the properties affecting
	/// this are changed form outside, this is not signalled to this control. This can be changed
	/// by propagating the changes, which, at the moment, seems to be overkill.
	/// </summary>
	public virtual bool IsEnabled
	{
		// Besides the local flag, editing needs an object, a logged-in user with some rights, and
		// either a user-editable class or an administrator. Only a change of DbUser raises the
		// notification again.
		get => _isEnabled && _object != null && _session.DbUser != null && _session.DbUser.UserType != ZentafenUserType.NoRights && (_object.Class.IsUserEditable || _session.DbUser.UserType == ZentafenUserType.Administrator);
		set
		{
			if (_isEnabled == value)
			{
				return;
			}
			_isEnabled = value;
			OnPropertyChanged(IsEnabledProperty);
			// TextColor is derived from IsEnabled, so both notifications must be raised together.
			OnPropertyChanged(TextColorProperty);
		}
	}

	/// <summary>
	/// The state of the validation is exposed to the UI API of each (sub) view.
	/// The state is updated when the (sub) view is changed.
	/// If the (sub) view is invalid, the bool value IsValid of the view is set to false.
	/// </summary>
	public virtual bool IsValid => true;

	public virtual Brush TextColor
	{
		get
		{
			if (!IsEnabled)
			{
				return Brushes.Gray;
			}
			return Brushes.Black;
		}
	}

	/// <summary>
	/// Returns the identifier of the attribute. If the ObjectAttribute has no AttributeDef object -1 is returned. PublicId is -2.
	/// Default is 0.
	/// </summary>
	public int AttributeBaseId
	{
		get
		{
			// Real attributes return their definition's MetaId. Special rows return fixed negative
			// ids, for example PublicId gives -2 and RelatedTo gives -20. Any other row type
			// without a definition throws.
			if (AttributeDef != null)
			{
				return AttributeDef.MetaId;
			}
			if (this is ObjectAttributeItemViewModel)
			{
				return -1;
			}
			if (this is PublicIdItemViewModel)
			{
				return -2;
			}
			if (this is RelationRulesItemViewModel)
			{
				return -10;
			}
			if (this is RelatedToItemViewModel)
			{
				return -20;
			}
			if (this is ClassItemViewModel)
			{
				return -30;
			}
			if (this is SubClassItemViewModel)
			{
				return -40;
			}
			throw new ApplicationException("Unsupported AttributeBaseItem!");
		}
	}

	/// <summary>
	/// Returns true if attribute view supports transactions and the view's value can be stored in a DB transaction.
	/// DB transactions can be used when the attribute/class attribute can be updated in the dbase when its value changes and its dialog is still active.
	/// </summary>
	public bool UseTransaction
	{
		get; set;
	}

	/// <summary>
	/// Allows property changes of read only objects. Read only objects are used by some internal dbase readers.
	/// </summary>
	/// <param name="newObject"></param>
	/// <param name="applyValue"></param>
	public virtual void SetAttributeObject(IObject newObject, bool applyValue)
	{
		if (_object == newObject)
		{
			return;
		}

		_object = newObject;
		if (_attributeDef != null)
		{
			// reassing attribute if availabe.
			_attribute = _object.Attributes.FirstOrDefault(a => a.AttributeDef.MetaId == _attributeDef.MetaId);
		}
	}

	internal bool MissingNotNullValue
	{
		get
		{
			IAttribute attribute = _attribute;
			// True only when an attribute exists, has no value, and is required by its definition.
			// A row without an attribute never reports a missing value.
			return attribute != null && !attribute.HasValue && _attributeDef.NotNull;
		}
	}

	internal int GetAttributeDefId()
	{
		// Unlike AttributeBaseId, this never throws: every row without a definition gives -1.
		return _attributeDef?.MetaId ?? -1;
	}

	/// <summary>
	/// Refresh controls, if the DbUser property has changed.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void DbSession_PropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == DbSession.DBUserProperty)
		{
			OnPropertyChanged(IsEnabledProperty);
			OnPropertyChanged(TextColorProperty);
		}
	}

	protected void TriggerControlAttributeChangedEvent(bool wasSetToValue)
	{
		if (_attributeDef == null || !_attributeDef.ControlAttributeMembers.Any() || ControlAttributeChangedEvent == null)
		{
			return;
		}

		ControlAttributeChangedEvent(this, new ControlAttributeEventArgs(wasSetToValue));
	}

	protected void SignalOnValueCommitted()
	{
		OnValueCommitted?.Invoke(this, this);
	}
}
