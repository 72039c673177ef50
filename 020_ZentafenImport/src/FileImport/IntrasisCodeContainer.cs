using System;

namespace Zentafen.Import.FileImport
{
    /// <summary>
    /// Class used to store the Intrasis parameters gotten from decoded
    /// filename.
    /// </summary>
    public class IntrasisCodeContainer : IComparable<IntrasisCodeContainer>
    {
        /// <summary>
        /// Storage of the GeoCode returned from the decoded filename.
        /// </summary>
        public string GeoCode
        {
            get;
            set;
        }
        /// <summary>
        /// Storage of the ObjectCode returned from the decoded filename.
        /// </summary>
        public string ObjectCode
        {
            get;
            set;
        }
        /// <summary>
        /// Storage of the IdCode returned from the decoded filename.
        /// </summary>
        public string IdCode
        {
            get;
            set;
        }
        /// <summary>
        /// Storage of the ObjectRefCode returned from the decoded filename.
        /// </summary>
        public string ObjectRefCode
        {
            get;
            set;
        }

        /// <summary>
        /// Concatenated without separators, so different splits of the same characters compare
        /// equal. A null part counts as empty.
        /// </summary>
        public string CompositeCode
        {
            get
            {
                return GeoCode + ObjectCode + IdCode + ObjectRefCode;
            }
        }
        public int CompareTo(IntrasisCodeContainer other)
        {
            // Ordinal sort on the composite string. A null other throws.
            return string.Compare(CompositeCode, other.CompositeCode, StringComparison.Ordinal);
        }
    }
}
