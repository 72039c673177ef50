/*
 * Holds the descriptive fields of a license, which only the constructors can set. The e-mail
 * address is trimmed and lowercased whenever it is set.
 */
using System;

namespace Zentafen.LicenseEngine
{
    /// <summary>
    /// The Base Information of the license.
    /// </summary>
    public class LicenseBaseInfo
    {
        public LicenseBaseInfo() { }

        public LicenseBaseInfo(LicenseBaseInfo copyFrom)
        {
            CopyFrom(copyFrom);
        }

        public LicenseBaseInfo(string name, string organization, string email, string version,
            DateTime expirationDate, string licenseKey, int numberOfLicenses, bool have3DSupport = false)
        {
            Name = name;
            Organization = organization;
            Email = email.Trim().ToLower();
            Version = version;
            ExpirationDate = expirationDate;
            LicenseKey = licenseKey;
            NumberOfLicenses = numberOfLicenses;
            Have3DSupport = have3DSupport;
        }

        /// <summary>
        /// Normalizes Email the same way as the full constructor. Copying an object built with the
        /// parameterless constructor, whose Email is null, therefore throws.
        /// </summary>
        protected void CopyFrom(LicenseBaseInfo license)
        {
            Name = license.Name;
            Organization = license.Organization;
            Email = license.Email.Trim().ToLower();
            Version = license.Version;
            ExpirationDate = license.ExpirationDate;
            LicenseKey = license.LicenseKey;
            NumberOfLicenses = license.NumberOfLicenses;
            Have3DSupport = license.Have3DSupport;
        }

        public string? Name { get; private set; }
        public string? Organization { get; private set; }
        public string? Email { get; private set; }
        public string? Version { get; private set; }
        public DateTime ExpirationDate { get; private set; }
        public string? LicenseKey { get; private set; }
        public int NumberOfLicenses { get; private set; }
        public bool Have3DSupport { get; private set; }

        public override string ToString()
        {
            // Joins the fields with single spaces and writes the expiration as yyyy-MM-dd.
            // Have3DSupport is not included, and null fields become empty text, leaving doubled
            // spaces.
            return Name +" "+ Organization +" "+ Email +" "+ Version +" "+ ExpirationDate.ToString("yyyy-MM-dd") +" "+ LicenseKey +" "+ NumberOfLicenses;
        }
    }
}
