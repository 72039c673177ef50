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
    }
}
