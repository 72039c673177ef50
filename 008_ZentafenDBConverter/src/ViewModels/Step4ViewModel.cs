namespace Zentafen.DBConverter.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;
    using Zentafen.Converter.Lib;
    using Zentafen.Db.Common;
    using Zentafen.Db.Common.Data;
    using Zentafen.Translations;
    using Zentafen.UIBase.Components;

    /// <summary>
    /// The fourth step: the coordinate and height systems of the new site, chosen among those the
    /// PostgreSQL server knows. Choosing none is allowed (the SRIDs then stay zero).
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

        public List<SpatialSystem> SpatialSystems { get; private set; }

        public List<HeightSystem> HeightSystems { get; private set; }

        public SpatialSystem SelectedSpatialSystem
        {
            get { return _selectedSpatialSystem; }
            set
            {
                _selectedSpatialSystem = value;
                OnPropertyChanged(nameof(SelectedSpatialSystem));
            }
        }

        public HeightSystem SelectedHeightSystem
        {
            get { return _selectedHeightSystem; }
            set
            {
                _selectedHeightSystem = value;
                OnPropertyChanged(nameof(SelectedHeightSystem));
            }
        }

        public override void Refresh()
        {
            var dbMgr = new DbManager(ConnectionString);
            SpatialSystems = dbMgr.ListSpatialSystems().Values.ToList();
            HeightSystems = dbMgr.ListHeightSystems().Values.ToList();
            dbMgr.Close();
            OnPropertyChanged(nameof(SpatialSystems));
            OnPropertyChanged(nameof(HeightSystems));
        }

        private SpatialSystem _selectedSpatialSystem;
        private HeightSystem _selectedHeightSystem;
    }
}
