/*
 * Keeps this user's GPS serial-port and coordinate settings in static properties. The static
 * constructor fills them from the settings file on first use. SaveConfig writes all eight back as
 * name=value lines, with enums written by name and parsed back by name. SetConnection copies the
 * port settings onto a connection.
 */
using System;
using System.IO;
using System.Linq;
using RJCP.IO.Ports;
using Zentafen.Common;

namespace Zentafen.SystemUtils
{
    /// <summary>
    /// The GPS receiver settings of this user, kept as name=value lines in GpsConfig.txt in the
    /// settings folder. <see cref="LoadedValues"/> tells whether settings were ever saved.
    /// </summary>
    public static class GpsConfigMgr
    {
        private static string ConfigFile => Path.Combine(ZentafenOptions.SettingsFolder, "GpsConfig.txt");

        static GpsConfigMgr()
        {
            try
            {
                if (!File.Exists(ConfigFile))
                    return;
                // Each line is split at its first '=' only, so a value may contain '='. Lines
                // without '=' are skipped, and a repeated name throws, which the catch below turns
                // into keeping the defaults.
                var values = File.ReadAllLines(ConfigFile).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]);
                // A missing name throws. Properties assigned before it keep the file's values,
                // later ones keep their initializers, and LoadedValues stays false.
                ComPort = short.Parse(values[nameof(ComPort)]);
                BaudRate = Enum.Parse<GpsBaudRate>(values[nameof(BaudRate)]);
                DataBits = short.Parse(values[nameof(DataBits)]);
                Parity = Enum.Parse<Parity>(values[nameof(Parity)]);
                StopBits = Enum.Parse<StopBits>(values[nameof(StopBits)]);
                ConfigValidated = bool.Parse(values[nameof(ConfigValidated)]);
                GeographicCoordinateSystemId = int.Parse(values[nameof(GeographicCoordinateSystemId)]);
                UseGeoidModelCompensation = Enum.Parse<UseIfAvailable>(values[nameof(UseGeoidModelCompensation)]);
                LoadedValues = true;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog("GpsConfigMgr: " + ex);
            }
        }

        /// <summary>
        /// False until every value was read from the file or SaveConfig has run.
        /// </summary>
        public static bool LoadedValues { get; private set; }

        public static short ComPort { get; set; }

        public static GpsBaudRate BaudRate { get; set; } = GpsBaudRate.Baud9600;

        public static short DataBits { get; set; } = 8;

        public static Parity Parity { get; set; }

        public static StopBits StopBits { get; set; }

        public static bool ConfigValidated { get; set; }

        public static int GeographicCoordinateSystemId { get; set; } = 4326;

        public static UseIfAvailable UseGeoidModelCompensation { get; set; }

        public static void SaveConfig()
        {
            File.WriteAllLines(ConfigFile, new[]
            {
                $"{nameof(ComPort)}={ComPort}", $"{nameof(BaudRate)}={BaudRate}", $"{nameof(DataBits)}={DataBits}",
                $"{nameof(Parity)}={Parity}", $"{nameof(StopBits)}={StopBits}", $"{nameof(ConfigValidated)}={ConfigValidated}",
                $"{nameof(GeographicCoordinateSystemId)}={GeographicCoordinateSystemId}",
                $"{nameof(UseGeoidModelCompensation)}={UseGeoidModelCompensation}"
            });
            // Marks the settings as present even when the file was never read successfully.
            LoadedValues = true;
        }

        /// <summary>Gives the connection the saved port settings.</summary>
        public static void SetConnection(GpsConnection connection)
        {
            connection.CommPort = ComPort;
            // The cast passes the enum member's numeric value, not its name.
            connection.BaudRate = (short)BaudRate;
            connection.DataBits = DataBits;
            connection.Parity = Parity;
            connection.StopBits = StopBits;
        }
    }
}
