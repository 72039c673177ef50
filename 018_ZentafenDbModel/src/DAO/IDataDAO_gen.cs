using System;
using System.Collections.Generic;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.DbModel.Entities;
using Zentafen.Translations;

// ReSharper disable RedundantNameQualifier
namespace Zentafen.DbModel.DAO
{
	/// <summary>
	/// The contract for object, geometry, relation, event and attribute writes; most writes take an
	/// AttributeHandling that sets how a new attribute is created.
	/// </summary>
	public interface IDataDAO_gen
	{


		/// <summary>
		/// returns the public id manager which is a high level public id creator forthe GeoObjects. NOTE that this should really not exist, it should be a standard GeoObject DAO.
		/// </summary>
		IPublicIdManager PublicIdManager { get; }

		/// <summary>
		/// Gets the current intrasis session.
		/// </summary>
		ZentafenSession CurrentZentafenSession { get; }

		/// <summary>
		/// Gets or sets the current user id. Only use to set the parent user id for a session.
		/// NOTE that hethere should really be a parent intrasis session with this id, and then each
		/// a few child sessions inheriting the parameter set of the parent.
		/// </summary>
		int CurrentUserId { get; set; }

		/// <summary>
		/// Starts a new regular data session. NOTE should really be called StartNewDataSession, should be done in a separate PR
		/// </summary>
		/// <param name="sessionType">Type of the session.</param>
		/// <param name="source">The source.</param>
		/// <returns></returns>
		ZentafenSession StartNewSession(DataSessionType sessionType, string source);

		/// <summary>
		/// Starts an import session.
		/// </summary>
		/// <param name="importFileObject">The file object of the file being imported.</param>
		void StartImportSession(IObject importFileObject);

		/// <summary>
		/// Ends the current session.
		/// </summary>
		void EndCurrentSession();

		/// <summary>
		/// Returns the next available public geo object id. 
		/// </summary>
		/// <returns>The next public id.</returns>
		int GetNextPublicIdForGeoObject();

		/// <summary>
		/// Determines if a user provided id is valid. A valid id has a corresponding class in a GeoObject subclass.
		/// This method can be used to validate a string from a console, a database field, or any other location that
		/// a user has the ability to type in a number for a GeoObject public id.
		/// </summary>
		/// <param name="id">The id to check.</param>
		/// <param name="errorMessage">If the function returns false, this provides a user friendly error message.</param>
		/// <returns>True, if the id is valid with no messages.</returns>
		bool ValidateObjectPublicIdFromUserInput(int id, out string errorMessage);

		/// <summary>
		/// Determines if a public id specified by an import is valid. An import id has no rules, so any number will be
		/// considered valid. The range is enforced by the DB, and will throw an exception if an Insert or Update fails.
		/// </summary>
		/// <param name="id">The id to check.</param>
		/// <param name="errorMessage">If the function returns false, this provides a non-specialized message.</param>
		/// <returns>True, if the id is valid with no messages.</returns>
		bool ValidateObjectPublicIdFromImport(int id, out string errorMessage);

		/// <summary>
		/// Creates the default database objects and ClassRels between Site, Staff and System.
		/// </summary>
		/// <param name="site">The site.</param>
		/// <param name="staff">The staff.</param>
		/// <param name="system">The system.</param>
		void CreateNewDatabaseObjects(out IObject site, out IObject staff, out IObject system);

		/// <summary>
		/// Creates the object. If a guid is not specified, then one is generated.
		/// </summary>
		/// <param name="classDef">The class def.</param>
		/// <param name="subClassDef">The sub-class def.</param>
		/// <param name="createAllAttributes">if set to <c>true</c> [create all attributes].</param>
		/// <returns>Intrasis.DbModel.Entities.Object</returns>
		Zentafen.DbModel.Entities.Object CreateObject(ClassDef classDef, SubClassDef subClassDef, bool createAllAttributes);

		/// <summary>
		/// Creates a new Intrasis.DbModel.Entities.Object object based on an existing object. It will create
		/// all the attributes, taking the definition of the Class and Subclass that the supplied object
		/// contains. It will also copy the GUID from the supplied object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>Intrasis.DbModel.Entities.Object</returns>
		/// <remarks>
		/// <para>Used in the content editor when creating objects for a quant that is connected to 2 or more
		/// data objects, when the a main template object exists.</para></remarks>
		Zentafen.DbModel.Entities.Object CreateObjectFromTemplate(Zentafen.DbModel.Entities.Object obj);

		/// <summary>
		/// Creates the object using a specific Guid. This method is used when loading content databases to
		/// precisely create and object and its attributes with the exact id that was last used when it
		/// was saved.
		/// </summary>
		/// <param name="classDef">The def.</param>
		/// <param name="subClassDef">The type.</param>
		/// <param name="id">The guid to use.</param>
		/// <param name="createAllAttributes">if set to <c>true</c> [create all attributes].</param>
		/// <returns>Intrasis.DbModel.Entities.Object</returns>
		Zentafen.DbModel.Entities.Object CreateObject(ClassDef classDef, SubClassDef subClassDef, int id, bool createAllAttributes);

		/// <summary>
		/// Creates a template object. Used in the data editor GUI to view objects before they are created.
		/// </summary>
		/// <param name="classDef">The class def.</param>
		/// <param name="subClassDef">The sub class def.</param>
		/// <param name="createAllAttributes">If set to <c>true</c> [create all attributes].</param>
		/// <returns>Created template object.</returns>
		Zentafen.DbModel.Entities.Object CreateTemplateObject(ClassDef classDef, SubClassDef subClassDef, bool createAllAttributes);

		/// <summary>
		/// Changes the object sub class.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="subClassDef">The sub-class def.</param>
		/// <param name="createAllAttributes">if set to <c>true</c> [create all attributes] for the new def.</param>
		void ChangeObjectSubClass(Zentafen.DbModel.Entities.Object obj, SubClassDef subClassDef, bool createAllAttributes);

		/// <summary>
		/// Gets the next available public id.
		/// </summary>
		/// <param name="classDef">The class def.</param>
		/// <returns>An integer. If there was a SQL exception the exception is handled, but -1 will be returned.</returns>
		/// <remarks>
		/// <para>If there is some kind of exception, it will try to create a new counter, usually just when the class id
		/// is valid.</para></remarks>
		/// <exception cref="Intrasis.Db.Common.NoTemporaryIdsAvailableException">Thrown if there is a limit of one temporary id for a class, and one already exists
		/// for that particular class def</exception>
		int GenerateNewPublicId(ClassDef classDef);

		/// <summary>
		/// Deletes the object and all relevant information.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <remarks>
		/// <para>This method deletes the object and attributes from the database, as well as from
		/// NetTopologySuiteGeoObject, if the object has one.</para>
		/// <para>This method fails if the object has any ObjectRels to other objects since this should never
		/// be done in any app programatically, and the bad programming is not caught by the NHibernate framework
		/// and MS SQL Server database constraints. The primary reason for failure is that the object has ObjectRel
		/// records to other objects. If such is the case, return the ObjectRels using the
		/// GetAllObjectRels method and do a "for each loop" and delete each one manually. If you wish, use the
		/// other overloading of this method and pass the ObjectRel entity.</para>
		/// <para>Deletion takes place in a transacted NHibernate session.</para>
		/// <para>Publishes an ObjectDeletedEvent.</para>
		/// </remarks>
		/// <exception cref="Intrasis.Db.Common.IntrasisException"><para>Thrown when part of the deletion process fails but
		/// has not failed in a catastrophic manner. This other catastrophic manner is possible and therefore should
		/// be expected and caught if possible. Otherwise the deletion may be indeterminately finished.</para></exception>
		void DeleteObject(Zentafen.DbModel.Entities.Object obj);
		/// <summary>
		/// Same delete as the overload above; userInterfacePart names the UI source of the delete,
		/// as uiPart does for relation creation.
		/// </summary>
		void DeleteObject(Zentafen.DbModel.Entities.Object obj, string userInterfacePart);

		/// <summary>
		/// A null publicId lets the implementation issue one.
		/// </summary>
		GeoObject CreateGeoObject(GeoObjectDef geoObjectDef, SymbolDef symbolDef, int? publicId);
		/// <summary>
		/// Links the geometry to the object; the GeoRel returned is the record that represents that
		/// link.
		/// </summary>
		GeoRel AddGeoObject(GeoObject geoObject, Zentafen.DbModel.Entities.Object obj);
		/// <summary>
		/// Removes the link between the geometry and the object; the GeoRel returned is the link
		/// that was removed.
		/// </summary>
		GeoRel RemoveGeoObject(GeoObject geoObject, Zentafen.DbModel.Entities.Object obj);
		/// <summary>
		/// Moves the geometry from oldObject to newObject as one operation; the GeoRel returned is
		/// the new link.
		/// </summary>
		GeoRel MoveGeoObjectToObject(GeoObject geoObject, Zentafen.DbModel.Entities.Object oldObject, Zentafen.DbModel.Entities.Object newObject);

		/// <summary>
		/// Deletes the geometry; use the other overload to record which UI part did it.
		/// </summary>
		void DeleteGeoObject(GeoObject geoObject);
		/// <summary>
		/// userInterfacePart names the UI source of the delete, as for DeleteObject.
		/// </summary>
		void DeleteGeoObject(GeoObject geoObject, string userInterfacePart);

		/// <summary>
		/// The order may matter: classA and classB are checked against relationRule in the order
		/// given.
		/// </summary>
		bool IsRelationValid(ClassDef classA, ClassDef classB, RelationRule relationRule);

		/// <summary>
		/// Creates an object relation. If the IDataView object for the argument ViewBase is not null, it will pass those
		/// values to the DB. Please pass in a non-null IDataView object if at all possible.
		/// </summary>
		/// <param name="objectA">The first object.</param>
		/// <param name="objectB">The second object.</param>
		/// <param name="relationSelection">The relation selection.</param>
		/// <param name="uiPart">The UI part that is the source for this relation creation.</param>
		/// <returns>The created object relation.</returns>
		ObjectRel CreateObjectRelation(Zentafen.DbModel.Entities.Object objectA, Zentafen.DbModel.Entities.Object objectB,
				RelationSelection relationSelection, string uiPart);

		/// <summary>
		/// Deletes all relations between the objects.
		/// </summary>
		/// <param name="objA">The first object.</param>
		/// <param name="objB">The second object.</param>
		/// <param name="rRule">The rule that describes which relation to delete if sufficient criteria met.</param>
		/// <param name="userInterfacePart">The UI part that is the source for this relation deletion.</param>
		void DeleteObjectRel(Zentafen.DbModel.Entities.Object objA, Zentafen.DbModel.Entities.Object objB, RelationRule rRule, string userInterfacePart);

		/// <summary>
		/// Delete the supplied object relation.
		/// </summary>
		/// <param name="objectRel">The ObjectRel.</param>
		/// <param name="obj">The Object which ObjectRel is to be deleted</param>
		/// <param name="userInterfacePart">The UI part that is the source for this relation deletion.</param>
		/// <exception cref="System.ArgumentException">The supplied Object is not part of the supplied ObjectRel</exception>
		void DeleteObjectRel(ObjectRel objectRel, Zentafen.DbModel.Entities.Object obj, string userInterfacePart);

		// Events
		/// <summary>
		/// Creates a "Skapad d. pnr (OS) / Created on OS" event
		/// </summary>
		/// <param name="obj">Intrasis.DbModel.Entities.Object</param>
		void CreateCreateObjectEvent(Zentafen.DbModel.Entities.Object obj);

		/// <summary>
		/// Creates a generic edit event for an object.
		/// </summary>
		/// <param name="description">String</param>
		/// <param name="obj">Intrasis.DbModel.Entities.Object</param>
		void CreateEditObjectEvent(string description, Zentafen.DbModel.Entities.Object obj);

		/// <summary>
		/// Edits the object based on an event description and an enumerable collect of objects.
		/// </summary>
		/// <param name="description">The description.</param>
		/// <param name="eventObjects">The event objects. Must not be null or an exception will be thrown.</param>
		/// <returns>Event.</returns>
		Event CreateEditObjectsEvent(string description, IEnumerable<Zentafen.DbModel.Entities.Object> eventObjects);

		/// <summary>
		/// Takes no arguments, so the objects involved must come from the current session state.
		/// </summary>
		void CreateReconnectGeoObjectEvent();
		/// <summary>
		/// Takes no arguments, as with the reconnect event; the geometry affected comes from
		/// session state.
		/// </summary>
		void CreateEditGeoObjectEvent();

		// ATTRIBUTES

		// Object-based deletion method(s)
		/// <summary>
		/// Deletes the attribute AND its value from the DB. If an attribute has a blob (with a mime type, if File is true)
		/// it will try to delete the raw value from the original file first.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="attributeMetaId">The attribute meta id.</param>
		/// <exception cref="Intrasis.Db.Common.IntrasisException">Thrown if attribute not found for the object.</exception>
		/// <remarks>
		/// <para>This method creates a transaction. The attribute is marked as Usable, which means that its value is
		/// removed. Then the attribute is made Unusable, which means that it will not be loaded in normal
		/// circumstances. If there are multi-value members that will migrate to having a single value, they are handled in a similar manner.
		/// A MultiValueLocalEnumListItem that will previously have not been used, will then be handled this way.</para>
		/// </remarks>
		void DeleteAttributeValue(Zentafen.DbModel.Entities.Object obj, int attributeMetaId);

		/// <summary>
		/// Deletes the attribute AND its value from the DB. NOTE this should be a method on the attribute itself, or otherwise do
		/// a get by attribute id and then call the other overload of the method. This is bad.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <exception cref="Intrasis.Db.Common.DAOException">Thrown if attribute not found for the object.</exception>
		/// <remarks>
		/// <para>This method creates a transaction. The attribute is marked as Usable, which means that its value is
		/// removed. Then the attribute is made Unusable, which means that it will not be loaded in normal
		/// circumstances. If there are multi-value members that will migrate to having a single value, they are handled in a similar manner.
		/// A MultiValueLocalEnumListItem that will previously have not been used, will then be handled this way.</para>
		/// </remarks>
		void DeleteAttributeValue(Zentafen.DbModel.Entities.Attribute attribute);

		/// <summary>
		/// Sets a binary (blob) based attribute value.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="attributeMetaId">The attribute meta id.</param>
		/// <param name="blob">The BLOB. If null, the default value will be set. If byte[0] then a null will be set. A byte[0] means that
		/// the field will be set to NULL for a new attribute.</param>
		/// <param name="reference">The reference.</param>
		/// <param name="handling">The handling.</param>
		/// <exception cref="Intrasis.Db.Common.DAOException">
		///   <para>Thrown if the attribute in the def does not have File (thus should be a textual value) set to true.</para>
		///   <para>-or-</para>
		///   <para>Thrown if the attribute could not be created.</para>
		/// </exception>
		void SetAttributeValue(Zentafen.DbModel.Entities.Object obj, int attributeMetaId, byte[] blob, string reference,
				AttributeHandling handling);

		/// <summary>
		/// Sets a binary (blob) based attribute value.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="blob">The BLOB. If null, the default value will be set. If byte[0] then a null will be set. A byte[0] means that
		/// the field will be set to NULL for a new attribute.</param>
		/// <param name="reference">The external reference.</param>
		/// <param name="handling">The handling.</param>
		/// <exception cref="Intrasis.Db.Common.DAOException">Thrown if the attribute def for this attribute does
		/// not have File (thus should be a textual value) set to true.</exception>
		/// <exception cref="NHibernate.ADOException">May be thrown in SetAttributeValue. This method may be
		/// called again at a later time if that happens.</exception>
		void SetAttributeValue(Zentafen.DbModel.Entities.Attribute attribute, byte[] blob, string reference, AttributeHandling handling);

		/// <summary>
		/// Sets the attribute value. This method should work with existing editors. NOTE mimeType parameter really isn't used.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="blob">The BLOB. If null, the default value will be set. If byte[0] then a null will be set. A byte[0] means that
		/// the field will be set to NULL for a new attribute.</param>
		/// <param name="reference">The external file reference.</param>
		/// <param name="mimeType">Type of the MIME. This value is not used.</param>
		/// <param name="handling">The handling.</param>
		/// <exception cref="Intrasis.Db.Common.DAOException">Thrown if the attribute def for this attribute does
		/// not have File (thus should be a textual value) set to true.</exception>
		/// <exception cref="NHibernate.ADOException">May be thrown in SetAttributeValue. This method may be
		/// called again at a later time if that happens.</exception>
		void SetAttributeValue(Zentafen.DbModel.Entities.Attribute attribute, byte[] blob, string reference, string mimeType, AttributeHandling handling);

		/// <summary>
		/// Sets the bool value for an attribute. This method should work with existing editors.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="attributeMetaId">The attribute meta id.</param>
		/// <param name="value">The value. If null, the default value will be set.</param>
		/// <param name="handling">Change initial handling for new attribute.</param>
		/// <exception cref="Intrasis.Db.Common.DAOException">Thrown if the attribute def for this attribute has File (thus should
		/// be a BLOB value) set to true. Likewise it will throw if the attribute def for this attribute has ListType (thus should
		/// be a multi-value list value) set to something non-null. Finally it will throw if the value type is not correct or
		/// if the def simply could not create the correct attribute asked for.</exception>
		/// <exception cref="NHibernate.ADOException">May be thrown in SetAttributeValue. This method may be
		/// called again at a later time if that happens.</exception>
		void SetAttributeValue(Zentafen.DbModel.Entities.Object obj, int attributeMetaId, bool? value, AttributeHandling handling);

		/// <summary>
		/// Sets the bool value for an attribute.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="value">The value. If null, the default value will be set.</param>
		/// <param name="handling">Change initial handling for new attribute.</param>
		/// <exception cref="Intrasis.Db.Common.DAOException">Thrown if the attribute def for this attribute has File (thus should
		/// be a BLOB value) set to true. Likewise it will throw if the attribute def for this attribute has ListType (thus should
		/// be a multi-value list value) set to something non-null. Finally it will throw if the value type is not correct.</exception>
		/// <exception cref="NHibernate.ADOException">May be thrown in SetAttributeValue. This method may be
		/// called again at a later time if that happens.</exception>
		void SetAttributeValue(Zentafen.DbModel.Entities.Attribute attribute, bool? value, AttributeHandling handling);

		/// <summary>
		/// Sets a date time attribute's value for an object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="attributeMetaId">The attribute meta id.</param>
		/// <param name="value">The value. If null, the null value will be set.</param>
		/// <param name="handling">Change initial handling for new attribute.</param>
		/// <exception cref="Intrasis.Db.Common.DAOException">Thrown if the attribute def for this attribute has File (thus should
		/// be a BLOB value) set to true. Likewise it will throw if the attribute def for this attribute has ListType (thus should
		/// be a multi-value list value) set to something non-null. Finally it will throw if the value type is not correct or
		/// if the def simply could not create the correct attribute asked for.</exception>
		/// <exception cref="NHibernate.ADOException">May be thrown in SetAttributeValue. This method may be
		/// called again at a later time if that happens.</exception>
		void SetAttributeValue(Zentafen.DbModel.Entities.Object obj, int attributeMetaId, DateTime? value, AttributeHandling handling);

		/// <summary>
		/// Sets a date time attribute's value.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="value">The value. If null, the null value will be set.</param>
		/// <param name="handling">Change initial handling for new attribute.</param>
		/// <exception cref="Intrasis.Db.Common.DAOException">Thrown if the attribute def for this attribute has File (thus should
		/// be a BLOB value) set to true. Likewise it will throw if the attribute def for this attribute has ListType (thus should
		/// be a multi-value list value) set to something non-null. Finally it will throw if the value type is not correct.</exception>
		/// <exception cref="NHibernate.ADOException">May be thrown in SetAttributeValue. This method may be
		/// called again at a later time if that happens.</exception>
		void SetAttributeValue(Zentafen.DbModel.Entities.Attribute attribute, DateTime? value, AttributeHandling handling);

		/// <summary>
		/// Sets an int attribute's value for an object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="attributeMetaId">The attribute meta id.</param>
		/// <param name="value">The value. If null, the null value will be set.</param>
		/// <param name="handling">Change initial handling for new attribute.</param>
		/// <exception cref="Intrasis.Db.Common.DAOException">Thrown if the attribute def for this attribute has File (thus should
		/// be a BLOB value) set to true. Likewise it will throw if the attribute def for this attribute has ListType (thus should
		/// be a multi-value list value) set to something non-null. Finally it will throw if the value type is not correct or
		/// if the def simply could not create the correct attribute asked for.</exception>
		/// <exception cref="NHibernate.ADOException">May be thrown in SetAttributeValue. This method may be
		/// called again at a later time if that happens.</exception>
		void SetAttributeValue(Zentafen.DbModel.Entities.Object obj, int attributeMetaId, int? value, AttributeHandling handling);

		/// <summary>
		/// Sets an int attribute's value.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="value">The value. If null, the null value will be set.</param>
		/// <param name="handling">Change initial handling for new attribute.</param>
		/// <exception cref="Intrasis.Db.Common.DAOException">Thrown if the attribute def for this attribute has File (thus should
		/// be a BLOB value) set to true. Likewise it will throw if the attribute def for this attribute has ListType (thus should
		/// be a multi-value list value) set to something non-null. Finally it will throw if the value type is not correct.</exception>
		/// <exception cref="NHibernate.ADOException">May be thrown in SetAttributeValue. This method may be
		/// called again at a later time if that happens.</exception>
		void SetAttributeValue(Zentafen.DbModel.Entities.Attribute attribute, int? value, AttributeHandling handling);

		/// <summary>
		/// Sets a decimal attribute's value for an object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="attributeMetaId">The attribute meta id.</param>
		/// <param name="value">The value. If null, the null value will be set.</param>
		/// <param name="handling">Change initial handling for new attribute.</param>
		/// <exception cref="Intrasis.Db.Common.DAOException">Thrown if the attribute def for this attribute has File (thus should
		/// be a BLOB value) set to true. Likewise it will throw if the attribute def for this attribute has ListType (thus should
		/// be a multi-value list value) set to something non-null. Finally it will throw if the value type is not correct or
		/// if the def simply could not create the correct attribute asked for.</exception>
		/// <exception cref="NHibernate.ADOException">May be thrown in SetAttributeValue. This method may be
		/// called again at a later time if that happens.</exception>
		void SetAttributeValue(Zentafen.DbModel.Entities.Object obj, int attributeMetaId, double? value, AttributeHandling handling);

		/// <summary>
		/// Sets a decimal attribute's value.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="value">The value. If null, the null value will be set.</param>
		/// <param name="handling">Change initial handling for new attribute.</param>
		/// <exception cref="Intrasis.Db.Common.DAOException">Thrown if the attribute def for this attribute has File (thus should
		/// be a BLOB value) set to true. Likewise it will throw if the attribute def for this attribute has ListType (thus should
		/// be a multi-value list value) set to something non-null. Finally it will throw if the value type is not correct or
		/// if the def simply could not create the correct attribute asked for.</exception>
		/// <exception cref="NHibernate.ADOException">May be thrown in SetAttributeValue. This method may be
		/// called again at a later time if that happens.</exception>
		void SetAttributeValue(Zentafen.DbModel.Entities.Attribute attribute, double? value, AttributeHandling handling);

		/// <summary>
		/// Sets the string value for an attribute. This method should work with existing editors.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="attributeMetaId">The attribute meta id.</param>
		/// <param name="value">The value. If null, the default value will be set.</param>
		/// <param name="handling">Change initial handling for new attribute.</param>
		/// <exception cref="Intrasis.Db.Common.DAOException">Thrown if the attribute def for this attribute has File (thus should
		/// be a BLOB value) set to true.</exception>
		/// <exception cref="NHibernate.ADOException">May be thrown in SetAttributeValue. This method may be
		/// called again at a later time if that happens.</exception>
		void SetAttributeValue(Zentafen.DbModel.Entities.Object obj, int attributeMetaId, string value, AttributeHandling handling);

		/// <summary>
		/// Sets an attribute's value from the string value passed from a user interface. On new objects,
		/// attributes with null value will not be created.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="attributeMetaId">The attribute meta id.</param>
		/// <param name="value">The value. If null, the default value will be set.</param>
		/// <param name="skipValidation">If set to <c>true</c> validation is skipped.</param>
		/// <exception cref="NHibernate.ADOException">May be thrown in SetAttributeValue. This method may be
		/// called again at a later time if that happens.</exception>
		void SetAttributeValueFromString(Zentafen.DbModel.Entities.Object obj, int attributeMetaId, string value, bool skipValidation);

		/// <summary>
		/// Sets the attribute string value. This method should work with existing editors.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="value">The value. If null, the default value will be set.</param>
		/// <param name="handling">Change initial handling for new attribute.</param>
		/// <exception cref="Intrasis.Db.Common.DAOException">Thrown if the attribute def for this attribute has File (thus should
		/// be a BLOB value) set to true.</exception>
		/// <exception cref="NHibernate.ADOException">May be thrown in SetAttributeValue. This method may be
		/// called again at a later time if that happens.</exception>
		void SetAttributeValue(Zentafen.DbModel.Entities.Attribute attribute, string value, AttributeHandling handling);

		/// <summary>
		/// Sets an attribute's value from the string value passed from a user interface. On new objects,
		/// attributes with null value will not be created.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="stringValue">The string representation of the value.</param>
		/// <param name="skipValidation">If set to <c>true</c> validation is skipped.</param>
		/// <remarks>If the attribute cannot accept the object.toString() version of the value passed in then
		/// an exception will occur.</remarks>
		/// <exception cref="NHibernate.ADOException">May be thrown in SetAttributeValue. This method may be
		/// called again at a later time if that happens. NOTE no idea if this method ever gets called.. Could also throw a MissingAttributeException which cannot be caught.</exception>
		void SetAttributeValueFromString(Zentafen.DbModel.Entities.Attribute attribute, string stringValue, bool skipValidation);

		/// <summary>
		/// Sets the attribute values for an attribute that can take in more than one integer.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="attributeMetaId">The attribute meta id.</param>
		/// <param name="values">The values (multiple).</param>
		/// <param name="handling">Change initial handling for new attribute.</param>
		/// <exception cref="Intrasis.Db.Common.DAOException">Thrown if the attribute def for this attribute has File (thus should
		/// be a BLOB value) set to true or is simply list type attribute.</exception>
		/// <exception cref="NHibernate.ADOException">May be thrown in SetAttributeValue. This method may be
		/// called again at a later time if that happens.</exception>
		/// <remarks>
		/// If any of the values passed in would result in NO VALUE set for this attribute, then this attribute will
		/// be set to null for the main values.
		/// </remarks>
		void SetAttributeValues(Zentafen.DbModel.Entities.Object obj, int attributeMetaId, IEnumerable<int> values, AttributeHandling handling);

		/// <summary>
		/// Sets the attribute values for an attribute that can take in more than one integer.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="values">The values (multiple).</param>
		/// <param name="handling">Change initial handling for new attribute.</param>
		/// <exception cref="Intrasis.Db.Common.DAOException">Thrown if the attribute def for this attribute has File (thus should
		/// be a BLOB value) set to true or is simply list type attribute.</exception>
		/// <exception cref="NHibernate.ADOException">May be thrown in SetAttributeValue. This method may be
		/// called again at a later time if that happens.</exception>
		/// <remarks>
		/// If any of the values passed in would result in NO VALUE set for this attribute, then this attribute will
		/// be set to null for the main values.
		/// </remarks>
		void SetAttributeValues(Zentafen.DbModel.Entities.Attribute attribute, IEnumerable<int> values, AttributeHandling handling);

		/// <summary>
		/// Sets multi decimal values for an attribute.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="attributeMetaId">The attribute meta id.</param>
		/// <param name="values">The values (multiple).</param>
		/// <param name="handling">Change initial handling for new attribute.</param>
		/// <exception cref="Intrasis.Db.Common.DAOException">Thrown if the attribute def for this attribute has File (thus should
		/// be a BLOB value) set to true or is simply list type attribute.</exception>
		/// <exception cref="NHibernate.ADOException">May be thrown in SetAttributeValue. This method may be
		/// called again at a later time if that happens.</exception>
		/// <remarks>
		/// If any of the values passed in would result in NO VALUE set for this attribute, then this attribute will
		/// be set to null for the main values.
		/// </remarks>
		void SetAttributeValues(Zentafen.DbModel.Entities.Object obj, int attributeMetaId, IEnumerable<double> values, AttributeHandling handling);

		/// <summary>
		/// Sets multi decimal values for an attribute.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="values">The values (multiple).</param>
		/// <param name="handling">Change initial handling for new attribute.</param>
		/// <exception cref="Intrasis.Db.Common.DAOException">Thrown if the attribute def for this attribute has File (thus should
		/// be a BLOB value) set to true or is simply list type attribute.</exception>
		/// <exception cref="NHibernate.ADOException">May be thrown in SetAttributeValue. This method may be
		/// called again at a later time if that happens.</exception>
		/// <remarks>
		/// If any of the values passed in would result in NO VALUE set for this attribute, then this attribute will
		/// be set to null for the main values.
		/// </remarks>
		void SetAttributeValues(Zentafen.DbModel.Entities.Attribute attribute, IEnumerable<double> values, AttributeHandling handling);

		/// <summary>
		/// Sets the multi string values for an attribute.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="attributeMetaId">The attribute meta id.</param>
		/// <param name="values">The values (multiple).</param>
		/// <param name="handling">Change initial handling for new attribute.</param>
		/// <exception cref="Intrasis.Db.Common.DAOException">Thrown if the attribute def for this attribute has File (thus should
		/// be a BLOB value) set to true or is simply list type attribute.</exception>
		/// <exception cref="NHibernate.ADOException">May be thrown in SetAttributeValue. This method may be
		/// called again at a later time if that happens.</exception>
		/// <remarks>
		/// If any of the values passed in would result in NO VALUE set for this attribute, then this attribute will
		/// be set to null for the main values.
		/// </remarks>
		void SetAttributeValues(Zentafen.DbModel.Entities.Object obj, int attributeMetaId, IEnumerable<string> values, AttributeHandling handling);

		/// <summary>
		/// Sets the multi string values for an attribute.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="values">The values (multiple).</param>
		/// <param name="handling">Change initial handling for new attribute.</param>
		/// <exception cref="Intrasis.Db.Common.DAOException">Thrown if the attribute def for this attribute has File (thus should
		/// be a BLOB value) set to true or is simply list type attribute.</exception>
		/// <exception cref="NHibernate.ADOException">May be thrown in SetAttributeValue. This method may be
		/// called again at a later time if that happens.</exception>
		/// <remarks>
		/// If any of the values passed in would result in NO VALUE set for this attribute, then this attribute will
		/// be set to null for the main values.
		/// </remarks>
		void SetAttributeValues(Zentafen.DbModel.Entities.Attribute attribute, IEnumerable<string> values, AttributeHandling handling);

		/// <summary>
		/// Sets the counter values for a specific object.
		/// </summary>
		/// <param name="obj">The object.</param>
		void SetCounterValuesForObject(Zentafen.DbModel.Entities.Object obj);

		/// <summary>
		/// The historic copy is built from the cache and tied to editEvent, so the event should
		/// exist before this is called.
		/// </summary>
		HistoricGeoObject MakeHistoricGeoObject(GeoObjectCache geoObjectCache, DbModel.Entities.Event editEvent);
	}
}
// ReSharper restore RedundantNameQualifier
