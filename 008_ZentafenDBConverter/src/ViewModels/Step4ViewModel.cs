namespace Zentafen.DBConverter.ViewModels
{
    using Zentafen.Converter.Lib;
    using Zentafen.Db.Common;
    using Zentafen.Translations;
    using Zentafen.UIBase.Components;

    /// <summary>
    /// The fourth step: the coordinate and height systems of the new site. Choosing none is
    /// allowed (the SRIDs then stay zero and the converter guesses the height system).
    /// </summary>
    public class Step4ViewModel : WizardStepBaseViewModel
    {
        public Step4ViewModel(IsfFile isfFile, string connectionString)
            : base(Strings.SpatialSettings, string.Empty)
        {
            IsfFile = isfFile;
            ConnectionString = connectionString;
            IsComplete = true;
        }

        public IsfFile IsfFile { get; set; }

        public string ConnectionString { get; set; }

        public SpatialSystem SelectedSpatialSystem { get; set; }

        public HeightSystem SelectedHeightSystem { get; set; }
    }
}
