/*
 * Stores drawn lines. Each LineStringFeature holds nullable points and a nullable symbol, and
 * LineStringDrawLayer keeps the list that DrawLayerBase.AddLineString turns into shapes.
 */
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Entities;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Zentafen.Project
{
    [Serializable]
    [DataContract(Name = nameof(LineStringFeature), Namespace = "http://www.heritage.example/Intrasis")]
    public class LineStringFeature
    {
        [DataMember(Name = nameof(Points))]
        public List<PointD>? Points { get; set; }
        [DataMember(Name = nameof(Symbol))]
        public Symbol? Symbol { get; set; }
        public LineStringFeature()
        {
        }
    }

    [Serializable]
    [DataContract(Name = nameof(LineStringDrawLayer), Namespace = "http://www.heritage.example/Intrasis")]
    public class LineStringDrawLayer : DrawLayerBase
    {
        /// <summary>
        /// Deserialization skips the property initializer, so without this a missing LineStrings
        /// element would leave the list null.
        /// </summary>
        [OnDeserialized]
        public void OnDeserialized(StreamingContext context)
        {
            LineStrings ??= [];
        }

        /// <summary>
        /// Multi-line data still reports LineString here.
        /// </summary>
        [XmlIgnore]
        public override Db.Common.Entities.GeometryType GeometryType => Db.Common.Entities.GeometryType.LineString;

        [DataMember(Name = nameof(LineStrings))]
        public List<LineStringFeature> LineStrings { get; set; } = [];
    }
}
