/*
 * Wires together the license engine's services and hands out one lazily created instance of each
 * per LicenseApplication. Each property builds its service on first access, using double-checked
 * locking on its own lock object, and pulls in its dependencies through the other properties. For
 * instance, LicenseKeyServices creates CryptoServices, which creates RsaKeySource, which in admin
 * mode reads ManagerSettings and so RegistryServices. Two process-wide instances, one for admin
 * mode and one for client mode, are kept in static fields. AdminMode decides which key source is
 * built, and so which key the crypto and key services use.
 */
using System;

namespace Zentafen.LicenseEngine
{
    public class LicenseApplication
    {
        /// <summary>
        /// These static locks guard only the creation of the two shared instances. The per-service
        /// locks below are separate, so building one service can take another service's lock while
        /// holding its own, following the dependency order.
        /// </summary>
        private static readonly object _adminApplicationSync = new object();
        private static readonly object _clientApplicationSync = new object();

        private static LicenseApplication? _adminApplication;

        private static LicenseApplication? _clientApplication;

        private readonly object _hardwareServiceSync = new object();
        private readonly object _licenseLocalServiceSync = new object();

        private readonly object _licenseManagerSettingsSync = new object();
        private readonly object _licenseManagerStorageSync = new object();
        private readonly object _licenseManagerSync = new object();

        private readonly object _clientServicesSync = new object();
        private readonly object _licenseStorageSync = new object();

        private readonly object _rsaKeySourceSync = new object();
        private readonly object _cryptoServicesSync = new object();
        private readonly object _licenseKeyServicesSync = new object();

        private readonly object _registryServicesSync = new object();
        private HardwareServices? _hardwareService;
        private RegistryManagerSettings? _licenseManagerSettings;
        private PostgreManagerStorage? _licenseManagerStorage;
        private LicenseManager? _licenseManager;

        private LicenseClientServices? _clientServices;
        private RegisterLicenseStorage? _licenseStorage;

        private Zentafen3RsaKeySource? _rsaKeySource;
        private LicenseCryptoServices? _cryptoServices;
        private LicenseKeyServices? _licenseKeyServices;

        private RegistryServices? _registryServices;

        /// <summary>
        /// Defaults to client mode.
        /// </summary>
        public LicenseApplication(Type licensedType)
            : this(licensedType, false)
        {
        }

        public LicenseApplication(Type licensedType, bool admin)
        {
            LicensedType = licensedType;
            AdminMode = admin;
        }

        public bool AdminMode { get; protected set; }

        public Type LicensedType { get; protected set; }

        /// <summary>
        /// Used to be able to set a new registry folder for the test cases.
        /// </summary>
        public void Reset()
        {
            // Clears every cached service so the next property access rebuilds it from the current
            // settings, such as a different registry folder. AdminMode, LicensedType and the
            // static shared instances are left as they are. Objects already handed out keep their
            // old dependencies.
            _hardwareService = null;
            _licenseManagerSettings = null;
            _licenseManagerStorage = null;
            _licenseManager = null;

            _clientServices = null;
            _licenseStorage = null;

            _rsaKeySource = null;
            _cryptoServices = null;
            _licenseKeyServices = null;
            _registryServices = null;
        }

        /// <summary>
        /// The licensedType argument is used only by the call that creates the shared admin
        /// instance; later calls return that instance whatever type they pass. The outer null check
        /// avoids taking the lock once the instance exists. The inner check stops two racing
        /// threads from both creating it.
        /// </summary>
        public static LicenseApplication AdminApplication(Type licensedType)
        {
            if (_adminApplication == null) {
                lock (_adminApplicationSync) {
                    if (_adminApplication == null) {
                        _adminApplication = new LicenseApplication(licensedType, true);
                    }
                }
            }

            return _adminApplication;
        }

        /// <summary>
        /// Uses the same pattern as AdminApplication, for the shared client-mode instance.
        /// </summary>
        public static LicenseApplication ClientApplication(Type licensedType)
        {
            if (_clientApplication == null) {
                lock (_clientApplicationSync) {
                    if (_clientApplication == null) {
                        _clientApplication = new LicenseApplication(licensedType, false);
                    }
                }
            }

            return _clientApplication;
        }

        public HardwareServices HardwareService
        {
            get {
                if (_hardwareService == null) {
                    lock (_hardwareServiceSync) {
                        if (_hardwareService == null) {
                            _hardwareService = new HardwareServices();
                        }
                    }
                }

                return _hardwareService;
            }
        }

        public RegistryManagerSettings ManagerSettings
        {
            get {
                if (_licenseManagerSettings == null) {
                    lock (_licenseManagerSettingsSync) {
                        if (_licenseManagerSettings == null) {
                            _licenseManagerSettings = new RegistryManagerSettings(RegistryServices);
                        }
                    }
                }

                return _licenseManagerSettings;
            }
        }

        public PostgreManagerStorage LicenseManagerStorage
        {
            get {
                if (_licenseManagerStorage == null) {
                    lock (_licenseManagerStorageSync) {
                        if (_licenseManagerStorage == null) {
                            // An empty database name is first written back to the settings as
                            // "zentafenlicense". That way the storage and any later reader of
                            // ManagerSettings.DB() see the same name; the other connection values
                            // are used as stored.
                            if (string.IsNullOrEmpty(ManagerSettings.DB())) {
                                ManagerSettings.SetDB("zentafenlicense");
                            }

                            var sett = ManagerSettings;
                            _licenseManagerStorage = new PostgreManagerStorage(sett.DBServer(), sett.DBPort(), sett.DB(), sett.DBUserName(), sett.DBPassword());
                        }
                    }
                }

                return _licenseManagerStorage;
            }
        }

        public LicenseManager LicenseManager
        {
            get {
                if (_licenseManager == null) {
                    lock (_licenseManagerSync) {
                        if (_licenseManager == null) {
                            // Creating the manager also forces ManagerSettings,
                            // LicenseManagerStorage and LicenseKeyServices. The first access can
                            // therefore construct the storage and build the RSA key source.
                            _licenseManager = new LicenseManager(ManagerSettings, LicenseManagerStorage, LicenseKeyServices, LicensedType);
                        }
                    }
                }

                return _licenseManager;
            }
        }

        public LicenseClientServices ClientServices
        {
            get {
                if (_clientServices == null) {
                    lock (_clientServicesSync) {
                        if (_clientServices == null) {
                            // Client services depend on the hardware key source, the key services
                            // and the registry-backed license storage; the licensed type is passed
                            // through unchanged.
                            _clientServices = new LicenseClientServices(HardwareService, LicenseKeyServices, LicenseStorage, LicensedType);
                        }
                    }
                }

                return _clientServices;
            }
        }

        public RegisterLicenseStorage LicenseStorage
        {
            get {
                if (_licenseStorage == null) {
                    lock (_licenseStorageSync) {
                        if (_licenseStorage == null) {
                            _licenseStorage = new RegisterLicenseStorage(RegistryServices);
                        }
                    }
                }

                return _licenseStorage;
            }
        }

        public Zentafen3RsaKeySource RsaKeySource
        {
            get {
                if (_rsaKeySource == null) {
                    lock (_rsaKeySourceSync) {
                        if (_rsaKeySource == null) {
                            // Admin mode needs a key file named by the settings. It throws
                            // ApplicationException when that path is null or empty, which leaves
                            // the field null, so a later access tries again. Client mode uses the
                            // built-in key.
                            if (AdminMode) {
                                string keyPath = ManagerSettings.LicenseKeyPath();
#pragma warning disable CA1062 // Validate arguments of public methods
                                if (string.IsNullOrEmpty(keyPath)) {
#pragma warning restore CA1062 // Validate arguments of public methods
                                    throw new ApplicationException("No License Key Path is specified");
                                }
                                _rsaKeySource = new Zentafen3RsaKeySource(keyPath);
                            }
                            else {
                                _rsaKeySource = new Zentafen3RsaKeySource();
                            }
                        }
                    }
                }

                return _rsaKeySource;
            }
        }

        public LicenseCryptoServices CryptoServices
        {
            get {
                if (_cryptoServices == null) {
                    lock (_cryptoServicesSync) {
                        if (_cryptoServices == null) {
                            // Shares this instance's single RsaKeySource, so the crypto services
                            // follow the AdminMode chosen at construction.
                            _cryptoServices = new LicenseCryptoServices(RsaKeySource);
                        }
                    }
                }

                return _cryptoServices;
            }
        }

        public LicenseKeyServices LicenseKeyServices
        {
            get {
                if (_licenseKeyServices == null) {
                    lock (_licenseKeyServicesSync) {
                        if (_licenseKeyServices == null) {
                            _licenseKeyServices = new LicenseKeyServices(CryptoServices);
                        }
                    }
                }

                return _licenseKeyServices;
            }
        }

        public RegistryServices RegistryServices
        {
            get {
                if (_registryServices == null) {
                    lock (_registryServicesSync) {
                        if (_registryServices == null) {
                            _registryServices = new RegistryServices();
                        }
                    }
                }

                return _registryServices;
            }
        }
    }
}
