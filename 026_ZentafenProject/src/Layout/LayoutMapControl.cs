/*
 * Settings of the map frame on a layout: a whole-number map scale, whether a grid is shown and the
 * grid kind as a string. These sit on top of the inherited position and size.
 */
using System;
using System.Runtime.Serialization;

namespace Zentafen.Project.Layout
{
    [Serializable]
    [DataContract(Name = "LayoutMapControl",Namespace = "http://www.zalmerex.se/Intrasis")]
    public class LayoutMapControl : LayoutControlSettings
    {
        #region Properties

        [DataMember]
        public int MapScale { get; set; }

        [DataMember]
        public bool GridIsVisible { get; set; }

        [DataMember]
        public string GridType { get; set; }

        #endregion Properties
    }
}
