using System;
using System.ComponentModel;
using System.Dynamic;

namespace Zentafen.Db.Common.DynamicCollection;

/// <summary>
/// Dynamic proxy object for data object, providing wrapped access to data object properties.
/// This allows us to use helpful information from property descriptors together with a dynamic object.
/// Dynamic object allows us to do lookups without compile time checking whether the stuff we are looking for actually exists
/// while property descriptors provide us with much more reliable information about the object.
/// </summary>
public class DynamicProxy : DynamicObject, IDynamicSelectable, INotifyPropertyChanged
{
	private bool _isSelected;
	private readonly DynamicProxyDescriptors _dynamicProxyDescriptors;

	/// <summary>
	/// Gets the is selected property.
	/// </summary>
	/// <value>The is selected property.</value>
	public static string IsSelectedProperty
	{
		// This must stay equal to the name of the IsSelected property, because change events are
		// matched against it by string.
		get { return "IsSelected"; }
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="DynamicProxy"/> class.
	/// </summary>
	/// <param name="dynamicProxyDescriptors">The dynamic proxy field descriptors.</param>
	/// <param name="proxiedObject">The proxied object.</param>
	/// <param name="listenToPropertyChanged">if set to <c>true</c> [listen to property changed].</param>
	public DynamicProxy(DynamicProxyDescriptors dynamicProxyDescriptors, Object proxiedObject, bool listenToPropertyChanged = false)
	{
		_dynamicProxyDescriptors = dynamicProxyDescriptors;

		ProxiedObject = proxiedObject;
		if (listenToPropertyChanged)
		{
			INotifyPropertyChanged notifyPropertyChanged = proxiedObject as INotifyPropertyChanged;
			if (notifyPropertyChanged != null)
			{
				notifyPropertyChanged.PropertyChanged += ProxiedObjectPropertyChangedEventHandler;
			}
		}
	}

	/// <summary>
	/// Gets the proxied object.
	/// </summary>
	/// <value>The proxied object.</value>
	public Object ProxiedObject { get; }

	/// <summary>
	/// This will reset the current object, forcing an update of all data bound controls.
	/// </summary>
	public void Reset()
	{
		foreach (PropertyDescriptor propertyDescriptor in _dynamicProxyDescriptors.PropertyDescriptorsDictionary.Values)
		{
			// Only descriptor-defined fields are refreshed. Plain public properties get no
			// notification from Reset.
			if (propertyDescriptor is DynamicPropertyDescriptor)
			{
				NotifyPropertyChanged(propertyDescriptor.Name);
			}
		}
	}

	/// <summary>
	/// Propagates the underlining object's PropertyChanged notification
	/// </summary>
	/// <param name="sender">The sender.</param>
	/// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
	public void ProxiedObjectPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
	{
		var propertyName = e.PropertyName;

		// we propagate the information regarding IsSelected property from the origin
		if (sender is IDynamicSelectable && propertyName == IsSelectedProperty)
		{
			// Goes through the setter so that bound views of this proxy are notified too. The
			// setter's equality check ends the round trip.
			IsSelected = ((IDynamicSelectable)sender).IsSelected;
		}
		// other changes we propagate only if they come from an underlying real proxied property
		else if (ProxiedObject.GetType().GetProperty(propertyName) != null)
		{
			// Names that exist only as descriptors are not forwarded from the proxied object's
			// events.
			NotifyPropertyChanged(propertyName);
		}
	}

	/// <summary>
	/// Try to get member
	/// </summary>
	/// <param name="binder">Binder</param>
	/// <param name="result">Result</param>
	/// <returns>Success</returns>
	public override bool TryGetMember(GetMemberBinder binder, out Object result)
	{
		bool success = false;
		try
		{
			// if the proxied object has descriptors, use them
			if (_dynamicProxyDescriptors.PropertyDescriptorsDictionary.ContainsKey(binder.Name))
			{
				result = _dynamicProxyDescriptors.PropertyDescriptorsDictionary[binder.Name].GetValue(ProxiedObject);
				success = true;
			}
			else
			{
				// if there is no descriptor, perhaps we are querying for a regular public member
				var publicPropertyInfo = ProxiedObject.GetType().GetProperty(binder.Name);
				if (publicPropertyInfo != null)
				{
					result = publicPropertyInfo.GetValue(ProxiedObject, null);
					success = true;
				}
				else
				{
					// A name with no descriptor and no public property reads as null instead of
					// failing. A mistyped column name therefore shows as empty rather than raising
					// a binder error.
					result = null;
					success = true;
				}
			}
		}
		catch (Exception exception)
		{
			// we will be a little bit more informative than just giving exception on our internal method
			throw new InvalidOperationException($"Cannot get member {binder.Name}, note that you are trying to get member from a proxy, not from actual item", exception);
		}
		return success;
	}

	/// <summary>
	/// Try to set member
	/// </summary>
	/// <param name="binder">Binder</param>
	/// <param name="value">Value to set</param>
	/// <returns>Success</returns>
	public override bool TrySetMember(SetMemberBinder binder, Object value)
	{
		try
		{
			// if the proxied object has descriptors, use them
			if (_dynamicProxyDescriptors.PropertyDescriptorsDictionary.ContainsKey(binder.Name))
			{
				_dynamicProxyDescriptors.PropertyDescriptorsDictionary[binder.Name].SetValue(ProxiedObject, value);
				return true;
			}
			// if there is no descriptor, perhaps we are querying for a regular public member
			var publicPropertyInfo = ProxiedObject.GetType().GetProperty(binder.Name);
			if (publicPropertyInfo != null)
			{
				publicPropertyInfo.SetValue(ProxiedObject, value, null);
				return true;
			}
				
			// Unlike the getter, an unknown name is not ignored here. Returning false lets the
			// runtime binder report the failed assignment.
			return false;
		}
		catch (Exception exception)
		{
			// we will be a little bit more informative than just giving exception on our internal method
			throw new InvalidOperationException($"Cannot set member {binder.Name}, note that you are trying to set member to a proxy, not to actual item", exception);
		}
	}

	/// <summary>
	/// Occurs when a property value changes.
	/// </summary>
	public event PropertyChangedEventHandler PropertyChanged;

	/// <summary>
	/// Notifies the property changed.
	/// </summary>
	/// <param name="propertyName">Name of the property.</param>
	private void NotifyPropertyChanged(String propertyName)
	{
		if (PropertyChanged != null)
		{
			PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether this instance is selected, where instance is actually a row in collection view initialized by the data.
	/// </summary>
	/// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
	public bool IsSelected
	{
		get
		{
			return _isSelected;
		}

		set
		{
			// Without this guard, selection would loop: pushing the value to a selectable proxied
			// object makes it raise IsSelected, which sets it back here. Equal values stop the
			// echo and avoid redundant notifications.
			if (_isSelected == value) return;
			_isSelected = value;

			if (ProxiedObject is IDynamicSelectable)
			{
				((IDynamicSelectable)ProxiedObject).IsSelected = _isSelected;
			}
			NotifyPropertyChanged(IsSelectedProperty);
		}
	}
}
