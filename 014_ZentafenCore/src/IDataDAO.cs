/*
 * Declares the data-side operations on objects, geo objects, relations, events and attribute
 * values, along with the session and public-id handling around them. A session is opened with
 * StartNewSession or StartImportSession and ended with EndCurrentSession, and
 * CurrentZentafenSession exposes the open one. Public ids come in through the validation methods,
 * GenerateNewPublicId or GetNextPublicIdForGeoObject, and PublicIdManager is exposed for direct
 * reservation work. Attribute writes come in pairs: one overload finds the attribute from an
 * object and an attribute meta id, and the other takes the attribute itself.
 */
using System;
using System.Collections.Generic;
using Zentafen.Db.Common.DAO;
using NetTopologySuite.Geometries;

namespace Zentafen.Db.Common
{
    public interface IDataDAO
    {
        IPublicIdManager PublicIdManager { get; }
        ZentafenSession CurrentZentafenSession { get; }
        int ObjectNameMaxLength { get; }
        /// <summary>
        /// Unlike the other properties, this one has a setter, so the current user id can be
        /// switched on a live instance.
        /// </summary>
        int CurrentUserId { get; set; }

        ZentafenSession StartNewSession(DataSessionType sessionType, string source);
        void StartImportSession(IObject importFileObject);
        void EndCurrentSession();

        int GetNextPublicIdForGeoObject();
        /// <summary>
        /// The three validators share one shape: a bool result plus an out errorMessage for the
        /// failure text. Only the second name adds reserving, and the third is the variant for ids
        /// from an import.
        /// </summary>
        bool ValidateObjectPublicIdFromUserInput(int id, out string errorMessage);
        bool ValidateAndReserveObjectPublicIdFromUserInput(int id, out string errorMessage);
        bool ValidateObjectPublicIdFromImport(int id, out string errorMessage);

        void CreateNewDatabaseObjects(out IObject site, out IObject staff, out IObject system);
        IObject CreateObject(IClassDef classDef, ISubClassDef subClassDef, bool createAllAttributes, bool createCreateObjectEvent = false);
        IObject CreateObjectFromTemplate(IObject obj);
        /// <summary>
        /// Differs from the other CreateObject overload only by the caller-supplied id.
        /// createCreateObjectEvent defaults to false in both, so an event is requested only when
        /// true is passed.
        /// </summary>
        IObject CreateObject(IClassDef classDef, ISubClassDef subClassDef, int id, bool createAllAttributes, bool createCreateObjectEvent = false);
        IObject CreateTemplateObject(IClassDef classDef, ISubClassDef subClassDef, bool createAllAttributes, bool isTemplate);
        void ChangeObjectSubClass(IObject inObj, ISubClassDef subClassDef, bool createAllAttributes, bool createChangeEvent = true);

        int GenerateNewPublicId(IClassDef classDef);

        void DeleteObject(IObject obj);
        void DeleteObject(IObject obj, string userInterfacePart);

        IGeoObject CreateGeoObject(IGeoObjectDef geoObjectDef, ISymbolDef symbolDef, int? publicId);
        IGeoRel AddGeoObject(IGeoObject geoObject, IObject obj);
        IGeoRel RemoveGeoObject(IGeoObject geoObject, IObject obj);
        /// <summary>
        /// Returns one relation and hands back a second through removedGeoRel, so one call yields
        /// both links.
        /// </summary>
        IGeoRel MoveGeoObjectToObject(IGeoObject geoObject, IObject oldObject, IObject newObject, out IGeoRel removedGeoRel);
        void DeleteGeoObject(IGeoObject geoObject);
        void DeleteGeoObject(IGeoObject geoObject, string userInterfacePart);

        bool IsRelationValid(IClassDef classA, IClassDef classB, IRelationRule relationRule);
        IObjectRel CreateObjectRelation(IObject objectA, IObject objectB, RelationSelection relationSelection, string uiPart, bool saveEvent = false);
        void DeleteObjectRel(IObject objA, IObject objB, IRelationRule rRule, string userInterfacePart);
        void DeleteObjectRel(IObjectRel objectRel, IObject obj, string userInterfacePart);

        IEvent CreateCreateObjectEvent(IEnumerable<IObject> eventObjects);
        IEvent CreateEditObjectEvent(string description, IObject obj);
        IEvent CreateEditObjectsEvent(string description, IEnumerable<IObject> eventObjects, EventType eventType);

        void DeleteAttributeValue(IObject obj, int attributeMetaId);
        void DeleteAttributeValue(IAttribute attribute);

        /// <summary>
        /// Each value type from here on has two overloads: object plus attributeMetaId, or the
        /// attribute itself. Nullable parameters such as bool? and int? allow null to be passed as
        /// the value.
        /// </summary>
        void SetAttributeValue(IObject obj, int attributeMetaId, byte[] blob, string reference, AttributeHandling handling);
        void SetAttributeValue(IAttribute attribute, byte[] blob, string reference, AttributeHandling handling);
        void SetAttributeValue(IAttribute attribute, byte[] blob, string reference, string mimeType, AttributeHandling handling);
        void SetAttributeValue(IObject obj, int attributeMetaId, bool? value, AttributeHandling handling);
        void SetAttributeValue(IAttribute attribute, bool? value, AttributeHandling handling);
        void SetAttributeValue(IObject obj, int attributeMetaId, DateTime? value, AttributeHandling handling);
        void SetAttributeValue(IAttribute attribute, DateTime? value, AttributeHandling handling);
        void SetAttributeValue(IObject obj, int attributeMetaId, int? value, AttributeHandling handling);
        void SetAttributeValue(IAttribute attribute, int? value, AttributeHandling handling);
        void SetAttributeValue(IObject obj, int attributeMetaId, double? value, AttributeHandling handling);
        void SetAttributeValue(IAttribute attribute, double? value, AttributeHandling handling);
        void SetAttributeValue(IObject obj, int attributeMetaId, string value, AttributeHandling handling);
        /// <summary>
        /// The FromString variants take text and a skipValidation flag instead of an
        /// AttributeHandling value, unlike every other setter here.
        /// </summary>
        void SetAttributeValueFromString(IObject obj, int attributeMetaId, string value, bool skipValidation);
        void SetAttributeValue(IAttribute attribute, string value, AttributeHandling handling);
        void SetAttributeValueFromString(IAttribute attribute, string stringValue, bool skipValidation);

        /// <summary>
        /// The plural setters accept a sequence of int, double or string values for one attribute.
        /// </summary>
        void SetAttributeValues(IObject obj, int attributeMetaId, IEnumerable<int> values, AttributeHandling handling);
        void SetAttributeValues(IAttribute attribute, IEnumerable<int> values, AttributeHandling handling);
        void SetAttributeValues(IObject obj, int attributeMetaId, IEnumerable<double> values, AttributeHandling handling);
        void SetAttributeValues(IAttribute attribute, IEnumerable<double> values, AttributeHandling handling);
        void SetAttributeValues(IObject obj, int attributeMetaId, IEnumerable<string> values, AttributeHandling handling);
        void SetAttributeValues(IAttribute attribute, IEnumerable<string> values, AttributeHandling handling);

        void SetCounterValuesForObject(IObject obj);

        /// <summary>
        /// Takes a cached geo object and an edit event and returns a historic record, which carries
        /// an EventId tying it to that event.
        /// </summary>
        IHistoricGeoObject MakeHistoricGeoObject(IGeoObjectCache geoObjectCache, IEvent editEvent);
    }
}
