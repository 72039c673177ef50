namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    /// <summary>
    /// A geographic coordinate system the GPS receiver can give its positions in.
    /// </summary>
    public class DatumViewModel
    {
        public DatumViewModel(string name, int geographicCoordinateSystemId)
        {
            Name = name;
            GeographicCoordinateSystemId = geographicCoordinateSystemId;
        }

        public string Name { get; }

        public int GeographicCoordinateSystemId { get; }

        public override string ToString() => Name;
    }
}
