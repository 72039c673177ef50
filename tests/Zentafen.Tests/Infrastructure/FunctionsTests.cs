/*
 * Checks helpers from Zentafen.SystemUtils. These extract zip entries for a restore, recognize the
 * local host, compare host names, reshape names, match sub paths, limit string widths, compare
 * byte arrays, and do registry lookups on a system without a registry. StringSource feeds text
 * into SharpZipLib as the data of an entry.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Zentafen.SystemUtils;
using Xunit;

namespace Zentafen.Tests.Infrastructure
{
    public class FunctionsTests
    {
        [Fact]
        public void RestoreExtractCleansEntryNamesAndKeepsFolders()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            try
            {
                var zipPath = Path.Combine(dir, "backup.zip");
                using (var zip = ZipFile.Create(zipPath))
                {
                    zip.BeginUpdate();
                    // Colons and question marks are not allowed in Windows file names. Extraction
                    // replaces each with an underscore and keeps the System folder.
                    zip.Add(new StringSource("dump"), "System/db:1?.backup");
                    // An entry whose name climbs above the target folder must not be written
                    // beside it.
                    zip.Add(new StringSource("evil"), "../outside.txt");
                    zip.CommitUpdate();
                }
                var target = Directory.CreateDirectory(Path.Combine(dir, "site")).FullName;
                using (var zip = new ZipFile(zipPath))
                    foreach (var entry in zip.Entries()) entry.Extract(zip, target);

                Assert.Equal("dump", File.ReadAllText(Path.Combine(target, "System", "db_1_.backup")));
                Assert.False(File.Exists(Path.Combine(dir, "outside.txt")));
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void HostNamesOfThisComputerBecomeLocalhost()
        {
            var me = Environment.MachineName;
            Assert.True(Functions.IsLocalComputer("localhost"));
            Assert.True(Functions.IsLocalComputer("127.0.0.1"));
            // The machine name counts as local in any letter case and with a domain suffix added.
            Assert.True(Functions.IsLocalComputer(me.ToLowerInvariant() + ".corp.example"));
            Assert.False(Functions.IsLocalComputer("db-server-elsewhere"));
            Assert.False(Functions.IsLocalComputer(""));
            // For a connection a local name becomes localhost, and other names pass unchanged.
            Assert.Equal("localhost", Functions.GetServerNameForConnection(me));
            Assert.Equal("db.example.org", Functions.GetServerNameForConnection("db.example.org"));
        }

        [Fact]
        public void SameHostComparesShortNamesAndLocalAliases()
        {
            // Host names are compared by their first label and without regard to case.
            Assert.True(Functions.IsSameHost("FileServer.corp.example", "fileserver"));
            Assert.True(Functions.IsSameHost("localhost", Environment.MachineName));
            Assert.False(Functions.IsSameHost("server1", "server2"));
            // IP addresses are not cut at the first dot; if they were, both would become 10 and
            // match.
            Assert.False(Functions.IsSameHost("10.0.0.1", "10.0.0.2"));
            Assert.False(Functions.IsSameHost(null, "server1"));
        }

        [Fact]
        public void NameRules()
        {
            // Each underscore becomes a space, a run of them collapses to one, and each word
            // starts with a capital.
            Assert.Equal("North Arrow 2", Functions.ToInitialUppercase("north_arrow__2", new[] { '_' }));
            // Characters are replaced pairwise, by their position in the two arrays.
            Assert.Equal("Asa Ore Cafe", Functions.ReplaceCharWithChar("Åsa Øre Café",
                new[] { 'Å', 'Ø', 'é' }, new[] { 'A', 'O', 'e' }));
            // There is one asterisk per character, six for secret, and null stays null.
            Assert.Equal("******", Functions.MaskAsPassword("secret"));
            Assert.Null(Functions.MaskAsPassword(null));
        }

        [Fact]
        public void SubPathMatchesWholeFolderNamesOnly()
        {
            Assert.True(StringExtensions.IsSubPathOf("/data/site/gis", "/data/site"));
            // A trailing separator and letter case do not matter.
            Assert.True(StringExtensions.IsSubPathOf("/data/site/", "/data/Site"));
            // A shared string prefix is not enough: site2 is not inside site.
            Assert.False(StringExtensions.IsSubPathOf("/data/site2", "/data/site"));
            Assert.False(StringExtensions.IsSubPathOf("/data", "/data/site"));
        }

        [Fact]
        public void StringLimiterCutsToTheFormatWidth()
        {
            // The format text gives the largest width. Longer strings are cut to it, and shorter
            // ones are neither cut nor padded.
            Assert.Equal("Hello", string.Format(new StringLimiter(), "{0:5}", "Hello world"));
            Assert.Equal("Hi", string.Format(new StringLimiter(), "{0:5}", "Hi"));
        }

        [Fact]
        public void ByteArrayCompareTreatsNullOnlyEqualToNull()
        {
            Assert.True(Functions.ByteArrayCompare(null, null));
            // An empty array is not the same as null.
            Assert.False(Functions.ByteArrayCompare(null, Array.Empty<byte>()));
            Assert.True(Functions.ByteArrayCompare(new byte[] { 1, 2 }, new byte[] { 1, 2 }));
            Assert.False(Functions.ByteArrayCompare(new byte[] { 1, 2 }, new byte[] { 1, 3 }));
        }

        [Fact]
        public void WithoutARegistryLookupsReportAbsence()
        {
            // On Windows the registry exists, so the results below would depend on the machine.
            if (OperatingSystem.IsWindows()) return;
            Assert.False(Functions.UseUserTablespaces());
            Assert.Null(RegistryUtils.GetPostgreSQLBinDir());
            Assert.Null(RegistryUtils.GetPostgreSQLLibDir(new Version(16, 2)));
            // The command lookup for a PDF also fails.
            Assert.False(ExeUtils.GetCommandTemplate("/tmp/a.pdf", out _, out _, out _));
        }

        private sealed class StringSource : IStaticDataSource
        {
            private readonly string _text;
            public StringSource(string text) => _text = text;
            /// <summary>
            /// Each call makes a fresh stream over the UTF-8 bytes, so the source can be read more
            /// than once.
            /// </summary>
            public Stream GetSource() => new MemoryStream(System.Text.Encoding.UTF8.GetBytes(_text));
        }
    }
}
