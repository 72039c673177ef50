/*
 * Declares the XML form of a layer style manager: a current attribute and a single map-layer-style
 * element, which in turn holds a renderer-v2 element and a name. The parameterless constructors
 * let XmlSerializer read this form. The feature-layer constructors serve writing, and the outer
 * one creates the inner style from the layer.
 */
using System;
using System.Xml.Serialization;

namespace Zentafen.Map.QGis
{
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "qgisProjectlayersMaplayerMaplayerstylemanager")]
    public class QGisProjectLayersMapLayerMapLayerStyleManager
    {

        private QGisProjectLayersMapLayerMapLayerStyleManagerMapLayerStyle _mapLayerStyle;

        private string _current;

        [System.Xml.Serialization.XmlElementAttribute("map-layer-style")]
        public QGisProjectLayersMapLayerMapLayerStyleManagerMapLayerStyle MapLayerStyle
        {
            get
            {
                return _mapLayerStyle;
            }
            set
            {
                _mapLayerStyle = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string current
        {
            get
            {
                return _current;
            }
            set
            {
                _current = value;
            }
        }

        /// <summary>
        /// Builds the nested style from the feature layer. XmlSerializer needs a parameterless
        /// constructor to deserialize, which this class also declares.
        /// </summary>
        public QGisProjectLayersMapLayerMapLayerStyleManager()
        {
        }

        /// <summary>
        /// Only the nested style is created here, and current stays null until it is set.
        /// </summary>
        public QGisProjectLayersMapLayerMapLayerStyleManager(Zentafen.Map.Interfaces.IFeatureLayer featureLayer)
        {
            _mapLayerStyle = new QGisProjectLayersMapLayerMapLayerStyleManagerMapLayerStyle(featureLayer);
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "qgisProjectlayersMaplayerMaplayerstylemanagerMaplayerstyle")]
    public class QGisProjectLayersMapLayerMapLayerStyleManagerMapLayerStyle
    {

        private string _name;

        /// <summary>
        /// This is a public field rather than a property, and XmlSerializer still writes it as the
        /// renderer-v2 element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "renderer-v2")]
        public QGisProjectLayersMapLayerRendererV2 maplayerRendererv2;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "name")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public QGisProjectLayersMapLayerMapLayerStyleManagerMapLayerStyle()
        {
        }

        /// <summary>
        /// The body assigns nothing, so a style built this way has a null renderer and a null name.
        /// </summary>
        public QGisProjectLayersMapLayerMapLayerStyleManagerMapLayerStyle(Zentafen.Map.Interfaces.IFeatureLayer featureLayer)
        {

        }
    }
}
