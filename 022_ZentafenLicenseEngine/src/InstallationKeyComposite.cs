/*
 * Holds the fields of an installation key and converts them to and from one tab-separated string.
 * ToCompositeString writes six fields, or seven when 3D support is set. FromCompositeString
 * accepts five to seven fields; with five, the key expiration is set to ten days from now.
 */
using System;

namespace Zentafen.LicenseEngine
{
    public class InstallationKeyComposite
    {
        public const int KeyExpirationDayLength = 10;
        public const char CompositeDelimiterChar = '\t';

        /// <summary>
        /// Sets KeyExpirationDate to DateTime.Now plus KeyExpirationDayLength, so a key built on
        /// the 1st expires on the 11th at the same time of day.
        /// </summary>
        internal InstallationKeyComposite(string licenseKey, string siteKey, string version,
            DateTime licenseExpirationDate, int numberOfLicenses, bool have3DSupport = false) : this(
                licenseKey, siteKey, version, licenseExpirationDate, DateTime.Now.AddDays(KeyExpirationDayLength),
                numberOfLicenses, have3DSupport)
        {
        }

        internal InstallationKeyComposite(string licenseKey, string siteKey, string version,
            DateTime licenseExpirationDate, DateTime keyExpirationDate, int numberOfLicenses, bool have3DSupport = false)
        {
            LicenseKey = licenseKey;
            SiteKey = siteKey;
            Version = version;
            LicenseExpirationDate = licenseExpirationDate;
            KeyExpirationDate = keyExpirationDate;
            NumberOfLicenses = numberOfLicenses;
            Have3DSupport = have3DSupport;
        }

        public string LicenseKey { get; }
        public string SiteKey { get; }
        public string Version { get; }
        public DateTime LicenseExpirationDate { get; }
        public DateTime KeyExpirationDate { get; }
        public Int32 NumberOfLicenses { get; }
        public bool Have3DSupport { get; }

        public string ToCompositeString()
        {
            // The field order must match the indexes in FromCompositeString: the number of
            // licenses comes before the key expiration, which sits at index 5. Dates are formatted
            // with the current culture, so parsing them back needs the same culture. A tab inside
            // any field would shift the split.
            return LicenseKey + CompositeDelimiterChar +
                   SiteKey + CompositeDelimiterChar +
                   Version + CompositeDelimiterChar +
                   LicenseExpirationDate.ToShortDateString() + CompositeDelimiterChar +
                   NumberOfLicenses + CompositeDelimiterChar +
                   KeyExpirationDate +
                   (Have3DSupport ? CompositeDelimiterChar+"3D" : "");
        }

        /// <summary>
        /// Creates a composite from a string that has five to seven parts.
        /// </summary>
        public static InstallationKeyComposite FromCompositeString(string compString)
        {
            string[] parts = compString.Split(CompositeDelimiterChar);
            // Any other part count, such as a string with an extra tab, yields null instead of an
            // exception. Bad date or number text still throws from Parse.
            switch (parts.Length) {
                case 5:
                    return new InstallationKeyComposite(parts[0], parts[1], parts[2],
                        DateTime.Parse(parts[3]), int.Parse(parts[4]));

                case 6:
                    return new InstallationKeyComposite(parts[0], parts[1], parts[2],
                        DateTime.Parse(parts[3]), DateTime.Parse(parts[5]), int.Parse(parts[4]));

                case 7:
                    return new InstallationKeyComposite(parts[0], parts[1], parts[2],
                        DateTime.Parse(parts[3]), DateTime.Parse(parts[5]), int.Parse(parts[4]), parts[6] == "3D");

                default:
                    return null;
            }
        }
    }
}
