using System;

namespace Zentafen.Converter.Lib
{
    // Attribute to be used as the sub class designator
    public class SubClassDesignatorAttrDef
    {
        /// <summary>
        /// MetaId and Label are plain settable values; this class does not check or fill them.
        /// </summary>
        public int MetaId { get; set; }
        public string Label { get; set; }
    }
}
