using System;

namespace Zentafen.LicenseWCFService
{
    /// <summary>
    /// Represents a taken license slot with its user name and last update time.
    /// </summary>
    public class TakenLicense
    {
        /// <summary>
        /// User that has the license.
        /// </summary>
        public string User { get; protected set; }

        /// <summary>
        /// When it was last updated.
        /// </summary>
        public DateTime LastUpdated { get; protected set; }

        /// <summary>
        /// Number of instances this user has.
        /// </summary>
        public int Instances { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public TakenLicense(string user)
        {
            // The caller that creates the slot counts as its first instance.
            User = user;
            UpdateLicense();
            Instances = 1;
        }

        /// <summary>
        /// Reset the LastUpdate time to be after this operation.
        /// </summary>
        public void UpdateLicense()
        {
            LastUpdated = DateTime.Now;
        }

        /// <summary>
        /// Compare this LastUpdate time to check for expiration in relation to now.
        /// </summary>
        public bool Expired(TimeSpan timeout)
        {
            var timeSpan = DateTime.Now - LastUpdated;
            // Strictly greater than: with a 30 minute timeout, 30:00 since the last update is
            // still valid and 30:01 is expired.
            return timeout < timeSpan;
        }
    }
}
