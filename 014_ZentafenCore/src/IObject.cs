/*
 * Represents a data object: its ids, class and subclass, name, attributes, relations, events and
 * geo links, plus typed views of its attribute values. GetAttribute finds an attribute by meta id,
 * and its AttributeHandling argument governs the missing case.
 */
using NetTopologySuite.Geometries;
using System.Collections.Generic;
using System.Diagnostics;

namespace Zentafen.Db.Common
{
    public interface IObject
    {
        int ObjectId { get; }
        int PublicId { get; set; }
        int ClassId { get; }
        int? SubClassId { get; set; }
        int? SiteId { get; set; }
        int? Origin { get; set; }
        string Name { get; set; }
        string ClassName { get; }
        string SubClassName { get; }
        int? SymbolCode { get; }

        string DisplayName();
        string ObjectInfo();
        string ToString(bool fullInfo);

        IList<IAttribute> Attributes { get; }
        IClassDef Class { get; }
        ISubClassDef SubClass { get; set; }
        IList<IObjectRel> Children { get; }
        IList<IObjectRel> Parent { get; }
        IList<IObjectEventRel> ObjectEventRels { get; }
        IList<IHistoricGeoObject> HistoricGeoObjects { get; }
        IList<IGeoRel> GeoRels { get; }
        IList<IGeoObject> GeoObject { get; }
        IList<IEvent> Events { get; }

        /// <summary>
        /// Called with just a meta id, handling defaults to AttributeHandling.CreateIfNotExisting;
        /// pass another value explicitly to change that.
        /// </summary>
        IAttribute GetAttribute(int attributeMetaId, AttributeHandling handling = AttributeHandling.CreateIfNotExisting);
        IEvent GetFirstEvent();
        bool Equals(object obj);
        bool IsEqual(IObject obj);

        /// <summary>
        /// DebuggerBrowsable Never hides these typed views from the debugger's variable windows, so
        /// inspecting an object does not evaluate them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        StringAttributeValues StringAttributeValues { get; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IntAttributeValues IntAttributeValues { get; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        BooleanAttributeValues BooleanAttributeValues { get; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        DecimalAttributeValues DecimalAttributeValues { get; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        DateTimeAttributeValues DateTimeAttributeValues { get; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        TextAttributeValues TextAttributeValues { get; }
    }
}
