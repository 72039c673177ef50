/*
 * Contracts for editable values that report validity and changes, one adding Save.
 */
namespace Zentafen.DatabaseAdmin.ViewModels;

public interface IValueModifier
{
    public bool IsValid();
    public bool IsModified();
}

public interface IValueModifierExectuor:IValueModifier
{
    public void Save();
}
public delegate void SaveValueDelegate(string value);
