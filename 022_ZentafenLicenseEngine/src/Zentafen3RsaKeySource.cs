/*
 * Provides the RSAx key used by the license crypto services. The key is either parsed from an XML
 * key file at a path the caller supplies or built from key material embedded as Base64 constants.
 * Both ways fix the key size at 4096.
 */
using System;
using System.Text;
using System.IO;
using RSAxPlus.ArpanTECH;

namespace Zentafen.LicenseEngine
{
    /// <summary>
    /// The class creates an instance of an RSAx class
    /// </summary>
    public class Zentafen3RsaKeySource
    {
        const string B64M = "pjh6fgBy/99sFURj4J86mYE3OAPWmVOVr1DDDz3p6q6xs3o3VpSmPn8b9jv7Fzyk/Kzb4bFJ1RFy9Qc9TO6zHjvv5vvyppnUYt7C8a8M9p+XKJTiwNVC1Q8IZkD3rbzGU4XRQxe/4qY7MPqZ3jgW6OdeePHUYhhAPWibKCFAwOMOC/008yEDNn5pMRKAAdZ6i+BQqR1X2T+peQ9lrXvKeIbPt+NnJsFml7eT8/BLP3WSM0qNuf3PjgCKmB+B6X8yBQwDrsQ1cy5zZ3oMH8WI2hk56iGUvhAMtrfUlqWcTdMQFBfffiZ94iTx1OdafqPVwAavS8poM7jdN7vIRyADUtSil34VkJuVST7X/FzTxWmCfg5yAqOSlUZEUphUC//fcrQkjxl04i8aSsgMZMduDddZLgLp6rZj7bj8hQxubLd1LzEXFoTrFqoZ8EMGnKF2KlNxAZcjPXy3tsvM1Tc0l+W5ZwhVGqylW37RimFo+R7aq7+n+5ir6fiiTugTc33TogwcXiX7ZJXk6hJN4BZrLLWAb8ueBARk42X9WJS48LSzPGiiySi/gyIijrwTrXlI+x86h1Vodz7iUbHTwzsGcwDe20z1WNDnhlGsDIso2+NkpxU/u0ReujlbSHKkACiuSicW9hxQyxA9krew6dB2HNKUfWkjVnNhzwFgxaxDt0M=";
        const string B64E = "AQAB";

        /// <summary>
        /// Instance with a custom key.
        /// </summary>
        public Zentafen3RsaKeySource(string keyPath)
        {
            // Reads the whole file as UTF-8 and parses it as XML key text. A missing or unreadable
            // file throws from File.ReadAllText before Key is set.
            string xmlKey = ReadKey(keyPath);
            Key = RSAx.CreateFromXML(xmlKey, 4096);
        }

        /// <summary>
        /// Instance with default key.
        /// </summary>
        public Zentafen3RsaKeySource()
        {
            // Both constants are decoded and passed to RSAxParameters as its first and second
            // arguments, with size 4096.
            byte[] m = Convert.FromBase64String(B64M);
            byte[] e = Convert.FromBase64String(B64E);
            var rsaAsmParams = new RSAxParameters(m, e, 4096);
            Key = new RSAx(rsaAsmParams, true);
        }

        /// <summary>
        /// Encryption key
        /// </summary>
        public RSAx Key {
            get; private set;
        }

        internal static string ReadKey(string path)
        {
            return File.ReadAllText(path, Encoding.UTF8);
        }
    }
}
