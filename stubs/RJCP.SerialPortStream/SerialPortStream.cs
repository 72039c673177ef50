// Stand-in for RJCP.SerialPortStream (not served by NuGet): the serial port stream the code names,
// handed to System.IO.Ports.SerialPort, which does the work.
namespace RJCP.IO.Ports
{
    public class SerialPortStream : System.IO.Ports.SerialPort
    {
    }
}
