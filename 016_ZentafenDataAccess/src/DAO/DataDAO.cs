/*
 * Creates, changes and deletes data objects together with their attributes, relations and geometry
 * links, and records each change as an audit event. New objects are built from their class
 * definition and optional subclass definition, then get a public id from PublicIdManager, either
 * the next free one or a requested one after validation. Most changes pass through BuildNewEvent,
 * which creates an event owned by _currentUser and links it to the affected objects through
 * ObjectEventRel entries, unless the current session disables events. At most one
 * CurrentZentafenSession can be started at a time; while one is set, new objects take their Origin
 * and SiteId from its session object, and import sessions change event wording and reuse a single
 * creation event. Writes go through the DbaFacade behind the session, either saved at once
 * (SaveOrUpdate, Delete) or queued with EntityObjectUpdated.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Zentafen.DataAccess.Entities;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using IObject = Zentafen.Db.Common.IObject;

namespace Zentafen.DataAccess.DAO
{
    /// <summary>
    /// Represents a Data Access Object.
    /// </summary>
    /// <remarks>
    /// This class implements the Data Access Object pattern.  In brief the purpose it to separate persistence handling
    /// from business logic.
    /// </remarks>
    public class DataDAO : DAO, IDataDAO
    {
        #region fields

        /// <summary>
        /// Cached result of the schema lookup in ObjectNameMaxLength. It stays null until a lookup
        /// returns an int, so a lookup that returns anything else is run again on the next read.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _objectNameMaxLength;

        #endregion

        #region interface implementation

        /// <summary>
        /// Passes the same db session to the base class and to the PublicIdManager, so every public
        /// id reservation made in this class uses that session.
        /// </summary>
        public DataDAO( IDbSession dbSession )
            : base( dbSession )
        {
            PublicIdManager = new PublicIdManager( dbSession );
        }

        /// <summary>
        /// Used for every id operation here: reserving the next id per class, reserving a requested
        /// id, and checking which id segment an id belongs to.
        /// </summary>
        public IPublicIdManager PublicIdManager { get; }

        /// <summary>
        /// Set only by StartNewSession or StartImportSession and cleared by EndCurrentSession.
        /// CreateTemplateObject, the event builders and the description texts all read it.
        /// </summary>
        public ZentafenSession CurrentZentafenSession { get; private set; }

        /// <summary>
        /// Returns the declared length of the Name column of the Object table. The value 50 is
        /// returned when there is no DbaSession or when the schema query returns anything other
        /// than an int.
        /// </summary>
        public int ObjectNameMaxLength
        {
            get
            {
                // No query runs when a value is already cached or when there is no DbaSession to
                // query. In the second case nothing is cached, so a later read queries again if a
                // DbaSession exists by then.
                if ( _objectNameMaxLength.HasValue || DbaSession == null ) return _objectNameMaxLength ?? 50;
                var command =
                    "SELECT character_maximum_length FROM INFORMATION_SCHEMA.COLUMNS WHERE table_name = 'Object' AND column_name = 'Name'";
                var result = DbaSession.DbFacade.ExecuteScalar( command );
                // Only an int result is cached. For example, a result of 100 makes every later
                // read return 100 without a query, while a null result leaves the field empty and
                // the fallback 50 is returned.
                if ( result is int ) _objectNameMaxLength = (int)result;
                return _objectNameMaxLength ?? 50;
            }
        }

        /// <summary>
        /// Creates a session object from the session subclass, names it from the current time,
        /// gives it the current site and makes it the current session. The session object is only
        /// built here, not saved.
        /// </summary>
        public ZentafenSession StartNewSession( DataSessionType sessionType, string source )
        {
            // Only one session may run at a time. EndCurrentSession must be called before another
            // StartNewSession or StartImportSession succeeds.
            if ( CurrentZentafenSession != null )
                throw new InvalidOperationException( "Only one session may be running!" );
            // Import sessions need an import file object and must use StartImportSession, which
            // takes the session type from that object.
            if ( sessionType.IsImport() )
                throw new InvalidOperationException( "This method cannot be used for starting Import sessions." );

            try
            {
                // The session object is created before CurrentZentafenSession is set, so
                // CreateTemplateObject gives it no Origin from a session.
                var time = DateTime.Now;
                // The system-definition constant is mapped to this database's meta id.
                // CreateObject then resolves it as a class first and as a subclass second.
                var metaId = _dbSession.DbFacade.SysDefs.GetMetaId( SystemDefinitions.SubClassSessionMetaId );
                var sessionObject = CreateObject( metaId, true );
                // The Strings.Session_0 template receives the DateTime, so the name depends on the
                // current culture's date formatting.
                sessionObject.Name = string.Format( Strings.Session_0, time );
                // Reads _site.ObjectId, so a site must already be loaded or created before a UI
                // session starts.
                sessionObject.SiteId = _site.ObjectId;
                CurrentZentafenSession = new ZentafenSession( sessionType, source, sessionObject );
                return CurrentZentafenSession;
            }
            catch ( Exception ex )
            {
                // A failure is logged and null is returned, and CurrentZentafenSession stays
                // unset. Callers must check for null.
                Kernel32.DebugLog( ex.ToString() );
                return null;
            }
        }

        /// <summary>
        /// Unlike StartNewSession, this creates no session object, so objects created during an
        /// import get no Origin or SiteId from the session. Any failure while finding the session
        /// type is logged and swallowed, which leaves CurrentZentafenSession null. Callers can
        /// detect the failure only by reading that property.
        /// </summary>
        public void StartImportSession( IObject importFileObject )
        {
            if ( CurrentZentafenSession != null ) throw new InvalidOperationException( "StartImportSession() Session already exist?, only one session may be running!" );

            try
            {
                var sessionType = DataSessionTypeExtensions.FromImportFileObject( _dbSession.DbFacade.SysDefs,
                    importFileObject );
                // The ImportSessionEvent stored on this session starts empty.
                // CreateCreateObjectEvent fills it on the first object created and reuses it for
                // the rest of the import.
                CurrentZentafenSession = new ZentafenSession( sessionType, importFileObject );
            }
            catch ( Exception ex )
            {
                Kernel32.DebugLog( ex.ToString() );
            }
        }

        /// <summary>
        /// Dropping the session also drops its cached ImportSessionEvent, so the next import
        /// session builds a new creation event. After this, CreateCreateObjectEvent returns null
        /// until another session starts.
        /// </summary>
        public void EndCurrentSession()
        {
            CurrentZentafenSession = null;
        }

        /// <summary>
        /// Finds the GeoObject class through SysDefs and the db cache, then reserves the next id
        /// for that class from PublicIdManager. The reservation happens at once, even if the caller
        /// never uses the id.
        /// </summary>
        public int GetNextPublicIdForGeoObject()
        {
            var metaId = _dbSession.DbFacade.SysDefs.GetMetaId( SystemDefinitions.ClassGeoObjectMetaId );
            var cd = ( (DbaFacade)DbaSession.DbFacade ).GetDbCache().GetClassDef( metaId );

            return PublicIdManager.ReserveNextPublicId( cd );
        }

        /// <summary>
        /// Checks only: the id must fit the user-defined segment and must not be used by any Object
        /// row. Nothing is reserved, so the id can still be taken before the caller uses it.
        /// </summary>
        public bool ValidateObjectPublicIdFromUserInput( int id, out string errorMessage )
        {
            var segment = IdSegment.Segment2_UserDefined;
            return ValidateObjectPublicId( id, ref segment, out errorMessage );
        }

        /// <summary>
        /// Returns true only when validation and reservation both succeed. A failed reservation
        /// replaces the message with Strings.FailedToReservePublicId, so callers can tell the two
        /// failures apart by the text.
        /// </summary>
        public bool ValidateAndReserveObjectPublicIdFromUserInput( int id, out string errorMessage )
        {
            var segment = IdSegment.Segment2_UserDefined;
            var valid = ValidateObjectPublicId( id, ref segment, out errorMessage );
            if ( !valid ) return false;
            var reserved = PublicIdManager.ReservePublicId( id );
            if ( reserved ) return true;
            errorMessage = Strings.FailedToReservePublicId;
            return false;
        }

        /// <summary>
        /// Same check as for user input, but the id must fit the import segment instead of the
        /// user-defined one.
        /// </summary>
        public bool ValidateObjectPublicIdFromImport( int id, out string errorMessage )
        {
            var segment = IdSegment.Segment3_SetFromImport;
            return ValidateObjectPublicId( id, ref segment, out errorMessage );
        }

        /// <summary>
        /// Works in two stages. First PublicIdManager checks the segment; this may change segment
        /// through ref and sets errorMessage. Then a count query looks for existing Object rows
        /// with this PublicId. The query runs only if the segment check passes.
        /// </summary>
        private bool ValidateObjectPublicId( int id, ref IdSegment segment, out string errorMessage )
        {
            var result = PublicIdManager.CheckIdSegment( id, ref segment, out errorMessage );
            if ( !result ) return false;

            //Check if object with this Public Id already exists
            var query = "SELECT COUNT(\"ObjectId\") FROM \"Object\" WHERE \"PublicId\" = {0};";
            // The id is passed as a format argument to the facade's ExecuteScalar and fills the
            // {0} placeholder of the query.
            var count = ( (DbaFacade)_dbSession.DbFacade ).ExecuteScalar( query, id );
            // A null scalar or a count of zero means the id is free. For example, id 1234 with one
            // matching row gives a count of 1, falls through and returns false with the
            // ObjectWithIdAlreadyExists message.
            if ( count == null || Convert.ToInt32( count ) <= 0 ) return true;

            errorMessage = string.Format( Strings.ObjectWithIdAlreadyExists, id );
            return false;
        }

        /// <summary>
        /// Sets up a new database by creating and saving the site, staff and system objects in that
        /// order. It then writes one saved creation event linked to all three. All three are
        /// returned through the out parameters.
        /// </summary>
        public void CreateNewDatabaseObjects( out IObject site, out IObject staff, out IObject system )
        {
            // The site is created first because the other two copy its SiteId, and
            // CreateTemplateObject reads _site once it is set below.
            site = CreateObject( SystemDefinitions.ClassSiteMetaId, true );
            //Force site to have SiteId = 1
            site.SiteId = 1;
            // Once _site is set, CreateTemplateObject gives staff and system SiteId =
            // site.ObjectId. The explicit assignments below then set it to site.SiteId, which is
            // 1.
            _site = (Entities.Object)site;
            ( (DbaFacade)DbaSession.DbFacade ).SaveOrUpdate( site );

            staff = CreateObject( SystemDefinitions.ClassStaffMetaId, true );
            staff.SiteId = site.SiteId;
            ( (DbaFacade)DbaSession.DbFacade ).SaveOrUpdate( staff );
            // The previous user is kept so it can be restored after the bootstrap event is
            // written.
            var cachedCurrentUser = _currentUser;
            // BuildNewEvent uses _currentUser as the event owner and reads its ObjectId, so the
            // creation event is owned by the new staff object.
            _currentUser = (Entities.Object)staff;

            system = CreateObject( SystemDefinitions.ClassSystemMetaId, true );
            system.SiteId = site.SiteId;
            ( (DbaFacade)DbaSession.DbFacade ).SaveOrUpdate( system );

            // With saveEvent true, the event and its three ObjectEventRel links are saved at once
            // instead of being queued.
            BuildNewEvent( Strings.CreateDatabase_EventText, new List<IObject>
            {
                site, staff, system
            }, EventType.ObjectCreated, true);

            // The previous user is restored only after a normal run; an exception above leaves the
            // staff object as _currentUser.
            _currentUser = cachedCurrentUser;
        }

        #endregion

        #region private methods and functions

        /// <summary>
        /// Turns a meta id into a new object. The id is tried as a class definition first; if that
        /// fails, it is tried as a subclass definition, and the subclass's own Class is used as the
        /// class. No creation event is raised. Every exception, including the no-match
        /// ApplicationException, is logged and rethrown.
        /// </summary>
        private Entities.Object CreateObject( int classMetaId, bool createAllAttributes )
        {
            try
            {
                // The incoming value is replaced by the result of SysDefs.GetMetaId before any
                // lookup in the db cache.
                classMetaId = _dbSession.DbFacade.SysDefs.GetMetaId( classMetaId );

                var cd = ( (DbaFacade)DbaSession.DbFacade ).GetDbCache().GetClassDef( classMetaId );
                // Class match: the object gets only the class attributes, a reserved public id and
                // no subclass.
                if ( cd != null ) return CreateObject( cd, null, createAllAttributes ) as Entities.Object;

                var scd = ( (DbaFacade)DbaSession.DbFacade ).GetDbCache().GetSubClassDef( classMetaId );
                // Subclass match: the object belongs to the subclass's parent class and gets both
                // the class attributes and the subclass attributes.
                if ( scd != null ) return CreateObject( scd.Class, scd, createAllAttributes ) as Entities.Object;

                throw new ApplicationException( string.Format( "classMetaId# {0} does not match any Class och SubClass",
                    classMetaId ) );
            }
            catch ( Exception ex )
            {
                Kernel32.DebugLog( ex.ToString() );
                throw;
            }
        }

        /// <summary>
        /// Builds a non-template object, reserves the next public id for its class, and can also
        /// raise a creation event. The object is not saved; only its attributes and the object
        /// itself are queued, by AddAttributes.
        /// </summary>
        public IObject CreateObject( IClassDef classDef, ISubClassDef subClassDef, bool createAllAttributes, bool createCreateObjectEvent = false )
        {
            try
            {
                // The template step adds attributes and sets session origin and site, but assigns
                // no public id.
                var obj = (Entities.Object)CreateTemplateObject( classDef, subClassDef, createAllAttributes, false );
                //Reserve Public ID
                obj.PublicId = PublicIdManager.ReserveNextPublicId( classDef );
                if ( createCreateObjectEvent )
                {
                    // CreateCreateObjectEvent returns null when no session is running, and
                    // BuildNewEvent returns null when the session disables events. In those cases
                    // nothing is queued here.
                    IEvent createObjectEvent = CreateCreateObjectEvent(new List<IObject> {obj});
                    if ( createObjectEvent != null )
                        EntityObjectUpdated( createObjectEvent as Base );
                }

                return obj;
            }
            catch ( Exception ex )
            {
                Kernel32.DebugLog( ex.ToString() );
                throw;
            }
        }

        /// <summary>
        /// Only reserves a new public id for the given object's class and writes it into the
        /// object. The same instance is returned; nothing is copied, and its dirty state and
        /// attributes are left as they were.
        /// </summary>
        public IObject CreateObjectFromTemplate( IObject obj )
        {
            try
            {
                //Reserve Public ID
                obj.PublicId = PublicIdManager.ReserveNextPublicId( obj.Class );
                return obj;
            }
            catch ( Exception ex )
            {
                Kernel32.DebugLog( ex.ToString() );
                throw;
            }
        }

        /// <summary>
        /// Same as the other CreateObject, but uses the given public id instead of the next free
        /// one. The id is not checked against segments or existing rows here; only the reservation
        /// decides whether it is used.
        /// </summary>
        public IObject CreateObject( IClassDef classDef, ISubClassDef subClassDef, int id, bool createAllAttributes, bool createCreateObjectEvent = false )
        {
            try
            {
                var obj = (Entities.Object)CreateTemplateObject( classDef, subClassDef, createAllAttributes, false );
                // The reservation happens after the template object is built. A false result is
                // logged and turns into a null return instead of an exception.
                var reservedId = PublicIdManager.ReservePublicId( id );
                //Try to reserve Public ID
                if (!reservedId)
                {
                    Kernel32.DebugLog("{0}, PublicId: {1}", Strings.FailedToReservePublicId, id);
                    return null;
                }
                // The id is written only after the reservation succeeds, so a returned object
                // always carries an id that PublicIdManager accepted.
                obj.PublicId = id;
                if ( createCreateObjectEvent )
                {
                    IEvent createObjectEvent = CreateCreateObjectEvent(new List<IObject> { obj });
                    if ( createObjectEvent != null )
                        EntityObjectUpdated( createObjectEvent as Base );
                }

                return obj;
            }
            catch ( Exception ex )
            {
                Kernel32.DebugLog( ex.ToString() );
                throw;
            }
        }

        /// <summary>
        /// Builds an unsaved object of the given class. Class attributes are added first, then
        /// subclass attributes, then origin and site from the current session; _site then overrides
        /// the site. When isTemplate is true, the whole object graph is marked as a template. No
        /// public id is assigned here.
        /// </summary>
        public IObject CreateTemplateObject( IClassDef classDef, ISubClassDef subClassDef, bool createAllAttributes, bool isTemplate)
        {
            try
            {
                var obj = new Entities.Object( DbaSession.DbFacade as DbaFacade )
                {
                    ClassId = classDef.MetaId,
                    Class = classDef as Entities.ClassDef
                };
                // Class attributes go in first, so obj.Attributes lists class members before
                // subclass members.
                AddAttributes( ref obj, classDef.ObjectDef as ObjectDef, createAllAttributes );

                if ( subClassDef != null )
                {
                    obj.SubClass = subClassDef as SubClassDef;
                    obj.SubClassId = subClassDef.MetaId;
                    AddAttributes( ref obj, subClassDef.ObjectDef as ObjectDef, createAllAttributes );
                }

                // When the session object has not been saved yet (ObjectId 0), it has no id to
                // store, so it is linked by reference through SetOriginObject. A saved session
                // object is referenced by its ObjectId in Origin.
                if ( CurrentZentafenSession?.SessionObject != null )
                {
                    if ( CurrentZentafenSession.SessionObject.ObjectId == 0 )
                        obj.SetOriginObject( CurrentZentafenSession.SessionObject );
                    else
                        obj.Origin = CurrentZentafenSession.SessionObject.ObjectId;
                    // The session object's SiteId holds only while _site is null. Otherwise the
                    // next statement overwrites it with _site.ObjectId.
                    obj.SiteId = CurrentZentafenSession.SessionObject.SiteId;
                }

                if ( _site != null ) obj.SiteId = _site.ObjectId;

                // AddAttributes ran while obj was not yet a template, so its attributes were
                // created with normal states. SetTemplateObject then walks the graph and sets
                // TemplateObject on obj and every Base it reaches.
                if ( isTemplate ) SetTemplateObject( obj, true );

                return obj;
            }
            catch ( Exception ex )
            {
                Kernel32.DebugLog( ex.ToString() );
                throw;
            }
        }

        /// <summary>
        /// Replaces an object's subclass. Attributes of the old subclass are removed, with delete
        /// events for stored objects. A subclass change event can be written, the new subclass's
        /// attributes are added, and Counter attributes are filled for stored objects. The call
        /// does nothing when the subclass stays the same or both old and new are null.
        /// </summary>
        public void ChangeObjectSubClass( IObject inObj, ISubClassDef subClassDef,
            bool createAllAttributes, bool createChangeEvent = true )
        {
            try
            {
                // Input that is not an Entities.Object is ignored without an error.
                var obj = inObj as Entities.Object;
                //null check
                if ( obj == null ) return;

                //No extra attributes created if new Subclass is null or if it is the same as before
                if ((obj.SubClass != null && subClassDef != null && obj.SubClass.MetaId == subClassDef.MetaId)
                    || (obj.SubClass == null && subClassDef == null)) return;

                //Remember old Subclass for createChangeEvent(...) later
                var oldSubClassDef = obj.SubClass;

                // Each attribute member of the old subclass definition is matched against
                // obj.Attributes by AttributeDef MetaId, and the first matching attribute is
                // removed.
                if ( obj.SubClass != null )
                {
                    for ( int i = 0; i < obj.SubClass.ObjectDef.AttributeMembers.Count; i++ )
                    {
                        var attributeMember = obj.SubClass.ObjectDef.AttributeMembers[i];
                        var attributeToRemove =
                            obj.Attributes.FirstOrDefault( a => a.AttributeDef.MetaId == attributeMember.AttributeDef.MetaId );
                        if ( attributeToRemove != null )
                        {
                            // Delete events are written only for objects with ObjectId > 0.
                            // CreateDeleteAttributeEvent also writes nothing for blank values.
                            if ( obj.ObjectId > 0 ) CreateDeleteAttributeEvent(attributeToRemove, true);
                            DeleteAttribute( obj, attributeToRemove );
                        }
                    }

                    obj.SubClass = null;
                    obj.SubClassId = null;
                }

                // The event is built after the old attributes are removed and before the new ones
                // are added. It is saved at once with both the old and the new subclass names.
                // Both cannot be null here, because that case returned earlier.
                if ( createChangeEvent ) CreateChangeSubclassEvent( obj, oldSubClassDef, subClassDef );

                // A null subClassDef means the subclass was only removed, so there are no
                // attributes to add.
                if ( subClassDef == null ) return;

                obj.SubClass = subClassDef as SubClassDef;
                obj.SubClassId = subClassDef.MetaId;
                AddAttributes( ref obj, subClassDef.ObjectDef as ObjectDef, createAllAttributes );

                // Only stored objects get counter values here. SetCounterValuesForObject fills
                // each Counter attribute that lacks exactly one non-blank value with the next
                // number from the Counter table.
                if ( obj.ObjectId != 0 ) SetCounterValuesForObject( obj );
            }
            catch ( Exception ex )
            {
                Kernel32.DebugLog( ex.ToString() );
                throw;
            }
        }

        /// <summary>
        /// Reserves the next id for the class at once and returns it. Errors from PublicIdManager
        /// are logged and rethrown.
        /// </summary>
        public int GenerateNewPublicId( IClassDef classDef )
        {
            try
            {
                return PublicIdManager.ReserveNextPublicId( classDef );
            }
            catch ( Exception ex )
            {
                Kernel32.DebugLog( ex.ToString() );
                throw;
            }
        }

        /// <summary>
        /// Uses a fixed user-interface text, which appears in the delete event description.
        /// </summary>
        public void DeleteObject( IObject obj )
        {
            DeleteObject( obj, "DeleteObject()" );
        }

        /// <summary>
        /// Deletes an object and everything that depends on it, in this order. Attributes are
        /// marked deleted and relations are removed from both ends and deleted. A delete event with
        /// a DeletedObject record is created, then geometry links are removed and historic copies
        /// are written for the former owners. Next the ObjectEventRels are removed and events left
        /// without links are deleted. Finally the object is deleted and Origin references to it are
        /// cleared with SQL.
        /// </summary>
        public void DeleteObject( IObject ifaceObj, string userInterfacePart )
        {
            var obj = (Entities.Object)ifaceObj;
            //We need to remove all dependent entities in correct order

            //Mark Everything as deleted
            MarkAttributesForDelete( obj );

            //Remove child relations
            while ( obj.Children.Count > 0 )
            {
                // Each relation sits in three lists: this object's Children, its RelationDef's
                // ObjectRels and the child's Parent list. All three are cleared before the row is
                // deleted, so no loaded object still reaches a deleted relation.
                var objRel = obj.Children[ 0 ];
                obj.Children.RemoveAt( 0 );
                objRel.Meta.ObjectRels.Remove( objRel );
                objRel.Child.Parent.Remove( objRel );
                ( (DbaFacade)DbaSession.DbFacade ).Delete( objRel );
            }

            //Remove parent relations
            while ( obj.Parent.Count > 0 )
            {
                // Mirror of the child loop: the relation is removed from this object's Parent
                // list, the RelationDef and the parent's Children before it is deleted.
                var objRel = obj.Parent[ 0 ];
                obj.Parent.RemoveAt( 0 );
                objRel.Meta.ObjectRels.Remove( objRel );
                objRel.Parent.Children.Remove( objRel );
                ( (DbaFacade)DbaSession.DbFacade ).Delete( objRel );
            }

            //Create new Event - this shall be an event of type "Delete object"
            Event newEvent = (Entities.Event)CreateDeleteObjectEvent( userInterfacePart, obj );

            //Save GeoObjects in a SortedList based on obj
            var parentGeoObjectCaches = new SortedList<Entities.Object, List<GeoObjectCache>>();

            //First remove GeoObject and GeoRels without a related Object (based on obj)
            if ( obj.GeoObject.Any() )
            {
                // Handles only the first entry of obj.GeoObject. When that geometry is linked to
                // an owner through a GeoRel, the owner is recorded in parentGeoObjectCaches before
                // the link is removed, so a historic copy can be written for the owner later.
                var geoObject = obj.GeoObject[ 0 ];
                if ( geoObject.GeoRel != null )
                {
                    var parentGeoObject = geoObject.GeoRel.Object;
                    // This is the first insertion into the new SortedList, so no duplicate key can
                    // occur here.
                    parentGeoObjectCaches.Add( parentGeoObject, new List<GeoObjectCache>
                    {
                        new(geoObject, parentGeoObject)
                    });
                }

                obj.GeoObject.RemoveAt( 0 );
                if ( geoObject.GeoRel != null )
                {
                    // The GeoRel is cleared on the geometry side, removed from the owner's
                    // GeoRels, deleted and dropped from the db cache.
                    var geoRel = geoObject.GeoRel;
                    geoObject.GeoRel = null;
                    geoRel.Object.GeoRels.Remove( geoRel );
                    ( (DbaFacade)DbaSession.DbFacade ).Delete( geoRel );
                    ( (DbaFacade)DbaSession.DbFacade ).GetDbCache().RemoveFromCache( geoRel );
                }

                // Clears the GeoRels list of the geometry's own object before the GeoObject entity
                // is deleted.
                geoObject.Object.GeoRels.Clear();
                ( (DbaFacade)DbaSession.DbFacade ).Delete( geoObject );
            }

            // Handles the geometries owned by obj. Each GeoRel is unlinked and recorded under its
            // owner key, which is obj itself, and then both the GeoRel and the geometry's object
            // are deleted. For example, an object with two geometries ends up with one key that
            // has two cache entries.
            while ( obj.GeoRels.Count > 0 )
            {
                var geoRel = obj.GeoRels[ 0 ];
                obj.GeoRels.Remove( geoRel );
                if ( geoRel.GeoObject != null )
                    geoRel.GeoObject.GeoRel = null;
                var parentGeoObject = geoRel.Object;
                // SortedList.Add throws on a duplicate key, so later geometries of the same owner
                // are added to the existing list instead.
                if ( !parentGeoObjectCaches.ContainsKey( parentGeoObject ) )
                    parentGeoObjectCaches.Add( parentGeoObject, new List<GeoObjectCache>
                    {
                        new(geoRel.GeoObject, parentGeoObject)
                    });
                else
                    parentGeoObjectCaches[ parentGeoObject ]
                        .Add( new GeoObjectCache( geoRel.GeoObject, parentGeoObject ) );
                ( (DbaFacade)DbaSession.DbFacade ).Delete( geoRel );
                ( (DbaFacade)DbaSession.DbFacade ).Delete( geoRel.GeoObject?.Object );
            }

            //Save HistoricGeoObjects for Parent Objects
            if ( newEvent != null )
            foreach ( var item in parentGeoObjectCaches )
                foreach ( var geoObject in item.Value ) {
                    // Historic copies are written only when a delete event exists, meaning events
                    // are not disabled. Each copy is saved and tied to that event. It is also
                    // added to the owner's HistoricGeoObjects, except when the owner is obj
                    // itself, which is being deleted.
                    var geoObjectCache = geoObject;
                    var histGeoObj = MakeHistoricGeoObject( geoObjectCache, newEvent );
                    //Save HistoricGeoObject in db
                    _dbSession.DbFacade.SaveNewEntity( histGeoObj, false );

                            //Link HistoricGeoObject to originating Object
                            if ( !ReferenceEquals(obj, item.Key) )
                                item.Key.HistoricGeoObjects.Add(histGeoObj as HistoricGeoObject );
                    // MakeHistoricGeoObject has already set Event and EventId. This assignment
                    // sets the same event again after the save.
                    histGeoObj.Event = newEvent;
                }

            // Holds the ids of events whose links were all removed during this loop. A later link
            // with the same EventId takes the else branch and is only deleted.
            var eventFinished = new HashSet<int>();

            //Delete ObjectEventRels
            while ( obj.ObjectEventRels.Count > 0 )
            {
                var oer = obj.ObjectEventRels[ 0 ];
                obj.ObjectEventRels.RemoveAt( 0 );
                if ( !eventFinished.Contains( oer.EventId ) )
                {
                    var eventObj = oer.Event;
                    eventObj.ObjectEventRels.Remove( oer );
                    oer.Event = null;
                    oer.Object = null;
                    ( (DbaFacade)DbaSession.DbFacade ).Delete( oer );
                    // An event is deleted only when it has no links left and carries no
                    // DeletedObjects, HistoricGeoObjects or DeletedMetaObject. For example, the
                    // delete event built above holds a DeletedObject, so it survives.
                    if ( !eventObj.ObjectEventRels.Any() )
                    {
                        eventFinished.Add( eventObj.EventId );
                        if ( !eventObj.DeletedObjects.Any() && !eventObj.HistoricGeoObjects.Any() &&
                             eventObj.DeletedMetaObject == null )
                            ( (DbaFacade)DbaSession.DbFacade ).Delete( eventObj );
                    }
                }
                else //oer = Newly created relation - it was never persistent to the DB but it was created to get event to work properly all the way
                {
                    ( (DbaFacade)DbaSession.DbFacade ).Delete( oer );
                }
            }

            // Class and SubClass are cleared before the object is deleted.
            obj.Class = null;
            obj.SubClass = null;
            // The id is kept before Delete so that the following UPDATE can clear Origin on every
            // row that pointed at this object.
            var objectId = obj.ObjectId;
            ( (DbaFacade)DbaSession.DbFacade ).Delete( obj );

            //Make sure that Origin is not set to this deleted Object for any other Objects, since this does not create any Event or version...
            ( (DbaFacade)DbaSession.DbFacade ).ExecuteNonQuery(
                "UPDATE \"Object\" SET \"Origin\" = NULL WHERE \"Origin\" = {0}", objectId );
        }

        /// <summary>
        /// Creates a GeoObject and adds it to the DataBase, but no GeoRel is set.
        /// </summary>
        /// <returns>Returns a newly instatiated unsaved GeoObject, or null</returns>
        public IGeoObject CreateGeoObject( IGeoObjectDef geoObjectDef, ISymbolDef symbolDef, int? publicId )
        {
            try
            {
                // With a requested id, the id must fit the GeoObject class's segment and no Object
                // row may use it; otherwise ArgumentOutOfRangeException is thrown. A failed
                // reservation returns null before any object is built. Without a requested id, the
                // next id is reserved after the object is built.
                int? publicIdToUse = null;
                // The GeoObject class is looked up the same way as in GetNextPublicIdForGeoObject,
                // and that class is used for both the segment and the template object.
                int metaId = _dbSession.DbFacade.SysDefs.GetMetaId( SystemDefinitions.ClassGeoObjectMetaId );
                var cd = ((DbaFacade)DbaSession.DbFacade).GetDbCache().GetClassDef(metaId);
                if (publicId.HasValue)
                {
                    //Reserve Public Id for GeoObject
                    var segment = PublicIdManager.GetIdSegment( cd );

                    // The segment comes from PublicIdManager.GetIdSegment for the class and is
                    // passed by ref into the same validation used for user and import ids.
                    if ( !ValidateObjectPublicId( publicId.Value, ref segment, out string errorMessage ) )
                        throw new ArgumentOutOfRangeException( errorMessage );

                    // TryReservePublicId is used here. False returns null, and the caller gets no
                    // exception.
                    var reserved = PublicIdManager.TryReservePublicId(publicId.Value);
                    if (!reserved)
                        return null;
                    publicIdToUse = publicId;
                }

                // All attributes are created because createAllAttributes is true, and no subclass
                // is given.
                var obj = CreateTemplateObject( cd, null, true, false );
                if ( publicIdToUse.HasValue )
                    obj.PublicId = publicIdToUse.Value;
                else
                {
                    // The requested-id path has already reserved its id, so the next id is
                    // reserved only when none was given.
                    publicIdToUse = GetNextPublicIdForGeoObject();
                    obj.PublicId = publicIdToUse.Value;
                }

                // The template object is wrapped together with the geometry definition and the
                // symbol. No GeoRel is set; AddGeoObject creates the link.
                var geoObject = new GeoObject( (DbaFacade)DbaSession.DbFacade, obj as Entities.Object,
                    geoObjectDef as GeoObjectDef, symbolDef as SymbolDef );
                return geoObject;
            }
            catch ( Exception ex )
            {
                Kernel32.DebugLog( ex.ToString() );
                throw;
            }
        }

        /// <summary>
        /// Adds the GeoObject to Object iObj iff all INTEGRITY RULES are respected
        /// </summary>
        /// <returns>null if nothing changes, otherwise a new GeoRel object</returns>
        public IGeoRel AddGeoObject( IGeoObject iGeoObj, IObject iObj )
        {
            // Links a geometry to an owner. It throws when the owner's class ObjectDef does not
            // list the geometry's MetaId. It returns null when the owner already links this same
            // instance, and returns a stored GeoRel when the database lists one for the same
            // GeoObjectId and ObjectId. Otherwise it links a new GeoRel on both sides and queues
            // it.
            var obj = (Entities.Object)iObj;
            var geoObject = (GeoObject)iGeoObj;

            //Check that the Object is eligible to own the geometry
            var geoRelDef =
                ((IObjectDef)obj.Class.ObjectDef).GeoObjectDefs.FirstOrDefault( god => god.Definition.MetaId == geoObject.MetaId );
            // Allowed geometry types come only from the class ObjectDef; subclass definitions are
            // not checked here.
            if ( geoRelDef == null )
                throw new InvalidOperationException( "Selected Object is not allowed to own this GeoObject." );

            //Check that there is no GEORel between the GeoObject and the Object
            if ( obj.GeoRels.Any( geoRel => ReferenceEquals( geoRel.GeoObject, geoObject ) ) )
                return null; //Nothing to do...

            //Create a relation between the GeoObject and the Object, and save it.
            var newGeoRel = new GeoRel( _dbSession.DbFacade as DbaFacade, geoObject, obj );

            //Check that the Database does not already contain this GeoRel entity (no connection to Object)
            var existingGeoRel = _dbSession.DbFacade.ListEntitiesOfIType<IGeoRel>().FirstOrDefault(gr => gr.GeoObjectId == geoObject.ObjectId && gr.ObjectId == obj.ObjectId);
            // For example, with GeoObjectId 10 and ObjectId 20 already stored, that GeoRel is
            // returned as it is, and neither obj.GeoRels nor geoObject.GeoRel is changed.
            if (existingGeoRel != null)
                return existingGeoRel;
            
            //Create a new GeoRel to add the GeoObject (non-dirty...)
            obj.SetDirtyChanged(DirtyState.Changed);
            // The link is set on both sides, the geometry's GeoRel and the owner's GeoRels, and
            // then the new GeoRel is queued through the facade.
            geoObject.GeoRel = newGeoRel;
            obj.GeoRels.Add( newGeoRel );
            ( (DbaFacade)_dbSession.DbFacade ).EntityObjectUpdated( newGeoRel );

            return newGeoRel;
        }

        /// <summary>
        /// Removes a GeoRel (and prepares to delete to GeoObject) from an object
        /// </summary>
        public IGeoRel RemoveGeoObject( IGeoObject iGeoObj, IObject iObj )
        {
            // Finds the first GeoRel of obj whose geometry is the same instance, compared by
            // reference and not by id. That GeoRel is marked deleted and unlinked on both sides.
            // It is queued for deletion only when the geometry has a stored id. The removed GeoRel
            // is returned, or null when obj does not link the geometry.
            var obj = (Entities.Object)iObj;
            var geoObject = (GeoObject)iGeoObj;

            for ( int i = 0; i < obj.GeoRels.Count; i++ )
            {
                var geoRel = obj.GeoRels[ i ];
                var refEquals = ReferenceEquals(geoRel.GeoObject, geoObject);
                Kernel32.DebugLog("RefEq: {0}", refEquals);
                if ( ReferenceEquals( geoRel.GeoObject, geoObject ) )
                {
                    // Original values are stored before the dirty state and the links change.
                    geoRel.StoreOriginalValues();

                    geoRel.SetDirtyDeleted();
                    obj.GeoRels.RemoveAt( i );
                    geoObject.GeoRel = null;
                    geoRel.Object = null;
                    // A GeoObjectId of 0 means the geometry was never saved, so removing it from
                    // the lists is all that is needed.
                    if (geoRel.GeoObjectId != 0)
                        ( (DbaFacade)_dbSession.DbFacade ).MarkForDeletion( geoRel );

                    // Returning right after RemoveAt(i) ends the loop, so removing an item during
                    // the for loop skips no element, and only the first match is removed.
                    return geoRel;
                }
            }

            return null;
        }

        /// <summary>
        /// Moves a GeoObject from one Object to another
        /// </summary>
        /// <param name="removedGeoRel">out parameter to removed GeoRel</param>
        /// <returns>Returns new GeoRel object</returns>
        public IGeoRel MoveGeoObjectToObject( IGeoObject geoObject, IObject oldObject, IObject newObject,
            out IGeoRel removedGeoRel )
        {
            // removedGeoRel is null when oldObject did not own the geometry. The symbol is cleared
            // before the geometry is added to the new owner. If AddGeoObject throws because
            // newObject's class cannot own the geometry, the removal from oldObject has already
            // happened.
            removedGeoRel = RemoveGeoObject( geoObject, oldObject ) as GeoRel;
            geoObject.SymbolId = null;
            geoObject.Symbol = null;
            return AddGeoObject( geoObject, newObject );
        }

        public void DeleteGeoObject( IGeoObject geoObject )
        {
            // Uses a fixed user-interface text, which appears in the delete event description.
            DeleteGeoObject( geoObject, "DeleteGeoObject()" );
        }

        public void DeleteGeoObject( IGeoObject geoObject, string userInterfacePart )
        {
            // The first GeoRel is read before DeleteObject, because the deletion removes the
            // geometry's links. After the deletion, the former owner can still be reached through
            // the saved GeoRel and is rehydrated.
            var geoRel = geoObject.GeoRels.FirstOrDefault();
            DeleteObject( geoObject.Object, userInterfacePart );

            //Rehydrate Object
            (geoRel?.Object as Entities.Object)?.Hydrate();
        }

            /// <summary>
            /// Returns true when the rule's parent and child ids match the two classes in either
            /// order. When both classes are the same, the rule must name that class on both sides.
            /// Any null argument gives false. For example, A=5, B=7 and a rule with parent 7 and
            /// child 5 fails the first order, passes the reversed check and returns true.
            /// </summary>
            public bool IsRelationValid(IClassDef classA, IClassDef classB, IRelationRule relationRule)
        {
            if ( classA == null || classB == null || relationRule == null )
                return false;

            if ( classA.MetaId == classB.MetaId )
            {
                if ( relationRule.ParentId != classA.MetaId || relationRule.ChildId != classA.MetaId )
                    return false;
            }
            else if ( relationRule.ParentId != classA.MetaId || relationRule.ChildId != classB.MetaId )
            {
                if ( relationRule.ParentId != classB.MetaId || relationRule.ChildId != classA.MetaId )
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Picks the parent and child, builds an ObjectRel, adds it to the RelationDef and to both
        /// objects, and writes a creation event. Returns null with nothing changed when an argument
        /// is null, when both objects have the same ObjectId (this includes two unsaved objects
        /// with id 0), or when no rule fits their classes.
        /// </summary>
        public IObjectRel CreateObjectRelation( IObject objectA, IObject objectB, RelationSelection relationSelection, string uiPart, bool saveEvent = false )
        {
            if ( objectA == null || objectB == null || relationSelection.RelationRule == null ||
                 ( objectA.ObjectId == objectB.ObjectId ) )
                return null;

            var relationDef = relationSelection.RelationRule.RelationDef;
            var relationRule = (Entities.RelationRule)relationSelection.RelationRule;
            Entities.Object newParent = null;
            Entities.Object newChild = null;

            //Set parent of the relation correctly
            if ( objectA.ClassId == objectB.ClassId )
            {
                //If both objectA and objectB are of the same class, we MUST know what name is selected, otherwise we exit here!
                newParent = relationSelection.Name == relationRule.RelationDef.ParentText
                                ? (Entities.Object)objectA
                                : (Entities.Object)objectB;
                // For objects of the same class, the direction comes only from the selected name.
                // If it equals ParentText, objectA is the parent; any other name makes objectB the
                // parent.
                newChild = ReferenceEquals( newParent, objectA )
                               ? (Entities.Object)objectB
                               : (Entities.Object)objectA;
                // This check runs after the direction is chosen, but nothing has been changed yet,
                // so returning null leaves everything as it was.
                if ( relationRule.ParentId != objectA.ClassId || relationRule.ChildId != objectA.ClassId ) return null;
            }
            else
            {
                // The selected rule is tried in both orders. For example, a rule with parent 5 and
                // child 7 makes objectA the parent when objectA is of class 5 and objectB is of
                // class 7.
                if ( relationRule.ParentId == objectA.ClassId && relationRule.ChildId == objectB.ClassId )
                {
                    //Selected Relation Rule matches the selection
                    newParent = (Entities.Object)objectA;
                    newChild = (Entities.Object)objectB;
                }
                else if ( relationRule.ParentId == objectB.ClassId && relationRule.ChildId == objectA.ClassId )
                {
                    //Selected Relation Rule matches the selection
                    newParent = (Entities.Object)objectB;
                    newChild = (Entities.Object)objectA;
                }

                // When the selected rule fits neither order, the other rules of the same
                // RelationDef are searched, and the first fit sets the direction. Meta, MetaId and
                // the event texts still come from the selected rule's RelationDef, which is the
                // same RelationDef.
                if ( newParent == null )
                {
                    //Selected Relation Rule does not match the selection, search for other possible rule...
                    foreach ( var r in relationDef.RelationRules )
                    {
                        if ( r.ParentId == objectA.ClassId && r.ChildId == objectB.ClassId )
                        {
                            newParent = (Entities.Object)objectA;
                            newChild = (Entities.Object)objectB;
                        }
                        else if ( r.ParentId == objectB.ClassId && r.ChildId == objectA.ClassId )
                        {
                            newParent = (Entities.Object)objectB;
                            newChild = (Entities.Object)objectA;
                        }
                        if ( newParent != null ) break;
                    }
                }
                if ( newParent == null )
                    return null; //We don't have any rule that matches, exit here before changing anything...
            }

            var newObjectRel = new ObjectRel( DbaSession.DbFacade as DbaFacade )
            {
                Meta = relationRule.RelationDef,
                Parent = newParent,
                Child = newChild,
                ParentId = newParent.ObjectId,
                ChildId = newChild.ObjectId,
                MetaId = relationRule.RelationDef.MetaId
            };

            // The relation is added to all three lists that DeleteObject and DeleteObjectRel later
            // clear. It is not saved here.
            relationRule.RelationDef.ObjectRels.Add( newObjectRel );
            newParent.Children.Add( newObjectRel );
            newChild.Parent.Add( newObjectRel );

            // The text is written from objectA's side: ParentText when objectA is the parent,
            // ChildText otherwise. The description then reads as objectA's PublicId, the text and
            // objectB's PublicId, followed by the import source or uiPart.
            var relationText = ReferenceEquals(objectA, newParent) ? relationRule.RelationDef.ParentText : relationRule.RelationDef.ChildText;
            var description = CurrentZentafenSession != null && CurrentZentafenSession.Type.IsImport()
                ? string.Format(Strings.NewRelation_0_1_2_ByImportOf_3, objectA.PublicId, relationText, objectB.PublicId,CurrentZentafenSession.Source)
                : string.Format(Strings.NewRelation_0_1_2_At_3, objectA.PublicId, relationText, objectB.PublicId, uiPart);

            // With saveEvent true, the event and its two links are saved at once. A null event
            // means events are disabled, and nothing is queued.
            var newEvent = CreateCreateRelationEvent(description, newParent, newChild, saveEvent);
            if (newEvent != null)
                EntityObjectUpdated( newEvent as Base );

            return newObjectRel;
        }

        public void DeleteObjectRel(IObject objA, IObject objB, IRelationRule rRule, string userInterfacePart)
        {
            // Takes the first relation of the rule's RelationDef that joins the two objects in
            // either direction. When none exists, nothing happens.
            var rel = rRule.RelationDef.ObjectRels.FirstOrDefault(or => or.ParentId == objA.ObjectId && or.ChildId == objB.ObjectId || or.ParentId == objB.ObjectId && or.ChildId == objA.ObjectId);
            if (rel != null)
                DeleteObjectRel(rel, objA, userInterfacePart);
        }

        /// <summary>
        /// Removes a relation as seen from obj, which must be one of its ends; otherwise the call
        /// returns with nothing changed. The relation is removed from the RelationDef and both
        /// objects, an event is saved, the relation is deleted, and obj is rehydrated.
        /// </summary>
        public void DeleteObjectRel( IObjectRel objectRel, IObject obj, string userInterfacePart )
        {
            // For example, with ParentId 3 and ChildId 8, obj 3 gives deleteFromParent true, obj 8
            // gives false and carries on, and obj 5 returns at once.
            bool deleteFromParent = (objectRel.ParentId == obj.ObjectId);
            if ( !deleteFromParent && objectRel.ChildId != obj.ObjectId ) return;

            var oParent = (Entities.Object)objectRel.Parent;
            var oChild = (Entities.Object)objectRel.Child;
            var rDef = (Entities.RelationDef)objectRel.Meta;

            // Uses the backing field _objectRels instead of the ObjectRels property used
            // elsewhere, and only when that field is not null.
            if ( rDef._objectRels != null && rDef._objectRels.Contains( objectRel as ObjectRel ) )
                rDef._objectRels.Remove( objectRel as ObjectRel );

            oParent.Children.Remove( objectRel as ObjectRel );
            oChild.Parent.Remove( objectRel as ObjectRel );

            // The event is built before the delete because it reads the relation's Meta, Parent
            // and Child.
            CreateDeleteRelationEvent(objectRel, deleteFromParent, userInterfacePart );

            ( (DbaFacade)DbaSession.DbFacade ).Delete( objectRel as Base );
            Rehydrate(obj);
        }

        /// <summary>
        /// Creates every event. When the session disables events, each object is passed to
        /// DbEventDispatcher.Force and null is returned, so callers must allow for null. Otherwise
        /// the event is owned by _currentUser, stamped with the current time, saved or queued
        /// according to saveEvent, put in the cache, and linked to each object with the same save
        /// flag.
        /// </summary>
        private IEvent BuildNewEvent( string description, IEnumerable<IObject> eventObjects, EventType eventType, bool saveEvent = false )
        {
            // The property pattern matches only when a session exists and its DisableEvents is
            // true.
            if ( CurrentZentafenSession is { DisableEvents: true } )
            {
                foreach ( var eventObject in eventObjects ?? Enumerable.Empty<IObject>() )
                    DbEventDispatcher.Force(eventObject as Entities.Object);
                return null;
            }

            // _currentUser must be set, because its ObjectId is read directly.
            var newEvent = new Entities.Event( _dbSession.DbFacade as DbaFacade, true, eventType )
            {
                Object = _currentUser,
                ObjectId = _currentUser.ObjectId,
                Time = DateTime.Now,
                Description = description
            };

            // With saveEvent false the event is only queued, and ConnectEventToObject copies
            // whatever EventId the event has at that moment.
            if ( saveEvent )
                ( (DbaFacade)_dbSession.DbFacade ).SaveOrUpdate( newEvent );
            else
                ( (DbaFacade)_dbSession.DbFacade ).EntityObjectUpdated( newEvent );
            ( (DbaFacade)_dbSession.DbFacade ).GetDbCache().UpdateObjectInCache( newEvent, false );

            // A null list gives an event with no links; DeleteObject relies on this for ordinary
            // objects.
            if ( eventObjects == null )
                return newEvent;

            // The sequence is read into an array once, so a lazy query passed in, such as the
            // Select and Where in CreateDeleteObjectEvent, is not run again while links are added.
            var eventObjectsActual = eventObjects as IObject[] ?? eventObjects.ToArray();
            foreach ( var eventObject in eventObjectsActual.ToList() )
                ConnectEventToObject( newEvent, eventObject, saveEvent );

            return newEvent;
        }

        /// <summary>
        /// Creates one ObjectEventRel and adds it to the event's and the object's lists. It is
        /// saved and cached only when saveObjectEventRel is true; otherwise it exists only in those
        /// two lists.
        /// </summary>
        private void ConnectEventToObject( IEvent newEvent, IObject eventObject,
            bool saveObjectEventRel = false )
        {
            var oer = new ObjectEventRel( _dbSession.DbFacade as DbaFacade )
            {
                Event = newEvent as Entities.Event,
                EventId = newEvent.EventId,
                Object = eventObject as Entities.Object,
                ObjectId = eventObject.ObjectId
            };

            ( (Entities.Event)newEvent ).ObjectEventRels.Add( oer );
            ( (Entities.Object)eventObject ).ObjectEventRels.Add( oer );

            if ( !saveObjectEventRel ) return;
            ( (DbaFacade)_dbSession.DbFacade ).SaveOrUpdate( oer );
            ( (DbaFacade)_dbSession.DbFacade ).GetDbCache().UpdateObjectInCache( oer, false );
        }

        /// <summary>
        /// Creates a single event for Import sessions, or a common event for a Session object creation
        /// </summary>
        public IEvent CreateCreateObjectEvent( IEnumerable<IObject> eventObjects )
        {
            // Returns null when no session runs. An import session has one creation event for the
            // whole session, and later objects are linked to it. A UI session gets a new event for
            // each call. Any other session type throws.
            if ( CurrentZentafenSession == null ) return null;

            if ( CurrentZentafenSession.Type.IsImport() )
            {
                // The first object of an import builds the event with the import source in its
                // text. Later calls only add links. Neither the event nor the links are saved
                // here.
                if ( CurrentZentafenSession.ImportSessionEvent == null )
                {
                    var newDescription = string.Format( Strings.ObjectCreatedByImportOf_0, CurrentZentafenSession.Source );
                    // When events are disabled, BuildNewEvent returns null and null is stored, so
                    // every later call also takes this branch and builds nothing.
                    CurrentZentafenSession.ImportSessionEvent = BuildNewEvent( newDescription, eventObjects, EventType.ObjectCreated );
                }
                else
                {
                    foreach ( var eventObject in eventObjects )
                        ConnectEventToObject(CurrentZentafenSession.ImportSessionEvent, eventObject);
                }
                return CurrentZentafenSession.ImportSessionEvent;
            }

            // The text names the session object and the session source, so a UI session must have
            // been started with StartNewSession.
            if ( CurrentZentafenSession.Type == DataSessionType.UISession )
            {
                var description = string.Format( Strings.ObjectCreatedDuringSession_0_In_1, CurrentZentafenSession.SessionObject.Name, CurrentZentafenSession.Source );
                return BuildNewEvent( description, eventObjects, EventType.ObjectCreated);
            }
            
            throw new InvalidOperationException("Specified session is not supported.");
        }

        /// <summary>
        /// Links both ends of the new relation to one RelationCreated event, and saves it at once
        /// only when saveEvent is true.
        /// </summary>
        private IEvent CreateCreateRelationEvent( string description, IObject object0, IObject object1, bool saveEvent = false )
        {
            return BuildNewEvent( description, new List<IObject>
            {
                object0, object1
            }, EventType.RelationCreated, saveEvent);
        }

        /// <summary>
        /// Queues the event; it is not saved at once. The attribute setters use it for every edit
        /// of a stored object.
        /// </summary>
        public IEvent CreateEditObjectEvent( string description, IObject obj )
        {
            return BuildNewEvent( description, new List<IObject>
            {
                obj
            }, EventType.ObjectAttributeEdited);
        }

        /// <summary>
        /// The caller chooses the event type and the set of objects; the event is queued, not
        /// saved.
        /// </summary>
        public IEvent CreateEditObjectsEvent( string description, IEnumerable<IObject> eventObjects, EventType eventType )
        {
            return BuildNewEvent( description, eventObjects, eventType);
        }

        /// <summary>
        /// Builds the edit text from the label and, for import sessions, the import source, then
        /// adds the old value or NoOldValue. For example, label Height with old value 12 gives the
        /// _0_Edited text for Height, a space, then the OldValue_0 text for 12; a blank old value
        /// gives NoOldValue instead.
        /// </summary>
        private IEvent CreateEditObjectEventFromOldValue( IAttribute attribute, string oldValue )
        {
            var noOldValueOrOldValueText = string.IsNullOrWhiteSpace(oldValue)
                ? Strings.NoOldValue
                : string.Format(Strings.OldValue_0, oldValue);

            string newEventString;
            if ( CurrentZentafenSession != null && CurrentZentafenSession.Type.IsImport() )
                newEventString = string.Format(Strings._0_EditedByImportOf_1, attribute.Label, CurrentZentafenSession.Source ) + " " + noOldValueOrOldValueText;
            else
                newEventString = string.Format(Strings._0_Edited, attribute.Label) + " " + noOldValueOrOldValueText;

            return CreateEditObjectEvent( newEventString, attribute.Object );
        }

        /// <summary>
        /// Chooses the text by which side is null: set, removed or changed. The event is saved at
        /// once. Both sides null would fail at newSubClass.Name, so callers must rule that case
        /// out, as ChangeObjectSubClass does.
        /// </summary>
        private IEvent CreateChangeSubclassEvent( IObject obj, ISubClassDef oldSubClass, ISubClassDef newSubClass )
        {
            string description;
            if ( oldSubClass == null )
                description = string.Format(Strings.Subclass_0_wasSet, newSubClass.Name);
            else if ( newSubClass == null )
                description = string.Format(Strings.Subclass_0_removed, oldSubClass.Name);
            else
                description = string.Format(Strings.Subclass_0_wasChangedTo_1, oldSubClass.Name, newSubClass.Name);

            return BuildNewEvent( description, new List<IObject>
            {
                obj
            }, EventType.ObjectChangeSubClass, true);
        }

        /// <summary>
        /// Keeps a DeletedObject snapshot of the class name, subclass name, ObjectId and PublicId,
        /// because the object itself is about to be deleted. When events are disabled, null is
        /// returned and the snapshot is never saved.
        /// </summary>
        private IEvent CreateDeleteObjectEvent( string userInterfacePart, IObject obj )
        {
            //Create new DeletedObject
            var deletedObj = new DeletedObject( DbaSession.DbFacade as DbaFacade )
            {
                Class = obj.ClassName,
                ObjectId = obj.ObjectId,
                PublicId = obj.PublicId,
                SubClass = obj.SubClassName
            };
            //Create new Event - this shall be an event of type "Delete object"
            Entities.Event newEvent;
            // Objects of the GeoObject class are linked to the owners of their geometry. Any other
            // object gets an event with no linked objects.
            if ( obj.Class.MetaId == _dbSession.DbFacade.SysDefs.GetMetaId( SystemDefinitions.ClassGeoObjectMetaId ) )
            {
                var description = string.Format(Strings.GeoObject_Deleted_At_0, userInterfacePart);
                // Called from DeleteObject before the geometry links are removed, so the owners
                // are still listed. Owners with PublicId -1 are left out. This branch reads
                // obj.GeoObject[0], so such an object must have a geometry entry.
                newEvent = (Entities.Event)BuildNewEvent( description, obj.GeoObject[ 0 ].GeoRels.Select( gr => gr.Object ).Where( o => o.PublicId != -1 ), EventType.ObjectDeleted);
            }
            else
            {
                var description = string.Format(Strings.Object_Deleted_At_0, userInterfacePart);
                newEvent = (Entities.Event)BuildNewEvent( description, null, EventType.ObjectDeleted);
            }
            // Events disabled: no DeletedObject is attached or saved, and DeleteObject then writes
            // no historic geometry copies.
            if ( newEvent == null ) return null;
            newEvent.DeletedObjects.Add( deletedObj );
            deletedObj.Event = newEvent;
            deletedObj.EventId = newEvent.EventId;
            ( (DbaFacade)DbaSession.DbFacade ).SaveOrUpdate( deletedObj );
            return newEvent;
        }

        /// <summary>
        /// Writes the text from obj's side. Deleting from the parent uses ParentText and the
        /// child's PublicId; deleting from the child uses ChildText and the parent's PublicId. Only
        /// that end is linked to the event, which is saved at once.
        /// </summary>
        private void CreateDeleteRelationEvent( IObjectRel objectRel, bool deleteFromParent, string userInterfacePart )
        {
            var relationText = deleteFromParent ? objectRel.Meta.ParentText : objectRel.Meta.ChildText;
            var publicId = deleteFromParent ? objectRel.Child.PublicId : objectRel.Parent.PublicId;

            //Create new Event of type "Delete Relation"
            string newEventString =
                string.Format( Strings.Relation_0_1_DeletedAt_2, relationText, publicId, userInterfacePart );
            IObject obj = deleteFromParent ? objectRel.Parent : objectRel.Child;
            BuildNewEvent(newEventString, new List<IObject>{obj}, EventType.RelationDeleted, true);
        }

        /// <summary>
        /// Returns whether a delete event was called for. BLOB attributes always get one, without
        /// looking at their content. Text attributes get one only when the first free text is not
        /// blank. Other types join their non-blank values with ", ", so 3, blank and 7 give 3, 7,
        /// and all-blank values give false. fromSubClassChange selects the wording used for
        /// subclass changes.
        /// </summary>
        private bool CreateDeleteAttributeEvent( IAttribute attribute, bool fromSubClassChange )
        {
            string newEventString = null;
            if ( attribute.AttributeDef.ZentafenDataType == ZentafenDataType.BLOB )
            {
                if ( fromSubClassChange )
                    newEventString = string.Format(Strings._0_RemovedNewSubClass_BinaryValue, attribute.Label);
                else
                    newEventString = string.Format(Strings._0_Removed_BinaryValue, attribute.Label);
            }
            else if ( attribute.AttributeDef.ZentafenDataType == ZentafenDataType.Text )
            {
                var freeText = attribute.FreeTexts.FirstOrDefault();
                if (freeText != null && !string.IsNullOrWhiteSpace(freeText.Text))
                {
                    if (fromSubClassChange)
                        newEventString = string.Format(Strings._0_RemovedNewSubClass_LongTextValue, attribute.Label);
                    else
                        newEventString = string.Format(Strings._0_Removed_LongTextValue, attribute.Label);
                }
                else //Free text with empty values - we don't need any event in this case, since no real value was destroyed
                {
                    return false;
                }
            }
            else
            {
                var attributeValuesList = attribute.AttributeValues.Where(av => !string.IsNullOrWhiteSpace(av.Value)).Select(av => av.Value);
                var attributeValuesString = string.Join(", ", attributeValuesList);
                if (!string.IsNullOrWhiteSpace(attributeValuesString))
                {
                    if (fromSubClassChange)
                        newEventString = string.Format(Strings._0_RemovedNewSubClass_Value_1, attribute.Label, attributeValuesString);
                    else
                        newEventString = string.Format(Strings._0_Removed_Value_1, attribute.Label, attributeValuesString);
                }
            }

            // Returning false here lets DeleteAttributeValue leave blank attributes in place.
            if ( string.IsNullOrEmpty( newEventString ) ) return false;

            //Create new Event of type "Delete Attribute"
            BuildNewEvent( newEventString, new List<IObject>
            {
                attribute.Object
            }, EventType.ObjectAttributeDeleted, true);

            // Returns true even when BuildNewEvent returned null because events are disabled, so
            // the deletion still goes ahead in that case.
            return true;
        }

        public void CreateReconnectGeoObjectEvent()
        {
        }

        public void CreateEditGeoObjectEvent()
        {
        }

        /// <summary>
        /// ReturnNull makes a missing attribute a quiet no-op instead of an error.
        /// </summary>
        public void DeleteAttributeValue( IObject obj, int attributeMetaId )
        {
            var attribute = obj.GetAttribute( attributeMetaId, AttributeHandling.ReturnNull );
            if ( attribute != null )
                DeleteAttributeValue( attribute );
        }

        /// <summary>
        /// Fully removes ones Attribute and its Values
        /// </summary>
        public void DeleteAttributeValue( IAttribute attribute )
        {
            // The whole deletion depends on the event check. An attribute whose values are all
            // blank is not deleted at all, and its values stay.
            if ( !CreateDeleteAttributeEvent( attribute, false ) ) return;

            //crazy syntax to avoid runtime collection mutation exception
            var attributeValues = attribute.AttributeValues.ToList();
            //Remove AttributeValues
            ( (Entities.Attribute)attribute ).InternalAttributeValues.Clear();
            // The lists were copied before Clear, so each value can be detached and deleted
            // without changing the list being looped over.
            foreach ( var av in attributeValues )
            {
                av.Attribute = null;
                ( (DbaFacade)_dbSession.DbFacade ).Delete( av as Base );
            }
            //crazy syntax to avoid runtime collection mutation exception
            var bav = attribute.BinaryAttributeValues.ToList();
            //Remove AttributeValues
            ( (Entities.Attribute)attribute ).InternalBinaryAttributeValues.Clear();
            foreach ( var ba in bav )
            {
                ba.Attribute = null;
                ( (DbaFacade)_dbSession.DbFacade ).Delete( ba as Base );
            }
            //crazy syntax to avoid runtime collection mutation exception
            var ft = attribute.FreeTexts.ToList();
            //Remove Attribute
            attribute.FreeTexts.Clear();
            foreach ( var f in ft )
            {
                f.Attribute = null;
                ( (DbaFacade)_dbSession.DbFacade ).Delete( f as Base );
            }
            ( (DbaFacade)_dbSession.DbFacade ).Delete( (Entities.Attribute)attribute );


            // The owning object is queued after its attribute and all values were deleted.
            EntityObjectUpdated( attribute.Object as Base );
        }

        /// <summary>
        /// Finds the attribute with the given handling and passes it on; the MIME type is worked
        /// out from the reference in the next overload.
        /// </summary>
        public void SetAttributeValue( IObject obj, int attributeMetaId, byte[] blob, string reference,
            AttributeHandling handling )
        {
            var attribute = ( (Entities.Object)obj ).GetAttribute( attributeMetaId, handling );
            SetAttributeValue( attribute, blob, reference, handling );
        }

        public void SetAttributeValue( IAttribute attribute, byte[] blob, string reference, AttributeHandling handling )
        {
            // The MIME type comes from the reference's file extension. For example, a reference
            // ending in .pdf passes .pdf to MimeTypes.GetMimeType.
            var mimeType = MimeTypes.GetMimeType(Path.GetExtension(reference));
            SetAttributeValue(attribute, blob, reference, mimeType, handling);
        }

        /// <summary>
        /// For BLOB attributes, overwrites the first binary value with the data, reference and MIME
        /// type. First throws when the attribute has no binary value. Stored objects with a current
        /// user get an edit event without the old value. Other data types throw only when handling
        /// is ExceptionIfNotExisting and are otherwise ignored.
        /// </summary>
        public void SetAttributeValue(IAttribute attribute, byte[] blob, string reference, string mimeType, AttributeHandling handling)
        {
            var attrImpl = (Entities.Attribute)attribute;

            if (attribute.AttributeDef.ZentafenDataType == ZentafenDataType.BLOB)
            {
                var attrVal = attrImpl.BinaryAttributeValues.First();
                attrVal.Value = blob;
                attrVal.Reference = reference;
                attrVal.MimeType = mimeType;
                if (attrImpl.Object.ObjectId > 0 && _currentUser != null)
                {
                    var newEventString = string.Format(Strings._0_EditedBinaryValue, attribute.Label);
                    CreateEditObjectEvent(newEventString, attrImpl.Object);
                }
                EntityObjectUpdated(attrVal);
                return;
            }

            if (handling == AttributeHandling.ExceptionIfNotExisting)
                throw new InvalidOperationException("Trying to set Attribute value of wrong datatype.");
        }

        /// <summary>
        /// The bool overloads find the attribute by meta id and write its value as a string through
        /// the type-checked private setter.
        /// </summary>
        public void SetAttributeValue( IObject obj, int attributeMetaId, bool? value,
            AttributeHandling handling )
        {
            var attribute = ( (Entities.Object)obj ).GetAttribute( attributeMetaId, handling );
            SetAttributeValue( attribute, value, handling );
        }

        public void SetAttributeValue( IAttribute attribute, bool? value, AttributeHandling handling )
        {
            // BoolToString turns the nullable bool into the stored text; the attribute must be of
            // type Boolean to be written.
            SetAttributeValueFromString( attribute, value.BoolToString(), ZentafenDataType.Boolean, handling );
        }

        public void SetAttributeValue( IObject obj, int attributeMetaId, DateTime? value,
            AttributeHandling handling )
        {
            var attribute = ( (Entities.Object)obj ).GetAttribute( attributeMetaId, handling );
            SetAttributeValue( attribute, value, handling );
        }

        public void SetAttributeValue( IAttribute attribute, DateTime? value, AttributeHandling handling )
        {
            // DateToString formats the date; only Date attributes accept it.
            SetAttributeValueFromString( attribute, value.DateToString(), ZentafenDataType.Date, handling );
        }

        public void SetAttributeValue( IObject obj, int attributeMetaId, int? value,
            AttributeHandling handling )
        {
            var attribute = ( (Entities.Object)obj ).GetAttribute( attributeMetaId, handling );
            SetAttributeValue( attribute, value, handling );
        }

        public void SetAttributeValue( IAttribute attribute, int? value, AttributeHandling handling )
        {
            // IntToString formats the value; only Integer attributes accept it.
            SetAttributeValueFromString( attribute, value.IntToString(), ZentafenDataType.Integer, handling );
        }

        public void SetAttributeValue( IObject obj, int attributeMetaId, double? value,
            AttributeHandling handling )
        {
            var attribute = ( (Entities.Object)obj ).GetAttribute( attributeMetaId, handling );
            SetAttributeValue( attribute, value, handling );
        }

        public void SetAttributeValue( IAttribute attribute, double? value, AttributeHandling handling )
        {
            // The double is stored through DecimalToString and is accepted only by Decimal
            // attributes.
            SetAttributeValueFromString( attribute, value.DecimalToString(), ZentafenDataType.Decimal, handling );
        }

        public void SetAttributeValue( IObject obj, int attributeMetaId, string value,
            AttributeHandling handling )
        {
            var attribute = ( (Entities.Object)obj ).GetAttribute( attributeMetaId, handling );
            SetAttributeValue( attribute, value, handling );
        }

        /// <summary>
        /// Uses ReturnNull for the lookup and passes the skipValidation flag to the public string
        /// setter.
        /// </summary>
        public void SetAttributeValueFromString( IObject obj, int attributeMetaId, string value, bool skipValidation )
        {
            var attribute = ( (Entities.Object)obj ).GetAttribute( attributeMetaId, AttributeHandling.ReturnNull );
            SetAttributeValueFromString( attribute, value, skipValidation );
        }

        /// <summary>
        /// String, Password and Path attributes overwrite their first value and write an edit event
        /// with the old value, even when the value did not change. Text attributes overwrite their
        /// first free text and write an edit event without the old value. Other types throw only
        /// with ExceptionIfNotExisting. First throws when no value entity exists.
        /// </summary>
        public void SetAttributeValue( IAttribute attr, string value, AttributeHandling handling )
        {
            var attribute = (Entities.Attribute)attr;
            var dataType = attribute.AttributeDef.ZentafenDataType;
            if ( dataType == ZentafenDataType.String || dataType == ZentafenDataType.Password || dataType == ZentafenDataType.Path )
            {
                var attrVal = attribute.AttributeValues.First();
                var oldValue = attrVal.Value;
                attrVal.Value = value;
                // Events are written only for stored objects and only while a current user exists,
                // because BuildNewEvent reads that user.
                if ( attribute.Object.ObjectId > 0 && _currentUser != null )
                    CreateEditObjectEventFromOldValue( attribute, oldValue );
                EntityObjectUpdated( attrVal );
                return;
            }

            if ( dataType == ZentafenDataType.Text )
            {
                var freeText = attribute.FreeTexts.First();
                freeText.Text = value;
                if ( attribute.Object.ObjectId > 0 && _currentUser != null )
                {
                    var newEventString = string.Format(Strings._0_EditedLongTextValue, attribute.Label);
                    CreateEditObjectEvent( newEventString, attribute.Object );
                }
                EntityObjectUpdated( freeText );
                return;
            }

            if ( handling == AttributeHandling.ExceptionIfNotExisting )
                throw new InvalidOperationException( "Trying to set Attribute value of wrong datatype." );
        }

        /// <summary>
        /// Validates the given input string for the given attribute before calling the corresponding SetAttributeValue(...)
        /// </summary>
        /// <param name="attribute">The Attribute entity to set a new value for</param>
        /// <param name="stringValue">The input value to validate and use</param>
        /// <param name="skipValidation">If true, the value will be set without any validation</param>
        public void SetAttributeValueFromString( IAttribute attribute, string stringValue, bool skipValidation)
        {
            // With skipValidation, the raw string is written to the first AttributeValue. The
            // expected type passed is the attribute's own type, so the type check in the private
            // setter always passes.
            if ( skipValidation )
            {
                SetAttributeValueFromString(attribute, stringValue, attribute.AttributeDef.ZentafenDataType, AttributeHandling.ReturnNull);
                return;
            }

            var dataType = attribute.AttributeDef.ZentafenDataType;
            // Each supported type is parsed and then written back through the typed setter, which
            // formats it as a string again. For example, an Integer given 42 goes through
            // StringToInt and IntToString. BLOB, Counter, NotSet and Text throw
            // NotSupportedException, and types not listed do nothing.
            switch ( dataType )
            {
                case ZentafenDataType.BLOB:
                case ZentafenDataType.Counter:
                case ZentafenDataType.NotSet:
                case ZentafenDataType.Text:
                    {
                        throw new NotSupportedException( "Trying to import Attribute of wrong datatype." );
                    }

                case ZentafenDataType.Boolean:
                    {
                        var stringToSet = stringValue.StringToBool();
                        // OverwriteFirst is passed on; in the typed setters the handling value
                        // matters only for a data type mismatch, and the type matches in every
                        // case here.
                        SetAttributeValue(attribute, stringToSet, AttributeHandling.OverwriteFirst);
                        break;
                    }

                case ZentafenDataType.Date:
                    {
                        var stringToSet = stringValue.StringToDate();
                        SetAttributeValue(attribute, stringToSet, AttributeHandling.OverwriteFirst);
                        break;
                    }

                case ZentafenDataType.Decimal:
                    {
                        var stringToSet = stringValue.StringToDecimal();
                        SetAttributeValue( attribute, stringToSet, AttributeHandling.OverwriteFirst );
                        break;
                    }

                case ZentafenDataType.Integer:
                    {
                        var stringToSet = stringValue.StringToInt();
                        SetAttributeValue( attribute, stringToSet, AttributeHandling.OverwriteFirst );
                        break;
                    }

                case ZentafenDataType.Path:
                case ZentafenDataType.Password:
                case ZentafenDataType.String:
                    {
                        SetAttributeValue( attribute, stringValue, AttributeHandling.OverwriteFirst );
                        break;
                    }
            }
        }

        /// <summary>
        /// Writes the first AttributeValue only when the attribute's type is the expected one. An
        /// edit event is written only when the new string differs ordinally from the old one, the
        /// object is stored and a current user exists. For example, 5 to 5 writes no event, while 5
        /// to 6 writes one with old value 5.
        /// </summary>
        private void SetAttributeValueFromString( IAttribute attribute, string value, ZentafenDataType expectedDataType,
            AttributeHandling handling )
        {
            if ( attribute.AttributeDef.ZentafenDataType == expectedDataType )
            {
                // First throws when the attribute has no AttributeValue, which is the case for
                // attributes created without a default and without createAllAttributes.
                var av = attribute.AttributeValues.First();
                var oldValue = av.Value;
                av.Value = value;
                if ( string.CompareOrdinal( oldValue, value ) != 0 && attribute.Object.ObjectId > 0 && _currentUser != null )
                    CreateEditObjectEventFromOldValue( attribute, oldValue );
                EntityObjectUpdated( av as Base );
                return;
            }

            if ( handling == AttributeHandling.ExceptionIfNotExisting )
                throw new InvalidOperationException( "Trying to set Attribute value of wrong datatype." );
        }

        public void SetAttributeValues( IObject obj, int attributeMetaId, IEnumerable<int> values,
            AttributeHandling handling )
        {
            var attribute = ( (Entities.Object)obj ).GetAttribute( attributeMetaId, handling );
            SetAttributeValues( attribute, values, handling );
        }

        /// <summary>
        /// Replaces the set of integer values on an attribute that allows multiple values. Old
        /// values missing from the new list are removed, except unsaved ones, which are kept for
        /// reuse. New values not yet present are written into reused or new entries. For example,
        /// old 1 and 2 with new 2 and 3 removes 1, keeps 2 and adds 3.
        /// </summary>
        public void SetAttributeValues( IAttribute attribute, IEnumerable<int> values, AttributeHandling handling )
        {
            var attr = (Entities.Attribute)attribute;
            if ( attr.AttributeDef.ZentafenDataType == ZentafenDataType.Integer )
            {
                // Multiple values are allowed only when the AttributeDef says so; otherwise the
                // call throws before anything is changed.
                if ( !attr.AttributeDef.MultipleAllowed )
                    throw new InvalidOperationException( "Trying to set multiple values on Attribute not capable of this." );

                var allAvs = attr.AttributeValues.ToList();
                var newAvs = new List<Entities.AttributeValue>();
                var oldValuesList = new List<string>();
                foreach ( var av in allAvs )
                {
                    if ( !string.IsNullOrWhiteSpace( av.Value ) )
                        oldValuesList.Add( av.Value );

                    //Convert old value
                    var oldInt = av.Value.StringToInt();
                    //delete old value if it is not in the new list
                    if ( !values.Any( v => v == oldInt ) )
                    {
                        // An AttributeId of 0 means the value's attribute is not stored yet, so
                        // the entry is kept in the list and used again for a new value instead of
                        // being deleted.
                        if ( av.AttributeId == 0 )
                            newAvs.Add( av );
                        else
                        {
                            // Stored values are removed from the list and marked Deleted, then
                            // queued so the facade deletes them.
                            attr.AttributeValues.Remove( av );
                            av._dirtyState = DirtyState.Deleted;
                            EntityObjectUpdated( av );
                        }
                    }
                }

                // The edit event lists all non-blank old values joined with ", ", and it is
                // written even when the set did not change.
                if ( attr.Object.ObjectId > 0 && _currentUser != null )
                {
                    var oldValue = string.Join( ", ", oldValuesList );
                    CreateEditObjectEventFromOldValue( attr, oldValue );
                }

                //add new values not matching old ones
                foreach ( var newValue in values )
                {
                    // New values are compared with the snapshot taken before the removals, so a
                    // value that is already stored is not added a second time.
                    if ( allAvs.Any( av => av.Value.StringToInt() == newValue ) ) continue;

                    Entities.AttributeValue newAv;
                    // Reused unsaved entries are taken first; a new AttributeValue is created only
                    // when none are left.
                    if ( newAvs.Count > 0 )
                    {
                        newAv = newAvs.First();
                        newAvs.RemoveAt( 0 );
                    }
                    else
                    {
                        newAv = new Entities.AttributeValue( _dbSession.DbFacade as DbaFacade ) { Attribute = attr };
                        attr.AttributeValues.Add( newAv );
                    }
                    newAv.Value = ( (int?)newValue ).IntToString();
                    EntityObjectUpdated( newAv );
                }
                return;
            }
            if ( handling == AttributeHandling.ExceptionIfNotExisting )
                throw new InvalidOperationException( "Trying to set Attribute value of wrong datatype." );
        }

        public void SetAttributeValues( IObject obj, int attributeMetaId, IEnumerable<double> values,
            AttributeHandling handling )
        {
            var attribute = ( (Entities.Object)obj ).GetAttribute( attributeMetaId, handling );
            SetAttributeValues( attribute, values, handling );
        }

        /// <summary>
        /// Same steps as the integer version, for Decimal attributes that allow multiple values,
        /// with the values stored through DecimalToString.
        /// </summary>
        public void SetAttributeValues( IAttribute attribute, IEnumerable<double> values, AttributeHandling handling )
        {
            var attr = (Entities.Attribute)attribute;
            if ( attr.AttributeDef.ZentafenDataType == ZentafenDataType.Decimal )
            {
                if ( !attr.AttributeDef.MultipleAllowed )
                    throw new InvalidOperationException( "Trying to set multiple values on Attribute not capable of this." );

                var allAvs = attr.AttributeValues.ToList();
                var newAvs = new List<Entities.AttributeValue>();
                IList<string> oldValuesList = new List<string>();
                foreach ( var av in allAvs )
                {
                    if ( !string.IsNullOrWhiteSpace( av.Value ) )
                        oldValuesList.Add( av.Value );

                    //Convert old value
                    var oldDouble = av.Value.StringToDecimal();
                    //delete old value if it is not in the new list
                    if ( !values.Any( v => v == oldDouble ) )
                    {
                        // An entry of an attribute that is not stored yet is kept for reuse
                        // instead of being marked Deleted.
                        if ( av.AttributeId == 0 )
                            newAvs.Add( av );
                        else
                        {
                            attr.AttributeValues.Remove( av );
                            av._dirtyState = DirtyState.Deleted;
                            EntityObjectUpdated( av );
                        }
                    }
                }

                // The old values in the edit text are the stored strings, not the parsed numbers.
                if ( attr.Object.ObjectId > 0 && _currentUser != null )
                {
                    var oldValue = string.Join( ", ", oldValuesList );
                    CreateEditObjectEventFromOldValue( attr, oldValue );
                }

                //add new values not matching old ones
                foreach ( var newValue in values )
                {
                    // Values match only when the parsed stored double and the new double are
                    // exactly equal.
                    if ( allAvs.Any( av => av.Value.StringToDecimal() == newValue ) ) continue;

                    Entities.AttributeValue newAv;
                    if ( newAvs.Count > 0 )
                    {
                        newAv = newAvs.First();
                        newAvs.RemoveAt( 0 );
                    }
                    else
                    {
                        newAv = new Entities.AttributeValue( _dbSession.DbFacade as DbaFacade ) { Attribute = attr };
                        attr.AttributeValues.Add( newAv );
                    }
                    newAv.Value = ( (double?)newValue ).DecimalToString();
                    EntityObjectUpdated( newAv );
                }
                return;
            }

            if ( handling == AttributeHandling.ExceptionIfNotExisting )
                throw new InvalidOperationException( "Trying to set Attribute value of wrong datatype." );
        }

        public void SetAttributeValues( IObject obj, int attributeMetaId, IEnumerable<string> values,
            AttributeHandling handling )
        {
            var attribute = ( (Entities.Object)obj ).GetAttribute( attributeMetaId, handling );
            SetAttributeValues( attribute, values, handling );
        }

        /// <summary>
        /// Same steps for String, Password and Path attributes that allow multiple values, with
        /// ordinal, case-sensitive matching. Unlike the numeric versions, stored values that are
        /// dropped are deleted at once through the facade instead of being marked Deleted.
        /// </summary>
        public void SetAttributeValues( IAttribute attr, IEnumerable<string> values, AttributeHandling handling )
        {
            var attribute = (Entities.Attribute)attr;
            var dataType = attribute.AttributeDef.ZentafenDataType;
            if ( dataType == ZentafenDataType.String ||
                 dataType == ZentafenDataType.Password ||
                 dataType == ZentafenDataType.Path )
            {
                if ( !attribute.AttributeDef.MultipleAllowed )
                    throw new InvalidOperationException( "Trying to set multiple values on Attribute not capable of this." );

                var allAvs = attribute.AttributeValues.ToList();
                var newAvs = new List<Entities.AttributeValue>();
                IList<string> oldValuesList = new List<string>();
                foreach ( var oldValue in allAvs )
                {
                    if ( !string.IsNullOrWhiteSpace( oldValue.Value ) )
                        oldValuesList.Add( oldValue.Value );
                    //delete old value if it is not in the new list
                    if ( !values.Any( v => string.CompareOrdinal( v, oldValue.Value ) == 0 ) )
                    {
                        // An entry with AttributeId 0 is kept for reuse; its Value is replaced
                        // when it is used again below.
                        if ( oldValue.AttributeId == 0 )
                            newAvs.Add( oldValue );
                        else
                        {
                            attribute.AttributeValues.Remove( oldValue );
                            ( (DbaFacade)_dbSession.DbFacade ).Delete( oldValue );
                        }
                    }
                }

                // The edit event lists every non-blank old value, whether or not it survives the
                // update.
                if ( attribute.Object.ObjectId > 0 && _currentUser != null )
                {
                    var oldValue = string.Join( ", ", oldValuesList );
                    CreateEditObjectEventFromOldValue( attribute, oldValue );
                }

                //add new values not matching old ones
                foreach ( var newValue in values )
                {
                    // Matching uses ordinal comparison, so values that differ only in case count
                    // as different and are added.
                    if ( allAvs.Any( av => string.CompareOrdinal( av.Value, newValue ) == 0 ) ) continue;

                    Entities.AttributeValue newAv;
                    if ( newAvs.Count > 0 )
                    {
                        newAv = newAvs.First();
                        newAv.Value = newValue;
                        newAvs.RemoveAt( 0 );
                    }
                    else
                    {
                        newAv = new Entities.AttributeValue( _dbSession.DbFacade as DbaFacade )
                        {
                            Attribute = attribute,
                            AttributeId = attribute.AttributeId,
                            Value = newValue
                        };
                        // New entries get the attribute's AttributeId and are added through
                        // AddAttributeValue, where the numeric versions add to AttributeValues
                        // directly.
                        attribute.AddAttributeValue( newAv );
                    }
                    EntityObjectUpdated( newAv );
                }
                return;
            }
            if ( handling == AttributeHandling.ExceptionIfNotExisting )
                throw new InvalidOperationException( "Trying to set Attribute value of wrong datatype." );
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Marks For Delete all underlying objects for the given object
        /// </summary>
        private static void MarkAttributesForDelete( Entities.Object obj )
        {
            // Only the dirty states are changed; the attributes and values stay in their lists,
            // and the facade deletes them later.
            foreach ( var a in obj.Attributes )
            {
                a.SetDirtyDeleted();
                foreach ( var av in a.AttributeValues )
                    av.SetDirtyDeleted();
                foreach ( var ft in a.FreeTexts )
                    ft.SetDirtyDeleted();
                foreach ( var bav in a.BinaryAttributeValues )
                    bav.SetDirtyDeleted();
            }
        }

        /// <summary>
        /// Marks the given object for deletion
        /// </summary>
        private static void MarkBaseObjectForDelete( Base baseObject )
        {
            // Sets the deleted dirty state on the one entity passed in, without touching anything
            // linked to it.
            baseObject.SetDirtyDeleted();
        }

        /// <summary>
        /// Deletes what the attribute holds: the first free text for Text, the first binary value
        /// for BLOB, and every value for other types. The attribute is then removed from the object
        /// and deleted.
        /// </summary>
        private void DeleteAttribute( IObject obj, IAttribute attr )
        {
            var attribute = (Entities.Attribute)attr;
            if ( attribute.AttributeDef.ZentafenDataType == ZentafenDataType.Text )
            {
                if ( attribute.FreeTexts != null && attribute.FreeTexts.Any() )
                    ( (DbaFacade)DbaSession.DbFacade ).Delete( attr.FreeTexts[ 0 ] as Base );
            }
            else if ( attribute.AttributeDef.ZentafenDataType == ZentafenDataType.BLOB )
            {
                if ( attribute.BinaryAttributeValues != null && attribute.BinaryAttributeValues.Any() )
                    ( (DbaFacade)DbaSession.DbFacade ).Delete( attribute.BinaryAttributeValues[ 0 ] );
            }
            else
            {
                if ( attribute.AttributeValues != null )
                {
                    foreach ( var av in attribute.AttributeValues )
                        ( (DbaFacade)DbaSession.DbFacade ).Delete( av );
                }
            }

            ( (Entities.Object)obj ).Attributes.Remove( attribute );
            ( (DbaFacade)DbaSession.DbFacade ).Delete( attribute );
        }

        /// <summary>
        /// Special method that sets the values of any attribute with AttributeDef.ZentafenDataType = ZentafenDataType.Counter
        /// Sets it to the next available value as defined in the Counter table
        /// </summary>
        public void SetCounterValuesForObject( IObject inObj )
        {
            // Input that is not an Entities.Object is ignored. Any exception is logged and
            // swallowed, so Counter attributes handled before the failure keep their new values
            // and the rest are skipped.
            var obj = inObj as Entities.Object;
            if ( obj == null ) return;

            try
            {
                // Only attributes of type Counter are filled here; every other attribute is left
                // as it is.
                foreach ( var attr in obj.Attributes.Where(a => a.AttributeDef.ZentafenDataType == ZentafenDataType.Counter) )
                {
                    // An attribute that already has exactly one non-blank value keeps it; an
                    // empty, blank or multi-value attribute gets a new number.
                    if ( attr.AttributeValues.Count == 1 && !string.IsNullOrWhiteSpace( attr.AttributeValues[ 0 ].Value ) )
                        continue;

                    //New Counter value or something wrong, get a new value (fails anyway in first case, but at least we have something here...
                    var isNewCounter = false;
                    int newValue;

                    // The Counter table is read and written directly over the session connection,
                    // outside the facade.
                    var dbCommand = _dbSession.Connection.CreateCommand();
                    dbCommand.CommandText = "SELECT \"CurrentObjectId\" FROM \"Counter\" WHERE \"MetaId\" =" + attr.AttributeDef.MetaId;
                    var executeNonQuery = dbCommand.ExecuteScalar();

                    // No row, or a NULL value, starts the counter at 1, and a new row is inserted.
                    // For example, CurrentObjectId 41 gives the value 42, and the row is updated
                    // to 42.
                    if ( executeNonQuery == null || executeNonQuery == DBNull.Value )
                    {
                        //New counter
                        newValue = 1;
                        isNewCounter = true;
                    }
                    else
                        newValue = Convert.ToInt32(executeNonQuery) + 1;

                    // The first value is overwritten and its unit cleared. First throws when the
                    // attribute has no value, which ends the loop through the catch below.
                    var attrVal = attr.AttributeValues.First();
                    attrVal.Value = newValue.ToString( CultureInfo.InvariantCulture );
                    attrVal.Unit = string.Empty;

                    //Update counter table
                    if ( !isNewCounter )
                    {
                        dbCommand = _dbSession.Connection.CreateCommand();
                        dbCommand.CommandText = "UPDATE \"Counter\" SET \"CurrentObjectId\" = " + newValue +
                                                " WHERE \"MetaId\" =" + attr.AttributeDef.MetaId;
                        // The UPDATE must affect exactly one row; any other count throws, which is
                        // logged by the catch below.
                        if ( dbCommand.ExecuteNonQuery() != 1 )
                            throw new ApplicationException( "Something went wrong when update Counter in DB" );
                    }
                    else
                    {
                        dbCommand = _dbSession.Connection.CreateCommand();
                        dbCommand.CommandText = "INSERT INTO \"Counter\" VALUES (" + attr.AttributeDef.MetaId + ", " + newValue + ")";
                        // The INSERT gives the columns no names, so it depends on the Counter
                        // table's column order: MetaId first, then the current value.
                        if ( dbCommand.ExecuteNonQuery() != 1 )
                            throw new ApplicationException( "Something went wrong when inserting Counter in DB" );
                    }

                    ( _dbSession.DbFacade as DbaFacade )?.EntityObjectUpdated( attrVal );
                }
            }
            catch ( Exception ex )
            {
                Kernel32.DebugLog( ex.ToString() );
            }
        }

        /// <summary>
        /// Copies ObjectId, MetaId, the symbol id if one is set, and the geometry from the cache
        /// entry, and links the copy to the event. The result is not saved; DeleteObject saves it.
        /// </summary>
        public IHistoricGeoObject MakeHistoricGeoObject( IGeoObjectCache geoObjectCache, IEvent editEvent )
        {
            var histGeoObj = new HistoricGeoObject( DbaSession.DbFacade as DbaFacade )
            {
                ObjectId = geoObjectCache.Object.ObjectId,
                MetaId = geoObjectCache.MetaId
            };
            if ( geoObjectCache.SymbolId.HasValue )
                histGeoObj.SymbolId = geoObjectCache.SymbolId;
            histGeoObj.Geometry = geoObjectCache.Geometry;
            histGeoObj.Event = editEvent as Entities.Event;
            histGeoObj.EventId = editEvent.EventId;
            return histGeoObj;
        }

        private void SetTemplateObject( Base oBase, bool isTemplate )
        {
            // A new visited list is started for each call, so every walk begins from an empty
            // list.
            var parentObjects = new List<Base>();
            SetTemplateObjectRecursive(oBase, isTemplate, ref parentObjects);
        }

        private void SetTemplateObjectRecursive( Base oBase, bool isTemplate, ref List<Base> parentObjects )
        {
            // With isTemplate true every reached entity becomes TemplateObject. With false it
            // becomes Persistent when it has a primary key and Transient otherwise.
            DirtyState dirtyStateBefore = oBase.HavePrimaryKey ? DirtyState.Persistent : DirtyState.Transient;
            oBase._dirtyState = isTemplate ? DirtyState.TemplateObject : dirtyStateBefore;
            // The visited list stops cycles, because linked entities refer back to each other, for
            // example an attribute to its object.
            parentObjects.Add( oBase );

            foreach (PropertyInfo pInfo in oBase.GetType().GetProperties())
            {
                // The property type's base type must be exactly Base, so entities that derive from
                // Base through another class are not followed.
                if (pInfo.PropertyType.BaseType == typeof(Entities.Base)) //Child that is one Base
                {
                    var child = (Entities.Base)pInfo.GetValue(oBase, null);
                    // Entities already visited, or in state Empty or DontSave, are skipped, so the
                    // walk does not mark them.
                    if (child != null && !parentObjects.Contains(child) && child.DirtyState != DirtyState.Empty &&
                        child.DirtyState != DirtyState.DontSave)
                        SetTemplateObjectRecursive(child, isTemplate, ref parentObjects);
                }

                else if (IsBaseCollection(pInfo)) //Child that is a List of Bases
                {
                    // Collection properties are read through ICollection, and each element that is
                    // a Base is visited.
                    foreach (var coll in (ICollection)pInfo.GetValue(oBase, null))
                    {
                        var child = coll as Entities.Base;
                        if (child != null && !parentObjects.Contains(child) && child.DirtyState != DirtyState.Empty &&
                            child.DirtyState != DirtyState.DontSave)
                            SetTemplateObjectRecursive(child, isTemplate, ref parentObjects);
                    }
                }
            }
        }

        /// <summary>
        /// True for a generic type that implements IEnumerable and whose first type argument
        /// derives directly from Base. For example, a List of a type whose base type is Base
        /// qualifies.
        /// </summary>
        private static bool IsBaseCollection( PropertyInfo pInfo )
        {
            if ( !pInfo.PropertyType.IsGenericType ) return false;

            if ( !typeof( IEnumerable ).IsAssignableFrom( pInfo.PropertyType ) ) return false;

            return pInfo.PropertyType.GetGenericArguments()[ 0 ].BaseType == typeof( Entities.Base );
        }

        /// <summary>
        /// Queues the entity with the facade without saving it.
        /// </summary>
        private void EntityObjectUpdated( Base baseObject )
        {
            ( (DbaFacade)_dbSession.DbFacade ).EntityObjectUpdated( baseObject );
        }

        /// <summary>
        /// Adds attributes to objects and looks for missing ones in already loaded Objects
        /// </summary>
        private void AddAttributes( ref Entities.Object obj, ObjectDef objectDef, bool createAllAttributes )
        {
            //Add the ones that has default value
            foreach ( var attributeMember in objectDef.AttributeMembers.Where(am => am.IsVisible) )
            {
                // Every visible attribute member gets an attribute, while hidden members get none.
                // ValuesLoaded is set to true, and the template state is copied from the object.
                var attr = new Entities.Attribute( DbaSession.DbFacade as DbaFacade ) { ValuesLoaded = true };
                attr.Object = obj;
                if ( obj.DirtyState == DirtyState.TemplateObject )
                    attr._dirtyState = DirtyState.TemplateObject;
                attr.AttributeDef = attributeMember.AttributeDef;
                attr.MetaId = attributeMember.AttributeDef.MetaId;
                attr.Label = attributeMember.AttributeDef.Label;
                // A value entity is created only when there is a default value or
                // createAllAttributes is true. Without either, the attribute has no values, and
                // the setters that call First on it will throw.
                if ( attributeMember.DefaultValue != null || createAllAttributes)
                {
                    switch (attributeMember.AttributeDef.ZentafenDataType)
                    {
                        case ZentafenDataType.BLOB:
                            {
                                var bav = new Entities.BinaryAttributeValue( DbaSession.DbFacade as DbaFacade );
                                if ( obj.DirtyState == DirtyState.TemplateObject )
                                    bav._dirtyState = DirtyState.TemplateObject;
                                bav.Attribute = attr;
                                attr.BinaryAttributeValues.Add(bav);
                                break;
                            }
                        case ZentafenDataType.Text:
                            {
                                var av = new Entities.FreeText ( DbaSession.DbFacade as DbaFacade );
                                if ( obj.DirtyState == DirtyState.TemplateObject )
                                    av._dirtyState = DirtyState.TemplateObject;
                                // A default text is passed through DbUtils.CodeRTF before it is
                                // stored; with no default, the text is an empty string.
                                av.Text = attributeMember.DefaultValue == null ? string.Empty : DbUtils.CodeRTF( attributeMember.DefaultValue, true );
                                av.Attribute = attr;
                                attr.FreeTexts.Add( av );
                                break;
                            }
                        default:
                            {
                                var av = new Entities.AttributeValue( DbaSession.DbFacade as DbaFacade );
                                if ( obj.DirtyState == DirtyState.TemplateObject )
                                    av._dirtyState = DirtyState.TemplateObject;
                                // The default is stored as it is and may be null when the value
                                // exists only because createAllAttributes is true.
                                av.Value = attributeMember.DefaultValue;
                                av.Attribute = attr;
                                attr.AddAttributeValue( av );
                                break;
                            }
                    }
                }
                obj.Attributes.Add( attr );
                EntityObjectUpdated( attr );
            }

            // The object is queued once, after all its attributes were added and queued.
            EntityObjectUpdated( obj );
        }
        #endregion

        /// <summary>
        /// Casts to Entities.Object and calls Hydrate; any other IObject implementation throws
        /// InvalidCastException.
        /// </summary>
        public void Rehydrate( IObject obj )
        {
            ((Entities.Object)obj).Hydrate();
        }
    }
}
