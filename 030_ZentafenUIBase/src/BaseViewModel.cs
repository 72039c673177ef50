using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;

namespace Zentafen.UIBase;

public abstract class BaseViewModel : INotifyPropertyChanged, IDisposable
{
	#region View Model MetaData

	/// <summary>
	/// Only code in this assembly can set this.
	/// </summary>
	public bool OwnsModalWindow { get; internal set; }

	#endregion View Model MetaData

	#region Property Changed Handlers

	public event PropertyChangedEventHandler? PropertyChanged;

	protected void OnPropertyChanged(string propertyName)
	{
		this.PropertyChanged?.Invoke(this, new(propertyName));
	}

	public void TriggerProperty(string propertyName)
	{
		this.PropertyChanged?.Invoke(this, new(propertyName));
	}

	[Conditional("DEBUG")]
	[DebuggerStepThrough]
	private void VerifyPropertyName(string propertyName)
	{
		// This will be considered a developer error, but will not affect the application.
		if (TypeDescriptor.GetProperties(this)[propertyName] == null)
		{
			throw (new Exception("Invalid property name: " + propertyName));
		}

		// Look for a defintion that the property has been defined in static form for use with XAML directives
		if (GetType().GetProperty(propertyName + "Property", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy) == null)
		{
			throw (new Exception("Don't use OnPropertyChanged with strings not defined as static Properties: " + propertyName));
		}
	}

	#endregion Property Changed Handlers

	#region Static Fields

	/// <summary>
	/// Static, so one flag is shared by every view model and is never reset by Dispose.
	/// </summary>
	public static bool HasCriticalException { get; set; }

	#endregion Static Fields

	#region Dispose

	// This is a cleanup that will clear all events
	public virtual void Dispose()
	{
		// Clear Events
		if (this.PropertyChanged != null)
		{
			// GetInvocationList returns a copy, so unsubscribing inside the loop is allowed;
			// afterwards PropertyChanged is null.
			foreach (Delegate d in this.PropertyChanged.GetInvocationList())
			{
				this.PropertyChanged -= (PropertyChangedEventHandler)d;
			}
		}

		// Perform clean up in extended classes
		this.DisposeAndCleanUp();
	}

	/// <summary>
	/// Runs after all listeners are removed, so changes raised here reach no screen.
	/// </summary>
	protected virtual void DisposeAndCleanUp()
	{
	}

	#endregion Dispose
}
