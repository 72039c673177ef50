/*
 * Runs the data access layer against a real PostgreSQL site database that holds a small, fixed
 * meta model. DataAccessSite builds the database once per test class with DbManager, writes the
 * .idf and inserts the Model rows directly. It then hands out DbaSession objects through Open.
 * Most tests write through one session and read back through a new one, so the values are read by
 * a session that did not write them. MakeFind is the shared way to set up a full Find. Since every
 * test shares one site, tests look up the objects they make by the public ids those objects were
 * given; only the Model's own rows are found by fixed ids or names.
 */
using System.Globalization;
using Npgsql;
using Xunit;
using Zentafen.DataAccess;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using NetTopologySuite.Geometries;
using Zentafen.DataAccess.Entities;
using Zentafen.Db.Common.DAO;
using Zentafen.Tests.DataCore;

namespace Zentafen.Tests.DataAccess
{
    /// <summary>
    /// A site database with a small meta model (site, staff with two users, a class "Find" with
    /// attributes of the main data types, a point geo-object type and a relation), opened the way
    /// 011 opens it: a DbaSession on the .idf.
    /// </summary>
    public class DataAccessSite : IDisposable
    {
        public DataAccessSite()
        {
            // Each site gets its own temp folder and a database name made from "zt_dba_" and the
            // first 8 hex digits of a new GUID, so sites from different runs or classes do not
            // clash.
            Server = new PostgresFixture();
            Root = Directory.CreateTempSubdirectory("zentafen-dba-").FullName;
            Name = "zt_dba_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The steps of SiteDatabase.Create, with every counter the data access layer uses.
            var dbm = new DbManager(Server.ConnectionString);
            dbm.CreateFolderTree(Path.Combine(Root, Name), out _);
            dbm.CreateDatabase(Name, null, true);
            // Each counter starts above every id the Model inserts by hand. Model meta ids go up
            // to 9998, so new definitions start at 10000. Objects 1–3 and attributes and values
            // 1–6 sit below 100, and version reference 1 sits below 2. Ids the tests create
            // therefore never collide with the Model's rows.
            dbm.AddCounters(new SortedList<string, int> { { "definition_metaid_seq", 10000 }, { "object_objectid_seq", 100 }, { "attribute_attributeid_seq", 100 },
                { "attributevalue_attributevalueid_seq", 100 }, { "event_eventid_seq", 1 }, { "historicgeoobject_id_seq", 1 }, { "symbolid_seq", 100 },
                { "versionreference_id_seq", 2 }, { "graduatesymboldef_id_seq", 1 } });
            dbm.CreateTables();
            dbm.AddPrimaryKeys();
            dbm.AddIndexes();
            dbm.AddForeignKeyConstraints();
            dbm.SurrogateKeyAsPrimary();
            dbm.CreatePublicIdFunctions();
            dbm.CreateConvertRtfFunctions();
            dbm.CreateMakeRasterFunction();
            // The .idf takes the server version from dbm, so it has to be written before
            // dbm.Close.
            Idf = IdfFile.CreateAndSave(Root, "Test site", Name, "T1", Server.Builder, dbm.GetPostgreSQLVersion());
            dbm.CreateUserAndGrantDatabaseAccess(Name);
            dbm.Close();
            // The Model goes in over a plain connection to the new database after DbManager is
            // closed, bypassing the data access layer.
            using var c = Server.Open(Name);
            new NpgsqlCommand(Model, c).ExecuteNonQuery();
        }

        // Meta ids are the system ids (SysDefs maps each to itself).
        private const string Model = @"
INSERT INTO ""VersionReference"" VALUES (1, 'Template', 'Metadata', NULL);
INSERT INTO ""Definition"" (""MetaId"", ""VersionReferenceId"", ""Name"") VALUES
 (1, 1, 'Site'), (3, 1, 'Staff'), (4, 1, 'System'), (23, 1, 'GeoObject'), (9998, 1, 'Session'), (9990, 1, 'ImportFile'),
 (10, 1, 'Find'), (11, 1, 'Material'), (12, 1, 'Weight'), (13, 1, 'Count'), (14, 1, 'Found'), (15, 1, 'Checked'), (16, 1, 'Notes'),
 (50, 1, 'Username'), (51, 1, 'Password'), (52, 1, 'Group'), (158, 1, 'User'), (159, 1, 'Admin'),
 (39, 1, 'Point'), (20, 1, 'Stratigraphy'), (21, 1, 'Part of'), (30, 1, 'Finds');
INSERT INTO ""InfoGroupDef"" VALUES (30, true, 1);
INSERT INTO ""ObjectDef"" (""MetaId"", ""Code"") VALUES (1, 'S'), (3, 'P'), (4, 'Y'), (23, 'G'), (9998, 'E'), (9990, 'I'), (10, 'F');
INSERT INTO ""ClassDef"" (""MetaId"", ""InfoGroupDefId"") VALUES (1, 30), (3, 30), (4, 30), (23, 30), (9990, 30), (10, 30);
INSERT INTO ""SubClassDef"" VALUES (9998, 4);
INSERT INTO ""AttributeDef"" (""MetaId"", ""Label"", ""DataType"") VALUES (11, 'Material', 'String'), (12, 'Weight', 'Decimal'),
 (13, 'Count', 'Integer'), (14, 'Found', 'Date'), (15, 'Checked', 'Boolean'), (16, 'Notes', 'Text'),
 (50, 'Username', 'String'), (51, 'Password', 'String'), (52, 'Group', 'String');
INSERT INTO ""AttributeMember"" (""AttributeMemberId"", ""ObjectDefId"", ""AttributeDefId"", ""AttributeOrder"") VALUES
 (1, 10, 11, 1), (2, 10, 12, 2), (3, 10, 13, 3), (4, 10, 14, 4), (5, 10, 15, 5), (6, 10, 16, 6), (7, 3, 50, 1), (8, 3, 51, 2), (9, 3, 52, 3);
INSERT INTO ""AlternativeDef"" VALUES (158, 52, 'User'), (159, 52, 'Admin');
INSERT INTO ""GeoObjectDef"" VALUES (39, 'P', 'Point', true);
INSERT INTO ""GeoObjectRule"" VALUES (39, 10);
INSERT INTO ""RelationTypeDef"" VALUES (20, 'Stratigraphy');
INSERT INTO ""RelationDef"" VALUES (21, 'is part of', 'has part', false, 20);
INSERT INTO ""RelationRule"" VALUES (21, 10, 10, true, NULL);
INSERT INTO ""SysDefs"" SELECT ""MetaId"", ""MetaId"" FROM ""Definition"";
INSERT INTO ""Object"" (""ObjectId"", ""ClassId"", ""PublicId"", ""Name"", ""SiteId"") VALUES (1, 1, 0, 'Test site', 1), (2, 3, 1, 'Anna', 1), (3, 3, 2, 'Bo', 1);
INSERT INTO ""Attribute"" VALUES (1, 2, 50, NULL), (2, 2, 51, NULL), (3, 2, 52, NULL), (4, 3, 50, NULL), (5, 3, 51, NULL), (6, 3, 52, NULL);
INSERT INTO ""AttributeValue"" VALUES (1, 1, 'anna', NULL), (2, 2, 'secret', NULL), (3, 3, 'Admin', NULL),
 (4, 4, 'bo', NULL), (5, 5, 'pw', NULL), (6, 6, 'User', NULL);";

        /// <summary>
        /// Owns the server connection; Dispose uses it to drop the database.
        /// </summary>
        public PostgresFixture Server { get; }
        public string Root { get; }
        public string Name { get; }
        public IdfFile Idf { get; }

        /// <summary>A new session on the site, logged in as the given user (none: not logged in).</summary>
        public DbaSession Open(string user = null, string password = null)
        {
            // Every session of the process is closed first, so a session got from an earlier Open
            // must not be used after the next Open. Tests that need two live sessions make the
            // second one with CreateNewSession.
            DbaSession.CloseAllSessions();
            var session = DbaSession.CreateNewSession(null, Idf);
            if (user != null)
                Assert.True(session.ZentafenLogin(user, password));
            return session;
        }

        public void Dispose()
        {
            // Sessions are closed before the drop, then the database is removed, then the site
            // folder.
            DbaSession.CloseAllSessions();
            SiteDatabase.Drop(Server, Name);
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// The site fixture is made once for this class and shared by all its tests, so data written by
    /// one test stays for the others.
    /// </summary>
    [Collection("postgres")]
    public class DataAccessTests : IClassFixture<DataAccessSite>
    {
        private readonly DataAccessSite _site;

        public DataAccessTests(DataAccessSite site)
        {
            _site = site;
        }

        [Fact]
        public void Login_AsUserAndAsGuest()
        {
            var session = _site.Open();
            // The wrong password is refused without spoiling the session: the next login on the
            // same session succeeds.
            Assert.False(session.ZentafenLogin("anna", "wrong"));
            Assert.True(session.ZentafenLogin("anna", "secret"));
            Assert.Equal(SessionState.LoggedIn, session.SessionState);
            Assert.Equal(ZentafenUserType.Admin, session.DbUser.UserType);
            // A successful login also sets the thread's principal, and here its IsAdmin follows
            // anna's Admin group.
            Assert.True(Assert.IsType<CustomPrincipal>(Thread.CurrentPrincipal).IsAdmin);
            // The session is found again by its connection string and .idf file name.
            Assert.Same(session, DbaSession.GetDbaSession(session.ConnectionString, _site.Idf.FileName));

            // Logging in again on the same session switches its user, and the type follows bo's
            // User group.
            Assert.True(session.ZentafenLogin("bo", "pw"));
            Assert.Equal(ZentafenUserType.User, session.DbUser.UserType);

            // This Open closes the earlier session. The guest login returns true but does not
            // reach LoggedIn.
            var guest = _site.Open();
            Assert.True(guest.ZentafenGuestLogin());
            Assert.Equal(ZentafenUserType.Guest, guest.DbUser.UserType);
            Assert.NotEqual(SessionState.LoggedIn, guest.SessionState);
        }

        [Fact]
        public void PublicId_ReservedByOneSession_IsRefusedToAnotherSessionOfTheProcess()
        {
            // As the create dialog's session reserves the next id and the object browser's
            // session is then given the same id by the user.
            var first = _site.Open("anna", "secret");
            // Made directly rather than through Open, so the first session stays open beside it.
            var second = DbaSession.CreateNewSession(null, _site.Idf);
            Assert.True(second.ZentafenLogin("bo", "pw"));
            int id = first.DbFacade.DataDAO.PublicIdManager.ReserveNextPublicId(IdSegment.Segment4_Object);
            // The other session is refused the id, while the reserving session may take it again.
            Assert.False(second.DbFacade.DataDAO.PublicIdManager.TryReservePublicId(id));
            Assert.True(first.DbFacade.DataDAO.PublicIdManager.TryReservePublicId(id));
        }

        /// <summary>
        /// Makes a saved Find with values of the main data types, a point and a relation to a
        /// second Find, as the object browser does; returns the first.
        /// </summary>
        internal static IObject MakeFind(DbaSession session, string material)
        {
            var facade = (DbaFacade)session.DbFacade;
            var dao = facade.DataDAO;
            // Class 10 is Find. Attributes 11 to 16 are its six members in the Model, one each of
            // String, Decimal, Integer, Date, Boolean and Text, in that order.
            var find = dao.CreateObject(facade.Get<IClassDef>(10), null, true);
            find.Name = "Find " + material;
            dao.SetAttributeValue(find, 11, material, AttributeHandling.CreateIfNotExisting);
            dao.SetAttributeValue(find, 12, 2.5, AttributeHandling.CreateIfNotExisting);
            dao.SetAttributeValue(find, 13, 7, AttributeHandling.CreateIfNotExisting);
            // The date goes in as a nullable DateTime.
            dao.SetAttributeValue(find, 14, (DateTime?)new DateTime(2024, 5, 17), AttributeHandling.CreateIfNotExisting);
            dao.SetAttributeValue(find, 15, true, AttributeHandling.CreateIfNotExisting);
            dao.SetAttributeValue(find, 16, "found under the floor", AttributeHandling.CreateIfNotExisting);
            facade.SaveNewEntity(find);

            var point = dao.CreateGeoObject(facade.Get<IGeoObjectDef>(39), null, null);
            // Geo-object type 39 is the point type, allowed for class 10 by the Model's
            // GeoObjectRule row (39, 10).
            point.Geometry = new Point(100, 200) { SRID = 3006 };
            dao.AddGeoObject(point, find);
            facade.SaveNewEntity(point);

            var other = dao.CreateObject(facade.Get<IClassDef>(10), null, true);
            facade.SaveNewEntity(other);
            // As the relate dialog does: one transaction per relation.
            var rule = facade.Get<IClassDef>(10).RelationRulesByParent.Single();
            var transaction = facade.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
            var rel = dao.CreateObjectRelation(find, other, new RelationSelection(rule, rule.RelationDef.ParentText, RelationDirection.ParentChild), "test", false);
            facade.SaveNewEntity(rel);
            transaction.Commit();
            return find;
        }

        [Fact]
        public void CreatedObject_IsReadBackWithValuesGeoObjectAndRelation()
        {
            // Written in anna's session and read in a new, not logged-in session.
            int publicId = MakeFind(_site.Open("anna", "secret"), "flint").PublicId;

            var find = (Zentafen.DataAccess.Entities.Object)_site.Open().DbFacade.GetObjectByPublicId(publicId);
            Assert.Equal("Find flint", find.Name);
            Assert.Equal("flint", find.GetStringAttributeValue(11, false));
            Assert.Equal(2.5, find.GetDecimalAttributeValue(12, false));
            Assert.Equal(7, find.GetIntAttributeValue(13, false));
            Assert.Equal(new DateTime(2024, 5, 17), find.GetDateTimeAttributeValue(14, false));
            Assert.True(find.GetBoolAttributeValue(15, false));
            Assert.Equal(new Point(100, 200), find.GeoRels.Single().GeoObject.Geometry);
            // ParentText comes from RelationDef 21, whose parent text is "is part of".
            Assert.Equal("is part of", find.Children.Single().Meta.ParentText);
        }

        [Fact]
        public void ValuesEnteredUnderSwedishAndThaiCulture_AreReadBackTheSame()
        {
            // sv-SE writes negative numbers with U+2212, th-TH writes dates in the Buddhist calendar.
            var session = _site.Open("anna", "secret");
            var facade = (DbaFacade)session.DbFacade;
            var find = facade.DataDAO.CreateObject(facade.Get<IClassDef>(10), null, true);
            var culture = CultureInfo.CurrentCulture;
            // The finally restores the thread's culture even if a set fails, so later tests run
            // under the original culture.
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("sv-SE");
                facade.DataDAO.SetAttributeValue(find, 13, -7, AttributeHandling.CreateIfNotExisting);
                CultureInfo.CurrentCulture = new CultureInfo("th-TH");
                facade.DataDAO.SetAttributeValue(find, 14, (DateTime?)new DateTime(2024, 5, 17), AttributeHandling.CreateIfNotExisting);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            // Saved under the original culture, so the values must already hold their culture-free
            // form.
            facade.SaveNewEntity(find);

            var reread = (Zentafen.DataAccess.Entities.Object)_site.Open().DbFacade.GetObjectByPublicId(find.PublicId);
            // The values read back match those set under sv-SE and th-TH, so what is stored does
            // not depend on the culture at the time of entry.
            Assert.Equal(-7, reread.GetIntAttributeValue(13, false));
            Assert.Equal(new DateTime(2024, 5, 17), reread.GetDateTimeAttributeValue(14, false));
        }

        [Fact]
        public void GeometryEdit_KeepsTheOldShapeAsHistory()
        {
            var session = _site.Open("anna", "secret");
            var facade = (DbaFacade)session.DbFacade;
            var find = (Zentafen.DataAccess.Entities.Object)MakeFind(session, "bronze");
            var geoObject = find.GeoRels.Single().GeoObject;

            // As the edit view saves a moved point: event, new shape, history of the old one.
            var before = new GeoObjectCache(geoObject, find);
            var transaction = facade.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
            var ev = facade.DataDAO.CreateEditObjectsEvent("moved", new[] { find }, EventType.GeoObjectEdited);
            geoObject.Geometry = new Point(110, 210) { SRID = 3006 };
            facade.SaveNewEntity(geoObject);
            var history = facade.DataDAO.MakeHistoricGeoObject(before, ev);
            // The history is also added to the live object's list before it is saved.
            find.HistoricGeoObjects.Add((HistoricGeoObject)history);
            facade.SaveNewEntity(history);
            transaction.Commit();

            var reread = (Zentafen.DataAccess.Entities.Object)_site.Open().DbFacade.GetObjectByPublicId(find.PublicId);
            Assert.Equal(new Point(110, 210), reread.GeoRels.Single().GeoObject.Geometry);
            var old = reread.HistoricGeoObjects.Single();
            Assert.Equal(new Point(100, 200), old.Geometry);
            Assert.Equal("moved", old.Event.Description);
        }

        [Fact]
        public void ObjectUpdatedValueDeletedThenObjectDeleted()
        {
            var session = _site.Open("anna", "secret");
            var facade = (DbaFacade)session.DbFacade;
            var dao = facade.DataDAO;
            var find = MakeFind(session, "amber");

            var transaction = facade.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
            // ExceptionIfNotExisting succeeds here because MakeFind created attribute 11.
            dao.SetAttributeValue(find, 11, "jet", AttributeHandling.ExceptionIfNotExisting);
            dao.DeleteAttributeValue(find, 13);
            transaction.Commit();
            facade = (DbaFacade)_site.Open("anna", "secret").DbFacade;
            var reread = facade.GetObjectByPublicId(find.PublicId);
            Assert.Equal("jet", reread.GetStringAttributeValue(11, false));
            // The deleted Count value reads back as null.
            Assert.Null(reread.GetIntAttributeValue(13, true));

            transaction = facade.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
            facade.DataDAO.DeleteObject(facade.GetObjectByPublicId(find.PublicId), "test");
            transaction.Commit();
            var after = _site.Open().DbFacade;
            Assert.Null(after.GetObjectByPublicId(find.PublicId));
            using var c = _site.Server.Open(_site.Name);
            // Deleting the object leaves one DeletedObject row for its public id.
            Assert.Equal(1L, new NpgsqlCommand($"SELECT count(*) FROM \"DeletedObject\" WHERE \"PublicId\" = {find.PublicId}", c).ExecuteScalar());
        }

        [Fact]
        public void ObjectIdIsOrigin_ForTheSessionObjectOfObjectsMadeInThatSession()
        {
            // The table window refuses to delete an object that is the origin of others.
            var session = _site.Open("anna", "secret");
            var dao = session.DbFacade.DataDAO;
            // Objects made while this data session runs take its session object as their Origin.
            var origin = dao.StartNewSession(DataSessionType.UISession, "test").SessionObject;
            var find = MakeFind(session, "chalk");
            dao.EndCurrentSession();

            Assert.Equal(origin.ObjectId, find.Origin);
            Assert.True(session.DbFacade.ObjectIdIsOrigin(origin.ObjectId));
            Assert.False(session.DbFacade.ObjectIdIsOrigin(find.ObjectId));
        }

        [Fact]
        public void FindSearch_MatchesNameValueAndFreeText()
        {
            int publicId = MakeFind(_site.Open("anna", "secret"), "Quartz").PublicId;
            var facade = (DbaFacade)_site.Open().DbFacade;

            // "find quartz" matches the name "Find Quartz" whatever the case, and the row reports
            // the class name.
            Assert.Contains(facade.FindDialogSearch("find quartz"), r => r.PublicId == publicId && r.Class == "Find");
            // An all-capitals search matches the String value "Quartz".
            Assert.Contains(facade.FindDialogSearch("QUARTZ"), r => r.PublicId == publicId && r.AttributeValue == "Quartz");
            // A phrase from the Notes Text attribute matches, and the tooltip carries the whole
            // text.
            var text = Assert.Single(facade.FindDialogSearch("under the"), r => r.PublicId == publicId);
            Assert.Equal("found under the floor", text.ToolTipText);
            // A string with quotes and an OR clause matches no row.
            Assert.Empty(facade.FindDialogSearch("x' OR '1'='1"));
        }

        [Fact]
        public void RefusedChanges_GeoObjectOfAnotherTypeSameObjectRelationWrongDataType()
        {
            var session = _site.Open("anna", "secret");
            var facade = (DbaFacade)session.DbFacade;
            var find = MakeFind(session, "slag");
            // Public id 1 is the staff object Anna from the Model.
            var staff = facade.GetObjectByPublicId(1);

            // Staff may own no point; a relation to itself is no relation; a text is no integer.
            var point = facade.DataDAO.CreateGeoObject(facade.Get<IGeoObjectDef>(39), null, null);
            // No GeoObjectRule lets class 3 (Staff) own type 39, so adding the point fails.
            Assert.Throws<InvalidOperationException>(() => facade.DataDAO.AddGeoObject(point, staff));
            var rule = facade.Get<IClassDef>(10).RelationRulesByParent.Single();
            // A relation from an object to itself is not made, and null is returned instead of an
            // exception.
            Assert.Null(facade.DataDAO.CreateObjectRelation(find, find, new RelationSelection(rule, rule.RelationDef.ParentText, RelationDirection.ParentChild), "test"));
            Assert.Throws<InvalidOperationException>(() => facade.DataDAO.SetAttributeValue(find, 13, "many", AttributeHandling.ExceptionIfNotExisting));
            // Attribute 50 (Username) is a Staff member, not a Find member, so it is missing on a
            // Find.
            Assert.Throws<MissingAttributeException>(() => ((Zentafen.DataAccess.Entities.Object)find).GetAttribute(50, AttributeHandling.ExceptionIfNotExisting));
        }

        [Fact]
        public void MetaModel_RelationTypeRelationSubclassAndAlternativeAreSavedAndReadBack()
        {
            var facade = (DbaFacade)_site.Open("anna", "secret").DbFacade;
            var meta = facade.MetaDAO;
            var version = facade.Get<IVersionReference>(1);
            // These Create calls write at once, as the new session below reads them back; their
            // meta ids come from definition_metaid_seq, at 10000 and up.
            var type = meta.CreateRelationTypeDef("Sequence", "Seq", version);
            var relation = meta.CreateRelationDef(type, "Before", "is before", "is after", version);
            var subclass = meta.CreateSubClassDef("Flint tool", "FT", facade.Get<IClassDef>(10), version);
            meta.CreateAlternativeDef(facade.Get<IAttributeDef>(11), "Stone", "stone", version);

            var reread = (DbaFacade)_site.Open().DbFacade;
            Assert.Equal("is after", reread.Get<IRelationTypeDef>(type.MetaId).RelationDefs.Single().ChildText);
            Assert.Equal(relation.MetaId, reread.Get<IRelationDef>(relation.MetaId).Definition.MetaId);
            Assert.Equal("Flint tool", reread.Get<IClassDef>(10).SubClassDefs.Single(sc => sc.MetaId == subclass.MetaId).Name);
            Assert.Contains(reread.Get<IAttributeDef>(11).AlternativeDefs, a => a.Value == "stone" && a.Definition.Name == "Stone");
        }

        [Fact]
        public void SymbolReadBySecondSession_IsFoundInASetOfTheFirstSessionsSymbols()
        {
            var facade = (DbaFacade)_site.Open("anna", "secret").DbFacade;
            facade.MetaDAO.CreateSymbolDef(facade.Get<IClassDef>(10), facade.Get<IGeoObjectDef>(39), "Flake", facade.Get<IVersionReference>(1));

            var symbol = _site.Open().DbFacade.Get<IClassDef>(10).SymbolDefs.Single(s => s.Definition.Name == "Flake");
            // The set is filled from a later session's read than the symbol, and Contains finds it
            // through ISymbolDef's Equals and GetHashCode.
            var symbols = new HashSet<ISymbolDef>(_site.Open().DbFacade.Get<IClassDef>(10).SymbolDefs);
            Assert.Contains(symbol, symbols);
        }

        [Fact]
        public void TableQueries_CreationRelationsFreeTextAndGeoObjects()
        {
            var find = MakeFind(_site.Open("anna", "secret"), "shell");
            var facade = (DbaFacade)_site.Open().DbFacade;
            var geoObjectId = ((Zentafen.DataAccess.Entities.Object)find).GeoRels.Single().GeoObjectId;
            var ids = new HashSet<int> { find.ObjectId };

            // The creator's UserId is 2, anna's ObjectId in the Model.
            Assert.Equal(2, facade.ListObjectCreateInfo(10, false)[find.PublicId].UserId);
            Assert.NotNull(facade.ListObjectLastEditInfo(null));
            Assert.Contains(facade.ListCreators(), u => u.PublicId == 1);
            Assert.NotEmpty(facade.ListCreatedTimes());
            // Counts are keyed by public id, then by relation type: one relation of type 20
            // (Stratigraphy) with this find as parent.
            Assert.Equal(1, facade.ListObjectParentRelationCounts(10)[find.PublicId][20]);
            // The find is only the parent of its relation, so it has no child counts.
            Assert.Empty(facade.ListObjectChildRelationCounts(10).Where(c => c.Key == find.PublicId));
            // Attribute 16 (Notes) is the Text value that counts as free text; nothing in MakeFind
            // is a blob.
            Assert.Contains(find.PublicId, facade.ListObjectsWithFreeTextAttributes(10));
            Assert.DoesNotContain(find.PublicId, facade.ListObjectsWithBlobAttributes(10));
            Assert.Equal(find.ObjectId, facade.ListGeoObjectIdToObjectIdMapping(ids)[geoObjectId]);
            Assert.Equal(GeoObjectType.Point, Assert.Single(facade.ListGeoObjectTypesForObjects(ids)));
            Assert.Empty(facade.ListRasterObjectInfos(new HashSet<int> { geoObjectId }));
            Assert.Empty(facade.ListThumbnailAttributeInfos(9995));
            Assert.Contains(facade.ListAttributes(11).Values.SelectMany(a => a), a => a.ObjectId == find.ObjectId);
        }
    }
}
