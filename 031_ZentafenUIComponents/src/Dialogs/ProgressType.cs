namespace Zentafen.UIComponents.Dialogs;

public enum ProgressType
{
    /// <summary>
    /// Selects which image the progress window shows; NoImage shows none.
    /// </summary>
    Crates,
    Digger,
    NoImage,
    // Names the callers use beyond the three above; shown without an image, like NoImage.
    Determinate, Indeterminate, Infinite, Percentage, Simple, Busy, Modal,
    SingleProgressBar,
}
