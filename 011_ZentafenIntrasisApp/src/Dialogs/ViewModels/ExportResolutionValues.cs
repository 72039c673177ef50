namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    /// <summary>
    /// Resolutions (DPI) offered for a snapshot: "r" plus the DPI, in rising order (see
    /// SelectSnapshotDpiDialogViewModel); 96, 120 and 144 are the usual screen DPIs.
    /// </summary>
    public enum ExportResolutionValues
    {
        r72, r96, r120, r144, r150, r300, r600
    }
}
