/*
 * Runs the PostgreSQL writing side of the database converter against the server of
 * PostgresFixture: old rows are fed in as DataTableReaders built in memory, written through
 * PgDbManager, and read back with SQL. One test walks the whole target-side sequence of a
 * conversion, calling private Converter steps by reflection and setting the private fields the SQL
 * Server reads would have filled, then logs in to the finished site. Each test that makes a
 * database gives it a random name and drops it, with its folder, when done.
 */
using System.Data;
using System.Reflection;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using Npgsql;
using Xunit;
using Zentafen.Common;
using Zentafen.Converter.Lib;
using Zentafen.DataAccess;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.Tests.DataCore;

namespace Zentafen.Tests.Converter
{
    /// <summary>
    /// The PostgreSQL half of a conversion: old rows, handed over as a reader the way the SQL
    /// Server side reads them, written into a new site database.
    /// </summary>
    [Collection("postgres")]
    public class PgDbManagerTests
    {
        /// <summary>
        /// The shared server of the "postgres" collection; xUnit hands the same fixture instance to
        /// every test in that collection.
        /// </summary>
        private readonly PostgresFixture _server;

        public PgDbManagerTests(PostgresFixture server)
        {
            _server = server;
        }

        /// <summary>
        /// Builds a reader from "name:type" specs, where "int" and "short" give those types and any
        /// other type gives string; each row's values must come in column order, e.g.
        /// "ObjectId:int,Label:string" takes { 1, "x" }.
        /// </summary>
        private static DataTableReader Rows(string columns, params object[][] rows)
        {
            var table = new DataTable();
            foreach (var c in columns.Split(','))
                table.Columns.Add(c.Split(':')[0], c.Split(':')[1] == "int" ? typeof(int) : c.Split(':')[1] == "short" ? typeof(short) : typeof(string));
            foreach (var r in rows)
                table.Rows.Add(r);
            return table.CreateDataReader();
        }

        /// <summary>
        /// Appends the new column to the table at once, so columns are written in the order Col is
        /// called.
        /// </summary>
        private static ColumnSchema Col(TableSchema ts, string name, string type, bool onlyInNewSchema = false)
        {
            var col = new ColumnSchema(ts, onlyInNewSchema, name, type);
            ts.Columns.Add(col);
            return col;
        }

        [Fact]
        public void WritesOldRowsRenamedRetypedAndSkipped_AndSplitsMultipleAttributes()
        {
            // A random eight-character suffix keeps this database apart from those of other tests
            // and runs on the same server.
            string name = "zt_conv_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var dbMgr = new PgDbManager(_server.ConnectionString);
            try
            {
                dbMgr.CreateDatabase(name, null, true);
                // Attribute ids are set to start at 100, which is why the split-off second
                // attribute gets id 100 in the last assertion.
                dbMgr.AddCounters(new SortedList<string, int> { { "attribute_attributeid_seq", 100 }, { "attributevalue_attributevalueid_seq", 1 } });
                dbMgr.CreateTables();

                // Object as the converter reshapes it: Id becomes PublicId, SubClassid is renamed,
                // IsRegistered is dropped, Origin only exists in the new table.
                var obj = new TableSchema("Object") { Columns = new List<ColumnSchema>() };
                Col(obj, "ObjectId", "int");
                Col(obj, "ClassId", "int");
                Col(obj, "SubClassid", "int").NewColumnName = "SubClassId";
                Col(obj, "Id", "int").NewColumnName = "PublicId";
                Col(obj, "IsRegistered", "smallint").ToBeRemoved = true;
                Col(obj, "Origin", "int", true).ColumnValueSource = ColumnValueSource.LockupTable;
                // Rows 2 and 3 are skipped and only row 3 has a log text, so one row is written
                // and exactly one line is logged, its braces kept as given.
                var skip = new TableRowSkipInfo("Object", 0, new HashSet<int> { 2, 3 });
                skip.LogDeleteIds.Add(3, "Object 3 {left} out");
                var logged = new List<string>();
                // The value callback fills the column that has no old value, Origin, with ObjectId
                // times 100, so row 1 gets 100; its DBNull SubClassid stays null and its
                // IsRegistered value is dropped.
                int written = dbMgr.WriteTableWithValueCallback(obj,
                    Rows("ObjectId:int,ClassId:int,SubClassid:int,Id:int,IsRegistered:short",
                        new object[] { 1, 10, DBNull.Value, 7, (short)-1 }, new object[] { 2, 10, 11, 8, (short)0 }, new object[] { 3, 10, 11, 9, (short)0 }),
                    (ts, reader, col) => (int)reader["ObjectId"] * 100,
                    (type, format, args) => logged.Add(string.Format(format, args)),
                    new SortedList<string, TableRowSkipInfo> { { "Object", skip } });

                // GeoObjectDef: a char column filled with a number, a boolean from a flag.
                var god = new TableSchema("GeoObjectDef") { Columns = new List<ColumnSchema>() };
                Col(god, "MetaId", "int");
                Col(god, "Code", "char").ColumnValueSource = ColumnValueSource.LockupTable;
                Col(god, "IsVisible", "boolean", true).ColumnValueSource = ColumnValueSource.LockupTable;
                // Code gets the callback's 3 rather than the reader's "5", and IsVisible gets 0,
                // read back as False; no logger or skip list is passed.
                dbMgr.WriteTableWithValueCallback(god, Rows("MetaId:int,Code:string", new object[] { 38, "5" }),
                    (ts, reader, col) => col.ColumnName == "Code" ? 3 : 0, null, null);

                // Two rows share AttributeId 5 for object 1: the first keeps id 5, the second
                // becomes a new attribute from the counter, so two attributes and two values are
                // made, read back as "5:a 100:b".
                dbMgr.BuildMultipleAttributes(Rows("AttributeId:int,ObjectId:int,MetaId:int,Label:string,Unit:string,Value:string",
                    new object[] { 5, 1, 40, "Find", null, "a" }, new object[] { 5, 1, 40, "Find", null, "b" }), out int attributes, out int values);

                Assert.Equal(1, written);
                Assert.Equal(new[] { "Object 3 {left} out" }, logged);
                using var c = _server.Open(name);
                // The double space is the empty SubClassId that coalesce gives for the null
                // written from DBNull.
                Assert.Equal("1 10  7 100", new NpgsqlCommand("SELECT concat_ws(' ', \"ObjectId\", \"ClassId\", coalesce(\"SubClassId\"::text, ''), \"PublicId\", \"Origin\") FROM \"Object\"", c).ExecuteScalar());
                Assert.Equal("3 False", new NpgsqlCommand("SELECT \"Code\" || ' ' || initcap(\"IsVisible\"::text) FROM \"GeoObjectDef\"", c).ExecuteScalar());
                Assert.Equal((2, 2), (attributes, values));
                Assert.Equal("5:a 100:b", new NpgsqlCommand("SELECT string_agg(a.\"AttributeId\" || ':' || v.\"Value\", ' ' ORDER BY v.\"Value\") FROM \"Attribute\" a JOIN \"AttributeValue\" v USING (\"AttributeId\") WHERE a.\"ObjectId\" = 1", c).ExecuteScalar());
            }
            finally
            {
                dbMgr.Close();
                SiteDatabase.Drop(_server, name);
            }
        }

        // The rows of an old English site as the table transfer leaves them: site, staff with a
        // user, a system class with its coordinate and height system attributes, a class "Find"
        // whose find has a point, and a relation of the type the old RelationDef named.
        private const string OldSite = @"
INSERT INTO ""VersionReference"" VALUES (1, 'Template', 'Metadata', NULL);
INSERT INTO ""Definition"" (""MetaId"", ""VersionReferenceId"", ""Name"") VALUES (1, 1, 'Site'), (3, 1, 'Staff'), (4, 1, 'System'), (23, 1, 'GeoObject'),
 (10, 1, 'Find'), (50, 1, 'Username'), (51, 1, 'Password'), (52, 1, 'Group'), (159, 1, 'Administrator'), (60, 1, 'CoordinateSystem'), (61, 1, 'HeightSystem'),
 (39, 1, 'Point'), (21, 1, 'is part of'), (30, 1, 'Finds');
INSERT INTO ""InfoGroupDef"" VALUES (30, true, 1);
INSERT INTO ""ObjectDef"" (""MetaId"", ""Code"") VALUES (1, 'S'), (3, 'P'), (4, 'Y'), (23, 'G'), (10, 'F');
INSERT INTO ""ClassDef"" (""MetaId"", ""InfoGroupDefId"") VALUES (1, 30), (3, 30), (4, 30), (23, 30), (10, 30);
INSERT INTO ""AttributeDef"" (""MetaId"", ""Label"", ""DataType"") VALUES (50, 'Username', 'String'), (51, 'Password', 'String'), (52, 'Group', 'String'),
 (60, 'CoordinateSystem', 'Integer'), (61, 'HeightSystem', 'Integer');
INSERT INTO ""AttributeMember"" (""AttributeMemberId"", ""ObjectDefId"", ""AttributeDefId"", ""AttributeOrder"") VALUES (1, 3, 50, 1), (2, 3, 51, 2), (3, 3, 52, 3), (4, 4, 60, 1), (5, 4, 61, 2);
INSERT INTO ""AlternativeDef"" VALUES (159, 52, 'Administrator');
INSERT INTO ""GeoObjectDef"" VALUES (39, 'P', 'Point', true);
INSERT INTO ""GeoObjectRule"" VALUES (39, 10);
INSERT INTO ""RelationDef"" VALUES (21, 'is part of', 'has part', false, -1);
INSERT INTO ""Object"" (""ObjectId"", ""ClassId"", ""PublicId"", ""Name"", ""SiteId"") VALUES (1, 1, 0, 'Old site', 1), (2, 3, 1, 'Anna', 1), (3, 4, 2, 'System', 1),
 (5, 10, 3, 'Find', 1), (6, 23, 4, NULL, 1);
INSERT INTO ""Attribute"" VALUES (1, 2, 50, NULL), (2, 2, 51, NULL), (3, 2, 52, NULL);
INSERT INTO ""AttributeValue"" VALUES (1, 1, 'anna', NULL), (2, 2, 'secret', NULL), (3, 3, 'Administrator', NULL);
INSERT INTO ""GeoObject"" (""ObjectId"", ""MetaId"") VALUES (6, 39);
INSERT INTO ""GeoRel"" (""ObjectId"", ""GeoObjectId"") VALUES (5, 6);";

        /// <summary>
        /// Calls a non-public Converter method by name and casts its result to T; target is null
        /// for static methods, and a missing name makes GetMethod return null so Invoke throws.
        /// </summary>
        private static T Step<T>(object target, string name, params object[] args)
        {
            var flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            return (T)typeof(Zentafen.Converter.Lib.Converter).GetMethod(name, flags).Invoke(target, args);
        }

        /// <summary>
        /// The PostgreSQL side of ConvertDb after the SQL Server reads (replaced by rows made here),
        /// in its order: the new database and tables, the relation types, the copied rows, the
        /// version references, the geometries, system definitions, keys, functions, the geometry
        /// check, the login and .idf, the system definitions of the session and the coordinate and
        /// height systems chosen in the wizard's fourth step.
        /// </summary>
        [Fact]
        public void TargetSide_MakesASiteThatOpens_WithTheChosenSystems()
        {
            var dir = Directory.CreateTempSubdirectory("zt_conv").FullName;
            var builder = _server.Builder;
            // With pooling off, each Close ends its server connection, so no idle pooled
            // connection stays on the new database when it is dropped at the end.
            builder.Pooling = false;
            // The two SRIDs set here are what the final assertions read back from the system
            // object and the stored geometry.
            var converter = new Zentafen.Converter.Lib.Converter(new IsfFile { Database = "zt_conv_" + Guid.NewGuid().ToString("N")[..8], Name = "Old site", Id = "OS",
                FileName = Path.Combine(dir, "site.isf") }, dir, builder) { HorizontalSrid = 3006, VerticalSrid = 5613 };
            string name = converter.DatabaseName;
            var dbMgr = new PgDbManager(builder.ConnectionString);
            try
            {
                dbMgr.CreateFolderTree(Path.Combine(dir, name), out _);
                dbMgr.CreateDatabase(name, null, true);
                // From here the builder names the new database, so the manager and the .idf
                // written later both connect to it.
                builder.Add("Database", name);
                dbMgr.SetConnectionString(builder.ConnectionString);
                // The sequence starts at 2, past the VersionReference row 1 that OldSite inserts
                // itself, which matches the 2 set in _nVersionReferenceId below.
                dbMgr.ExecuteNonQuery("CREATE SEQUENCE versionreference_id_seq START {0};", 2);
                // Objects start at 100 and definitions at 1000, above the ObjectIds and MetaIds
                // already used by the OldSite rows.
                dbMgr.AddCounters(new SortedList<string, int> { { "definition_metaid_seq", 1000 }, { "object_objectid_seq", 100 }, { "event_eventid_seq", 2 },
                    { "graduatesymboldef_id_seq", 1 }, { "symbolid_seq", 1 }, { "attribute_attributeid_seq", 100 }, { "attributevalue_attributevalueid_seq", 100 }, { "historicgeoobject_id_seq", 1 } });
                dbMgr.CreateTables();
                // The trailing spaces in "Stratigraphy  " are gone in the definition name the last
                // assertion reads, so the type name is trimmed on the way.
                dbMgr.FillRelationTypeDefTable(out var relationTypes, Rows("RelationType:string", new object[] { "Stratigraphy  " }));
                var transaction = dbMgr.BeginTransaction();
                // The old rows go in after the tables but before the keys, indexes and foreign
                // keys added further down, as a table transfer would leave them.
                dbMgr.ExecuteNonQuery(OldSite);
                transaction.Commit();
                dbMgr.ExecuteNonQuery("INSERT INTO \"VersionReference\" (\"Name\", \"Description\", \"Type\") VALUES('Converted', 'Converted', null);");
                // The highest id is the "Converted" reference just inserted; later session steps
                // add their definitions under it.
                int defVersionRefId = Convert.ToInt32(dbMgr.ExecuteScalar("SELECT MAX(\"VersionReferenceId\") FROM \"VersionReference\";"));
                // ConvertDb keeps the relation types and the version reference of the copied rows.
                typeof(Zentafen.Converter.Lib.Converter).GetField("_slRelationTypes", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(converter, relationTypes);
                typeof(Zentafen.Converter.Lib.Converter).GetField("_nVersionReferenceId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(converter, 2);
                // The find's GeoObject 6 gets a point with Z and M, written as PostGIS binary with
                // the horizontal SRID; the test later reads 3006 back through ST_SRID.
                dbMgr.SetGeoObjectGeometry(6, converter.HorizontalSrid, new PostGisWriter { HandleOrdinates = Ordinates.XYZM }.Write(new Point(new CoordinateZM(150000, 6500000, 10, 0))));
                Step<object>(converter, "CreateRelationTypeDefDefinitions", dbMgr);
                dbMgr.MakeSystemDefinitions();
                dbMgr.AddPrimaryKeys();
                dbMgr.AddIndexes();
                dbMgr.AddForeignKeyConstraints();
                dbMgr.SurrogateKeyAsPrimary();
                // Their start values are read from AttributeMember and AlternativeMember, which by
                // now hold the OldSite rows.
                dbMgr.UpdateCounters(new SortedList<string, int> {
                    { "attributememberid_seq", dbMgr.GetCounterStartValue("AttributeMember", "AttributeMemberId") },
                    { "alternativememberid_seq", dbMgr.GetCounterStartValue("AlternativeMember", "AlternativeMemberId") } });
                Assert.True(dbMgr.CreatePublicIdFunctions());
                Assert.True(dbMgr.CreateConvertRtfFunctions());
                Assert.True(dbMgr.CreateMakeRasterFunction());
                // The geometry check must pass with the single point written above.
                Assert.True(Step<bool>(converter, "CheckGeometriesInDb", dbMgr));
                dbMgr.CreateUserAndGrantDatabaseAccess(name);
                var idf = IdfFile.CreateAndSave(dir, "Old site", name, "OS", builder, dbMgr.GetPostgreSQLVersion());
                var session = DbSession.OpenIdfFileForDbInitialization(idf);
                // Missing system attributes are added under the Converted reference, and the
                // system definitions are then updated from a reader naming MetaId 30 "Finds".
                session.AddMissingAttributesToSystem(defVersionRefId);
                session.UpdateSystDefs(Rows("MetaId:int,Name:string", new object[] { 30, "Finds" }));
                converter.MoveConflictingMetaIds(session);
                session.DbFacade.ClearCache();
                // The session is closed and a new one opened with its system definitions loaded
                // again before the thumbnail and coordinate steps use them.
                session.Close(true);
                session = DbSession.OpenIdfFileForDbInitialization(idf);
                session.DbFacade.SysDefs.Load();
                // (AddImportFileClass comes here; it gives the class a WPF colour, which does not load here.)
                Step<object>(null, "AddThumbnailAttribute", session, defVersionRefId);
                Step<object>(null, "MakeAllImagesThumbnails", session.DbFacade.SysDefs, dbMgr);
                Step<object>(converter, "SetCoordSystems", session);
                session.Close(true);

                // The converted site, logged in to as the programs do: its relation type has a
                // definition of its own, its system object the systems of step four.
                DbaSession.CloseAllSessions();
                var site = DbaSession.CreateNewSession(null, idf);
                // The login uses the Username and Password values of staff object 2 from OldSite,
                // so it needs those rows and their attribute definitions intact.
                Assert.True(site.ZentafenLogin("anna", "secret"));
                var system = site.DbFacade.GetSystemObject();
                Assert.Equal(3006, system.GetIntAttributeValue(SystemDefinitions.AttributeCoordinateSystemMetaId, true));
                Assert.Equal(5613, system.GetIntAttributeValue(SystemDefinitions.AttributeHeightSystemMetaId, true));
                // The geometry keeps the horizontal SRID it was written with.
                Assert.Equal(3006, Convert.ToInt32(site.DbFacade.ExecuteScalar("SELECT ST_SRID(the_geom) FROM \"GeoObject\" WHERE \"ObjectId\" = 6")));
                // The join finds a row only where the relation's RelationTypeDefId points to the
                // definition made for the trimmed relation type.
                Assert.Equal("Stratigraphy", site.DbFacade.ExecuteScalar("SELECT d.\"Name\" FROM \"RelationDef\" r JOIN \"Definition\" d ON d.\"MetaId\" = r.\"RelationTypeDefId\""));
                site.Close();
                DbaSession.CloseAllSessions();
            }
            finally
            {
                dbMgr.Close();
                // Both close their connections before the drop, as PostgreSQL refuses to drop a
                // database that still has connections.
                converter.Close();
                SiteDatabase.Drop(_server, name);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ReservedWords_AreThoseOfPostgreSql_WhateverTheCase()
        {
            // Case is ignored: "Join" counts as reserved, while "Name" does not.
            Assert.True(PgReservedWords.IsWordReserved("select"));
            Assert.True(PgReservedWords.IsWordReserved("Join"));
            Assert.False(PgReservedWords.IsWordReserved("Name"));
        }
    
        [Fact]
        public void CleanupFailedConversion_DropsTheHalfMadeDatabaseAndItsSiteFolder()
        {
            var dir = Directory.CreateTempSubdirectory("zt_conv").FullName;
            var converter = new Zentafen.Converter.Lib.Converter(
                new IsfFile { Database = "zt_conv_" + Guid.NewGuid().ToString("N")[..8] }, dir, _server.Builder);
            // The database is made with plain SQL, and the folder checked next already exists
            // before any cleanup, made by the converter rather than by the test.
            using (var c = _server.Open())
                new NpgsqlCommand($"CREATE DATABASE \"{converter.DatabaseName}\"", c).ExecuteNonQuery();
            Assert.True(Directory.Exists(Path.Combine(dir, converter.DatabaseName)));

            converter.CleanupFailedConversion();

            Assert.False(Directory.Exists(Path.Combine(dir, converter.DatabaseName)));
            using (var c = _server.Open())
            {
                // pg_database lists every database on the server, so a count of 0 means the drop
                // happened; the name is passed as a parameter.
                var cmd = new NpgsqlCommand("SELECT count(*) FROM pg_database WHERE datname = @n", c);
                cmd.Parameters.AddWithValue("n", converter.DatabaseName);
                Assert.Equal(0L, (long)cmd.ExecuteScalar());
            }
            // The cleanup leaves the temporary parent directory, so the test removes it itself.
            Directory.Delete(dir, true);
        }
    }
}
