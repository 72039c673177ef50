/*
 * One legend entry as stored by LayoutLegend. It holds its text, a current text, a value string,
 * the unique id of a layer and a flag saying whether it was added to the legend by hand.
 */
using System;
using System.Runtime.Serialization;

namespace Zentafen.Project.Layout
{
    [Serializable]
    [DataContract(Name = "Symbol",Namespace = "http://www.zalmerex.se/Intrasis")]
    public class Symbol
    {
        [DataMember]
        public string SymbolText { get; set; }

        [DataMember]
        public string CurrentSymbolText { get; set; }

        [DataMember]
        public string ValueSymbolValue { get; set; }

        [DataMember]
        public string LayerUniqueId { get; set; }

        [DataMember]
        public bool ManuallyAddToLegend { get; set; }
    }
}
