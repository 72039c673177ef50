/*
 * Parses a small print-capabilities document into paper sizes and builds a print ticket for one of
 * them. Only options of the PageMediaSize feature count, with width and height read from their
 * scored properties when present. A ticket names the chosen option and carries the extra namespace
 * declarations passed in.
 */
using System.IO;
using System.Xml;
using Zentafen.UIComponents.Components.Printing;
using Xunit;

namespace Zentafen.Tests.UIComponents
{
    /// <summary>
    /// The page setup dialog lists the printer's paper sizes from its print capabilities and
    /// builds the print ticket of the chosen one.
    /// </summary>
    public class XmlPaperSizeTests
    {
        /// <summary>
        /// Holds an orientation option that must not be listed, an A4 size with width and height,
        /// and a prefixed Custom size with only a display name.
        /// </summary>
        private const string Capabilities =
            "<psf:PrintCapabilities xmlns:psf=\"http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework\" " +
            "xmlns:psk=\"http://schemas.microsoft.com/windows/2003/08/printing/printschemakeywords\">" +
            "<psf:Feature name=\"psk:PageOrientation\"><psf:Option name=\"psk:Portrait\" /></psf:Feature>" +
            "<psf:Feature name=\"psk:PageMediaSize\">" +
            "<psf:Option name=\"psk:ISOA4\">" +
            "<psf:ScoredProperty name=\"psk:MediaSizeWidth\"><psf:Value>210000</psf:Value></psf:ScoredProperty>" +
            "<psf:ScoredProperty name=\"psk:MediaSizeHeight\"><psf:Value>297000</psf:Value></psf:ScoredProperty>" +
            "<psf:Property name=\"psk:DisplayName\"><psf:Value>A4</psf:Value></psf:Property>" +
            "</psf:Option>" +
            "<psf:Option name=\"ns0000:Custom\"><psf:Property name=\"psk:DisplayName\"><psf:Value>Custom</psf:Value></psf:Property></psf:Option>" +
            "</psf:Feature></psf:PrintCapabilities>";

        [Fact]
        public void ReadsThePaperSizesOfThePageMediaSizeFeatureOnly()
        {
            var sizes = XmlPaperSize.Parse(XmlReader.Create(new StringReader(Capabilities)));

            // Two sizes, not three: the Portrait option belongs to another feature.
            Assert.Equal(2, sizes.Count);
            // Width and height come as written, in the Print Schema's micrometres: 210000 is 210
            // mm.
            Assert.Equal(("psk:ISOA4", "A4", 210000, 297000), (sizes[0].Key, sizes[0].Name, sizes[0].Width.Value, sizes[0].Height.Value));
            Assert.Equal("Custom", sizes[1].Name);
            // With no scored properties, the width stays null.
            Assert.Null(sizes[1].Width);
        }

        [Fact]
        public void TheTicketOfAPaperSizeNamesItsOptionAndTheExtraNamespaces()
        {
            var size = XmlPaperSize.Parse(XmlReader.Create(new StringReader(Capabilities)))[1];
            var doc = new XmlDocument();
            // The extra declaration binds the prefix used in the Custom option's name, and LoadXml
            // needs a well-formed ticket.
            doc.LoadXml(size.GetXmlSource(["xmlns:ns0000=\"http://example.org/vendor\""]));

            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("psf", "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework");
            var option = doc.SelectSingleNode("/psf:PrintTicket/psf:Feature[@name='psk:PageMediaSize']/psf:Option", ns);
            Assert.Equal("ns0000:Custom", option.Attributes["name"].Value);
            // The declaration lands on the ticket's root element.
            Assert.Equal("http://example.org/vendor", doc.DocumentElement.GetNamespaceOfPrefix("ns0000"));
        }
    }
}
