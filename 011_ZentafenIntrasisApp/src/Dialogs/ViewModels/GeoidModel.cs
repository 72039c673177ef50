namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    /// <summary>
    /// The geoid model that corrects GPS heights: none, GTrans (SWEREF 99 + RH 2000) or
    /// RDNAPTRANS (RD + NAP).
    /// </summary>
    public enum GeoidModel
    {
        None,
        GTrans,
        RDNAPTRANS
    }
}
