namespace Zentafen.DBConverter.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Zentafen.Converter.Lib;
    using Zentafen.Db.Common;
    using Zentafen.Db.Common.Data;
    using Zentafen.SystemUtils;
    using Zentafen.Translations;
    using Zentafen.UIBase.Components;

    /// <summary>
    /// The fourth step: the coordinate and height systems of the new site. Choosing none is
    /// allowed (the SRIDs then stay zero and the converter guesses the coordinate system from the old site).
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

        public static string SpatialSystemsProperty => "SpatialSystems";
        public static string HeightSystemsProperty => "HeightSystems";
        public static string SelectedSpatialSystemProperty => "SelectedSpatialSystem";
        public static string SelectedHeightSystemProperty => "SelectedHeightSystem";

        public IsfFile IsfFile { get; set; }

        public string ConnectionString { get; set; }

        /// <summary>
        /// The systems of the target server's spatial_ref_sys, as a site lists them for its system
        /// definitions (DatabasePropertiesViewModel), with "No selection" (SRID 0).
        /// </summary>
        public IEnumerable<SpatialSystem> SpatialSystems { get; private set; }

        public IEnumerable<HeightSystem> HeightSystems { get; private set; }

        public SpatialSystem SelectedSpatialSystem { get; set; }

        public HeightSystem SelectedHeightSystem { get; set; }

        /// <summary>
        /// Reads the lists from the server each time the step shows (going back may change the
        /// server) and keeps the systems chosen before, by SRID.
        /// </summary>
        public override void Refresh()
        {
            var spatialSystems = new SortedList<int, SpatialSystem>();
            var heightSystems = new SortedList<int, HeightSystem>();
            try
            {
                var dbManager = new DbManager(ConnectionString);
                spatialSystems = dbManager.ListSpatialSystems();
                heightSystems = dbManager.ListHeightSystems();
                dbManager.Close();
            }
            catch (Exception ex)
            {
                // A login database without PostGIS has no spatial_ref_sys.
                Kernel32.DebugLog(ex.ToString());
            }
            spatialSystems[0] = new SpatialSystem(0, Strings.NoSelection);
            heightSystems[0] = new HeightSystem(0, Strings.NoSelection);
            SpatialSystems = spatialSystems.Values.OrderBy(ss => ss.Name).ToList();
            HeightSystems = heightSystems.Values.OrderBy(hs => hs.DisplayText).ToList();
            SelectedSpatialSystem = spatialSystems[SelectedSpatialSystem != null && spatialSystems.ContainsKey(SelectedSpatialSystem.Srid) ? SelectedSpatialSystem.Srid : 0];
            SelectedHeightSystem = heightSystems[SelectedHeightSystem != null && heightSystems.ContainsKey(SelectedHeightSystem.Srid) ? SelectedHeightSystem.Srid : 0];
            OnPropertyChanged(SpatialSystemsProperty);
            OnPropertyChanged(HeightSystemsProperty);
            OnPropertyChanged(SelectedSpatialSystemProperty);
            OnPropertyChanged(SelectedHeightSystemProperty);
        }
    }
}
