using System;
using System.Windows.Input;

namespace Zentafen.UIBase.Commands;

/// <summary>
/// A command that runs a delegate. CanExecute is asked again whenever WPF's CommandManager
/// suggests a requery.
/// </summary>
public class RelayCommand : ICommand
{
	private readonly Action<object> _execute;
	private readonly Predicate<object>? _canExecute;

	public RelayCommand(Action<object> execute) : this(execute, null)
	{
	}

	public RelayCommand(Action<object> execute, Predicate<object>? canExecute)
	{
		_execute = execute ?? throw new ArgumentNullException(nameof(execute));
		_canExecute = canExecute;
	}

	public event EventHandler? CanExecuteChanged
	{
		add { CommandManager.RequerySuggested += value; }
		remove { CommandManager.RequerySuggested -= value; }
	}

	public bool CanExecute(object? parameter) => _canExecute == null || _canExecute(parameter);

	public void Execute(object? parameter) => _execute(parameter);
}
