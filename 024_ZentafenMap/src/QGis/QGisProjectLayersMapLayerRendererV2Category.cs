/*
 * Describes one category entry as five XML attributes on a "category" element, all kept as
 * strings. SetCategory fills every field at once from a value symbol and a symbol id, so an entry
 * built that way always carries the type "string" and the render flag "true".
 */
using System.ComponentModel;
using Zentafen.LibSymbol.Symbol;
using System.Diagnostics;
using System.Xml.Serialization;
using Zentafen.Db.Common;

namespace Zentafen.Map.QGis;


#pragma warning disable 1591

[DesignerCategory("code")]
[Serializable]
[XmlType(TypeName = "category")]
public class QGisProjectLayersMapLayerRendererV2Category
{
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private string _type;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private string _symbol;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private string _render;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private string _value;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private string _label;

     [XmlAttribute]
     public string type
     {
          get
          {
               return _type;
          }
          set
          {
               _type = value;
          }
     }

     [XmlAttribute]
     public string symbol
     {
          get
          {
               return _symbol;
          }
          set
          {
               _symbol = value;
          }
     }

     [XmlAttribute]
     public string render
     {
          get
          {
               return _render;
          }
          set
          {
               _render = value;
          }
     }

     [XmlAttribute]
     public string value
     {
          get
          {
               return _value;
          }
          set
          {
               _value = value;
          }
     }
     [XmlAttribute]
     public string label
     {
          get
          {
               return _label;
          }
          set
          {
               _label = value;
          }
     }
     /// <summary>
     /// Overwrites all five fields, and valueSymbol must be non-null because its Value and Label
     /// are read directly. The value is written as text whatever its content. symbolId is stored
     /// unchanged as the symbol attribute, with no check that a symbol of that name exists.
     /// </summary>
     public void SetCategory( ValueSymbol valueSymbol, string symbolId)
     {
          _type = "string";
          _symbol = symbolId;
          _render = "true";
          _value = valueSymbol.Value;
          _label = valueSymbol.Label;
     }
}
