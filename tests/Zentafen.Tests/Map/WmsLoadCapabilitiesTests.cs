using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;
using Zentafen.Map.Utils;

namespace Zentafen.Tests.Map
{
    public class WmsLoadCapabilitiesTests
    {
        [Fact]
        public void CapabilitiesAreAskedWithTheLoginAndTheUrlBecomesTheGetMapBaseUrl()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var prefix = $"http://localhost:{port}/";
            using var listener = new HttpListener { AuthenticationSchemes = AuthenticationSchemes.Basic };
            listener.Prefixes.Add(prefix);
            listener.Start();
            string query = null, user = null;
            // GetContextAsync, not GetContext: the listener answers the client's first request (no
            // credentials yet) with a 401 itself, and a GetContext whose wait begins during that answer
            // waits on a handle that is never set (seen on a loaded machine).
            var server = Task.Run(async () =>
            {
                var ctx = await listener.GetContextAsync();
                query = ctx.Request.Url.Query;
                user = (ctx.User?.Identity as HttpListenerBasicIdentity)?.Name;
                var body = Encoding.UTF8.GetBytes($@"<WMS_Capabilities version=""1.3.0""><Capability><Request><GetMap><Format>image/png</Format>
<DCPType><HTTP><Get><OnlineResource xmlns:xlink=""http://www.w3.org/1999/xlink"" xlink:href=""{prefix}maps?"" /></Get></HTTP></DCPType></GetMap></Request>
<Layer><Name>roads</Name><Title>Roads</Title></Layer></Capability></WMS_Capabilities>");
                ctx.Response.OutputStream.Write(body);
                ctx.Response.Close();
            });

            var url = prefix + "wms";
            var caps = MapUtils.LoadWmsCapabilities(ref url, "anna", "secret");
            Assert.True(server.Wait(TimeSpan.FromSeconds(60)));

            Assert.Equal("?REQUEST=GetCapabilities&SERVICE=WMS", query);
            Assert.Equal("anna", user);
            Assert.Equal("roads", caps.Layer.Name);
            Assert.Equal(prefix + "maps", url);

            // No server: null, and the url stays.
            listener.Stop();
            Assert.Null(MapUtils.LoadWmsCapabilities(ref url, null, null));
            Assert.Equal(prefix + "maps", url);
        }
    }
}
