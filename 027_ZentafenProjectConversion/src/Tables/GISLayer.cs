/*
 * Serializable description of one map layer: its name, LayerDef, layer type and GIS table. Layer
 * holds the runtime IGisLayer and is excluded from XML. GISTable_PropertyChanged re-raises a
 * table's change notification as a change of this layer's GISTable property.
 */
using Zentafen.Common;
using Zentafen.Map;
using System.Xml.Serialization;

namespace Zentafen.ProjectConversion.Tables;

[Serializable]
[XmlRoot(Namespace = "http://www.heritage.example/Intrasis")]
public class GISLayer : NotifyPropertyChangedBase
{
  internal GISLayer() { }

  public static string GISTableProperty
  {
    get { return "GISTable"; }
  }

  public string Name { get; set; }

  public LayerDef LayerDef { get; set; }

  [XmlIgnore]
  public IGisLayer Layer { get; protected set; }

  public GisLayerType GisLayerType { get; set; }

  public GISTable GISTable { get; set;}

  private void GISTable_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
  {
    OnPropertyChanged(GISTableProperty);
  }
}
