// Stand-in for NHibernate.Validator's constraint attributes [NotNull] and [Length].
using System;

namespace NHibernate.Validator.Constraints
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class NotNullAttribute : Attribute
    {
        public string Message { get; set; } = "may not be null";
    }

    /// <summary>The length of a string lies between Min and Max (both inclusive); null passes.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class LengthAttribute : Attribute
    {
        public int Min { get; set; }
        public int Max { get; set; } = int.MaxValue;
        public string Message { get; set; } = "length must be between {Min} and {Max}";
    }
}
