/*
 * Hands out licenses from a pool whose size comes from the validated installation key, keeping one
 * TakenLicense entry per user name, matched case-insensitively. GetLicense first frees entries
 * that have gone too long without an update or have no instances left. It then either adds an
 * instance to the caller's existing entry or creates a new entry if there are fewer entries than
 * licenses. KeepLicenseAlive refreshes an entry's timestamp, and ReturnLicense removes one
 * instance, dropping the entry when none remain. All four contract methods lock the same object,
 * so calls on one service instance never change the list at the same time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;
using Zentafen.LicenseEngine;
using Zentafen.SystemUtils;

namespace Zentafen.LicenseWCFService
{
    public class Zentafen4LicenseService : IZentafen4LicenseService
    {
        /// <summary>
        /// An entry is freed once its last update is strictly more than 30 minutes old, but only
        /// when GetLicense next runs.
        /// </summary>
        private static readonly TimeSpan ExpireTime = new TimeSpan(0, 30, 0);
        private LicenseApplication _application;
        /// <summary>
        /// Holds at most one entry per user name. The pool limit is checked against the number of
        /// entries, not the sum of their instances.
        /// </summary>
        private readonly List<TakenLicense> _takenLicenses;
        private readonly object _callSync = new object();

        public Zentafen4LicenseService()
        {
            _takenLicenses = new List<TakenLicense>();
        }

        public bool GetLicense(string user)
        {
            lock (_callSync)
            {
                try
                {
                    // Check expired taken licenses and clear them up.
                    foreach (var lic in _takenLicenses
                        .Where(l => l.Expired(ExpireTime) || l.Instances <= 0)
                        .ToList())
                    {
                        Kernel32.DebugLog("Freeing expired or unused license: {0} (at {1}, {2} instances)",
                            lic.User,
                            lic.LastUpdated.ToString(),
                            lic.Instances);
                        _takenLicenses.Remove(lic);
                    }

                    var sameLicense = _takenLicenses.FirstOrDefault(lic => string.Compare(lic.User, user, true) == 0);
                    // A user who already holds an entry is granted again even when the pool is
                    // full, because a second instance takes no extra slot.
                    if (sameLicense != null)
                    {
                        sameLicense.UpdateLicense();
                        sameLicense.Instances++;
                        Kernel32.DebugLog("License for user '{0}' already checked out. Add new instance ({1})", user, sameLicense.Instances);
                        return true;
                    }

                    // The license key is checked before every new grant; an invalid stored key or
                    // installation key refuses the request.
                    var licenseInfo = GetLicenseInfo();
                    if (licenseInfo == null)
                    {
                        return false;
                    }

                    var countLicenses = licenseInfo.NumberOfLicenses;
                    // Example: with two licenses and entries for A and B, a request from C finds
                    // Count 2 >= 2 and is refused. If A's entry had gone 31 minutes without an
                    // update, the pruning above would have freed it and C would be granted.
                    if (_takenLicenses.Count >= countLicenses)
                    {
                        Kernel32.DebugLog("All licenses are occupied.");
                        return false;
                    }

                    var newLicense = new TakenLicense(user);
                    _takenLicenses.Add(newLicense);
                    return true;
                }
                catch (Exception exc)
                {
                    // Any failure, including one from key validation, is logged and reported as a
                    // refusal instead of being thrown to the client.
                    Kernel32.DebugLog(exc.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Only the timestamp is refreshed; the instance count stays the same. This returns false
        /// once the entry has been pruned, and a new grant then needs GetLicense.
        /// </summary>
        public bool KeepLicenseAlive(string user)
        {
            lock (_callSync)
            {
                var foundLic = _takenLicenses.FirstOrDefault(lic => string.Compare(lic.User, user, true) == 0);
                if (foundLic == null)
                {
                    return false;
                }

                foundLic.UpdateLicense();
                return true;
            }
        }

        /// <summary>
        /// Each call undoes one grant. Unknown user names are ignored.
        /// </summary>
        public void ReturnLicense(string user)
        {
            lock (_callSync)
            {
                var foundLic = _takenLicenses.FirstOrDefault(lic => string.Compare(lic.User, user, true) == 0);
                if (foundLic != null)
                {
                    Kernel32.DebugLog("Removing instance for user '{0}'.", user);
                    foundLic.Instances--;
                    if (foundLic.Instances <= 0)
                    {
                        Kernel32.DebugLog("License for user'{0}' has no instances. Removed.", user);
                        _takenLicenses.Remove(foundLic);
                    }
                }
            }
        }

        public LicenseUsage GetUsageInfo()
        {
            lock (_callSync)
            {
                try
                {
                    var licenseInfo = GetLicenseInfo();
                    if (licenseInfo == null)
                    {
                        return null;
                    }

                    var countLicenses = licenseInfo.NumberOfLicenses;
                    // Expired entries are not pruned here, so Used can include users whose entries
                    // the next GetLicense would free.
                    var users = _takenLicenses.Select(t => t.User).ToArray();
                    return new LicenseUsage(users.Length, countLicenses, users);
                }
                catch (Exception exc)
                {
                    Kernel32.DebugLog(exc.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns null unless both the stored license key and the installation key validate. The
        /// composite supplies NumberOfLicenses.
        /// </summary>
        private InstallationKeyComposite GetLicenseInfo()
        {
            if (!Application.ClientServices.ValidateStoredLicenseKey())
            {
                return null;
            }

            var installationKey = Application.ClientServices.GetInstallationKey();
            InstallationKeyComposite composite;
            if (Application.ClientServices.ValidateInstallationKey(
                installationKey, false, out composite) != InstallValidation.Valid)
            {
                return null;
            }

            return composite;
        }

        private LicenseApplication Application
        {
            get
            {
                // The application is created lazily. Every caller reaches this point inside the
                // lock, so it is created once per service instance.
                if (_application == null)
                {
                    _application = LicenseApplication.ClientApplication(GetType());
                }

                return _application;
            }
        }
    }

    /// <summary>
    /// License information and usage.
    /// </summary>
    [DataContract]
    public class LicenseUsage
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LicenseUsage(int used, int total, string[] users)
        {
            Used = used;
            Total = total;
            Users = users;
        }

        /// <summary>
        /// How many licenses are currently in use.
        /// </summary>
        [DataMember]
        public int Used { get; set; }

        /// <summary>
        /// How many licenses in total.
        /// </summary>
        [DataMember]
        public int Total { get; set; }

        /// <summary>
        /// List of users.
        /// </summary>
        [DataMember]
        public string[] Users { get; set; }
    }
}
