/*
 * Tests the licence engine's client checks, key derivation and service behaviour on a machine
 * without a Windows registry. Most clients are built over an in-memory registry that stores a
 * licence key and an installation key. The installation key is encrypted with a freshly generated
 * RSA key, so it has the right form but does not validate against the product's public key. The
 * tests cover the result and missing licence information when the key is absent, wrongly sealed or
 * follows a clock rollback. They also cover request and uninstall keys derived from the licence
 * key and a MAC, a service refusing seats, an unreachable service, and the owner lookup for the
 * main program run by another user.
 */
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using RSAxPlus.ArpanTECH;
using Xunit;
using Zentafen.LicenseEngine;
using Zentafen.LicenseWCFService;
using Zentafen.SystemUtils;
using Zentafen.UIComponents.Dialogs.License;

namespace Zentafen.Tests.Licence
{
    /// <summary>
    /// The licence check at program start. One class, so that the clock-rollback file never
    /// overlaps another validation.
    /// </summary>
    public class LicenceCheckTests
    {
        /// <summary>Registry values kept in memory: this machine has no Windows registry.</summary>
        private class MemoryRegistry : RegistryServices
        {
            /// <summary>
            /// A missing name reads as the empty string, not null, and deleting an absent name does
            /// nothing.
            /// </summary>
            private readonly Dictionary<string, string> _values = new();
            public override void SaveReg(string name, string val) => _values[name] = val;
            public override string ReadReg(string name) => _values.TryGetValue(name, out var v) ? v : string.Empty;
            public override void DeleteReg(string name) => _values.Remove(name);
        }

        private const string LicenseKey = "ZF4-1234-ABCD";

        /// <summary>
        /// One shared key service, so the site keys computed in the tests come from the same code
        /// the clients use.
        /// </summary>
        private static readonly LicenseKeyServices KeyServices = new(new LicenseCryptoServices(new Zentafen3RsaKeySource()));

        private static LicenseClientServices ClientWithStoredKey(string installationKey)
        {
            // Each client gets its own empty in-memory registry, so stored keys do not carry over
            // between tests.
            var client = new LicenseClientServices(new HardwareServices(), KeyServices, new RegisterLicenseStorage(new MemoryRegistry()), typeof(LicenceCheckTests));
            client.SetUserInfo("User@Example.org ", "User", "Org");
            client.SetLicenseKey(LicenseKey);
            client.SetInstallationKey(installationKey);
            return client;
        }

        /// <summary>
        /// A well-formed installation key for this computer, sealed with a private key that is not
        /// the product's.
        /// </summary>
        private static string ForeignInstallationKey()
        {
            // The site key comes from this machine's first hardware key, or from the empty string
            // when there is none.
            string siteKey = KeyServices.CalcSiteKey(new HardwareServices().GetAllComputerHWKeys().FirstOrDefault() ?? "");
            // The fields are joined by tabs: licence key, site key, program version, a short date
            // a year ahead, "1", and a date ten days ahead.
            string composite = string.Join('\t', LicenseKey, siteKey, VersionInfo.GetVersion(),
                DateTime.Today.AddYears(1).ToShortDateString(), "1", DateTime.Today.AddDays(10));
            using RSA rsa = RSA.Create(4096);
            RSAParameters p = rsa.ExportParameters(true);
            var foreign = new RSAx(new RSAxParameters(p.Modulus, p.Exponent, p.D, 4096), false);
            // The composite is encrypted with the newly made key and Base64-encoded, which is the
            // string form SetInstallationKey takes.
            return Convert.ToBase64String(foreign.Encrypt(Encoding.UTF8.GetBytes(composite), true));
        }

        [Fact]
        public void RefusesWithoutAStoredInstallationKey()
        {
            // The real registry storage: on this machine the registry is missing, so nothing is stored.
            LicenseClientServices client = LicenseApplication.ClientApplication(typeof(LicenceCheckTests)).ClientServices;
            // With nothing stored, the check returns MissingInstallationKey, a null key and
            // borrowed false.
            Assert.Equal(InstallValidation.MissingInstallationKey, client.UseInstallationKey(new LicenseServiceConsumer(), out var key, out bool borrowed));
            Assert.Null(key);
            Assert.False(borrowed);
            Assert.Null(client.GetLicenseInformation());
        }

        [Fact]
        public void RefusesAKeyThatDoesNotValidateAgainstThePublicKey()
        {
            LicenseClientServices client = ClientWithStoredKey(ForeignInstallationKey());
            // A key that decodes but does not validate gives InvalidLicenseKey, and so does text
            // that is not Base64 at all.
            Assert.Equal(InstallValidation.InvalidLicenseKey, client.UseInstallationKey(new LicenseServiceConsumer(), out var key, out _));
            Assert.Null(key);
            Assert.Null(client.GetLicenseInformation());
            Assert.Equal(InstallValidation.InvalidLicenseKey, client.ValidateInstallationKey("not base64 at all", LicenseKey, "user@example.org", true, out _));
        }

        [Fact]
        public void RefusesAfterAClockRollback()
        {
            // Off Windows the system folder is empty, so the code looks for bootstat.dat in the
            // working directory; a file written "tomorrow" means the clock was set back.
            string marker = Path.GetFullPath("bootstat.dat");
            // The marker file is created first and then given a write time one day ahead.
            File.WriteAllText(marker, "");
            try
            {
                File.SetLastWriteTime(marker, DateTime.Now.AddDays(1));
                LicenseClientServices client = ClientWithStoredKey(ForeignInstallationKey());
                // A marker dated in the future makes the check return Expired, even though a key
                // is stored.
                Assert.Equal(InstallValidation.Expired, client.UseInstallationKey(new LicenseServiceConsumer(), out var key, out _));
                Assert.Null(key);
            }
            finally
            {
                // Deleting in finally keeps a failed assertion from leaving a future-dated file
                // for later validations.
                File.Delete(marker);
            }
        }

        [Fact]
        public void RequestAndUninstallKeysComeFromTheLicenceKeyAndTheMac()
        {
            RequestAndSiteKey request = KeyServices.CalcRequestAndSiteKey(LicenseKey, "00155D012345");
            UninstallAndSiteKey uninstall = KeyServices.CalcUninstallAndSiteKey(LicenseKey, "00155D012345");

            // Both carry the site key that validation computes for the same MAC.
            Assert.Equal(KeyServices.CalcSiteKey("00155D012345"), request.SiteKey);
            Assert.Equal(request.SiteKey, uninstall.SiteKey);
            // Combining is plain concatenation of the request or uninstall key followed by the
            // site key.
            Assert.Equal(request.RequestKey + request.SiteKey, KeyServices.CombineRequestAndSiteKey(request));
            Assert.Equal(uninstall.UninstallKey + uninstall.SiteKey, KeyServices.CombineUninstallAndSiteKey(uninstall));
            Assert.NotEqual(request.RequestKey, uninstall.UninstallKey);
            // Changing one character of the MAC, or of the licence key, changes the result.
            Assert.NotEqual(request.SiteKey, KeyServices.CalcSiteKey("00155D012346"));
            Assert.NotEqual(request.RequestKey, KeyServices.CalcRequestAndSiteKey("ZF4-1234-ABCE", "00155D012345").RequestKey);
            // The same inputs give the same request again, and ToString equals the combined form.
            Assert.Equal(request.ToString(), KeyServices.CombineRequestAndSiteKey(KeyServices.CalcRequestAndSiteKey(LicenseKey, "00155D012345")));
        }

        [Fact]
        public void NoRequestWithoutAStoredLicenceKey()
        {
            var client = new LicenseClientServices(new HardwareServices(), KeyServices, new RegisterLicenseStorage(new MemoryRegistry()), typeof(LicenceCheckTests));
            // With no licence key stored, both request calculations throw ApplicationException.
            Assert.Throws<ApplicationException>(() => client.CalcInstallationRequest());
            Assert.Throws<ApplicationException>(() => client.CalcUninstallRequest());
        }

        [Fact]
        public void ServiceRefusesSeatsWhenItsOwnKeyDoesNotValidate()
        {
            // A service made here has no key of its own that validates, so it grants no seat,
            // gives no usage info and keeps nothing alive.
            var service = new Zentafen4LicenseService();
            Assert.False(service.GetLicense("someone"));
            Assert.Null(service.GetUsageInfo());
            Assert.False(service.KeepLicenseAlive("someone"));
        }

        [Fact]
        public void ClientReportsTheServiceUnreachable()
        {
            // Port 0 lets the system pick a free port, and the listener is stopped at once so
            // nothing answers on that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Environment.SetEnvironmentVariable("ZENTAFEN_LICENSE_SERVICE_URL", $"http://localhost:{port}/LicenseWCFService/Zentafen4LicenseService/");
            try
            {
                // A refused connection surfaces as CommunicationException or one of its subtypes.
                Assert.ThrowsAny<CommunicationException>(() => new LicenseServiceConsumer().GetLicense());
            }
            finally
            {
                // Clearing the variable in finally lets later tests use the default address.
                Environment.SetEnvironmentVariable("ZENTAFEN_LICENSE_SERVICE_URL", null);
            }
        }

        /// <summary>
        /// The single-licence check looks for the main program under the name the build gives it
        /// (011 builds Zentafen.exe). Here a process of that name runs as another user: the check's
        /// lookup finds it, and its owner lookup (WMI, Windows only) cannot show it to be ours, so
        /// the check refuses the second seat.
        /// </summary>
        [Fact]
        public void SingleLicence_FindsTheMainProgramRunByAnotherUser()
        {
            const string mainProgram = "Zentafen";
            // Confirms that the main program's assembly name is the process name the check
            // searches for.
            Assert.Equal(mainProgram, typeof(Zentafen.IntrasisApp.Components.Attributes.AttributeBaseItemViewModel).Assembly.GetName().Name);
            var dir = Directory.CreateTempSubdirectory("zentafen-licence-");
            // Group and other execute permission on the folder let the user nobody reach the
            // copied program.
            dir.UnixFileMode |= UnixFileMode.GroupExecute | UnixFileMode.OtherExecute;
            string program = Path.Combine(dir.FullName, mainProgram);
            // A copy of sleep under the main program's name gives a process with that name.
            File.Copy("/bin/sleep", program);
            // runuser starts the copy as nobody for 60 seconds, which requires running as root.
            using var other = System.Diagnostics.Process.Start("runuser", new[] { "-u", "nobody", "--", program, "60" });
            try
            {
                // Reads the real user id, the first tab-separated field after Uid: in the /proc
                // status file; self refers to this process.
                static string Uid(string pid) => File.ReadAllLines($"/proc/{pid}/status").First(l => l.StartsWith("Uid:")).Split('\t')[1];
                System.Diagnostics.Process found = null;
                // Polls up to 100 times at 50 ms intervals, about five seconds, until a process
                // with that name owned by another user appears.
                for (int i = 0; i < 100 && found == null; i++)
                {
                    Thread.Sleep(50);
                    found = System.Diagnostics.Process.GetProcessesByName(mainProgram).FirstOrDefault(p => Uid(p.Id.ToString()) != Uid("self"));
                }
                Assert.NotNull(found);

                // The owner lookup is reached by reflection through its type and method names, and
                // the null fills its second parameter.
                var ownerLookup = typeof(LicenseClientServices).Assembly.GetType("Zentafen.LicenseEngine.ProcessInfo").GetMethod("ExGetProcessInfoByPID");
                // False means the lookup could not show that the process belongs to this user.
                Assert.False((bool)ownerLookup.Invoke(null, new object[] { found.Id, null }));
            }
            finally
            {
                // Kill(true) ends the whole process tree, and waiting for exit ensures the program
                // is gone before its folder is deleted.
                other.Kill(true);
                other.WaitForExit();
                dir.Delete(true);
            }
        }
    }
}
