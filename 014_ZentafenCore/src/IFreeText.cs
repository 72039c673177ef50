/*
 * A text payload belonging to one attribute, keyed by AttributeId.
 */
using System;

namespace Zentafen.Db.Common
{
    public interface IFreeText
    {
        int AttributeId { get; }
        string Text { get; set; }

        IAttribute Attribute { get; set; }
    }
}
