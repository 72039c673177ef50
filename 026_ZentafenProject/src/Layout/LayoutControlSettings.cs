/*
 * Base settings that every layout element inherits: location, width and height in paper units, and
 * an index stored with the element. The derived types add only their own styling and shape data.
 */
using System;
using System.Runtime.Serialization;
using Zentafen.Map.Entities;

namespace Zentafen.Project.Layout
{
    [Serializable]
    [DataContract(Name = "LayoutControlSettings",Namespace= "http://www.zalmerex.se/Intrasis")]
    public class LayoutControlSettings
    {
        #region Properties

        [DataMember]
        public PointD LocationInPaperUnits { get; set; }

        [DataMember]
        public double WidthInPaperUnits { get; set; }

        [DataMember]
        public double HeightInPaperUnits { get; set; }

        [DataMember]
        public int IndexInLayoutElements { get; set; }

        #endregion Properties
       
    }
}
