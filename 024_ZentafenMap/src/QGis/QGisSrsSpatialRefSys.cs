/*
 * Describes a spatial reference system as one XML element. Every property except nativeFormat
 * becomes a child element named exactly as its lowercase property name, such as projectionacronym,
 * and nativeFormat is the only attribute. Values are stored as given, with no check that the WKT,
 * proj4 text, identifiers and acronyms agree with one another.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using Zentafen.Map.Entities;

namespace Zentafen.Map.QGis;

/// <remarks />
[DesignerCategory("code")]
[Serializable]
[XmlType(TypeName = "qgisSrsSpatialrefsys")]
public class QGisSrsSpatialRefSys
{
     /// <summary>
     /// Null strings such as wkt or proj4 are left out when written, while srsid, srid and
     /// geographicflag are always written, defaulting to 0 and false.
     /// </summary>
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private string _wkt;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private string _proj4;
     /// <summary>
     /// srsid and srid are ushort, so only 0 to 65535 fit; a larger or non-numeric value in the XML
     /// makes XmlSerializer fail while reading.
     /// </summary>
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private ushort _srsid;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private ushort _srid;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private string _authid;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private string _description;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private string _projectionAcronym;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private string _ellipsoidAcronym;
     /// <summary>
     /// geographicflag is written as "true" or "false"; when reading, XmlSerializer also accepts
     /// "1" and "0".
     /// </summary>
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private bool _geographicFlag;
     [DebuggerBrowsable(DebuggerBrowsableState.Never)]
     private string _nativeFormat;

     /// <remarks />
     public string wkt
     {
          get
          {
               return _wkt;
          }
          set
          {
               _wkt = value;
          }
     }

     /// <remarks />
     public string proj4
     {
          get
          {
               return _proj4;
          }
          set
          {
               _proj4 = value;
          }
     }

     /// <remarks />
     public ushort srsid
     {
          get
          {
               return _srsid;
          }
          set
          {
               _srsid = value;
          }
     }

     /// <remarks />
     public ushort srid
     {
          get
          {
               return _srid;
          }
          set
          {
               _srid = value;
          }
     }

     /// <remarks />
     public string authid
     {
          get
          {
               return _authid;
          }
          set
          {
               _authid = value;
          }
     }

     /// <remarks />
     public string description
     {
          get
          {
               return _description;
          }
          set
          {
               _description = value;
          }
     }

     /// <remarks />
     public string projectionacronym
     {
          get
          {
               return _projectionAcronym;
          }
          set
          {
               _projectionAcronym = value;
          }
     }

     /// <remarks />
     public string ellipsoidacronym
     {
          get
          {
               return _ellipsoidAcronym;
          }
          set
          {
               _ellipsoidAcronym = value;
          }
     }

     /// <remarks />
     public bool geographicflag
     {
          get
          {
               return _geographicFlag;
          }
          set
          {
               _geographicFlag = value;
          }
     }

     /// <remarks />
     [XmlAttribute]
     public string nativeFormat
     {
          get
          {
               return _nativeFormat;
          }
          set
          {
               _nativeFormat = value;
          }
     }

     internal void SetSpatialrefsys(SpatialReference spatialReference)
     {
     }

}
