/*
 * Manages objects, their attributes, geo objects, relations and audit events through one
 * NHibernate session. Many public operations change entities in memory and record an Event through
 * BuildNewEvent, which attributes the event to _currentUser and links it to the affected objects
 * through ObjectEventRel rows. At most one ZentafenSession is active at a time. While one is set,
 * new objects take their Origin and SiteId from it, an import session shares one creation event,
 * and a session with DisableEvents suppresses event rows. Public ids come from PublicIdManager,
 * either as the next free id or as a validated id reserved explicitly. Counter numbering, the
 * Object.Name length lookup and the clearing of Origin references run SQL directly on the
 * connection.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.DbModel.Entities;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using NHibernate;
using NHibernate.Criterion;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using IAttribute = Zentafen.Db.Common.IAttribute;
using IAttributeValue = Zentafen.Db.Common.IAttributeValue;
using IBinaryAttributeValue = Zentafen.Db.Common.IBinaryAttributeValue;
using IClassDef = Zentafen.Db.Common.IClassDef;
using IEvent = Zentafen.Db.Common.IEvent;
using IFreeText = Zentafen.Db.Common.IFreeText;
using IGeoObject = Zentafen.Db.Common.IGeoObject;
using IGeoObjectDef = Zentafen.Db.Common.IGeoObjectDef;
using IGeoRel = Zentafen.Db.Common.IGeoRel;
using IHistoricGeoObject = Zentafen.Db.Common.IHistoricGeoObject;
using IObject = Zentafen.Db.Common.IObject;
using IObjectRel = Zentafen.Db.Common.IObjectRel;
using IRelationRule = Zentafen.Db.Common.IRelationRule;
using ISubClassDef = Zentafen.Db.Common.ISubClassDef;

namespace Zentafen.DbModel.DAO;

/// <summary>
/// _NHSession, _site and _currentUser come from the DAO base. The site supplies SiteId for new
/// objects, and the current user is the author of every event written here.
/// </summary>
public class DataDAO : DAO, Zentafen.Db.Common.IDataDAO
{
    public DataDAO(ISession session, IDbFacade dbFacade)
        : base(session)
    {
        _dbFacade = dbFacade;
        // Entities.Object.SysDefs is assigned through the type, so every object entity shares it,
        // and it holds the facade of the most recently constructed DataDAO.
        Entities.Object.SysDefs = dbFacade.SysDefs;
        // The PublicIdManager works on the same NHibernate session, so id reservations and entity
        // changes go through one session.
        PublicIdManager = new PublicIdManager(session);
    }

    #region IDataDAO members

    private readonly IDbFacade _dbFacade;
    /// <summary>
    /// Caches ObjectNameMaxLength. It stays null until the schema lookup returns an int.
    /// </summary>
    private int? _objectNameMaxLength;

    public IPublicIdManager PublicIdManager
    {
        get;
    }

    /// <summary>
    /// Only StartNewSession and StartImportSession set this, and EndCurrentSession clears it. While
    /// it is set, it drives Origin and SiteId of new objects and the wording of events.
    /// </summary>
    public ZentafenSession CurrentZentafenSession
    {
        get;
        private set;
    }

    public int ObjectNameMaxLength
    {
        get
        {
            // Queries the schema for the declared length of the Object.Name column. A non-int
            // result, such as null when no row matches or DBNull for a NULL length, is not cached,
            // so the query repeats on the next read and 50 is returned meanwhile. Without a facade
            // no query runs at all.
            if (!_objectNameMaxLength.HasValue && _dbFacade != null)
            {
                var l = _dbFacade.ExecuteScalar("SELECT character_maximum_length FROM INFORMATION_SCHEMA.COLUMNS WHERE table_name = 'Object' AND column_name = 'Name'");
                if (l is int i)
                {
                    _objectNameMaxLength = i;
                }
            }
            return _objectNameMaxLength ?? 50;
        }
    }

    /// <summary>
    /// Creates and registers a non-import session backed by a new session-subclass object named
    /// with the current time. Any exception while building that object is logged and null is
    /// returned, leaving CurrentZentafenSession unset, so callers must check for null. The two
    /// guard exceptions above the try are thrown, not swallowed.
    /// </summary>
    public ZentafenSession StartNewSession(DataSessionType sessionType, string source)
    {
        // EndCurrentSession must run before another session can start.
        if (CurrentZentafenSession != null)
            throw new
                InvalidOperationException("Only one session may be running!");
        // Import sessions are built from an import-file object by StartImportSession instead.
        if (sessionType.IsImport()) throw new
            InvalidOperationException("This method cannot be used for starting Import sessions.");
        try
        {
            var now = DateTime.Now;
            var classMetaId =
                _dbFacade.SysDefs.GetMetaId(SystemDefinitions.SubClassSessionMetaId);
            // The session object gets all attributes and a reserved public id, but nothing here
            // saves it.
            var sessionObject = CreateObject(classMetaId, true);
            sessionObject.Name = string.Format(Strings.Session_0, now);
            // If _site is null this dereference throws, and the catch turns that into a null
            // return.
            sessionObject.SiteId = _site.ObjectId;
            CurrentZentafenSession = new ZentafenSession(sessionType, source, sessionObject);
            return CurrentZentafenSession;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            return null;
        }
    }

    /// <summary>
    /// Any failure is logged and swallowed, and CurrentZentafenSession then stays null.
    /// </summary>
    public void StartImportSession(IObject importFileObject)
    {
        if (CurrentZentafenSession != null)
            throw new
                InvalidOperationException("Only one session may be running!");
        try
        {
            var type = DataSessionTypeExtensions.FromImportFileObject(
            _dbFacade.SysDefs, importFileObject);
            // The import session keeps its type and file object. Its creation events are shared
            // through ImportSessionEvent in CreateCreateObjectEvent.
            CurrentZentafenSession = new ZentafenSession(type, importFileObject);
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
        }
    }

    /// <summary>
    /// Only drops the reference. Nothing is flushed, and a new StartNewSession or
    /// StartImportSession may begin afterwards.
    /// </summary>
    public void EndCurrentSession()
    {
        CurrentZentafenSession = null;
    }

    /// <summary>
    /// Resolves the geo-object class definition through SysDefs and reserves the next public id for
    /// that class.
    /// </summary>
    public int GetNextPublicIdForGeoObject()
    {
        var geoObjectClassMetaId = _dbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassGeoObjectMetaId);
        var geoObjectClass = _NHSession.Get<ClassDef>(geoObjectClassMetaId);
        return PublicIdManager.ReserveNextPublicId(geoObjectClass);
    }

    /// <summary>
    /// Validates an id typed by a user against the user-defined segment and existing objects,
    /// without reserving it.
    /// </summary>
    public bool ValidateObjectPublicIdFromUserInput(int id, out string errorMessage)
    {
        var segment = IdSegment.Segment2_UserDefined;
        return ValidateObjectPublicId(id, ref segment, out errorMessage);
    }

    /// <summary>
    /// Validation and reservation run in that order. An id that is in segment and unused can still
    /// fail to reserve, and then the message becomes FailedToReservePublicId.
    /// </summary>
    public bool ValidateAndReserveObjectPublicIdFromUserInput(int id, out string errorMessage)
    {
        var segment = IdSegment.Segment2_UserDefined;
        if (!ValidateObjectPublicId(id, ref segment, out errorMessage))
        {
            return false;
        }
        if (PublicIdManager.ReservePublicId(id))
        {
            return true;
        }
        errorMessage = Strings.FailedToReservePublicId;
        return false;
    }

    /// <summary>
    /// Same check as the user-input variant, but against the import segment.
    /// </summary>
    public bool ValidateObjectPublicIdFromImport(int id, out string errorMessage)
    {
        var segment = IdSegment.Segment3_SetFromImport;
        return ValidateObjectPublicId(id, ref segment, out errorMessage);
    }

    /// <summary>
    /// Checks in two stages: PublicIdManager.CheckIdSegment, which fills errorMessage on failure,
    /// then a query for any object already holding the id. The segment is passed by ref straight
    /// through to CheckIdSegment. Example: id 1234 in the right segment but already used fails with
    /// ObjectWithIdAlreadyExists formatted with "1234".
    /// </summary>
    private bool ValidateObjectPublicId(int id, ref IdSegment segment, out string errorMessage)
    {
        if (!PublicIdManager.CheckIdSegment(id, ref segment, out errorMessage))
        {
            return false;
        }

        // The criteria query filters Object entities on PublicId equality; any match at all makes
        // the id unavailable.
        IList<Entities.Object> objects = _NHSession.CreateCriteria(typeof(Entities.Object)).
            Add(Restrictions.Eq("PublicId", id)).List<Entities.Object>();
        if (objects != null && objects.Count > 0)
        {
            errorMessage = string.Format(Strings.ObjectWithIdAlreadyExists,
                id.ToString());
            return false;
        }
        return true;
    }

    /// <summary>
    /// Bootstraps a new database with a site, a staff object and a system object, each saved, plus
    /// one creation event linked to all three.
    /// </summary>
    public void CreateNewDatabaseObjects(out IObject site, out IObject staff, out IObject system)
    {
        // The raw class id is resolved through SysDefs inside the private CreateObject overload.
        site = CreateObject(SystemDefinitions.ClassSiteMetaId, true);
        site.SiteId = 1;
        // _site is set right after the site is created, so CreateTemplateObject for staff and
        // system already takes its ObjectId as SiteId. The explicit SiteId assignments below then
        // overwrite that with the site's SiteId.
        _site = site as Entities.Object;
        _NHSession.Save(site);
        staff = CreateObject(SystemDefinitions.ClassStaffMetaId, true);
        staff.SiteId = site.SiteId;
        _NHSession.Save(staff);
        // _currentUser is swapped to the new staff object so that BuildNewEvent attributes the
        // creation event to it. The previous value is restored afterwards.
        var tmpUser = _currentUser;
        _currentUser = staff as Entities.Object;
        system = CreateObject(SystemDefinitions.ClassSystemMetaId, true);
        system.SiteId = site.SiteId;
        _NHSession.Save(system);
        // BuildNewEvent dereferences _currentUser, which is why the swap has to happen before this
        // call.
        BuildNewEvent(Strings.CreateDatabase_EventText, new List<IObject> { site, staff, system },
            EventType.ObjectCreated);
        _currentUser = tmpUser;
    }

    /// <summary>
    /// Resolves classMetaId through SysDefs, then looks it up first as a ClassDef and, failing
    /// that, as a SubClassDef, using the subclass's own Class as the class. An id matching neither
    /// throws ApplicationException. Every exception is logged and rethrown.
    /// </summary>
    private Entities.Object CreateObject(int classMetaId, bool createAllAttributes)
    {
        try
        {
            classMetaId = _dbFacade.SysDefs.GetMetaId(classMetaId);
            var obj = _NHSession.Get<Entities.ClassDef>(classMetaId);
            if (obj != null)
            {
                return CreateObject(obj, null, createAllAttributes) as Entities.Object;
            }
            var sub = _NHSession.Get<Entities.SubClassDef>(classMetaId);
            if (sub != null)
            {
                return CreateObject(sub.Class, sub, createAllAttributes) as Entities.Object;
            }
            throw new
                ApplicationException(
            $"classMetaId# {classMetaId} does not match any Class och SubClass");
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Builds an unsaved object with its attributes and assigns the next public id for its class.
    /// The optional creation event goes through CreateCreateObjectEvent and therefore depends on
    /// the current session.
    /// </summary>
    public IObject CreateObject(IClassDef classDef,
        ISubClassDef subClassDef, bool createAllAttributes, bool createCreateObjectEvent = false)
    {
        try
        {
            // The as-cast relies on CreateTemplateObject returning an Entities.Object, which it
            // constructs directly.
            var newEntity = CreateTemplateObject(classDef, subClassDef, createAllAttributes, false) as Entities.Object;
            newEntity.PublicId = PublicIdManager.ReserveNextPublicId(classDef);
            if (createCreateObjectEvent)
            {
                // With no current session, CreateCreateObjectEvent returns null and no event is
                // recorded.
                CreateCreateObjectEvent([newEntity]);
            }
            return newEntity;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Gives an existing template object the next public id for its class and returns the same
    /// instance. Nothing is saved.
    /// </summary>
    public IObject CreateObjectFromTemplate(IObject obj)
    {
        try
        {
            obj.PublicId = PublicIdManager.ReserveNextPublicId(obj.Class);
            return obj;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Create a persistent entity of class with specified id
    /// </summary>
    /// <param name="classDef"></param>
    /// <param name="subClassDef"></param>
    /// <param name="id"></param>
    /// <param name="createAllAttributes"></param>
    /// <param name="createCreateObjectEvent"></param>
    /// <returns>ObjectEntity or null if id is occupied</returns>
    public IObject CreateObject(IClassDef classDef,
        ISubClassDef subClassDef, int id, bool createAllAttributes, bool createCreateObjectEvent = false)
    {
        try
        {
            // The template is built before the reservation. A failed reservation discards it and
            // returns null without throwing, and this method never saves the entity either way.
            var newEntity = CreateTemplateObject(classDef, subClassDef, createAllAttributes, false) as Entities.Object;
            if (!PublicIdManager.ReservePublicId(id))
            {
                Kernel32.DebugLog("{0}, PublicId: {1}", Strings.FailedToReservePublicId, id);
                return null;
            }
            newEntity.PublicId = id;
            if (createCreateObjectEvent)
            {
                CreateCreateObjectEvent(new[] { newEntity });
            }
            return newEntity;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Returns a not persistant object as template for copying
    /// </summary>
    /// <param name="classDef"></param>
    /// <param name="subClassDef"></param>
    /// <param name="createAllAttributes"></param>
    /// <param name="isTemplate"></param>
    /// <returns>ObjectEntity</returns>
    public IObject CreateTemplateObject(IClassDef classDef,
        ISubClassDef subClassDef, bool createAllAttributes, bool isTemplate)
    {
        // Class attributes are added first, then the subclass's, so an object with a subclass
        // carries both sets.
        try
        {
            var obj = new Entities.Object
            {
                ClassId = classDef.MetaId,
                Class = classDef as Entities.ClassDef
            };
            AddAttributes(ref obj, classDef.ObjectDef as ObjectDef, createAllAttributes);
            if (subClassDef != null)
            {
                obj.SubClass = subClassDef as Entities.SubClassDef;
                obj.SubClassId = subClassDef.MetaId;

                AddAttributes(ref obj, subClassDef.ObjectDef as ObjectDef, createAllAttributes);
            }
            // Objects created inside a session record the session object's id as Origin and
            // inherit its SiteId. DeleteObject clears those Origin values when that object is
            // deleted.
            if (CurrentZentafenSession?.SessionObject != null)
            {
                obj.Origin = CurrentZentafenSession.SessionObject.ObjectId;
                obj.SiteId = CurrentZentafenSession.SessionObject.SiteId;
            }
            // _site takes precedence over the session's SiteId when both are set, because it is
            // applied last.
            if (_site != null)
            {
                obj.SiteId = _site.ObjectId;
            }
            return obj;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            throw;
        }
    }

    public void ChangeObjectSubClass(IObject inObj, ISubClassDef subClassDef, bool createAllAttributes,
        bool createChangeEvent = true)
    {
        try
        {
            var obj = inObj as Entities.Object;
            // Nothing happens for a non-entity object or when the subclass would not change. The
            // comparison is by MetaId, so another instance of the same subclass is a no-op.
            if (obj == null ||
                (obj.SubClass != null && subClassDef != null &&
                 obj.SubClass.MetaId == subClassDef.MetaId) ||
                (obj.SubClass == null && subClassDef == null))
                return;

            // Remove Subclass attributes

            var oldSubClass = obj.SubClass;

            // Each attribute defined by the old subclass is matched by AttributeDef MetaId and
            // removed. Delete events are written only for persisted objects (ObjectId > 0), and
            // DeleteAttribute deletes the value rows and the attribute itself.
            if (obj.SubClass != null)
            {
                foreach (var attribute in obj.SubClass.ObjectDef.AttributeMembers)
                {
                    var attr = obj.Attributes.FirstOrDefault(a => a.AttributeDef.MetaId == attribute.AttributeDef.MetaId);
                    if (attr != null)
                    {
                        if (obj.ObjectId > 0)
                        {
                            // CreateDeleteAttributeEvent records nothing when the attribute holds
                            // no reportable value.
                            CreateDeleteAttributeEvent(attr, true);
                        }
                        DeleteAttribute(obj, attr);
                    }
                }
                obj.SubClass = null;
                obj.SubClassId = null;
            }

            // Create subclass event
            if (createChangeEvent)
            {
                // The event is written after the old attributes are gone and before the new ones
                // exist. Both-null was excluded above, so CreateChangeSubclassEvent always has at
                // least one side to name.
                CreateChangeSubclassEvent(obj, oldSubClass, subClassDef);
            }

            // Add new subclass attributes

            if (subClassDef != null)
            {
                obj.SubClass = subClassDef as Entities.SubClassDef;
                obj.SubClassId = subClassDef.MetaId;
                // New subclass attributes are added under the same createAllAttributes rule as at
                // creation.
                AddAttributes(ref obj, subClassDef.ObjectDef as ObjectDef, createAllAttributes);
                // Counter numbering is skipped while ObjectId is still 0.
                if (obj.ObjectId != 0)
                    SetCounterValuesForObject(obj);
            }
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Exposes the same reservation CreateObject performs, for callers that assign ids themselves.
    /// Failures are logged and rethrown.
    /// </summary>
    public int GenerateNewPublicId(IClassDef classDef)
    {
        try
        {
            return PublicIdManager.ReserveNextPublicId(classDef);
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// The method name is used as the UI-part text that appears in the delete event description.
    /// </summary>
    public void DeleteObject(IObject obj) => DeleteObject(obj, "DeleteObject()");

    /// <summary>
    /// Deletes in a fixed order: attributes, relations in both directions, the delete event, the
    /// object's own geo object and its links, geo objects this object owns, event links, the object
    /// itself, and finally Origin references to it. The delete event must exist before geo links
    /// are detached, because CreateDeleteObjectEvent reads obj.GeoObject[0].GeoRels for a geo
    /// object.
    /// </summary>
    public void DeleteObject(IObject _obj, string userInterfacePart)
    {
        var obj = (Entities.Object)_obj;

        // Clear attributes (make sure values to be deleted as well)
        while (obj.Attributes.Count > 0)
        {
            // DeleteAttribute removes the attribute from obj.Attributes, so taking index 0 each
            // time empties the list.
            var attr = obj.Attributes[0];
            DeleteAttribute(obj, attr);
        }
        // Remove children relations
        while (obj.Children.Count > 0)
        {
            // Each child relation is taken out of the object's Children, the relation definition's
            // ObjectRels and the child's Parent list before its row is deleted, so no loaded
            // collection still refers to it.
            var child = obj.Children[0];
            obj.Children.RemoveAt(0);
            child.Meta.ObjectRels.Remove(child);
            child.Child.Parent.Remove(child);
            _NHSession.Delete(child);
        }
        //Remove parent relations
        while (obj.Parent.Count > 0)
        {
            // This mirrors the previous loop for relations where this object is the child.
            var parent = obj.Parent[0];
            obj.Parent.RemoveAt(0);
            parent.Meta.ObjectRels.Remove(parent);
            parent.Parent.Children.Remove(parent);
            _NHSession.Delete(parent);
        }

        // e is null when the current session disables events. In that case no HistoricGeoObject
        // rows are written below.
        var e = (Event)CreateDeleteObjectEvent(userInterfacePart, obj);
        // Holds a geometry snapshot of the object's own geo object paired with its first owner,
        // taken before the links are cleared.
        var geoRelCaches = new SortedList<Entities.Object, GeoObjectCache>();
        // Only the first geo object and its first owner link are snapshotted. This lets a
        // HistoricGeoObject be attached to that owner after the links are gone.
        if (obj.GeoObject.Any())
        {
            var geoObject = obj.GeoObject[0];
            if (geoObject.GeoRels.Count > 0)
            {
                var relobj = geoObject.GeoRels[0].Object;
                geoRelCaches.Add(relobj, new GeoObjectCache(geoObject, relobj));
            }
            obj.GeoObject.RemoveAt(0);
            // Clear GeoRels
            while (geoObject.GeoRels.Count > 0)
            {
                // Each link is removed from both sides before its row is deleted.
                var geoRel = geoObject.GeoRels[0];
                geoObject.GeoRels.Remove(geoRel);
                geoRel.Object.GeoRels.Remove(geoRel);
                _NHSession.Delete(geoRel);
            }
            // Clears both link collections and detaches the geo object from its definition's
            // GeoObjects before deleting it.
            geoObject.GeoRels.Clear();
            geoObject.Object.GeoRels.Clear();
            geoObject.Meta.GeoObjects.Remove(geoObject);
            _NHSession.Delete(geoObject);
        }
        // Handles geo objects this object owns. For each link, a HistoricGeoObject records the
        // geometry under the delete event, then the owned geo object's backing object is removed
        // by a recursive DeleteObject call. That call uses the "DeleteObject()" UI text and writes
        // its own delete event.
        while (obj.GeoRels.Count > 0)
        {
            var geoRel = obj.GeoRels[0];
            obj.GeoRels.Remove(geoRel);
            geoRel.GeoObject.GeoRels.Remove(geoRel);
            if (e != null)
            {
                var hgo = MakeHistoricGeoObject(new GeoObjectCache(geoRel.GeoObject, obj), e) as HistoricGeoObject;
                _NHSession.Save(hgo);
                e.HistoricGeoObjects.Add(hgo);
                hgo.Event = e;
            }
            _NHSession.Delete(geoRel);
            DeleteObject(geoRel.GeoObject.Object);
        }
        if (e != null)
        foreach (var pair in geoRelCaches)
        {
            // Attaches the snapshot of the object's own geo object to the former owner and to the
            // delete event, so the owner keeps a history of the removed geometry.
            IHistoricGeoObject hgo1 = MakeHistoricGeoObject(pair.Value, e);
            _NHSession.Save(hgo1);
            pair.Key.HistoricGeoObjects.Add(hgo1 as HistoricGeoObject);
            e.HistoricGeoObjects.Add(hgo1 as HistoricGeoObject);
            hgo1.Event = e;
        }
        // Records events emptied by this loop. Later links to such an event only have the link row
        // deleted.
        var dontDeleteEventIds = new HashSet<int>();
        while (obj.ObjectEventRels.Count > 0)
        {
            var objectEventRel = obj.ObjectEventRels[0];
            obj.ObjectEventRels.RemoveAt(0);
            if (!dontDeleteEventIds.Contains(objectEventRel.EventId))
            {
                var ev = objectEventRel.Event;
                ev.ObjectEventRels.Remove(objectEventRel);
                objectEventRel.Event = null;
                objectEventRel.Object = null;
                _NHSession.Delete(objectEventRel);
                // If there are no other objects attached to this event, delete it
                if (!ev.ObjectEventRels.Any())
                {
                    // An event left with no linked objects is deleted unless it still carries
                    // DeletedObject, HistoricGeoObject or DeletedMetaObject records. Example: an
                    // ObjectAttributeEdited event linked only to this object is removed with it.
                    dontDeleteEventIds.Add(ev.EventId);
                    if (!ev.DeletedObjects.Any() && !ev.HistoricGeoObjects.Any() && !ev.DeletedMetaObjects.Any())
                    {
                        _NHSession.Delete(ev);
                    }
                }
            }
            else _NHSession.Delete(objectEventRel);
        }

        //Clear class property;
        obj.Class = null;
        obj.SubClass = null;
        // The id is read before Delete because the SQL statement below needs it.
        var objectId = obj.ObjectId;
        _NHSession.Delete(obj);
        var command = _NHSession.Connection.CreateCommand();
        // Objects whose Origin is this object, such as those created during a session whose
        // session object it is, lose that reference. The statement runs directly on the session's
        // connection.
        command.CommandText = "UPDATE \"Object\" SET \"Origin\" = NULL WHERE \"Origin\" = " + objectId;
        command.ExecuteNonQuery();

    }

    /// <summary>
    /// Builds an unsaved entity of the geo-object class with all attributes, wraps it in a
    /// GeoObject with the given definition and symbol, and returns it.
    /// </summary>
    public IGeoObject CreateGeoObject(IGeoObjectDef geoObjectDef, ISymbolDef symbolDef, int? publicId)
    {
        try
        {
            int? geoObjPublicId = null;
            var geoObjectMetaId = _dbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassGeoObjectMetaId);
            var geoObjectClassDef = _NHSession.Get<ClassDef>(geoObjectMetaId);
            IObject entity;
            if (publicId != null)
            {
                // An explicit id is validated against the segment the manager reports for the
                // geo-object class. An invalid id throws ArgumentOutOfRangeException.
                var segment = PublicIdManager.GetIdSegment(geoObjectClassDef);
                if (!ValidateObjectPublicId(publicId.Value, ref segment, out var errorMessage))
                    throw new ArgumentOutOfRangeException(errorMessage);
                // A valid id that cannot be reserved yields null rather than an exception.
                if (PublicIdManager.TryReservePublicId(publicId.Value))
                {
                    geoObjPublicId = publicId.Value;
                }
                else
                {
                    return null;
                }
            }
            entity = CreateTemplateObject(geoObjectClassDef, null, true, false);
            if (geoObjPublicId != null)
            {
                entity.PublicId = (int)geoObjPublicId;
            }
            else
            {
                // Without an explicit id, the next geo-object id is reserved.
                geoObjPublicId = GetNextPublicIdForGeoObject();
                entity.PublicId = (int)geoObjPublicId;
            }
            return new GeoObject(entity as Entities.Object, geoObjectDef as GeoObjectDef, symbolDef as SymbolDef);
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            throw;
        }
    }

    public IGeoRel AddGeoObject(IGeoObject geoObject, IObject obj)
    {
        // The owner's class must list a GeoObjectDef whose definition MetaId equals the geo
        // object's MetaId; otherwise InvalidOperationException is thrown.
        var geoObjectDef = obj.Class.ObjectDef.GeoObjectDefs.FirstOrDefault(god => god.Definition.MetaId == geoObject.MetaId);
        if (geoObjectDef == null)
            throw new InvalidOperationException("Selected Object is not allowed to own this GeoObject.");
        // When obj already links to this exact geo object instance, nothing is added and null is
        // returned.
        bool eContainsEGeoObject =
                    obj.GeoRels.Any(geoRel => geoRel.GeoObject == geoObject);
        GeoRel newGeoRel = null;
        if (!eContainsEGeoObject)
        {
            {
                newGeoRel = new GeoRel(
                            geoObject as GeoObject, obj as Entities.Object);
                // Looks up an already persisted link, using the new GeoRel as identifier. If one
                // exists it is returned, and the in-memory collections are left unchanged.
                var check = _NHSession.Get<GeoRel>(newGeoRel);
                if (check != null)
                {
                    return check;
                }
                (geoObject as GeoObject).GeoRels.Add(newGeoRel);
                (obj as Entities.Object).GeoRels.Add(newGeoRel);
            }
        }
        // A new link is added to both sides, but nothing here saves it.
        return newGeoRel;
    }

    /// <summary>
    /// Removes the first link from obj to this geo object instance on both sides and returns it, or
    /// returns null when there is none. The row is deleted only when GeoObjectId is non-zero, and
    /// the session is flushed in either case.
    /// </summary>
    public IGeoRel RemoveGeoObject(IGeoObject geoObject, IObject obj)
    {
        for (var i = 0; i < obj.GeoRels.Count; i++)
        {
            var geoRel = obj.GeoRels[i] as GeoRel;
            if (geoRel.GeoObject == geoObject)
            {
                (obj as Entities.Object).GeoRels.RemoveAt(i);
                (geoObject as GeoObject).GeoRels.Remove(geoRel);
                // Object is nulled but GeoObject is kept, so the returned link still identifies
                // the geo object it held.
                geoRel.Object = null;
                if (geoRel.GeoObjectId != 0)
                    _NHSession.Delete(
                    geoRel);
                _NHSession.Flush();
                return geoRel;
            }
        }
        return null;
    }

    /// <summary>
    /// Symbol and SymbolId are cleared on every move. If the old owner had no link, removedGeoRel
    /// is null and the geo object is still added to the new owner. The result follows
    /// AddGeoObject's rules, including null when the new owner already holds the geo object.
    /// </summary>
    public IGeoRel MoveGeoObjectToObject(IGeoObject geoObject, IObject oldObject, IObject newObject, out IGeoRel removedGeoRel)
    {
        removedGeoRel = RemoveGeoObject(geoObject, oldObject) as GeoRel;
        geoObject.SymbolId = null;
        geoObject.Symbol = null;
        return AddGeoObject(geoObject, newObject);
    }

    public void DeleteGeoObject(IGeoObject geoObject) => DeleteGeoObject(geoObject, "DeleteGeoObject()");

    /// <summary>
    /// A geo object is deleted through its backing object; DeleteObject handles the geo data and
    /// the delete event.
    /// </summary>
    public void DeleteGeoObject(IGeoObject geoObject, string userInterfacePart)
    {
        DeleteObject(geoObject.Object, userInterfacePart);
    }

    /// <summary>
    /// A rule fits two different classes when it links them as parent and child in either
    /// direction. For two objects of the same class, only a rule whose parent and child are both
    /// that class fits. Example: classes 5 and 7 with rule parent 7, child 5 are valid, while
    /// classes 5 and 5 with that rule are not. Any null argument gives false.
    /// </summary>
    public bool IsRelationValid(IClassDef classA, IClassDef classB, IRelationRule relationRule)
    {
        if (classA == null || classB == null || relationRule == null)
            return false;
        if (classA.MetaId == classB.MetaId)
        {
            if (relationRule.ParentId != classA.MetaId ||
                relationRule.ChildId != classA.MetaId)
                return false;
        }
        else
        {
            if (relationRule.ParentId != classA.MetaId ||
                relationRule.ChildId != classB.MetaId)
            {
                if (relationRule.ParentId != classB.MetaId ||
                    relationRule.ChildId != classA.MetaId)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Builds an ObjectRel between two different objects according to the selected rule, links it
    /// into the rule's definition and both objects' collections, and records a RelationCreated
    /// event attached to parent and child. Nothing here saves the relation. Null is returned for
    /// null input, an object related to itself, or a rule that does not fit the two classes.
    /// </summary>
    public IObjectRel CreateObjectRelation(IObject objectA, IObject objectB,
        Zentafen.Db.Common.DAO.RelationSelection relationSelection, string uiPart,
        bool saveEvent = false)
    {
        if (objectA == null || objectB == null ||
            relationSelection.RelationRule == null || objectA.ObjectId == objectB.ObjectId)
            return null;

        var rule = relationSelection.RelationRule as RelationRule;
        Entities.Object parent;
        Entities.Object child;

        if (objectA.ClassId == objectB.ClassId)
        {
            // Within one class the direction cannot come from the classes, so the selected name
            // decides. If it equals the definition's ParentText, objectA is the parent; otherwise
            // objectB is.
            parent = relationSelection.Name == rule.RelationDef.ParentText
                ? objectA as Entities.Object
                : objectB as Entities.Object;
            child = parent == objectA ? objectB as Entities.Object : objectA as Entities.Object;
            // For same-class objects, the rule must be a self-relation of that class.
            if (rule.ParentId != objectA.ClassId ||
                rule.ChildId != objectA.ClassId)
                return null;
        }
        else if (rule.ParentId == objectA.ClassId && rule.ChildId == objectB.ClassId)
        {
            parent = objectA as Entities.Object;
            child = objectB as Entities.Object;
        }
        else if (rule.ParentId == objectB.ClassId && rule.ChildId == objectA.ClassId)
        {
            parent = objectB as Entities.Object;
            child = objectA as Entities.Object;
        }
        else
        {
            return null;
        }
        var objectRel = new ObjectRel
        {
            Meta = rule.RelationDef,
            Parent = parent,
            Child = child,
            ParentId = parent.ObjectId,
            ChildId = child.ObjectId,
            MetaId = rule.RelationDef.MetaId
        };
        rule.RelationDef.ObjectRels.Add(objectRel);
        parent.Children.Add(objectRel);
        child.Parent.Add(objectRel);
        // The relation text is phrased from objectA's side: ParentText when objectA ended up as
        // parent, ChildText otherwise. The description always reads objectA's id, the text, then
        // objectB's id.
        var text = objectA == parent ? rule.RelationDef.ParentText : rule.RelationDef.ChildText;
        string description;
        // Import sessions name the import source in the description; otherwise the UI part is
        // named.
        if (CurrentZentafenSession is { } session && session.Type.IsImport())
        {
            description = string.Format(Strings.NewRelation_0_1_2_ByImportOf_3, objectA.PublicId,
                text, objectB.PublicId, session.Source);
        }
        else
        {
            description = string.Format(Strings.NewRelation_0_1_2_At_3, objectA.PublicId,
                text, objectB.PublicId, uiPart);
        }
        CreateCreateRelationEvent(
            description,
            parent, child
            );
        return objectRel;
    }

    /// <summary>
    /// Finds this rule's relation between the two objects in either direction and removes it from
    /// objA's point of view. Nothing happens if there is none.
    /// </summary>
    public void DeleteObjectRel(IObject objA, IObject objB, IRelationRule rRule, string userInterfacePart)
    {
        var objectRel = rRule.RelationDef.ObjectRels.FirstOrDefault(or => (or.ParentId == objA.ObjectId && or.ChildId == objB.ObjectId)
               || (or.ParentId == objB.ObjectId && or.ChildId == objA.ObjectId));
        if (objectRel != null)
        {
            DeleteObjectRel(objectRel, objA, userInterfacePart);
        }
    }

    public void DeleteObjectRel(IObjectRel objectRel, IObject obj, string userInterfacePart)
    {
        // Acts only when obj is one end of the relation. deleteFromParent tells which end it is,
        // and the event is attached to that end. The relation leaves the definition and both
        // objects' collections before the event is built and the row is deleted.
        var deleteFromParent = objectRel.ParentId == obj.ObjectId;
        if (deleteFromParent || objectRel.ChildId == obj.ObjectId)
        {
            var parentObj = objectRel.Parent as Entities.Object;
            var childObj = objectRel.Child as Entities.Object;
            ((RelationDef)objectRel.Meta).ObjectRels.Remove(objectRel as ObjectRel);
            parentObj.Children.Remove(objectRel as ObjectRel);
            childObj.Parent.Remove(objectRel as ObjectRel);
            CreateDeleteRelationEvent(objectRel, deleteFromParent, userInterfacePart);
            _NHSession.Delete(objectRel);
        }
    }

    #endregion IDataDAO members

    #region Event creation
    /// <summary>
    /// Writes every event in this class. When the current session disables events, each object is
    /// passed to DbEventDispatcher.Force instead and null is returned, so every caller must
    /// tolerate a null event. Otherwise the event is authored by _currentUser, which must then be
    /// set, and is linked to each object. Null eventObjects gives an event with no linked objects.
    /// </summary>
    private IEvent BuildNewEvent(string description,
        IEnumerable<IObject> eventObjects, EventType eventType)
    {
        if (CurrentZentafenSession != null && CurrentZentafenSession.DisableEvents)
        {
            foreach (var obj in eventObjects ?? Enumerable.Empty<IObject>())
            {
                DbEventDispatcher.Force(obj);
            }
            return null;
        }
        var ev = new Event(true, eventType)
        {
            Object = _currentUser,
            ObjectId = _currentUser.ObjectId,
            Time = DateTime.Now,
            Description = description
        };
        // The event is saved before ConnectEventToObject copies its EventId into the link rows.
        _NHSession.Save(ev);
        if (eventObjects != null)
        {
            foreach (var eventObj in eventObjects)
            {
                ConnectEventToObject(ev, eventObj);
            }
        }
        return ev;
    }

    private void ConnectEventToObject(IEvent newEvent, IObject eventObject)
    {
        // The link is added to both the event's and the object's collections, keeping both sides
        // consistent for the rest of the session, and then saved.
        var objEventRel = new ObjectEventRel
        {
            Event = newEvent as Event,
            EventId = newEvent.EventId,
            Object = eventObject as Entities.Object,
            ObjectId = eventObject.ObjectId
        };
        (newEvent as Event).ObjectEventRels.Add(objEventRel);
        (eventObject as Entities.Object).ObjectEventRels.Add(objEventRel);
        _NHSession.Save(objEventRel);
    }

    /// <summary>
    /// With no current session, returns null and records nothing. In an import session, the first
    /// call creates one ObjectCreated event and stores it on the session, and later calls link
    /// their objects to that same event. If events are disabled, ImportSessionEvent stays null and
    /// each later call builds again. A UI session writes a new event per call, and any other
    /// session type throws InvalidOperationException.
    /// </summary>
    public IEvent CreateCreateObjectEvent(IEnumerable<IObject> eventObjects)
    {
        if (CurrentZentafenSession != null)
        {
            var type = CurrentZentafenSession.Type;
            if (type.IsImport())
            {
                if (CurrentZentafenSession.ImportSessionEvent == null)
                {
                    var description = string.Format(Strings.ObjectCreatedByImportOf_0, CurrentZentafenSession.Source);

                    CurrentZentafenSession.ImportSessionEvent =
                        BuildNewEvent(description, eventObjects, EventType.ObjectCreated);
                }
                else
                {
                    foreach (var obj in eventObjects)
                    {
                        ConnectEventToObject(CurrentZentafenSession.ImportSessionEvent, obj);
                    }
                }
                return CurrentZentafenSession.ImportSessionEvent;
            }
            if (type == DataSessionType.UISession)
            {
                var description = string.Format(Strings.ObjectCreatedDuringSession_0_In_1, CurrentZentafenSession.SessionObject.Name, CurrentZentafenSession.Source);
                return BuildNewEvent(description, eventObjects, EventType.ObjectCreated);

            }
            throw new InvalidOperationException(
            "Specified session is not supported.");
        }
        return null;
    }

    private IEvent CreateCreateRelationEvent(string description, IObject object0,
        IObject object1)
    {
        var eventObjects = new List<IObject>() { object0, object1 };
        // The event is linked to both ends of the relation.
        return BuildNewEvent(description, eventObjects, EventType.RelationCreated);
    }

    public IEvent CreateEditObjectEvent(string description, IObject obj)
    {
        // Wraps BuildNewEvent for a single object with type ObjectAttributeEdited.
        return BuildNewEvent(description, new List<IObject> { obj },
            EventType.ObjectAttributeEdited);
    }

    public IEvent CreateEditObjectsEvent(string description, IEnumerable<IObject> eventObjects, EventType eventType)
    {
        return BuildNewEvent(description, eventObjects, eventType);
    }

    /// <summary>
    /// Builds the description from the attribute label and its previous value, using NoOldValue
    /// when the old value is blank. Example: old value "Red" appends the OldValue_0 text formatted
    /// with "Red" after a space. Import sessions name their source instead of using the plain
    /// edited text.
    /// </summary>
    private void CreateEditObjectEventFromOldValue(IAttribute attribute, string oldValue)
    {
        string valueText;
        if (string.IsNullOrWhiteSpace(oldValue))
        {
            valueText = Strings.NoOldValue;
        }
        else
        {
            valueText = string.Format(Strings.OldValue_0, oldValue);
        }
        string description;
        if (CurrentZentafenSession is { } session && session.Type.IsImport())
        {
            description = string.Format(Strings._0_EditedByImportOf_1, attribute.Label, session.Source) + " "
                + valueText;
        }
        else
        {
            description = string.Format(Strings._0_Edited, attribute.Label) + " "
                + valueText;
        }
        CreateEditObjectEvent(
            description,
            attribute.Object
            );
    }

    /// <summary>
    /// The wording depends on which side is null: set, removed or changed. Both being null is not
    /// allowed, because newSubClass.Name would then be dereferenced.
    /// </summary>
    private void CreateChangeSubclassEvent(IObject obj, ISubClassDef oldSubClass, ISubClassDef newSubClass)
    {
        string message;
        if (oldSubClass == null)
        {
            message = string.Format(Strings.Subclass_0_wasSet, newSubClass.Name);
        }
        else if (newSubClass == null)
        {
            message = string.Format(Strings.Subclass_0_removed, oldSubClass.Name);
        }
        else
        {
            message = string.Format(Strings.Subclass_0_wasChangedTo_1, oldSubClass.Name, newSubClass.Name);
        }
        BuildNewEvent(message, new List<IObject> { obj }, EventType.ObjectChangeSubClass);
    }

    private IEvent CreateDeleteObjectEvent(string userInterfacePart, IObject obj)
    {
        // Snapshots the object's class, subclass and ids into a DeletedObject before the object is
        // deleted.
        var deleteMetaInstance = new DeletedObject
        {
            Class = obj.ClassName,
            ObjectId = obj.ObjectId,
            PublicId = obj.PublicId,
            SubClass = obj.SubClassName
        };
        Event evt;
        string description;
        // A geo object's event is linked to its owners, skipping any with PublicId -1. Any other
        // object gets an event with no linked objects.
        if (obj.Class.MetaId == _dbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassGeoObjectMetaId))
        {
            description = string.Format(Strings.GeoObject_Deleted_At_0, userInterfacePart);
            var relObjs = obj.GeoObject[0].GeoRels.Select(gr => gr.Object).Where(o => o.PublicId != -1);
            evt = BuildNewEvent(description, relObjs, EventType.ObjectDeleted) as Event;
        }
        else
        {
            description = string.Format(Strings.Object_Deleted_At_0, userInterfacePart);
            evt = BuildNewEvent(description, null, EventType.ObjectDeleted) as Event;
        }
        // With events disabled, nothing is recorded and null is returned.
        if (evt == null) return null;
        // The DeletedObject is saved only after it is tied to the saved event, and its presence
        // keeps that event from being removed in DeleteObject's cleanup.
        evt.DeletedObjects.Add(deleteMetaInstance);
        deleteMetaInstance.Event = evt;
        deleteMetaInstance.EventId = evt.EventId;
        _NHSession.Save(deleteMetaInstance);
        return evt;
    }

    private void CreateDeleteRelationEvent(IObjectRel objectRel, bool deleteFromParent, string userInterfacePart)
    {
        var relationText = deleteFromParent ? objectRel.Meta.ParentText : objectRel.Meta.ChildText;
        var publicId = deleteFromParent ? objectRel.Child.PublicId : objectRel.Parent.PublicId;
        var description = string.Format(Strings.Relation_0_1_DeletedAt_2, relationText, publicId, userInterfacePart);
        var eventObject = deleteFromParent ? objectRel.Parent : objectRel.Child;
        BuildNewEvent(description, [eventObject], EventType.RelationDeleted);

    }

    /// <summary>
    /// Returns whether an event was written. BLOB attributes always produce a description; Text
    /// attributes only when the first free text is non-blank; other types when at least one value
    /// is non-blank, with those values joined by ", " (for example "3, 7"). DeleteAttributeValue
    /// skips the deletion when this returns false.
    /// </summary>
    private bool CreateDeleteAttributeEvent(IAttribute attribute, bool fromSubClassChange)
    {
        string description = null;
        if (attribute.AttributeDef.ZentafenDataType == ZentafenDataType.BLOB)
        {
            var attrObj = attribute.BinaryAttributeValues.FirstOrDefault();
            if (fromSubClassChange)
            {
                description = string.Format(Strings._0_RemovedNewSubClass_BinaryValue, attribute.Label);
            }
            else
            {
                description = string.Format(Strings._0_Removed_BinaryValue, attribute.Label);
            }
        }
        else if (attribute.AttributeDef.ZentafenDataType == ZentafenDataType.Text)
        {
            var attrObj = attribute.FreeTexts.FirstOrDefault();
            if (attrObj != null && !string.IsNullOrWhiteSpace(attrObj.Text))
            {
                if (fromSubClassChange)
                {
                    description = string.Format(Strings._0_RemovedNewSubClass_LongTextValue, attribute.Label);
                }
                else
                {
                    description = string.Format(Strings._0_Removed_LongTextValue, attribute.Label);
                }
            }
        }
        else
        {
            var oldValues = from av in attribute.AttributeValues
                            where !string.IsNullOrWhiteSpace(av.Value)
                            select av.Value;
            var oldValuesText = string.Join(", ", oldValues);
            if (!string.IsNullOrWhiteSpace(oldValuesText))
            {
                if (fromSubClassChange)
                {
                    description = string.Format(Strings._0_RemovedNewSubClass_Value_1, attribute.Label, oldValuesText);
                }
                else
                {
                    description = string.Format(Strings._0_Removed_Value_1, attribute.Label, oldValuesText);
                }
            }
        }
        if (string.IsNullOrEmpty(description)) return false;
        BuildNewEvent(
        description,
        [attribute.Object], EventType.ObjectAttributeEdited);
        return true;
    }

    public void CreateReconnectGeoObjectEvent()
    {
    }

    public void CreateEditGeoObjectEvent()
    {
    }
    #endregion Private Methods

    #region Attribute manipulation

    public void DeleteAttributeValue(IObject obj, int attributeMetaId)
    {
        // When GetAttribute returns null, nothing happens.
        var attribute = obj.GetAttribute(attributeMetaId, AttributeHandling.CancelIfNotPresent);
        if (attribute != null)
            DeleteAttributeValue(attribute);
    }

    /// <summary>
    /// Values are removed only when CreateDeleteAttributeEvent reports something, so an attribute
    /// holding only blank values keeps them. Each collection is copied to a list and cleared, then
    /// each former member is detached and deleted. The Attribute row itself stays.
    /// </summary>
    public void DeleteAttributeValue(IAttribute attribute)
    {
        if (!CreateDeleteAttributeEvent(attribute, false))
            return;

        var attributeValues = attribute.AttributeValues.ToList();
        attribute.AttributeValues.Clear();
        foreach (var av in attributeValues)
        {
            av.Attribute = null;
            _NHSession.Delete(av);
        }

        var bAttributeValues = attribute.BinaryAttributeValues.ToList();
        attribute.BinaryAttributeValues.Clear();
        foreach (var bav in bAttributeValues)
        {
            bav.Attribute = null;
            _NHSession.Delete(bav);
        }
        var freeTexts = attribute.FreeTexts.ToList();
        attribute.FreeTexts.Clear();
        foreach (var ft in freeTexts)
        {
            ft.Attribute = null;
            _NHSession.Delete(ft);
        }
    }

    /// <summary>
    /// Used for setting the value of binary attributes (EG: Picture)
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="attributeMetaId"></param>
    /// <param name="blob"></param>
    /// <param name="reference"></param>
    /// <param name="handling"></param>
    public void SetAttributeValue(IObject obj, int attributeMetaId, byte[] blob,
        string reference, AttributeHandling handling)
    {
        var attribute = (Entities.Attribute)obj.GetAttribute(attributeMetaId, handling);
        SetAttributeValue(attribute, blob, reference, handling);
    }

    public void SetAttributeValue(IAttribute attribute, byte[] blob, string reference, AttributeHandling handling)
    {
        // The MIME type comes from the extension of reference. Example: "scan.png" passes ".png"
        // to MimeTypes.GetMimeType.
        SetAttributeValue(attribute, blob, reference, MimeTypes.GetMimeType(Path.GetExtension(reference)), handling);
    }

    /// <summary>
    /// For BLOB attributes, updates Reference and MimeType on the first binary value, which must
    /// exist. An edit event is written only for a persisted object when a current user is set.
    /// Other data types are ignored unless handling is ThrowIfNotPresent.
    /// </summary>
    public void SetAttributeValue(IAttribute attribute, byte[] blob, string reference, string mimeType, AttributeHandling handling)
    {
        var attr = (Entities.Attribute)attribute;
        if (attribute.AttributeDef.ZentafenDataType == ZentafenDataType.BLOB)
        {
            var binAttrVal = attr.BinaryAttributeValues.First();
            binAttrVal.Reference = reference;
            binAttrVal.MimeType = mimeType;
            if (attr.Object.ObjectId > 0 && _currentUser != null)
            {
                var description = string.Format(Strings._0_EditedBinaryValue, attribute.Label);
                CreateEditObjectEvent(description, attr.Object);
            }
        }
        else
        {
            if (handling == AttributeHandling.ThrowIfNotPresent)
                throw new InvalidOperationException("Trying to set Attribute value of wrong datatype.");
        }
    }

    public void SetAttributeValue(IObject obj, int attributeMetaId, bool? value, AttributeHandling handling)
    {
        var attr = (Entities.Attribute)obj.GetAttribute(attributeMetaId, handling);
        SetAttributeValue(attr, value, handling);
    }

    public void SetAttributeValue(IAttribute attribute, bool? value, AttributeHandling handling) =>
        SetAttributeValueFromString((Entities.Attribute)attribute, value.BoolToString(), ZentafenDataType.Boolean, handling);

    public void SetAttributeValue(IObject obj, int attributeMetaId, DateTime? value, AttributeHandling handling)
    {
        var attr = (Entities.Attribute)obj.GetAttribute(attributeMetaId, handling);
        SetAttributeValue(attr, value, handling);
    }

    public void SetAttributeValue(IAttribute attribute, DateTime? value, AttributeHandling handling) =>
       SetAttributeValueFromString((Entities.Attribute)attribute, value.DateToString(), ZentafenDataType.Date, handling);

    public void SetAttributeValue(IObject obj, int attributeMetaId, int? value, AttributeHandling handling)
    {
        var attr = (Entities.Attribute)obj.GetAttribute(attributeMetaId, handling);
        SetAttributeValue(attr, value, handling);
    }

    public void SetAttributeValue(IAttribute attribute, int? value, AttributeHandling handling) =>
       SetAttributeValueFromString((Entities.Attribute)attribute, value.IntToString(), ZentafenDataType.Integer, handling);

    public void SetAttributeValue(IObject obj, int attributeMetaId, double? value, AttributeHandling handling)
    {
        var attr = (Entities.Attribute)obj.GetAttribute(attributeMetaId, handling);
        SetAttributeValue(attr, value, handling);
    }

    public void SetAttributeValue(IAttribute attribute, double? value, AttributeHandling handling) =>
        SetAttributeValueFromString((Entities.Attribute)attribute, value.DecimalToString(), ZentafenDataType.Decimal, handling);

    public void SetAttributeValue(IObject obj, int attributeMetaId, string value, AttributeHandling handling)
    {
        var attr = (Entities.Attribute)obj.GetAttribute(attributeMetaId, handling);
        SetAttributeValue(attr, value, handling);
    }

    public void SetAttributeValueFromString(IObject obj, int attributeMetaId, string value, bool skipValidation)
    {
        // Looks the attribute up with AttributeHandling.None, then converts the string according
        // to the attribute's type.
        var attr = (Entities.Attribute)obj.GetAttribute(attributeMetaId, AttributeHandling.None);
        SetAttributeValueFromString(attr, value, skipValidation);
    }

    /// <summary>
    /// String, Password and Path values go into the first AttributeValue and log the old value for
    /// persisted objects with a current user, even when it is unchanged. Text goes into the first
    /// FreeText and is logged without the old value. Other types are ignored unless handling is
    /// ThrowIfNotPresent.
    /// </summary>
    public void SetAttributeValue(IAttribute attr, string value, AttributeHandling handling)
    {
        var attribute = (Entities.Attribute)attr;
        switch (attribute.AttributeDef.ZentafenDataType)
        {
            case ZentafenDataType.Password:
            case ZentafenDataType.String:
            case ZentafenDataType.Path:
                var attrVal = attribute.AttributeValues.First();
                var oldValue = attrVal.Value;
                attrVal.Value = value;
                if (attribute.Object.ObjectId > 0 && _currentUser != null)
                {
                    CreateEditObjectEventFromOldValue(
                        attribute, oldValue);
                }
                break;
            case ZentafenDataType.Text:
                var freeText = attribute.FreeTexts.First();
                freeText.Text = value;
                if (attribute.Object.ObjectId > 0 && _currentUser != null)
                {
                    var description = string.Format(Strings._0_EditedLongTextValue, attribute.Label);
                    CreateEditObjectEvent(description, attribute.Object);
                }
                break;
            default:
                if (handling == AttributeHandling.ThrowIfNotPresent)
                    throw new InvalidOperationException("Trying to set Attribute value of wrong dataType.");
                break;
        }
    }

    /// <summary>
    /// With skipValidation, the attribute's own type is passed as the expected type, so the check
    /// in the private overload always passes and the raw string goes unconverted into the first
    /// AttributeValue. Otherwise the string is parsed per type and routed to the typed setters with
    /// CreateIfNotPresent. Types not listed in the switch are left unchanged.
    /// </summary>
    public void SetAttributeValueFromString(IAttribute attribute, string stringValue, bool skipValidation)
    {
        if (skipValidation)
        {
            SetAttributeValueFromString((Entities.Attribute)attribute, stringValue, attribute.AttributeDef.ZentafenDataType, AttributeHandling.None);
        }
        else
        {
            switch (attribute.AttributeDef.ZentafenDataType)
            {
                // These types cannot be set from a plain string here and raise
                // NotSupportedException.
                case ZentafenDataType.BLOB:
                case ZentafenDataType.Character:
                case ZentafenDataType.Counter:
                case ZentafenDataType.Text:
                    throw new NotSupportedException("Trying to import Attribute of wrong datatype.");

                case ZentafenDataType.Boolean:

                    var boolVal = stringValue.StringToBool();
                    SetAttributeValue(attribute, boolVal, AttributeHandling.CreateIfNotPresent);
                    break;
                case ZentafenDataType.Date:
                    var dateTimeVal = stringValue.StringToDate();

                    SetAttributeValue(attribute, dateTimeVal, AttributeHandling.CreateIfNotPresent);
                    break;

                case ZentafenDataType.Decimal:
                    var doubleVal = stringValue.StringToDecimal();
                    SetAttributeValue(attribute, doubleVal, AttributeHandling.CreateIfNotPresent);
                    break;

                case ZentafenDataType.Integer:
                    var intVal = stringValue.StringToInt();
                    SetAttributeValue(attribute, intVal, AttributeHandling.CreateIfNotPresent);
                    break;

                case ZentafenDataType.Password:
                case ZentafenDataType.String:
                    SetAttributeValue(attribute, stringValue, AttributeHandling.CreateIfNotPresent);
                    break;
                case ZentafenDataType.Path:
                    // A Path value must pass UtilFunctions.IsPathValid; a failure raises
                    // FileNotFoundException with the value as the file name.
                    if (!UtilFunctions.IsPathValid(stringValue))
                    {
                        throw new FileNotFoundException(Strings.InvalidValue, stringValue);
                    }
                    SetAttributeValue(attribute, stringValue, AttributeHandling.CreateIfNotPresent);
                    break;
            }
        }
    }

    /// <summary>
    /// Writes only when the attribute's data type equals expectedDataType. An edit event is
    /// recorded only when the ordinal comparison shows a change and the object is persisted with a
    /// current user, so setting "5" over "5" adds no history.
    /// </summary>
    private void SetAttributeValueFromString(Entities.Attribute attribute, string value, ZentafenDataType expectedDataType, AttributeHandling handling)
    {
        if (attribute.AttributeDef.ZentafenDataType == expectedDataType)
        {
            var oldValue = attribute.AttributeValues.First().Value;
            attribute.AttributeValues.First().Value = value;
            if ((string.CompareOrdinal(oldValue, value) != 0) && (attribute.Object.ObjectId > 0 && _currentUser != null))
                CreateEditObjectEventFromOldValue(attribute, oldValue);
        }
        else
        {
            if (handling == AttributeHandling.ThrowIfNotPresent)
                throw new InvalidOperationException("Trying to set Attribute value of wrong dataType.");
        }
    }

    public void SetAttributeValues(IObject obj, int attributeMetaId, IEnumerable<int> values, AttributeHandling handling)
    {
        var attr = (Entities.Attribute)obj.GetAttribute(attributeMetaId, handling);
        SetAttributeValues(attr, values, handling);
    }

    /// <summary>
    /// Reconciles the stored values with values, and requires an Integer attribute with
    /// MultipleAllowed. Stored values absent from the new set are either dropped (rows with
    /// non-zero AttributeId leave the collection) or kept for reuse (rows with AttributeId 0). Each
    /// new value not yet stored fills a reusable row or a new one. Example: stored 1 and 2, new 2
    /// and 3: 1 goes, 2 stays, 3 is written. The old values are logged before the change.
    /// </summary>
    public void SetAttributeValues(IAttribute attribute, IEnumerable<int> values, AttributeHandling handling)
    {
        var attr = (Entities.Attribute)attribute;
        if (attr.AttributeDef.ZentafenDataType != ZentafenDataType.Integer)
        {
            if (handling == AttributeHandling.ThrowIfNotPresent)
                throw new InvalidOperationException("Trying to set Attribute value of wrong dataType.");
            return;
        }
        if (!attr.AttributeDef.MultipleAllowed)
            throw new InvalidOperationException("Trying to set multiple values on Attribute not capable of this.");
        var attvals = attr.AttributeValues.ToList();
        IList<Entities.AttributeValue> unUsedValues = new List<Entities.AttributeValue>();
        IList<string> oldValues = new List<string>();
        foreach (var attval in attvals)
        {
            if (!string.IsNullOrWhiteSpace(attval.Value))
                oldValues.Add(attval.Value);
            // Every stored value must parse as an integer, because .Value on an empty nullable
            // throws InvalidOperationException.
            var oldInt = attval.Value.StringToInt().Value;
            if (values.All(v => v != oldInt))
            {
                if (attval.AttributeId == 0)
                    unUsedValues.Add(attval);
                else
                    attr.AttributeValues.Remove(attval);
            }
        }
        if (attr.Object.ObjectId > 0 && _currentUser != null)
        {
            var oldValuesText = string.Join(", ", oldValues);
            CreateEditObjectEventFromOldValue(attr, oldValuesText);
        }
        foreach (var newValue in values)
        {
            // The check runs against the snapshot taken before removals, so values already stored
            // are not added twice.
            if (!attvals.Any(av =>
            av.Value.StringToInt() == newValue))
            {
                Entities.AttributeValue attVal;
                if (unUsedValues.Count > 0)
                {
                    attVal = unUsedValues.First();
                    unUsedValues.RemoveAt(0);
                }
                else
                {
                    attVal = new Entities.AttributeValue();
                    attVal.Attribute = attr;
                    attr.AttributeValues.Add(attVal);
                }
                attVal.Value = ((int?)newValue).IntToString();
            }
        }
    }

    public void SetAttributeValues(IObject obj, int attributeMetaId, IEnumerable<double> values, AttributeHandling handling)
    {
        var attr = (Entities.Attribute)obj.GetAttribute(attributeMetaId, handling);
        SetAttributeValues(attr, values, handling);
    }

    /// <summary>
    /// Applies the same reconciliation to Decimal attributes, comparing doubles for exact equality.
    /// </summary>
    public void SetAttributeValues(IAttribute attribute, IEnumerable<double> values, AttributeHandling handling)
    {
        var attr = (Entities.Attribute)attribute;
        if (attr.AttributeDef.ZentafenDataType != ZentafenDataType.Decimal)
        {
            if (handling == AttributeHandling.ThrowIfNotPresent)
                throw new InvalidOperationException("Trying to set Attribute value of wrong dataType.");
            return;
        }
        if (!attr.AttributeDef.MultipleAllowed)
            throw new InvalidOperationException("Trying to set multiple values on Attribute not capable of this.");
        var attvals = attr.AttributeValues.ToList();
        IList<Entities.AttributeValue> unUsedValues = new List<Entities.AttributeValue>();
        IList<string> oldValues = new List<string>();
        foreach (var attval in attvals)
        {
            if (!string.IsNullOrWhiteSpace(attval.Value))
                oldValues.Add(attval.Value);
            var oldDouble = attval.Value.StringToDecimal().Value;
            if (values.All(v => v != oldDouble))
            {
                if (attval.AttributeId == 0)
                    unUsedValues.Add(attval);
                else
                    attr.AttributeValues.Remove(attval);
            }
        }
        if (attr.Object.ObjectId > 0 && _currentUser != null)
        {
            var oldValuesText = string.Join(", ", oldValues);
            CreateEditObjectEventFromOldValue(attr, oldValuesText);
        }
        foreach (var newValue in values)
        {
            if (!attvals.Any(av =>
            av.Value.StringToDecimal() == newValue))
            {
                Entities.AttributeValue attVal;
                if (unUsedValues.Count > 0)
                {
                    attVal = unUsedValues.First();
                    unUsedValues.RemoveAt(0);
                }
                else
                {
                    attVal = new Entities.AttributeValue();
                    attVal.Attribute = attr;
                    attr.AttributeValues.Add(attVal);
                }
                attVal.Value = ((double?)newValue).DecimalToString();
            }
        }
    }

    public void SetAttributeValues(IObject obj, int attributeMetaId, IEnumerable<string> values, AttributeHandling handling)
    {
        var attr = (Entities.Attribute)obj.GetAttribute(attributeMetaId, handling);
        SetAttributeValues(attr, values, handling);
    }

    /// <summary>
    /// Applies the same reconciliation to String attributes. Here dropped persisted rows are also
    /// deleted from the session, new rows get the attribute's AttributeId, and values are matched
    /// with string.Compare.
    /// </summary>
    public void SetAttributeValues(IAttribute attr, IEnumerable<string> values, AttributeHandling handling)
    {
        var attribute = (Entities.Attribute)attr;
        if (attribute.AttributeDef.ZentafenDataType != ZentafenDataType.String)
        {
            if (handling == AttributeHandling.ThrowIfNotPresent)
                throw new InvalidOperationException("Trying to set Attribute value of wrong dataType.");
            return;
        }
        if (!attribute.AttributeDef.MultipleAllowed)
            throw new InvalidOperationException("Trying to set multiple values on Attribute not capable of this.");
        var attvals = attribute.AttributeValues.ToList();
        IList<Entities.AttributeValue> unUsedValues = new List<Entities.AttributeValue>();
        IList<string> oldValues = new List<string>();
        foreach (var oldValue in attvals)
        {
            if (!string.IsNullOrWhiteSpace(oldValue.Value))
                oldValues.Add(oldValue.Value);
            if (values.All(v => string.Compare(v, oldValue.Value) != 0))
            {
                if (oldValue.AttributeId == 0)
                    unUsedValues.Add(oldValue);
                else
                {
                    attribute.AttributeValues.Remove(oldValue);
                    _NHSession.Delete(oldValue);
                }
            }
        }
        if (attribute.Object.ObjectId > 0 && _currentUser != null)
        {
            var oldValuesText = string.Join(", ", oldValues);
            CreateEditObjectEventFromOldValue(attribute, oldValuesText);
        }
        foreach (var newValue in values)
        {
            if (!attvals.Any(av =>
            string.Compare(av.Value, newValue) == 0))
            {
                Entities.AttributeValue attVal;
                if (unUsedValues.Count > 0)
                {
                    attVal = unUsedValues.First();
                    attVal.Value = newValue;
                    unUsedValues.RemoveAt(0);
                }
                else
                {
                    attVal = new Entities.AttributeValue();
                    attVal.Attribute = attribute;
                    attVal.AttributeId = attribute.AttributeId;
                    attVal.Value = newValue;
                    attribute.AttributeValues.Add(attVal);
                }
            }
        }
    }

    /// <summary>
    /// Deletes the value rows and then the attribute: the first FreeText for Text, the first binary
    /// value for BLOB, and every AttributeValue otherwise. Removing the attribute from the object's
    /// list is what lets DeleteObject's loop finish.
    /// </summary>
    private void DeleteAttribute(IObject obj, IAttribute attr)
    {
        var attribute = (Entities.Attribute)attr;
        if (attribute.AttributeDef.ZentafenDataType == ZentafenDataType.Text)
        {
            if (attribute.FreeTexts != null && attribute.FreeTexts.Count > 0)
                _NHSession.Delete(attr.FreeTexts[0]);
        }
        else if (attribute.AttributeDef.ZentafenDataType == ZentafenDataType.BLOB)
        {
            if (attribute.BinaryAttributeValues != null && attribute.BinaryAttributeValues.Count > 0)
                _NHSession.Delete(attribute.BinaryAttributeValues[0]);
        }
        else if (attribute.AttributeValues != null)
        {
            foreach (var av in attribute.AttributeValues)
            {
                _NHSession.Delete(av);
            }
        }
        ((Entities.Object)obj).Attributes.Remove(attribute);
        _NHSession.Delete(attribute);
    }

    /// <summary>
    /// Gives each Counter attribute that lacks exactly one non-blank value the next number from the
    /// Counter row keyed by its definition's MetaId, then stores that number back. Example:
    /// CurrentObjectId 41 sets the value to "42" and updates the row to 42; when no row exists, the
    /// value is 1 and a row is inserted. Any exception is logged and swallowed, so counters handled
    /// before a failure keep their new numbers.
    /// </summary>
    public void SetCounterValuesForObject(IObject inObj)
    {
        var obj = inObj as Entities.Object;
        if (obj == null)
            return;
        try
        {
            var counterAttributes = obj.Attributes.Where(a => a.AttributeDef.ZentafenDataType == ZentafenDataType.Counter);
            foreach (var counterAttribute in counterAttributes)
            {
                if (counterAttribute.AttributeValues.Count != 1 || string.IsNullOrWhiteSpace(counterAttribute.AttributeValues[0].Value))
                {
                    var newRow = false;
                    var command = _NHSession.Connection.CreateCommand();
                    command.CommandText = "SELECT \"CurrentObjectId\" FROM \"Counter\" WHERE \"MetaId\" ="
                        + counterAttribute.AttributeDef.MetaId;
                    int newInt;
                    var res = command.ExecuteScalar();
                    if (res == null || res == DBNull.Value)
                    {
                        newInt = 1;
                        newRow = true;
                    }
                    else
                    {
                        newInt = Convert.ToInt32(res) + 1;
                    }
                    // The first AttributeValue receives the number. An attribute with no value
                    // rows makes First() throw, which lands in the catch.
                    counterAttribute.AttributeValues.First().Value = newInt.ToString();
                    if (!newRow)
                    {
                        command = _NHSession.Connection.CreateCommand();
                        command.CommandText = "UPDATE \"Counter\" SET \"CurrentObjectId\" ="
                            + " " + newInt
                            + " WHERE \"MetaId\" =" + counterAttribute.AttributeDef.MetaId;
                        // Exactly one affected row is expected; any other count throws into the
                        // catch.
                        if (command.ExecuteNonQuery() != 1)
                            throw new ApplicationException(
                                "Something went wrong when update Counter in DB");
                    }
                    else
                    {
                        command = _NHSession.Connection.CreateCommand();
                        command.CommandText = "INSERT INTO \"Counter\" VALUES ("
                            + counterAttribute.AttributeDef.MetaId + ", " + newInt + ")";

                        if (command.ExecuteNonQuery() != 1)
                            throw new ApplicationException(
                                "Something went wrong when inserting Counter in DB");
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
        }
    }
    #endregion Attribute manipulation

    #region Utility
    /// <summary>
    /// Copies the owner's id, MetaId, geometry and, when present, SymbolId from the cache and ties
    /// the result to the event. The caller saves it and adds it to the event's collection.
    /// </summary>
    public IHistoricGeoObject MakeHistoricGeoObject(IGeoObjectCache geoObjectCache, IEvent editEvent)
    {
        var hgo = new HistoricGeoObject();
        hgo.ObjectId = geoObjectCache.Object.ObjectId;
        hgo.MetaId = geoObjectCache.MetaId;
        if (geoObjectCache.SymbolId != null)
            hgo.SymbolId = geoObjectCache.SymbolId;
        hgo.Geometry = geoObjectCache.Geometry;
        hgo.Event = editEvent as Event;
        hgo.EventId = editEvent.EventId;
        return hgo;
    }

    /// <summary>
    /// Parses pairs of hex digits into bytes and accepts an optional 0x prefix. The odd-length
    /// check runs before the prefix is removed, which does not change parity. Example: "0x1A2B" has
    /// length 6, becomes "1A2B" and yields 0x1A, 0x2B. Null returns null.
    /// </summary>
    internal static byte[] StringToByteArray(string hexString)
    {
        if (hexString == null)
            return null;
        if ((hexString.Length % 2) == 1)
            throw new Exception("Hex string length is not even");
        if (hexString.StartsWith("0x"))
            hexString = hexString[2..];
        var returnBytes = new byte[hexString.Length / 2];
        var length = hexString.Length >> 1;
        for (var i = 0; i < length; i++)
            returnBytes[i] = (byte)((GetHexVal(hexString[i << 1]) << 4) + (GetHexVal(hexString[(i << 1) + 1])));
        return returnBytes;
    }

    internal static string ByteArrayToString(byte[] bytes)
    {
        // Writes two uppercase hex digits per byte, high nibble first. Nibbles 10-15 become
        // 'A'-'F' by adding 55 to the nibble, and 0-9 become '0'-'9' by adding 48. Example: 0xAB
        // gives "AB".
        char[] lookup = new char[bytes.Length * 2];
        int i = 0;
        int j = 0;
        while (i < bytes.Length)
        {
            // Extract the top 4 bits (values 0-15).
            byte b = (byte)(bytes[i] >> 4);

            // Increase by the correct amount to get the correct letter in the top 4 bytes.
            lookup[j++] = (char)(b > 9 ? b + 55 : b + 48);

            // Get the bottom 4 bits (0-15).
            b = (byte)(bytes[i] & 0x0F);
            lookup[j++] = (char)(b > 9 ? b + 55 : b + 48);

            i++;
        }
        return new string(lookup);
    }

    private static int GetHexVal(char hex)
    {
        // Maps a hex digit to 0-15 by its character code: digits subtract 48, uppercase letters
        // 55, lowercase letters 87. Example: '7' gives 7, 'B' gives 11, 'f' gives 15.
        int val = hex;
        return val - (val < 58 ? 48 : (val < 97 ? 55 : 87));
    }

    /// <summary>
    /// Adds one Attribute per member of objectDef, labelled from its definition. A value row is
    /// created only when the member has a default or createAllAttributes is set. BLOB gets an empty
    /// binary value, Text gets a FreeText holding the default passed through CodeRTF (or an empty
    /// string), and every other type gets an AttributeValue holding the default. Setters that call
    /// First() on these collections depend on those rows.
    /// </summary>
    private static void AddAttributes(ref Entities.Object obj, ObjectDef objectDef, bool createAllAttributes)
    {
        foreach (var attributeMember in objectDef.AttributeMembers)
        {
            var entityNewAttribute = new Entities.Attribute
            {
                Object = obj,
                AttributeDef = attributeMember.AttributeDef,
                MetaId = attributeMember.AttributeDef.MetaId,
                Label = attributeMember.AttributeDef.Label
            };
            if ((attributeMember.DefaultValue != null) || createAllAttributes)
            {
                switch (attributeMember.AttributeDef.ZentafenDataType)
                {
                    case ZentafenDataType.BLOB:
                        var newBinaryAttributeValue = new Entities.BinaryAttributeValue
                        {
                            Attribute = entityNewAttribute
                        };
                        entityNewAttribute.BinaryAttributeValues.Add(newBinaryAttributeValue);
                        break;
                    case ZentafenDataType.Text:
                        var newFreeText = new Entities.FreeText
                        {
                            Text = attributeMember.DefaultValue == null ? string.Empty : attributeMember.DefaultValue.CodeRTF(true),
                            Attribute = entityNewAttribute
                        };
                        entityNewAttribute.FreeTexts.Add(newFreeText);
                        break;
                    default:
                        var newAttributeValue = new Entities.AttributeValue
                        {
                            Value = attributeMember.DefaultValue,
                            Attribute = entityNewAttribute
                        };
                        entityNewAttribute.AttributeValues.Add(newAttributeValue);
                        break;
                }
            }
            obj.Attributes.Add(entityNewAttribute);
        }
    }

    #endregion
}
