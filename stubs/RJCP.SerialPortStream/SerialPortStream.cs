// Stand-in for RJCP.SerialPortStream (not served by NuGet): the serial port stream the code names,
// handed to System.IO.Ports.SerialPort, which does the work, with RJCP's own Parity and StopBits.
namespace RJCP.IO.Ports
{
    public class SerialPortStream : System.IO.Ports.SerialPort
    {
        public new Parity Parity
        {
            get => (Parity)base.Parity;
            set => base.Parity = (System.IO.Ports.Parity)value;
        }

        public new StopBits StopBits
        {
            get => base.StopBits switch { System.IO.Ports.StopBits.Two => StopBits.Two, System.IO.Ports.StopBits.OnePointFive => StopBits.One5, _ => StopBits.One };
            set => base.StopBits = value switch { StopBits.Two => System.IO.Ports.StopBits.Two, StopBits.One5 => System.IO.Ports.StopBits.OnePointFive, _ => System.IO.Ports.StopBits.One };
        }
    }

    public enum Parity { None, Odd, Even, Mark, Space }

    public enum StopBits { One, One5, Two }
}
