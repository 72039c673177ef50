namespace Zentafen.UIComponents.Dialogs;

public enum ProgressType
{
    /// <summary>
    /// Selects which image the progress window shows; NoImage shows none.
    /// </summary>
    Crates,
    Digger,
    NoImage,
}
