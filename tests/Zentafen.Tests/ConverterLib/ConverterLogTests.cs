using Npgsql;
using Xunit;
using Zentafen.Converter.Lib;

namespace Zentafen.Tests.ConverterLib
{
    public class ConverterLogTests
    {
        /// <summary>
        /// 008's Copy text reads the converter's log after ConvertDb has returned, when the run has
        /// closed its logger; the text is still there, as written to the site's log file.
        /// </summary>
        [Fact]
        public void LogText_IsReadAfterTheRunHasClosedItsLogger()
        {
            var dir = Directory.CreateTempSubdirectory("zt_convlog").FullName;
            try
            {
                // No SQL Server answers here, so the run ends at its first step and closes.
                var converter = new Zentafen.Converter.Lib.Converter(
                    new IsfFile { Database = "zt_convlog", FileName = Path.Combine(dir, "site.isf") }, dir, new NpgsqlConnectionStringBuilder());
                Assert.False(converter.ConvertDb());

                var text = converter.GetLogText();
                Assert.Contains("Starting conversion of Intrasis site database for IsfFile: " + Path.Combine(dir, "site.isf"), text);
                Assert.Contains("Unknown error in conversion", text);
                Assert.Equal(text, File.ReadAllText(Path.Combine(dir, converter.DatabaseName, "Conversion.log")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// The old site's files as 008 reads them: a value holding '=' and a blank line in the .isf,
        /// map layer sizes written with a dot or a comma, read on a comma-decimal machine.
        /// </summary>
        [Fact]
        public void OldSiteFiles_AreReadWhole_WhateverTheSeparators()
        {
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            var dir = Directory.CreateTempSubdirectory("zt_oldsite").FullName;
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            try
            {
                var isf = Path.Combine(dir, "intrasis.isf");
                File.WriteAllLines(isf, new[] { "[zentafen]", "id=1", "name=Site", "server=srv", "database=db", "user=u", "password=a=b", "" });
                var isfFile = new IsfFile(isf);
                Assert.True(isfFile.IsValid);
                Assert.Equal("a=b", isfFile.Password);

                var ism = Path.Combine(dir, "intrasis.ism");
                File.WriteAllLines(ism, new[] { "[map]", "1=a", "2=b", "[a]", "size=1.5", "[b]", "size=2,5" });
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("sv-SE");
                Assert.Equal(new[] { 1.5, 2.5 }, new IsmFile(ism).Layers.Select(l => l.Size));
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
                Directory.Delete(dir, true);
            }
        }
    }
}
