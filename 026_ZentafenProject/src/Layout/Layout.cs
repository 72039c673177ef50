/*
 * Page settings of a print layout: an orientation code kept as a short, and the paper width and
 * height. LayoutElements holds one instance per layout.
 */
using System;
using System.Runtime.Serialization;

namespace Zentafen.Project.Layout
{
    [Serializable]
    [DataContract(Name = "Layout",Namespace = "http://www.zalmerex.se/Intrasis")]
    public class Layout
    {
        #region Properties

        [DataMember]
        public short Orientation { get; set; }

        [DataMember]
        public double PaperWidth { get; set; }

        [DataMember]
        public double PaperHeight { get; set; }
        #endregion Properties

    }
}
