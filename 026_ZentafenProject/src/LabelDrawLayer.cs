/*
 * Stores text labels. Each LabelFeature keeps the points of a label's extent and its text symbol,
 * and LabelDrawLayer keeps the list of them for DrawLayerBase.AddLabelExtent.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Zentafen.Project
{
    [Serializable]
    [DataContract(Name = "LabelFeature", Namespace = "http://www.heritage.example/Intrasis")]
    public class LabelFeature
    {
        public LabelFeature()
        {
            Points = [];
        }
        public LabelFeature(List<Map.Entities.PointD> points, LibSymbol.Symbol.TextSymbol textSymbol)
        {
            // Keeps the caller's list reference, so later changes to that list show up here.
            Points = points;
            Symbol = textSymbol;
        }

        /// <summary>
        /// Saved under the name Extent, so renaming the property leaves the stored data unchanged.
        /// </summary>
        [DataMember(Name = "Extent")]
        public List<Map.Entities.PointD> Points { get; set; }

        [DataMember(Name = nameof(Symbol))]
        public LibSymbol.Symbol.TextSymbol Symbol { get; set; }
    }

    [Serializable]
    [DataContract(Name = nameof(LabelDrawLayer), Namespace = "http://www.heritage.example/Intrasis")]
    public class LabelDrawLayer : DrawLayerBase
    {
        [DataMember(Name = nameof(Labels))]
        public List<LabelFeature> Labels { get; set; } = [];

        public LabelDrawLayer()
        {
            Labels = [];
        }

        /// <summary>
        /// DataContractSerializer skips constructors and initializers, so this restores an empty
        /// list when the data had none.
        /// </summary>
        [OnDeserialized]
        public void OnDeserialized(StreamingContext context)
        {
            Labels ??= [];
        }

        [XmlIgnore]
        public override Db.Common.Entities.GeometryType GeometryType => Db.Common.Entities.GeometryType.Point;
    }
}
