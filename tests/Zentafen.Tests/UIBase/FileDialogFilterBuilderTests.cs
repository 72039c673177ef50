/*
 * Checks how FileDialogFilterBuilder turns the added types into the pipe-separated filter string
 * of a file dialog, with or without the combined supported-files entry and the all-files entry. It
 * also checks which default extension the builder gives.
 */
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs;
using Xunit;

namespace Zentafen.Tests.UIBase
{
    public class FileDialogFilterBuilderTests
    {
        [Fact]
        public void BuildsEntriesWithTheSummaryEntriesAsAsked()
        {
            var builder = new FileDialogFilterBuilder();
            builder.Add("Text (Tab delimited)", ".txt");
            // Extensions without a leading dot, such as tif, come out as *.tif like the dotted
            // ones.
            builder.Add("GeoTIF", "tif", "tiff");
            // A description that already ends with its pattern does not get the pattern a second
            // time.
            builder.Add("GML File (*.gml)", ".gml");

            Assert.Equal("All supported files (*.txt;*.tif;*.tiff;*.gml)|*.txt;*.tif;*.tiff;*.gml|"
                + "Text (Tab delimited) (*.txt)|*.txt|GeoTIF (*.tif;*.tiff)|*.tif;*.tiff|GML File (*.gml)|*.gml",
                builder.GetFilter(AllOptions.AllSupported));
            Assert.Equal("Text (Tab delimited) (*.txt)|*.txt|GeoTIF (*.tif;*.tiff)|*.tif;*.tiff|GML File (*.gml)|*.gml",
                builder.GetFilter(AllOptions.Disabled));
            // Without an option, the filter ends with an All files entry.
            Assert.EndsWith("|GML File (*.gml)|*.gml|All files (*.*)|*.*", builder.GetFilter());
            // The default extension is the first added type's, with its dot.
            Assert.Equal(".txt", builder.GetDefaultExt());
        }

        [Fact]
        public void OneTypeGetsNoAllSupportedEntry()
        {
            var builder = new FileDialogFilterBuilder(null);
            builder.Add("GeoPackage", ".gpkg");

            // With only one type there is no combined entry, and a builder with nothing added
            // gives an empty default extension.
            Assert.Equal("GeoPackage (*.gpkg)|*.gpkg|All files (*.*)|*.*", builder.GetFilter());
            Assert.Equal(string.Empty, new FileDialogFilterBuilder().GetDefaultExt());
        }
    }
}
