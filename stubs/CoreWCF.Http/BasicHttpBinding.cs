// Stands in for CoreWCF.Http: the basic HTTP binding (SOAP 1.1 over HTTP).
namespace CoreWCF
{
    public class BasicHttpBinding : Channels.Binding
    {
    }
}
