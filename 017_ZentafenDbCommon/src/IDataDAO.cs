/*
 * Data-access contract for creating, changing and deleting objects, geo objects, relations, events
 * and attribute values within a current session. A session is opened with StartNewSession or
 * StartImportSession and closed with EndCurrentSession, and it is exposed meanwhile as
 * CurrentZentafenSession. Public ids are generated, validated or reserved through the id methods
 * and PublicIdManager. Attribute setters come mostly in pairs, addressed either by object plus
 * attribute meta id or by an IAttribute, and most of them take an AttributeHandling.
 */
using Zentafen.Db.Common.DAO;
using System;
using System.Collections.Generic;

namespace Zentafen.Db.Common;

public interface IDataDAO
{
  IPublicIdManager PublicIdManager { get; }
  ZentafenSession CurrentZentafenSession { get; }
  int ObjectNameMaxLength { get; }
  int CurrentUserId { get; set; }

  /// <summary>
  /// Used to start a new session with raw data fetched from database.
  /// User must be set before call.
  /// Some events are bypassed in the database trigger because of that,
  /// so it should be used with care and rather start records and import them "manually"
  /// </summary>
  ZentafenSession StartNewSession(DataSessionType sessionType, string source);

  /// <summary>
  /// Used to set session with an imported file
  /// Some events are bypassed in the database trigger because of that,
  /// so it should be used with care and rather start records and import them "manually"
  /// </summary>
  void StartImportSession(IObject importFileObject);

  /// <summary>
  /// Counterpart to both StartNewSession and StartImportSession.
  /// </summary>
  void EndCurrentSession();

  /// <summary>
  /// Geo objects get their public id here, while GenerateNewPublicId serves object classes.
  /// </summary>
  int GetNextPublicIdForGeoObject();
  /// <summary>
  /// The three validators differ by source: user input, user input with the id also reserved, and
  /// import; each reports the outcome through its bool result and errorMessage.
  /// </summary>
  bool ValidateObjectPublicIdFromUserInput(int id, out string errorMessage);
  bool ValidateAndReserveObjectPublicIdFromUserInput(int id, out string errorMessage);
  bool ValidateObjectPublicIdFromImport(int id, out string errorMessage);
  /// <summary>
  /// Hands back three new objects through out parameters for site, staff and system.
  /// </summary>
  void CreateNewDatabaseObjects(out IObject site, out IObject staff, out IObject system);
  
  /// <summary>
  /// createCreateObjectEvent defaults to false, so callers must opt in to a create event; the
  /// overload that also takes an id works the same way.
  /// </summary>
  IObject CreateObject(IClassDef classDef, ISubClassDef subClassDef, bool createAllAttributes, bool createCreateObjectEvent = false);
  IObject CreateObjectFromTemplate(IObject obj);
  IObject CreateObject(IClassDef classDef, ISubClassDef subClassDef, int id, bool createAllAttributes, bool createCreateObjectEvent = false);
  /// <summary>
  /// The isTemplate flag marks template objects, alongside CreateObjectFromTemplate, which takes an
  /// existing IObject.
  /// </summary>
  IObject CreateTemplateObject(IClassDef classDef, ISubClassDef subClassDef, bool createAllAttributes, bool isTemplate);
  /// <summary>
  /// Unlike object creation, createChangeEvent defaults to true, so a subclass change records an
  /// event unless the caller passes false.
  /// </summary>
  void ChangeObjectSubClass(IObject inObj, ISubClassDef subClassDef, bool createAllAttributes, bool createChangeEvent = true);
  int GenerateNewPublicId(IClassDef classDef);
  /// <summary>
  /// The second overload also takes a userInterfacePart string, as DeleteGeoObject and
  /// DeleteObjectRel do.
  /// </summary>
  void DeleteObject(IObject obj);
  void DeleteObject(IObject obj, string userInterfacePart);

  /// <summary>
  /// publicId may be null; linking a geo object to objects is done separately by the Add, Remove
  /// and Move methods, each returning an IGeoRel.
  /// </summary>
  IGeoObject CreateGeoObject(IGeoObjectDef geoObjectDef, ISymbolDef symbolDef, int? publicId);
  IGeoRel AddGeoObject(IGeoObject geoObject, IObject obj);
  IGeoRel RemoveGeoObject(IGeoObject geoObject, IObject obj);
  /// <summary>
  /// Returns the link to newObject and hands back the link dropped from oldObject through
  /// removedGeoRel.
  /// </summary>
  IGeoRel MoveGeoObjectToObject(IGeoObject geoObject, IObject oldObject, IObject newObject, out IGeoRel removedGeoRel);
  void DeleteGeoObject(IGeoObject geoObject);
  void DeleteGeoObject(IGeoObject geoObject, string userInterfacePart);

  bool IsRelationValid(IClassDef classA, IClassDef classB, IRelationRule relationRule);
  /// <summary>
  /// saveEvent defaults to false, so no event is stored unless the caller asks for one.
  /// </summary>
  IObjectRel CreateObjectRelation(IObject objectA, IObject objectB, RelationSelection relationSelection, string uiPart, bool saveEvent = false);
  /// <summary>
  /// One overload finds the relation by its two objects and rule, while the other takes the
  /// IObjectRel itself.
  /// </summary>
  void DeleteObjectRel(IObject objA, IObject objB, IRelationRule rRule, string userInterfacePart);
  void DeleteObjectRel(IObjectRel objectRel, IObject obj, string userInterfacePart);

  /// <summary>
  /// The create event covers many objects at once; the edit events cover one object, or many with
  /// an explicit EventType.
  /// </summary>
  IEvent CreateCreateObjectEvent(IEnumerable<IObject> eventObjects);
  IEvent CreateEditObjectEvent(string description, IObject obj);
  IEvent CreateEditObjectsEvent(string description, IEnumerable<IObject> eventObjects, EventType eventType);

  //Public interface methods to use for setting attributes
  void DeleteAttributeValue(IObject obj, int attributeMetaId);
  /// <summary>
  /// Deletion, like setting, addresses the attribute either by object plus attribute meta id or by
  /// the IAttribute itself.
  /// </summary>
  void DeleteAttributeValue(IAttribute attribute);
  /// <summary>
  /// Blob setters take the bytes with a reference string; only the IAttribute overload with
  /// mimeType lets the caller give the MIME type.
  /// </summary>
  void SetAttributeValue(IObject obj, int attributeMetaId, byte[] blob, string reference, AttributeHandling handling);
  void SetAttributeValue(IAttribute attribute, byte[] blob, string reference, AttributeHandling handling);
  void SetAttributeValue(IAttribute attribute, byte[] blob, string reference, string mimeType, AttributeHandling handling);
  /// <summary>
  /// The scalar setters take nullable bool, DateTime, int and double, so null can be passed.
  /// </summary>
  void SetAttributeValue(IObject obj, int attributeMetaId, bool? value, AttributeHandling handling);
  void SetAttributeValue(IAttribute attribute, bool? value, AttributeHandling handling);
  void SetAttributeValue(IObject obj, int attributeMetaId, DateTime? value, AttributeHandling handling);
  void SetAttributeValue(IAttribute attribute, DateTime? value, AttributeHandling handling);
  void SetAttributeValue(IObject obj, int attributeMetaId, int? value, AttributeHandling handling);
  void SetAttributeValue(IAttribute attribute, int? value, AttributeHandling handling);
  void SetAttributeValue(IObject obj, int attributeMetaId, double? value, AttributeHandling handling);
  void SetAttributeValue(IAttribute attribute, double? value, AttributeHandling handling);
  void SetAttributeValue(IObject obj, int attributeMetaId, string? value, AttributeHandling handling);
  /// <summary>
  /// String entry points take skipValidation instead of an AttributeHandling.
  /// </summary>
  void SetAttributeValueFromString(IObject obj, int attributeMetaId, string value, bool skipValidation);
  void SetAttributeValue(IAttribute attribute, string? value, AttributeHandling handling);
  void SetAttributeValueFromString(IAttribute attribute, string stringValue, bool skipValidation);
  /// <summary>
  /// Multi-value setters accept sequences of int, double or string for one attribute;
  /// IAttributeDef.MultipleAllowed marks attributes allowing several values.
  /// </summary>
  void SetAttributeValues(IObject obj, int attributeMetaId, IEnumerable<int> values, AttributeHandling handling);
  void SetAttributeValues(IAttribute attribute, IEnumerable<int> values, AttributeHandling handling);
  void SetAttributeValues(IObject obj, int attributeMetaId, IEnumerable<double> values, AttributeHandling handling);
  void SetAttributeValues(IAttribute attribute, IEnumerable<double> values, AttributeHandling handling);
  void SetAttributeValues(IObject obj, int attributeMetaId, IEnumerable<string> values, AttributeHandling handling);
  void SetAttributeValues(IAttribute attribute, IEnumerable<string> values, AttributeHandling handling);
  /// <summary>
  /// Works on the whole object rather than on one attribute.
  /// </summary>
  void SetCounterValuesForObject(IObject obj);
  /// <summary>
  /// Builds an IHistoricGeoObject from a geo-object cache, tied to the given edit event.
  /// </summary>
  IHistoricGeoObject MakeHistoricGeoObject(IGeoObjectCache geoObjectCache, IEvent editEvent);
}
