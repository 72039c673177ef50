/*
 * Wraps a display name that can be flagged as a none entry with a null value.
 */
namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels;

public class Field
{
    private readonly bool _isEmpty;

    public Field(string name) : this(name, false)
    {
    }

    public Field(string name, bool isNone)
    {
        Name = name;
        _isEmpty = isNone;
    }

    public string Name { get; }

    /// <summary>
    /// Field("x", true) keeps Name "x" but yields null here.
    /// </summary>
    public string? ValueName => _isEmpty ? null : Name;
}
