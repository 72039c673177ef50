using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Zentafen.Map.Entities;

namespace Zentafen.Map.QGis;

/// <summary>
/// Holds a raster renderer's settings as XML attributes, all kept as strings; the two
/// SetRasterRenderer overloads fill them from a raster layer or a WMS layer, and neither sets
/// nodataColor or brightnesscontrast.
/// </summary>
[XmlType(AnonymousType = true)]
[Serializable()]
[DesignerCategory("code")]
public class QGisRasterRenderer
{
        [System.Xml.Serialization.XmlAttribute()]
        public string type { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string nodataColor { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string redBand { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string greenBand { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string blueBand { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string alphaBand { get; set; }

        [System.Xml.Serialization.XmlAttribute()]
        public string opacity { get; set; }

        /// <summary>
        /// Only the WMS overload sets this; the raster-layer overload leaves it unchanged.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute()]
        public string band { get; set; }

        [XmlElement(ElementName = "brightnesscontrast")]
        public QGisBrightnessContrast brightnesscontrast { get; set; }

    /// <summary>
    /// Set RasterRenderer Attributes
    /// </summary>
    public void SetRasterRenderer(RasterLayer rasterLayer)
    {
        type = QGisEnumUtils.ToQGisRasterRenderingType(rasterLayer.Image.RenderingMode);
        redBand = rasterLayer.Image.RedBandIndex.ToString();
        greenBand = rasterLayer.Image.GreenBandIndex.ToString();
        blueBand = rasterLayer.Image.BlueBandIndex.ToString();
        alphaBand = rasterLayer.Image.AlphaBandIndex.ToString();
        // TransparencyPercent is written unscaled with two decimals, so 40 becomes "40.00";
        // replacing the comma keeps a period separator in cultures that would format "40,00".
        opacity = ((float)rasterLayer.Image.TransparencyPercent).ToString("0.00").Replace(',', '.');
    }

    /// <summary>
    /// Set RasterRenderer Attributes for WMS Layer
    /// </summary>
    public void SetRasterRenderer(WMSMapLayer wmsLayer)
    {
        type = "singlebandcolordata";
        alphaBand = "-1";
        band = "1";
        // Scales a 0–255 opacity to a fraction, so 128 / 255 gives 0.50196, written as "0.50";
        // Convert.ToInt16 throws if the value cannot become a 16-bit integer.
        opacity = (Convert.ToInt16(wmsLayer.WmsSource.Opacity) / 255f).ToString("0.00").Replace(',', '.');
    }
}
