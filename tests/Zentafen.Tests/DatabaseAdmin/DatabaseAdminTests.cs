using Npgsql;
using Xunit;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.Db.Common.Entities;
using Zentafen.DbModel;
using Zentafen.SystemUtils;
using Zentafen.Tests.NHibernate;
using Zentafen.UIComponents;

namespace Zentafen.Tests.DatabaseAdmin
{
    /// <summary>
    /// 003's jobs through the library calls its view models make (CreateNewDatabaseViewModel,
    /// PgLoginViewModel, MetaTreeViewModel, ExportMetadataDialogViewModel, DeleteDatabaseViewModel):
    /// the view models themselves are WPF types.
    /// </summary>
    [Collection("postgres")]
    public class DatabaseAdminTests : IClassFixture<ModelDatabase>
    {
        private readonly ModelDatabase _model;

        public DatabaseAdminTests(ModelDatabase model)
        {
            _model = model;
        }

        /// <summary>
        /// Adds to the model the system classes and attributes a metadata template brings and
        /// DbManager.CreateNewDb fills (site id, the database object's settings), then exports it.
        /// </summary>
        private MetadataTemplate ExportModelTemplate(string dir)
        {
            var sysDefs = new SortedList<int, int>();
            var init = DbSession.OpenIdfFileForDbInitialization(_model.Idf);
            init.DbFacade.SysDefs.Load();
            var meta = init.DbFacade.MetaDAO;
            using (var tx = init.DbFacade.BeginTransaction())
            {
                var group = init.DbFacade.Get<IClassDef>(_model.Find.MetaId).InfoGroupDef;
                var system = meta.CreateClassDef("System", "SY", group, null);
                sysDefs.Add(SystemDefinitions.ClassSystemMetaId, system.MetaId);
                var siteIdDef = meta.CreateAttributeDef("SiteId", "SiteId", null);
                siteIdDef.ZentafenDataType = ZentafenDataType.String;
                init.DbFacade.Get<IClassDef>(init.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassSiteMetaId)).ObjectDef.ConnectAttributeDef(siteIdDef, true);
                sysDefs.Add(SystemDefinitions.AttributeSiteIdMetaId, siteIdDef.MetaId);
                foreach (var (systemId, type) in new[] { (SystemDefinitions.AttributeCoordinateSystemMetaId, ZentafenDataType.Integer),
                    (SystemDefinitions.AttributeHeightSystemMetaId, ZentafenDataType.Integer), (SystemDefinitions.AttributeInvalidRMSMetaId, ZentafenDataType.Decimal),
                    (SystemDefinitions.AttributeHighestRMSMetaId, ZentafenDataType.Decimal), (SystemDefinitions.AttributeOffsetXMetaId, ZentafenDataType.Decimal),
                    (SystemDefinitions.AttributeOffsetYMetaId, ZentafenDataType.Decimal), (SystemDefinitions.AttributeReservedMeasureIdMetaId, ZentafenDataType.Integer),
                    (SystemDefinitions.AttributeReservedIdMetaId, ZentafenDataType.Integer) })
                {
                    var attr = meta.CreateAttributeDef("A" + systemId, "A" + systemId, null);
                    attr.ZentafenDataType = type;
                    system.ObjectDef.ConnectAttributeDef(attr, true);
                    sysDefs.Add(systemId, attr.MetaId);
                }
                tx.Commit();
            }
            init.Close();
            using (var c = _model.Server.Open(_model.Name))
                foreach (var m in sysDefs)
                    new NpgsqlCommand($"INSERT INTO \"SysDefs\" VALUES ({m.Key}, {m.Value})", c).ExecuteNonQuery();

            var dbm = new DbManager(_model.Server.ConnectionString) { Database = _model.Name };
            Assert.Null(dbm.ExportMetadataTemplate(dir, "model.db3"));
            dbm.Close();
            return new MetadataTemplate(Path.Combine(dir, "model.db3"));
        }

        [Fact]
        public void NewDatabaseFromTemplate_LoginEditMetaAndExport()
        {
            string root = Directory.CreateTempSubdirectory("zentafen-admin-").FullName;
            string name = "zt_admin_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var builder = _model.Server.Builder;
            builder.PersistSecurityInfo = true;
            try
            {
                var template = ExportModelTemplate(Path.Combine(root, "templates"));
                var created = DbSessionFactory.GetInstance(false).CreateNewDatabase(new Messages(), root, name, "New site", name,
                    builder, "Admin", "admin", "pw1", 0, 0, template);
                Assert.Equal(SessionState.LoggedIn, created.SessionState);
                var idf = created.IdfFile;
                created.Close(true);

                // Connect and log in (MainWindowViewModel(idf, user, pwd)); add a class with an attribute and a subclass; save.
                var session = DbSession.CreateNewSession(new Messages(), idf);
                Assert.True(session.ZentafenLogin("admin", "pw1"));
                Assert.True(session.DbUser.IsAdmin);
                var facade = session.DbFacade;
                using (var tx = facade.BeginTransaction())
                {
                    var group = facade.Get<IClassDef>(_model.Find.MetaId).InfoGroupDef;
                    var pit = facade.MetaDAO.CreateClassDef("Pit", "PI", group, null);
                    var depth = facade.MetaDAO.CreateAttributeDef("Depth", "Depth", null);
                    depth.ZentafenDataType = ZentafenDataType.ShortText;
                    pit.ObjectDef.ConnectAttributeDef(depth, true);
                    facade.MetaDAO.CreateSubClassDef("Posthole", "PH", pit, null);
                    tx.Commit();
                }

                // Export the template (ExportMetadataDialogViewModel) and read it back.
                string export = Path.Combine(root, "export");
                Assert.Null(session.ExportMetadata(export, UtilFunctions.MakeValidPath(idf.Id + ".db3", '_'), builder.Username, builder.Password));
                session.Close(true);
                var exported = new MetadataTemplate(Path.Combine(export, name + ".db3"));
                Assert.Equal(name, exported.Name);
                var copy = name + "_copy";
                var importer = new DbManager(_model.Server.ConnectionString);
                try
                {
                    importer.CreateDatabase(copy, null, true);
                    importer.ImportMetadataTemplate(exported);
                    importer.Close();
                    using var c = _model.Server.Open(copy);
                    Assert.Equal("Posthole", new NpgsqlCommand("SELECT d.\"Name\" FROM \"SubClassDef\" s JOIN \"Definition\" d ON d.\"MetaId\" = s.\"MetaId\" " +
                        "JOIN \"Definition\" p ON p.\"MetaId\" = s.\"ClassId\" WHERE p.\"Name\" = 'Pit'", c).ExecuteScalar());
                    Assert.Equal(1L, new NpgsqlCommand("SELECT count(*) FROM \"AttributeMember\" m JOIN \"Definition\" a ON a.\"MetaId\" = m.\"AttributeDefId\" " +
                        "JOIN \"Definition\" o ON o.\"MetaId\" = m.\"ObjectDefId\" WHERE a.\"Name\" = 'Depth' AND o.\"Name\" = 'Pit'", c).ExecuteScalar());
                }
                finally
                {
                    DataCore.SiteDatabase.Drop(_model.Server, copy);
                }

                // Delete it after the sessions closed (DeleteDatabaseViewModel: the server login, then the drop).
                Assert.True(DbSession.DeleteDatabaseAndFiles(idf, builder.Username, builder.Password, true, out _, out _, out var error), error);
                Assert.DoesNotContain(name, new DbManager(_model.Server.ConnectionString).ListDatabases().Keys);
            }
            finally
            {
                DataCore.SiteDatabase.Drop(_model.Server, name);
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void NewDatabase_WithoutTemplate_IsRefusedBeforeAnythingIsMade()
        {
            string root = Directory.CreateTempSubdirectory("zentafen-admin-").FullName;
            string name = "zt_admin_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                var e = Assert.Throws<ApplicationException>(() => DbSessionFactory.GetInstance(false).CreateNewDatabase(new Messages(), root, name,
                    "New site", name, _model.Server.Builder, "Admin", "admin", "pw1", 0, 0, null));
                Assert.Equal("Unsupported template format!", e.Message);
                Assert.False(Directory.Exists(Path.Combine(root, name)));
                Assert.DoesNotContain(name, new DbManager(_model.Server.ConnectionString).ListDatabases().Keys);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void TemplateFile_NotATemplate_FailsToLoad()
        {
            // CreateNewDatabaseViewModel loads the chosen file and shows "not a valid metadata template" when this throws.
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "no template");
                Assert.False(MetadataTemplate.IsMetadataTemplateFile(file));
                Assert.ThrowsAny<Exception>(() => new MetadataTemplate(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ExportFileName_BadCharactersOfTheSiteId_AreReplaced()
        {
            // ExportMetadataDialogViewModel names the file after the site id this way.
            Assert.Equal("a_b_c.db3", UtilFunctions.MakeValidPath("a/b:c.db3", '_'));
        }
    }
}
