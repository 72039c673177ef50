/*
 * Stores drawn polygons. Each PolygonFeature holds its ring points and an optional symbol, and
 * PolygonDrawLayer keeps the list that DrawLayerBase.AddPolygon renders, so the points must form a
 * closed ring.
 */
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Entities;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Zentafen.Project
{
    [Serializable]
    [DataContract(Name = nameof(PolygonFeature), Namespace = "http://www.heritage.example/Intrasis")]
    public class PolygonFeature
    {
        [DataMember(Name = nameof(Points))]
        public List<PointD>? Points { get; set; }
        [DataMember(Name = nameof(Symbol))]
        public Symbol? Symbol { get; set; }
        public PolygonFeature()
        {
        }
    }

    [Serializable]
    [DataContract(Name = nameof(PolygonDrawLayer), Namespace = "http://www.heritage.example/Intrasis")]
    public class PolygonDrawLayer : DrawLayerBase
    {
        [DataMember(Name = nameof(Polygons))]
        public List<PolygonFeature> Polygons { get; set; } = [];

        public PolygonDrawLayer()
        {
            Polygons = [];
        }

        /// <summary>
        /// The constructor and initializer are skipped by DataContract deserialization, so only
        /// this hook keeps the list non-null after loading.
        /// </summary>
        [OnDeserialized]
        public void OnDeserialized(StreamingContext context)
        {
            Polygons ??= [];
        }

        [XmlIgnore]
        public override Db.Common.Entities.GeometryType GeometryType => Db.Common.Entities.GeometryType.Polygon;
    }
}
