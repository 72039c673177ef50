using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using RJCP.IO.Ports;

namespace Zentafen.SystemUtils
{
    /// <summary>
    /// A GPS receiver on a serial port that sends NMEA 0183 sentences. Each GGA sentence with a fix
    /// raises <see cref="PositionUpdated"/>, on the thread that opened the connection when it has a
    /// synchronization context (the UI thread).
    /// </summary>
    public class GpsConnection
    {
        private SerialPortStream _port;
        private SynchronizationContext _context;
        private readonly StringBuilder _received = new StringBuilder();

        public short CommPort { get; set; }

        /// <summary>A <see cref="GpsBaudRate"/> value.</summary>
        public short BaudRate { get; set; }

        public Parity Parity { get; set; }

        public short DataBits { get; set; }

        public StopBits StopBits { get; set; }

        public GpsConnectionStatus Status { get; private set; } = GpsConnectionStatus.NotConfigured;

        public event Action<GpsPosition> PositionUpdated;

        /// <summary>
        /// Opens the port (COM + <see cref="CommPort"/>) and starts reading; the port's own
        /// exceptions (missing port, port in use) reach the caller.
        /// </summary>
        public bool Open()
        {
            _context = SynchronizationContext.Current;
            _port = new SerialPortStream
            {
                PortName = "COM" + CommPort,
                BaudRate = int.Parse(((GpsBaudRate)BaudRate).ToIntrasisString(), CultureInfo.InvariantCulture),
                Parity = Parity,
                DataBits = DataBits,
                StopBits = StopBits
            };
            _port.DataReceived += Port_DataReceived;
            _port.Open();
            Status = GpsConnectionStatus.CommPortOpen;
            return true;
        }

        public void Start() => Open();

        public void Stop()
        {
            if (_port == null)
                return;
            _port.DataReceived -= Port_DataReceived;
            _port.Close();
            _port = null;
        }

        private void Port_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            string text;
            lock (_received)
            {
                _received.Append((sender as SerialPortStream)?.ReadExisting());
                text = _received.ToString();
                int end = text.LastIndexOf('\n');
                if (end < 0)
                    return;
                _received.Remove(0, end + 1);
                text = text.Substring(0, end);
            }
            foreach (string line in text.Split('\n'))
            {
                if (_context != null)
                    _context.Post(_ => ProcessLine(line), null);
                else
                    ProcessLine(line);
            }
        }

        /// <summary>
        /// Takes one NMEA sentence. A sentence whose checksum does not match is ignored. Any valid
        /// sentence means data is received; a GGA sentence sets the fix state: no fix (quality 0),
        /// a fix from fewer than 4 satellites (poor signal), or a full fix, and a fix gives a
        /// position whose altitude is the height above the WGS 84 ellipsoid (mean sea level
        /// altitude + geoid separation), which the geoid models and reprojections start from.
        /// </summary>
        public void ProcessLine(string line)
        {
            line = line.Trim();
            int star = line.IndexOf('*');
            if (!line.StartsWith("$") || star < 0)
                return;
            int checksum = 0;
            foreach (char c in line.Substring(1, star - 1))
                checksum ^= c;
            if (!int.TryParse(line.Substring(star + 1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int expected) || expected != checksum)
                return;
            if (Status < GpsConnectionStatus.ReceivingDataNotLocked)
                Status = GpsConnectionStatus.ReceivingDataNotLocked;

            string[] f = line.Substring(1, star - 1).Split(',');
            if (!f[0].EndsWith("GGA") || f.Length < 12)
                return;
            if (f[6] == "" || f[6] == "0")
            {
                Status = GpsConnectionStatus.ReceivingDataNotLocked;
                return;
            }
            Status = int.TryParse(f[7], out int satellites) && satellites < 4 ? GpsConnectionStatus.ReceivingDataIniting : GpsConnectionStatus.ReceivingData;
            PositionUpdated?.Invoke(new GpsPosition
            {
                Latitude = Degrees(f[2], 2) * (f[3] == "S" ? -1 : 1),
                Longitude = Degrees(f[4], 3) * (f[5] == "W" ? -1 : 1),
                Altitude = Number(f[9]) + Number(f[11])
            });
        }

        // NMEA angles are (d)ddmm.mmmm: degrees, then minutes.
        private static double Degrees(string value, int degreeDigits) =>
            int.Parse(value.Substring(0, degreeDigits), CultureInfo.InvariantCulture) + Number(value.Substring(degreeDigits)) / 60;

        private static double Number(string value) => value == "" ? 0 : double.Parse(value, CultureInfo.InvariantCulture);
    }

    /// <summary>A GPS fix: WGS 84 degrees and the height above the ellipsoid in metres.</summary>
    public class GpsPosition
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double Altitude { get; set; }
    }

    /// <summary>
    /// Connection states, in the order they are reached; the second names are the ones the edit
    /// view's status bar uses for the same states.
    /// </summary>
    public enum GpsConnectionStatus
    {
        NotConfigured,
        CommPortInUse,
        Error = CommPortInUse,
        CommPortOpen,
        Open = CommPortOpen,
        ReceivingDataNotLocked,
        NoSignal = ReceivingDataNotLocked,
        ReceivingDataIniting,
        PoorSignal = ReceivingDataIniting,
        ReceivingData,
        Receiving = ReceivingData
    }

    /// <summary>The baud rates offered for a GPS receiver; the description is the rate.</summary>
    public enum GpsBaudRate : short
    {
        [Description("4800")] Baud4800,
        [Description("9600")] Baud9600,
        [Description("19200")] Baud19200,
        [Description("38400")] Baud38400,
        [Description("57600")] Baud57600,
        [Description("115200")] Baud115200
    }

    /// <summary>Whether a geoid model is used when one is available for the project's systems.</summary>
    public enum UseIfAvailable
    {
        Yes,
        User,
        No
    }

    public static class EnumStringExtensions
    {
        /// <summary>The text a list shows for an enum value: its description, else its name.</summary>
        public static string ToIntrasisString(this Enum value) =>
            value.GetType().GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
    }
}
