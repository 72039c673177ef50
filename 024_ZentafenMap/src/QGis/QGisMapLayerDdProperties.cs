/*
 * Carries the single Option element of a QGIS labeling dd_properties block. MakeLabelProperties
 * searches the nested options of this element for the "properties" entry to find the rotation and
 * size fields.
 */
using System;

namespace Zentafen.Map.QGis
{
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class QGisMapLayerDdProperties
    {
        private QGisOption _option;
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "Option")]
        public QGisOption Option
        {
            get
            {
                return _option;
            }
            set
            {
                _option = value;
            }
        }
    }
}
