/*
 * Builds a throwaway PostgreSQL site database once for the test class and checks sessions against
 * it. ModelDatabase's constructor works in a fixed order. It creates the database, its counters
 * and the default symbol definition, builds the meta model in an initialization session, and
 * writes the SysDefs rows by SQL. It then opens a second initialization session that reloads
 * SysDefs before adding the two users. Each test opens its own session through Open, logs in as
 * needed and closes it in finally, and it uses the fixture's Find, Material and Point only for
 * their MetaIds. Dispose drops the database and its temporary folder.
 */
using NetTopologySuite.Geometries;
using Npgsql;
using Xunit;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.DbModel;
using Zentafen.SystemUtils;
using Zentafen.Tests.DataCore;

namespace Zentafen.Tests.NHibernate
{
    /// <summary>
    /// A site database whose meta model (staff class with username, password and group, a find
    /// class with a text attribute and a point geo-object type) is made through DbFacade/MetaDAO in
    /// the initialization session, the system ids mapped in SysDefs, and two staff users.
    /// </summary>
    public class ModelDatabase : IDisposable
    {
        public ModelDatabase()
        {
            // The fixture makes its own PostgresFixture, which reads the same connection string as
            // any other instance.
            Server = new PostgresFixture();
            Root = Directory.CreateTempSubdirectory("zentafen-nh-").FullName;
            // Eight hex digits of a new GUID keep each run's database apart, giving a name such as
            // zt_nh_3f9a0c1e.
            Name = "zt_nh_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Idf = SiteDatabase.Create(Server, Root, Name, "N1");
            // The other counters DbManager.CreateNewDb makes.
            var dbm = new DbManager(Server.ConnectionString) { Database = Name };
            // Each of the six counters is added with the start value 1.
            dbm.AddCounters(new SortedList<string, int> { { "attribute_attributeid_seq", 1 }, { "attributevalue_attributevalueid_seq", 1 },
                { "event_eventid_seq", 1 }, { "historicgeoobject_id_seq", 1 }, { "symbolid_seq", 1 },
                { "graduatesymboldef_id_seq", 1 } });
            dbm.CreateUserAndGrantDatabaseAccess(Name);
            dbm.Close();
            // The system default symbol definition a metadata template brings.
            using (var c = Server.Open(Name))
                new NpgsqlCommand($"INSERT INTO \"Definition\" (\"MetaId\", \"Name\", \"IsSystemDefinition\") VALUES ({SystemDefinitions.DefaultSymbolMetaId}, 'Symbol', true)", c).ExecuteNonQuery();

            // Everything the tests later resolve by MetaId is made in this session's single
            // transaction.
            var init = DbSession.OpenIdfFileForDbInitialization(Idf);
            var meta = init.DbFacade.MetaDAO;
            var sysDefs = new SortedList<int, int>();
            using (var tx = init.DbFacade.BeginTransaction())
            {
                // Only the info group's Definition is saved here explicitly; the class, attribute
                // and geo-object definitions are made through the MetaDAO calls alone.
                var group = meta.CreateInfoGroupDef("Group", null);
                init.DbFacade.SaveNewEntity(group.Definition);
                var staff = meta.CreateClassDef("Staff", "ST", group, null);
                var site = meta.CreateClassDef("Site", "SI", group, null);
                var geo = meta.CreateClassDef("GeoObject", "GO", group, null);
                Find = meta.CreateClassDef("Find", "F", group, null);
                // Each staff attribute is a string whose MetaId is recorded under system id 50, 51
                // or 52. The 52 attribute also gets the alternatives User and Admin, recorded
                // under 158 and 159.
                foreach (var (systemId, name) in new[] { (50, "Username"), (51, "Password"), (52, "UserGroup") })
                {
                    var attr = meta.CreateAttributeDef(name, name, null);
                    attr.ZentafenDataType = ZentafenDataType.String;
                    if (systemId == 52)
                    {
                        sysDefs.Add(158, meta.CreateAlternativeDef(attr, "User", "User", null).MetaId);
                        sysDefs.Add(159, meta.CreateAlternativeDef(attr, "Admin", "Admin", null).MetaId);
                    }
                    staff.ObjectDef.ConnectAttributeDef(attr, true);
                    sysDefs.Add(systemId, attr.MetaId);
                }
                Material = meta.CreateAttributeDef("Material", "Material", null);
                Material.ZentafenDataType = ZentafenDataType.String;
                Find.ObjectDef.ConnectAttributeDef(Material, true);
                Point = meta.CreateGeoObjectDef("Point", "P", GeoObjectType.Point, null);
                meta.ConnectGeoObjectDef(Find.ObjectDef, Point);
                // The three class MetaIds are recorded after the commit and the attribute ones
                // before it; sysDefs is read only once this session is closed.
                tx.Commit();
                sysDefs.Add(SystemDefinitions.ClassStaffMetaId, staff.MetaId);
                sysDefs.Add(SystemDefinitions.ClassSiteMetaId, site.MetaId);
                sysDefs.Add(SystemDefinitions.ClassGeoObjectMetaId, geo.MetaId);
            }
            // The session is closed before the SysDefs rows are written, and the users are made in
            // a new one.
            init.Close();

            // Each pair becomes one row with the system id first and the assigned MetaId second,
            // for example 52 paired with the UserGroup attribute's MetaId.
            using (var c = Server.Open(Name))
                foreach (var m in sysDefs)
                    new NpgsqlCommand($"INSERT INTO \"SysDefs\" VALUES ({m.Key}, {m.Value})", c).ExecuteNonQuery();

            // The users, made as the initialization session makes the primary user.
            init = DbSession.OpenIdfFileForDbInitialization(Idf);
            // Reloading makes the rows just inserted by SQL visible, so AddUser can resolve the
            // staff class through GetMetaId.
            init.DbFacade.SysDefs.ReLoad();
            using (var tx = init.DbFacade.BeginTransaction())
            {
                // The group text matches an alternative name, and Anna's Admin group is what the
                // login test checks through IsAdmin.
                AddUser(init, "Anna", "anna", "secret", "Admin");
                AddUser(init, "Bo", "bo", "bopass", "User");
                tx.Commit();
            }
            init.Close();
        }

        /// <summary>
        /// Makes one staff object. The display name goes into Name, while the signature, password
        /// and group go into the attributes reached through the SystemDefinitions constants. The
        /// login tests sign in with the signature, such as anna for Anna.
        /// </summary>
        private static void AddUser(DbSession init, string name, string signature, string password, string group)
        {
            var dao = init.DbFacade.DataDAO;
            var staff = init.DbFacade.Get<IClassDef>(init.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassStaffMetaId));
            var user = dao.CreateObject(staff, null, true);
            user.Name = name;
            dao.SetAttributeValue(user, SystemDefinitions.AttributeUsernameMetaId, signature, AttributeHandling.Replace);
            dao.SetAttributeValue(user, SystemDefinitions.AttributePasswordMetaId, password, AttributeHandling.Replace);
            dao.SetAttributeValue(user, SystemDefinitions.AttributeGroupMetaId, group, AttributeHandling.Replace);
            // The user is saved inside the caller's transaction, which commits both users
            // together.
            init.DbFacade.SaveNewEntity(user);
        }

        public PostgresFixture Server { get; }
        public string Root { get; }
        public string Name { get; }
        public IdfFile Idf { get; }
        /// <summary>
        /// Find, Material and Point belong to the closed initialization session, so the tests fetch
        /// fresh copies by MetaId through their own session's facade.
        /// </summary>
        public IClassDef Find { get; }
        public IAttributeDef Material { get; }
        public IGeoObjectDef Point { get; }

        /// <summary>
        /// Each call gives a new session that is not yet logged in, with its own Messages
        /// collector.
        /// </summary>
        public DbSession Open() => DbSession.CreateNewSession(new Messages(), Idf);

        public void Dispose()
        {
            // The database is dropped before the folder; xUnit disposes the class fixture once,
            // after every test of the class has run.
            SiteDatabase.Drop(Server, Name);
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// Keeps each shown message in Shown instead of displaying it, and discards the title.
    /// </summary>
    public class Messages : IMessageService
    {
        public List<string> Shown { get; } = new();
        public void ShowMessage(string message, string title) => Shown.Add(message);
    }

    /// <summary>
    /// Tests in the postgres collection share one PostgresFixture and do not run in parallel with
    /// each other, while ModelDatabase is made once for this class.
    /// </summary>
    [Collection("postgres")]
    public class DbSessionTests : IClassFixture<ModelDatabase>
    {
        private readonly ModelDatabase _db;

        public DbSessionTests(ModelDatabase db)
        {
            _db = db;
        }

        [Fact]
        public void Login_AsDatabaseUser_AndWrongPasswordRefused()
        {
            var session = _db.Open();
            try
            {
                // A wrong password gives false without leaving the guest state.
                Assert.False(session.ZentafenLogin("anna", "wrong"));
                Assert.Equal(SessionState.OpenGuest, session.SessionState);

                // The login name is the signature anna. Name comes back as Anna, and IsAdmin
                // follows from the Admin group set in AddUser.
                Assert.True(session.ZentafenLogin("anna", "secret"));
                Assert.Equal(SessionState.LoggedIn, session.SessionState);
                Assert.Equal("Anna", session.DbUser.Name);
                Assert.True(session.DbUser.IsAdmin);
            }
            finally
            {
                session.Close();
            }
        }

        [Fact]
        public void Object_WithAttributeValueAndGeometry_IsSavedReadBackAndDeleted()
        {
            int publicId;
            var session = _db.Open();
            try
            {
                Assert.True(session.ZentafenLogin("bo", "bopass"));
                var facade = session.DbFacade;
                var find = facade.Get<IClassDef>(_db.Find.MetaId);
                using (var tx = facade.BeginTransaction())
                {
                    var obj = facade.DataDAO.CreateObject(find, null, true, true);
                    obj.Name = "Flint 1";
                    facade.DataDAO.SetAttributeValue(obj, _db.Material.MetaId, "Flint", AttributeHandling.Replace);
                    // The geo object takes the find class's first symbol definition.
                    var geo = facade.DataDAO.CreateGeoObject(facade.Get<IGeoObjectDef>(_db.Point.MetaId), find.SymbolDefs.First(), null);
                    // The coordinates 151000.5 and 6581000.25 are exact in binary floating point,
                    // so the EWKT text and the read-back values can be compared exactly.
                    geo.Geometry = new Point(151000.5, 6581000.25) { SRID = 3006 };
                    // Both entities are saved before AddGeoObject links the geometry to the
                    // object, all in one transaction.
                    facade.SaveNewEntity(obj);
                    facade.SaveNewEntity(geo);
                    facade.DataDAO.AddGeoObject(geo, obj);
                    tx.Commit();
                    // PublicId is read after the commit and is the key for every later lookup.
                    publicId = obj.PublicId;
                }
            }
            finally
            {
                session.Close();
            }

            // Raw SQL checks what was stored without going through the session. ExecuteScalar
            // takes the first GeoObject row, which this test expects to be its own point.
            using (var c = _db.Server.Open(_db.Name))
                Assert.Equal("SRID=3006;POINT(151000.5 6581000.25)", new NpgsqlCommand("SELECT ST_AsEWKT(the_geom) FROM \"GeoObject\"", c).ExecuteScalar());

            // A second session reads the saved object afresh by PublicId.
            session = _db.Open();
            try
            {
                Assert.True(session.ZentafenLogin("bo", "bopass"));
                var facade = session.DbFacade;
                var obj = facade.GetObjectByPublicId(publicId);
                Assert.Equal("Flint 1", obj.Name);
                Assert.Equal("Flint", obj.GetStringAttributeValue(_db.Material.MetaId, false));
                // The object must have exactly one geo relation, and its geometry keeps its SRID.
                var point = (Point)obj.GeoRels.Single().GeoObject.Geometry;
                Assert.Equal((151000.5, 6581000.25, 3006), (point.X, point.Y, point.SRID));
                // An edit makes an event; who made it comes from the SQL the facade reads from its resources.
                using (var tx = facade.BeginTransaction())
                {
                    facade.DataDAO.SetAttributeValue(obj, _db.Material.MetaId, "Chert", AttributeHandling.Replace);
                    tx.Commit();
                }
                // The last-edit list is keyed by PublicId, and its UserId must be the logged-in
                // user's ObjectId.
                Assert.Equal(session.DbUser.ObjectId, facade.ListObjectLastEditInfo(_db.Find.MetaId)[publicId].UserId);

                using (var tx = facade.BeginTransaction())
                {
                    facade.DataDAO.DeleteObject(obj);
                    tx.Commit();
                }
            }
            finally
            {
                session.Close();
            }
            // count(*) returns a bigint, hence 0L.
            using (var c = _db.Server.Open(_db.Name))
                Assert.Equal(0L, new NpgsqlCommand($"SELECT count(*) FROM \"Object\" WHERE \"PublicId\" = {publicId}", c).ExecuteScalar());
        }

        [Fact]
        public void Object_SavedAfterTheLastListenerLeftDuringATransaction_IsSaved()
        {
            // A view listening for events is closed while a transaction is open.
            var session = _db.Open();
            // The listener is made before login and dropped inside the first transaction; the
            // later save and delete must still succeed.
            var listener = new DbEventListener(_ => { });
            try
            {
                Assert.True(session.ZentafenLogin("bo", "bopass"));
                var facade = session.DbFacade;
                using (var tx = facade.BeginTransaction())
                {
                    listener.Unregister();
                    tx.Commit();
                }
                IObject obj;
                using (var tx = facade.BeginTransaction())
                {
                    obj = facade.DataDAO.CreateObject(facade.Get<IClassDef>(_db.Find.MetaId), null, true, true);
                    facade.SaveNewEntity(obj);
                    tx.Commit();
                }
                using (var tx = facade.BeginTransaction())
                {
                    facade.DataDAO.DeleteObject(obj);
                    tx.Commit();
                }
            }
            finally
            {
                listener.Unregister();
                session.Close();
            }
        }

        [Fact]
        public void GeoObjectType_DisconnectedFromItsClassAndConnectedAgain_GetsTheSystemDefaultSymbol()
        {
            // 003's meta tree: Disconnect the find class's only geo-object type, then Connect it
            // again, each saved; its symbol was the last one on the system default definition.
            var session = _db.Open();
            try
            {
                Assert.True(session.ZentafenLogin("anna", "secret"));
                var facade = session.DbFacade;
                var find = facade.Get<IClassDef>(_db.Find.MetaId);
                var point = facade.Get<IGeoObjectDef>(_db.Point.MetaId);
                using (var tx = facade.BeginTransaction())
                {
                    // Each step commits on its own, so the disconnect is saved before the connect
                    // runs.
                    facade.MetaDAO.DisconnectGeoObjectDef(find.ObjectDef, point);
                    tx.Commit();
                }
                using (var tx = facade.BeginTransaction())
                {
                    facade.MetaDAO.ConnectGeoObjectDef(find.ObjectDef, point);
                    tx.Commit();
                }
                // After reconnecting, the class has exactly one symbol definition, and it belongs
                // to the system default definition the fixture inserted.
                Assert.Equal(SystemDefinitions.DefaultSymbolMetaId, find.SymbolDefs.Single().Definition.MetaId);
            }
            finally
            {
                session.Close();
            }
        }

        [Fact]
        public void GeometryTypesThenSymbolsOfObjects_AreListedOneAfterTheOther()
        {
            // As the GIS view does when a selection of objects is added as layers.
            var session = _db.Open();
            try
            {
                // The set holds only 0, which the test expects to match no object; the session is
                // not logged in.
                var ids = new HashSet<int> { 0 };
                Assert.Empty(session.DbFacade.ListGeoObjectTypesForObjects(ids));
                Assert.Empty(session.DbFacade.ListGeoObjectSymbolIdsForObjects(ids));
            }
            finally
            {
                session.Close();
            }
        }

        [Fact]
        public void SecurityInterceptor_RefusesMetadataFromUserAndAnySaveFromGuest()
        {
            var session = _db.Open();
            try
            {
                Assert.True(session.ZentafenLogin("bo", "bopass"));
                var facade = session.DbFacade;
                // The transaction is never committed, and disposing it at the end of the block
                // ends it.
                using var tx = facade.BeginTransaction();
                // Bo's group is User, so creating metadata is refused with NotAdmin.
                var e = Assert.Throws<SecurityException>(() => facade.MetaDAO.CreateAttributeDef("Colour", "Colour", null));
                Assert.Equal(SecurityErrorType.NotAdmin, e.ErrorType);
            }
            finally
            {
                session.Close();
            }

            session = _db.Open();
            try
            {
                // A guest login needs no user name or password.
                Assert.True(session.ZentafenGuestLogin());
                var facade = session.DbFacade;
                using var tx = facade.BeginTransaction();
                var e = Assert.Throws<SecurityException>(() => facade.SaveNewEntity(facade.DataDAO.CreateObject(facade.Get<IClassDef>(_db.Find.MetaId), null, true)));
                // As a guest, creating and saving a new object is refused with GuestAccount.
                Assert.Equal(SecurityErrorType.GuestAccount, e.ErrorType);
            }
            finally
            {
                session.Close();
            }
        }
    }
}
