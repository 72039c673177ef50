/*
 * Backs a dialog that sets up a serial GPS receiver and decides whether geoid model compensation
 * is applied to its positions. The constructor fills the choice lists from the serial ports
 * present, the serial enums and the database's geographic systems, then reads the project's
 * coordinate and height systems from the system object. GeoidModelValidation rebuilds a GTrans or
 * RDNAPTRANS transformer from those systems and the chosen datum each time the datum is set. The
 * detect and test commands go through TestGpsConnection, which also drives the validated flag, and
 * OK copies the selections into GpsConfigMgr and saves them; SetGpsConfig preloads saved values,
 * and the Get methods hand out the built transformer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using RJCP.IO.Ports;

using Newtonsoft.Json.Linq;

using Zentafen.Common;
using Zentafen.Common.Entities;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.Map.Entities;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs;


namespace Zentafen.IntrasisApp.Dialogs.ViewModels {
    /// <summary>
    /// Holds the serial settings as plain properties, while the port, datum and the three geoid
    /// properties raise change notifications through the name constants below.
    /// </summary>
    public class GpsConnectionSetupViewModel : BaseDialogViewModel {

        private short _selectedComPort;
        private DatumViewModel _selectedGpsDatum;
        private bool _useGeoidModelCompensation;
        private bool _geoidModelCompensationEnabled;
        private string _geoidModelCompensationToolTip;

        private readonly SpatialSystem _coordinateSystem;
        private readonly HeightSystem _heightSystem;
        /// <summary>
        /// Set to true only after a test or detection reports received data; each TestGpsConnection
        /// call resets it to false first, and GetGpsConfig stores it as ConfigValidated.
        /// </summary>
        private bool _gpsConfigValidated;
        /// <summary>
        /// At most one of _helper and _rdTrans is non-null after GeoidModelValidation, which clears
        /// both before choosing.
        /// </summary>
        private GTransHelper _helper;
        private ClsRDnapTrans _rdTrans;

        public GpsConnectionSetupViewModel(IDbSession dbSession) {
          ComPorts = new List<ShortViewModel>();
          foreach (string com in SerialPortStream.GetPortNames()
                      .OrderBy(name => name))
          {
            // The port number is whatever follows the first three characters of the name, so
            // "COM12" becomes 12; that remainder must parse as a short or the constructor throws.
            ComPorts.Add(new ShortViewModel(com, short.Parse(com.Substring(3, com.Length - 3))));
          }

          // With no serial ports the selection falls back to 0, which matches no entry in
          // ComPorts.
          SelectedComPort = ComPorts.Count > 0 ? ComPorts[0].Value : (short)0;

          BaudRates = new List<EnumViewModel>();
          foreach (GpsBaudRate baudRate in Enum.GetValues(typeof(GpsBaudRate))) {
            BaudRates.Add(new EnumViewModel(baudRate.ToIntrasisString(), baudRate));
          }
          // Ordinal comparison sorts the display names as text, not as numbers, so a name like
          // "19200" comes before "4800".
          BaudRates.Sort((br1, br2) => string.CompareOrdinal(br1.Name, br2.Name));
          // First throws if no baud rate displays as exactly "9600", so that entry must exist for
          // the dialog to construct.
          SelectedBaudRate = BaudRates.First(br => br.Name == "9600").Value;

          Paritys = new List<EnumViewModel>();
          foreach (Parity parity in Enum.GetValues(typeof(Parity))) {
            Paritys.Add(new EnumViewModel(parity.ToIntrasisString(), parity));
          }
          // Enum.GetValues returns values in ascending numeric order, so the default is the lowest
          // Parity value; the same holds for the stop bits default below.
          SelectedParity = Paritys[0].Value;

          StopBits = new List<EnumViewModel>();
          foreach (StopBits bit in Enum.GetValues(typeof(StopBits))) {
            StopBits.Add(new EnumViewModel(bit.ToIntrasisString(), bit));
          }
          SelectedStopBit = StopBits[0].Value;

          DataBits = new short[] { 5, 6, 7, 8 }.ToList();
          SelectedDataBits = 8;

          GpsDatums = new List<DatumViewModel>();
          foreach (SpatialSystem geoCoordSys in new DbManager(dbSession.ConnectionString).ListGeographicsCoordinateSystems().Values
            .OrderBy(gcs => gcs.Name)) {
            if(geoCoordSys.Srid == 7931) {
              Kernel32.DebugLog($"GpsConnectionSetupViewModel() geoCoordSys: {geoCoordSys}");
            }
            GpsDatums.Add(new DatumViewModel(geoCoordSys.Name, geoCoordSys.Srid));
          }
          // Setting the datum here already runs GeoidModelValidation, but _coordinateSystem is
          // still null at this point, so that run exits early; the call after the system lookup is
          // the one that can enable compensation. The result stays null if no 4326 system is
          // listed.
          SelectedGpsDatum = GpsDatums.FirstOrDefault(gd => gd.GeographicCoordinateSystemId == 4326); //WGS-84

          SortedList<int, SpatialSystem> spatialSystems = dbSession.DbFacade.ListSpatialSystems();
          SortedList<int, HeightSystem> heightSystems = dbSession.DbFacade.ListHeightSystems();
          {
            IObject systemObject = dbSession.DbFacade.GetSystemObject();
            // The attribute value is a key into the spatial system list; when it is missing or
            // unknown, the readonly field stays null for the life of this view model.
            int? systemSpatialSystemId = systemObject.GetIntAttributeValue(SystemDefinitions.AttributeCoordinateSystemMetaId);
            Kernel32.DebugLog($"GpsConnectionSetupViewModel() srid: {systemSpatialSystemId}");
            if (systemSpatialSystemId.HasValue && spatialSystems.TryGetValue(systemSpatialSystemId.Value, out SpatialSystem systemSpatialSystem)) {
              _coordinateSystem = systemSpatialSystem;
            }
            else {
              Kernel32.DebugLog($"GpsConnectionSetupViewModel() no match for srid: {systemSpatialSystemId}");
            }
            // The same lookup for the height system; a null _heightSystem makes every support
            // check below return false.
            int? systemHeightSystemId = systemObject.GetIntAttributeValue(SystemDefinitions.AttributeHeightSystemMetaId);
            Kernel32.DebugLog($"GpsConnectionSetupViewModel() heightSrid: {systemHeightSystemId}");
            if (systemHeightSystemId.HasValue && heightSystems.TryGetValue(systemHeightSystemId.Value, out HeightSystem systemHeightSpatialSystem)) {
              _heightSystem = systemHeightSpatialSystem;
            }
            else {
              Kernel32.DebugLog($"GpsConnectionSetupViewModel() no match for heightSrid: {systemHeightSystemId}");
            }
          }
          // Must run after both readonly fields are assigned, since the validation depends on
          // them.
          GeoidModelValidation();

          DetectGpsPortCommand = new RelayCommand(DetectGpsPortAction);
          TestConnectionCommand = new RelayCommand(TestConnectionAction);
          OkCommand = new RelayCommand(OkAction);
          CancelCommand = new RelayCommand(CancelAction);
        }

        /// <summary>
        /// Property names passed to OnPropertyChanged; changing a string here breaks any binding
        /// that listens for the old name.
        /// </summary>
        public static string SelectedComPortProperty => "SelectedComPort";

        public static string SelectedGpsDatumProperty => "SelectedGpsDatum";

        public static string UseGeoidModelCompensationProperty => "UseGeoidModelCompensation";

        public static string GeoidModelCompensationEnabledProperty => "GeoidModelCompensationEnabled";

        public static string GeoidModelCompensationToolTipProperty => "GeoidModelCompensationToolTip";

        //COM-Port. 
        public List<ShortViewModel> ComPorts { get; }
        public short SelectedComPort {
            get {
                return _selectedComPort;
            }
            set {
                _selectedComPort = value;
                OnPropertyChanged(SelectedComPortProperty);
            }
        }

        //Baud rate
        public List<EnumViewModel> BaudRates { get; }
        /// <summary>
        /// No change notification, so the view only sees this value as it was when bound;
        /// SelectedEsriBaudRate throws InvalidCastException if something other than a GpsBaudRate
        /// is assigned.
        /// </summary>
        public Enum SelectedBaudRate { get; set; }
        public GpsBaudRate SelectedEsriBaudRate => (GpsBaudRate)SelectedBaudRate;

        //Parity
        public List<EnumViewModel> Paritys { get; }
        public Enum SelectedParity { get; set; }
        public Parity SelectedEsriParity => (Parity)SelectedParity;

        //Data bits
        public List<short> DataBits { get; }
        public short SelectedDataBits { get; set; }

        //Stop bits
        public List<EnumViewModel> StopBits { get; }
        public Enum SelectedStopBit { get; set; }
        public StopBits SelectedEsriStopBit => (StopBits)SelectedStopBit;

        //GPS datum
        public List<DatumViewModel> GpsDatums { get; set; }
        public DatumViewModel SelectedGpsDatum {
            get {
                return _selectedGpsDatum;
            }
            set {
                _selectedGpsDatum = value;
                OnPropertyChanged(SelectedGpsDatumProperty);
                // Rerunning validation here resets UseGeoidModelCompensation to true whenever a
                // transformer can be built, so setting the datum overrides an earlier user choice.
                GeoidModelValidation();
            }
        }

        //Använd geoidmodellkompensering
        public GeoidModel GeoidModel { get; set; }
        public bool UseGeoidModelCompensation {
            get {
                return _useGeoidModelCompensation;
            }
            set {
                _useGeoidModelCompensation = value;
                OnPropertyChanged(UseGeoidModelCompensationProperty);
            }
        }

        public bool GeoidModelCompensationEnabled {
            get {
                return _geoidModelCompensationEnabled;
            }
            set {
                _geoidModelCompensationEnabled = value;
                OnPropertyChanged(GeoidModelCompensationEnabledProperty);
            }
        }
        public string GeoidModelCompensationToolTip {
            get {
                return _geoidModelCompensationToolTip;
            }
            set {
                _geoidModelCompensationToolTip = value;
                OnPropertyChanged(GeoidModelCompensationToolTipProperty);
            }
        }

        public ICommand DetectGpsPortCommand { get; }
        public ICommand TestConnectionCommand { get; }
        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        /// <summary>
        /// Tries each listed port in order with the currently selected baud rate, parity, data bits
        /// and stop bits, and stops at the first one that returns data.
        /// </summary>
        private void DetectGpsPortAction(object param) {
          try {
            int nrOfComPort = 0;
            Kernel32.DebugLog($"DetectGpsPortAction() ComPorts.Count: {ComPorts.Count}");
            foreach (ShortViewModel comport in ComPorts) {
              // The first port opens the progress dialog and later ports only replace its message,
              // so the dialog is opened once per scan.
              if (nrOfComPort++ == 0) {
                ProgressDialogManager.ShowProgress(this, Strings.TestingGpsComPorts_Working_dots, comport.Name, ProgressType.Indeterminate);
              }
              else {
                ProgressDialogManager.SetProgressMessage(comport.Name);
              }
              Kernel32.DebugLog("Running TestGpsConnection(" + comport.Name + ")");
              GpsConnectionStatus? tempBool = TestGpsConnection(comport.Value, SelectedEsriBaudRate, SelectedEsriParity, SelectedDataBits, SelectedEsriStopBit);
              Kernel32.DebugLog($"TestGpsConnection({comport.Name}) result: {tempBool}");
              // ReceivingDataIniting counts as a detected device here, as TestConnectionAction
              // accepts it.
              if (tempBool == GpsConnectionStatus.ReceivingData || tempBool == GpsConnectionStatus.ReceivingDataNotLocked || tempBool == GpsConnectionStatus.ReceivingDataIniting) {
                Kernel32.DebugLog("DetectGpsPortAction() Found GPS on: " + comport.Name);
                ProgressDialogManager.CloseProgress();
                _gpsConfigValidated = true;
                // Selecting the found port sets the validated flag again afterwards, because
                // TestGpsConnection cleared it at the start of the call.
                SelectedComPort = comport.Value;
                // The ShortViewModel is formatted directly, and its ToString returns the port
                // name, such as "COM3".
                DialogService.Instance.ShowMessageBox(this, string.Format(Strings.DetectedGPSdeviceOn_0, comport), Strings.GPS, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
              }
            }
            ProgressDialogManager.CloseProgress();
            // Also reached at once when ComPorts is empty, since the loop body never runs; the
            // flag stays false after a scan that finds nothing.
            DialogService.Instance.ShowMessageBox(Strings.UnableToDetectGpsDeviceOnCOM_PortsSuportedByTheTheHardware, Strings.GPS, MessageBoxButton.OK, MessageBoxImage.Error);
          }
          catch (Exception ex) {
            Kernel32.DebugLog(ex.ToString());
          }
          finally {
            // Closes the progress dialog if an exception escaped the loop while it was open;
            // exceptions are only logged, so the user then sees no message.
            if (ProgressDialogManager.IsOpen) {
              ProgressDialogManager.CloseProgress();
            }
          }
        }

        /// <summary>
        /// Tests only the selected port; the three receiving statuses mark the configuration
        /// validated, with one message each for a good, poor or missing signal.
        /// </summary>
        private void TestConnectionAction(object param) {
          GpsConnectionStatus? connectStatus = TestGpsConnection(SelectedComPort, SelectedEsriBaudRate, SelectedEsriParity, SelectedDataBits, SelectedEsriStopBit);
          if (connectStatus.HasValue) {
            switch (connectStatus.Value) {
              case GpsConnectionStatus.ReceivingData:
                _gpsConfigValidated = true;
                DialogService.Instance.ShowMessageBox(this, Strings.ConnectionSuccessful_ReceivingData, Strings.GPS, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
              case GpsConnectionStatus.CommPortOpen:
                DialogService.Instance.ShowMessageBox(this, Strings.CommunicationsPortOpen_PleaseAttachOrTurnOnTheGPSdevice, Strings.GPS, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
              case GpsConnectionStatus.ReceivingDataIniting:
                _gpsConfigValidated = true;
                DialogService.Instance.ShowMessageBox(this, Strings.ConnectionSuccessful_poorSignal_ReceivingData, Strings.GPS, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
              case GpsConnectionStatus.ReceivingDataNotLocked:
                _gpsConfigValidated = true;
                DialogService.Instance.ShowMessageBox(this, Strings.ConnectionSuccessful_noSignal_ReceivingData, Strings.GPS, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
          }
          // Reached for a null status and for any status not handled above, including
          // CommPortInUse, which TestGpsConnection returns when opening the port throws.
          DialogService.Instance.ShowMessageBox(this, Strings.CommunicationsPortIsUsedByAnotherApplication, Strings.GPS, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Starts from a cleared state on every call, then tries GTrans before RDNAPTRANS. For
        /// example, datum 4326 with "SWEREF 99 TM" and "RH 2000" builds a GTransHelper, sets
        /// GeoidModel to GTrans and enables and checks the option.
        /// </summary>
        private void GeoidModelValidation() {
          _helper = null;
          _rdTrans = null;
          GeoidModel = GeoidModel.None;
          UseGeoidModelCompensation = false;
          GeoidModelCompensationEnabled = false;
          if (_coordinateSystem == null) {
            Kernel32.DebugLog("GeoidModelValidation() _coordinateSystem == null");
            return;
          }
          if (SelectedGpsDatum?.GeographicCoordinateSystemId == 4326) { //WGS-84
            if (SupportGTransCompensation(_coordinateSystem, _heightSystem)) {
              _helper = MakeGTransHelper(_coordinateSystem, _heightSystem, SelectedGpsDatum?.GeographicCoordinateSystemId ?? -1, out string errorMessage);
              if (_helper == null) {
                // When the transformer cannot be built, the option stays disabled and unchecked,
                // and the tooltip carries the reason.
                GeoidModelCompensationToolTip = errorMessage;
                Kernel32.DebugLog("GeoidModelValidation() _helper == null: " + errorMessage);
                return;
              }

              GeoidModel = GeoidModel.GTrans;
            }
            else if (SupportRDNAPTRANS(_coordinateSystem, _heightSystem, SelectedGpsDatum?.GeographicCoordinateSystemId ?? -1)) {
              _rdTrans = MakeRDnapTrans(_coordinateSystem, _heightSystem, GpsConfigMgr.GeographicCoordinateSystemId, out string errorMessage);
              if (_rdTrans == null) {
                GeoidModelCompensationToolTip = errorMessage;
                Kernel32.DebugLog("GeoidModelValidation() _rdTrans == null: " + errorMessage);
                return;
              }
              GeoidModel = GeoidModel.RDNAPTRANS;
            }
          }
          else if (SupportRDNAPTRANS(_coordinateSystem, _heightSystem, SelectedGpsDatum?.GeographicCoordinateSystemId ?? -1)) {
            _rdTrans = MakeRDnapTrans(_coordinateSystem, _heightSystem, GpsConfigMgr.GeographicCoordinateSystemId, out string errorMessage);
            if (_rdTrans == null) {
              GeoidModelCompensationToolTip = errorMessage;
              Kernel32.DebugLog("GeoidModelValidation() _rdTrans == null: " + errorMessage);
              return;
            }
            GeoidModel = GeoidModel.RDNAPTRANS;
          }
          if (GeoidModel == GeoidModel.None) {
            Kernel32.DebugLog($"GeoidModelValidation() CoordSystem: [{_coordinateSystem?.ToString() ?? "<null>"}] HeightSystem: [{_heightSystem?.ToString() ?? "<null>"}] GPS Srid: [{SelectedGpsDatum?.GeographicCoordinateSystemId ?? -1}]");
            return;
          }
          // Compensation is turned on by default whenever a transformer was built; the tooltip is
          // cleared so no old error is shown.
          UseGeoidModelCompensation = true;
          GeoidModelCompensationEnabled = true;
          GeoidModelCompensationToolTip = null;
        }

        /// <summary>
        /// GetGpsConfig must run before SaveConfig so the saved values are the ones in the dialog.
        /// </summary>
        private void OkAction(object param) {
          GetGpsConfig();
          GpsConfigMgr.SaveConfig();
          DialogResult = true;
        }

        private void CancelAction(object param) {
          //Don't save
          DialogResult = false;
        }
        /// <summary>
        /// Uppdaterar dialogen med värden från <see cref="GpsConfigMgr"/>  
        /// </summary>
        public void SetGpsConfig() {
          // Does nothing unless a saved configuration was loaded, leaving the constructor defaults
          // in place.
          if (GpsConfigMgr.LoadedValues) {
            var comPort = ComPorts.FirstOrDefault(cp => cp.Value == GpsConfigMgr.ComPort);
            // A saved port that is not present now keeps the current selection instead of choosing
            // a port that does not exist.
            SelectedComPort = comPort?.Value ?? SelectedComPort;
            SelectedBaudRate = GpsConfigMgr.BaudRate;
            SelectedDataBits = GpsConfigMgr.DataBits;
            SelectedParity = GpsConfigMgr.Parity;
            SelectedStopBit = GpsConfigMgr.StopBits;
            // Setting the datum reruns validation, which may switch compensation on; the saved No
            // is applied after it, so this order must be kept. A saved id not in GpsDatums leaves
            // the datum null.
            SelectedGpsDatum = GpsDatums
              .FirstOrDefault(gd => gd.GeographicCoordinateSystemId == GpsConfigMgr.GeographicCoordinateSystemId);
            // A saved Yes is not forced here; compensation then stays as validation left it, so it
            // stays off when no transformer could be built.
            if (GpsConfigMgr.UseGeoidModelCompensation == UseIfAvailable.No) {
              UseGeoidModelCompensation = false;
            }
          }
        }

        /// <summary>
        /// The casts throw if a selection holds a value of another enum type; a null datum is
        /// stored as 4326.
        /// </summary>
        public void GetGpsConfig() {
          GpsConfigMgr.ComPort = SelectedComPort;
          GpsConfigMgr.BaudRate = (GpsBaudRate)SelectedBaudRate;
          GpsConfigMgr.DataBits = SelectedDataBits;
          GpsConfigMgr.Parity = (Parity)SelectedParity;
          GpsConfigMgr.StopBits = (StopBits)SelectedStopBit;
          GpsConfigMgr.ConfigValidated = _gpsConfigValidated;
          GpsConfigMgr.GeographicCoordinateSystemId = SelectedGpsDatum?.GeographicCoordinateSystemId ?? 4326;
          GpsConfigMgr.UseGeoidModelCompensation = UseGeoidModelCompensation ? UseIfAvailable.Yes : UseIfAvailable.No;
        }

        /// <summary>
        /// Returns null both when the user has unchecked compensation and when validation built no
        /// GTrans helper.
        /// </summary>
        public GTransHelper GetGTransHelper() {
          if (!UseGeoidModelCompensation) {
            return null;
          }
          return _helper;
        }

        /// <summary>
        /// Same rule as GetGTransHelper, for the RDNAPTRANS transformer.
        /// </summary>
        public ClsRDnapTrans GetRDnapTrans() {
          if (!UseGeoidModelCompensation) {
            return null;
          }
          return _rdTrans;
        }

        /// <summary>
        /// Accepts a SWEREF-named system with an RH2000 height system, or regardless of height,
        /// system 5845 or that exact compound name. spatialSystem must not be null;
        /// GeoidModelValidation checks that before calling.
        /// </summary>
        private static bool SupportGTransCompensation(SpatialSystem spatialSystem, HeightSystem heightSystem) {
          return (IsSweref99TM(spatialSystem) && IsRH2000(heightSystem)) || 
            spatialSystem.Srid == 5845 || spatialSystem.Name == "SWEREF99 TM + RH2000 height";
        }

        /// <summary>
        /// Matches any name starting with "SWEREF 99" or "SWEREF99", not only TM; a null system
        /// gives an empty name and false.
        /// </summary>
        private static bool IsSweref99TM(SpatialSystem spatialSystem) {
          string systemCoordinateSystemName = spatialSystem?.Name ?? "";
          return systemCoordinateSystemName.StartsWith("SWEREF 99") || systemCoordinateSystemName.StartsWith("SWEREF99");
        }

        private static bool IsRH2000(HeightSystem heightSystem) {
          // Matches either name spelling or SRID 5613; a null height system gives false.
          return heightSystem?.Name == "RH 2000" || heightSystem?.Name == "RH2000" || heightSystem?.Srid == 5613;
        }

        private static bool IsEtrf2000(SpatialSystem spatialSystem) {
          string systemCoordinateSystemName = spatialSystem?.Name ?? "";
          return spatialSystem?.Srid == 7931 && systemCoordinateSystemName.StartsWith("ETRF2000");
        }

        private static bool IsSrid7415(SpatialSystem spatialSystem) {
          // Dereferences without a null check, so callers must pass a non-null system.
          return spatialSystem.Srid == 7415;
        }

        private static bool IsNapHeight(HeightSystem heightSystem) {
          return heightSystem?.Srid == 5709;
        }

        private static bool SupportRDNAPTRANS(SpatialSystem spatialSystem, HeightSystem heightSystem, int gpsSrid) {
          if (IsSrid7415(spatialSystem)) {
            // For the compound SRID 7415, a height system with SRID -1 is accepted as well as NAP.
            // A null height system is not supported.
            return (heightSystem?.Srid == -1 || IsNapHeight(heightSystem)) && gpsSrid == 4326;
          }
          // Outside SRID 7415, all three ids must match exactly: 28992, height 5709 and GPS 4326.
          return spatialSystem.Srid == 28992 && heightSystem?.Srid == 5709 && gpsSrid == 4326; //RD-NAP
        }

        /// <summary>
        /// Convert to 3D coordinates
        /// </summary>
        /// <param name="coordinateSystem"><see cref="SpatialSystem"/></param>
        /// <param name="heightSystem"><see cref="HeightSystem"/></param>
        /// <param name="gpsSrid"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public static GTransHelper MakeGTransHelper(SpatialSystem coordinateSystem, HeightSystem heightSystem, int gpsSrid, out string errorMessage) {
          // Checks run in order of height system, coordinate system name and GPS id; the first
          // failure returns null with the reason in errorMessage, and only the height failure is
          // logged.
          errorMessage = null;
          if (!IsRH2000(heightSystem)) {
            errorMessage = $"Only available for RH 2000 height system, currently: Name: {heightSystem?.Name} Srid: {heightSystem?.Srid}";
            Kernel32.DebugLog("MakeGTransHelper() errorMessage: " + errorMessage);
            return null;
          }
          string systemCoordinateSystemName = coordinateSystem?.Name ?? "";
          if (!systemCoordinateSystemName.StartsWith("SWEREF 99") && !systemCoordinateSystemName.StartsWith("SWEREF99")) {
            errorMessage = Strings.OnlyAvailableForSweref99;
            return null;
          }
          if (gpsSrid != 4326) {
            errorMessage = Strings.GeoidModelCompensationIsOnlyAvailableForWGS84;
            return null;
          }

          // GTrans names use the spaced form, so "SWEREF99 TM" becomes "SWEREF 99 TM" and a name
          // already spaced is left as it is.
          string geoNamesSystemMapping = systemCoordinateSystemName.Replace("SWEREF99", "SWEREF 99");
          string gTransPath = System.IO.Path.Combine(ZentafenOptions.ZentafenInstallPath, "GTransLibData");
          var helper = new GTransHelper(gTransPath);
          // The database path is fixed under the install folder; the connection check below is the
          // only sign that the file could be opened.
          helper.setDatabase(System.IO.Path.Combine(gTransPath, "Databases", "SWEREF_99+RH_2000.gdb"));
          if (!helper.hasDatabaseConnection()) {
            errorMessage = "Error connecting to GTrans database file";
            return null;
          }
          string sweref99LLNg = "SWEREF 99 Lat Long";
          // The horizontal chain runs from SWEREF 99 geographic coordinates to the project system,
          // and the height chain is added separately; both must succeed for a usable helper.
          if (!helper.findChain(sweref99LLNg, geoNamesSystemMapping)) {
            errorMessage = $"Could not find a chain between {sweref99LLNg} and {geoNamesSystemMapping}.";
            return null;
          }
          if (!helper.addHeightChain("SWEREF 99 Ellh", "RH 2000")) {
            errorMessage = "Could not add a height chain between SWEREF 99 Ellh and RH 2000.";
            return null;
          }
          return helper;
        }
        public static ClsRDnapTrans MakeRDnapTrans(SpatialSystem coordinateSystem, HeightSystem heightSystem, int gpsSrid, out string errorMessage) {
          // Only the height system is checked, so the coordinate system and gpsSrid passed in do
          // not affect the result.
          errorMessage = null; 
          if (!IsNapHeight(heightSystem)) {
            errorMessage = $"Only available for NAP height system, currently: Name: {heightSystem?.Name} Srid: {heightSystem?.Srid}";
            Kernel32.DebugLog("MakeRDnapTrans() errorMessage: " + errorMessage);
            return null;
          }

          ClsRDnapTrans rDnapTrans = new ClsRDnapTrans();

          string rdnapTransPath = System.IO.Path.Combine(ZentafenOptions.ZentafenInstallPath, "RDNAPTRANS2018");
          string rdCorrPath = System.IO.Path.Combine(rdnapTransPath, "rdcorr2018.txt"); //Transformation grid UV => N
          // Both grid files are loaded into the same instance, with the same count argument and a
          // different last argument, 1 and 2; if either load fails, null is returned.
          if (!rDnapTrans.Load_grid_file(rdCorrPath, 144781, 1)) {
            rDnapTrans = null;
            errorMessage = $"Failed to load {rdCorrPath}";
            Kernel32.DebugLog("MakeRDnapTrans() errorMessage: " + errorMessage);
            return null;
          }

          string geoidGridPath = System.IO.Path.Combine(rdnapTransPath, "nlgeo2018.txt");
          if (!rDnapTrans.Load_grid_file(geoidGridPath, 144781, 2)) {
            errorMessage = $"Failed to load {geoidGridPath}";
            Kernel32.DebugLog("MakeRDnapTrans() errorMessage: " + errorMessage);
            return null;
          }
          return rDnapTrans;
        }

        /// <summary>
        /// Opens the port with the given settings and returns the last status it sees, or
        /// CommPortInUse if anything throws.
        /// </summary>
        internal GpsConnectionStatus? TestGpsConnection(short comPort, GpsBaudRate baudRate, 
          Parity parity, short dataBits, StopBits stopBit) {
          GpsConnection gpsConn = null;
          try {
            _gpsConfigValidated = false;
            gpsConn = new GpsConnection {
              CommPort = comPort,
              BaudRate = (short)baudRate,
              Parity = parity,
              DataBits = dataBits,
              StopBits = stopBit
            };
            // Open's result only gates the polling; the status is still read and returned when
            // Open returns false.
            bool comOpen = gpsConn.Open();

            //gpsConn.Status is not a valid status the first couple of seconds after the open call
            DateTime timeout = DateTime.Now.AddSeconds(2.8);
            System.Threading.Thread.Sleep(100);
            // Polling ends as soon as any receiving status appears, so a non-receiving status such
            // as CommPortOpen is returned only after the full timeout.
            while (comOpen
                   && !(gpsConn.Status == GpsConnectionStatus.ReceivingDataNotLocked
                        || gpsConn.Status == GpsConnectionStatus.ReceivingDataIniting
                        || gpsConn.Status == GpsConnectionStatus.ReceivingData)
                   && timeout > DateTime.Now) {
              Kernel32.DebugLog($"gpsConn.Status: {gpsConn.Status}");
              // The pause runs on a task awaited through TaskUtils.WaitWithPumping rather than as
              // a direct Sleep on the calling thread.
              TaskUtils.WaitWithPumping(Task.Factory.StartNew(() => { System.Threading.Thread.Sleep(200); }));
            }
            return gpsConn.Status;
          }
          catch (Exception ex) {
            // Exceptions thrown from the native port open are not logged; every other exception
            // with a stack trace is.
            if(ex.StackTrace != null && !ex.StackTrace.Contains("RJCP.IO.Ports.Native.WinNativeSerial.Open()")) {
              Kernel32.DebugLog(ex.ToString()); //Om comportet har problem.
            }
            return GpsConnectionStatus.CommPortInUse;
          }
          finally {
            // Runs on every path, including an early return, so each test stops its connection
            // before the next port is tried.
            gpsConn?.Stop();
          }
        }

      }

  /// <summary>
  /// Pairs a display name with a short value for list binding; ToString returns the name, so the
  /// entry shows as text wherever it is formatted.
  /// </summary>
  public class ShortViewModel {
    public ShortViewModel(string name, short value) {
      Name = name;
      Value = value;
    }
    public string Name { get; set; }
    public short Value { get; set; }

    public override string ToString() {
      return Name;
    }
  }

}
