/*
 * Stores drawn points. Each PointFeature pairs one PointD with an optional symbol, and
 * PointDrawLayer keeps the list that DrawLayerBase.AddPoint renders.
 */
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Entities;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Zentafen.Project
{
    [Serializable]
    [DataContract(Name = "PointFeature", Namespace = "http://www.heritage.example/Intrasis")]
    public class PointFeature
    {
        [DataMember(Name = nameof(Point))]
        public PointD Point { get; set; }
        [DataMember(Name = nameof(Symbol))]
        public Symbol? Symbol { get; set; }
        public PointFeature()
        {
        }
    }

    [Serializable]
    [DataContract(Name = nameof(PointDrawLayer), Namespace = "http://www.heritage.example/Intrasis")]
    public class PointDrawLayer : DrawLayerBase
    {
        /// <summary>
        /// Restores an empty list after loading, because the initializer below does not run during
        /// DataContract deserialization.
        /// </summary>
        [OnDeserialized]
        public void OnDeserialized(StreamingContext context)
        {
            Points ??= [];
        }

        [XmlIgnore]
        public override Db.Common.Entities.GeometryType GeometryType => Db.Common.Entities.GeometryType.Point;

        [DataMember(Name = nameof(Points))]
        public List<PointFeature> Points { get; set; } = [];
    }
}
