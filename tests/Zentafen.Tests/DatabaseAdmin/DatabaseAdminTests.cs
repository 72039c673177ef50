/*
 * Drives a database administrator's work on a site made from the shipped template, through the
 * library calls the admin view models use. The main test logs in and adds a class with two
 * attributes and a subclass, each committed in its own transaction with its metadata events. It
 * then moves the class up, exports the metadata to a .db3 file, reads that back through
 * MetadataTemplate, and deletes the database and its files. The other tests cover failure and edge
 * cases: creating a site without a template, loading a file that is not a template, moving with no
 * row selected, and cleaning characters out of the export file name.
 */
using System.Data;
using Xunit;
using Zentafen.Common;
using Zentafen.DatabaseAdmin.ViewModels;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.Db.Common.Entities;
using Zentafen.DbModel.Entities;
using AttributeDef = Zentafen.DbModel.Entities.AttributeDef;
using ClassDef = Zentafen.DbModel.Entities.ClassDef;
using SubClassDef = Zentafen.DbModel.Entities.SubClassDef;
using Zentafen.SystemUtils;
using Zentafen.Tests.Infrastructure;
using Zentafen.Tests.NHibernate;
using Zentafen.UIComponents;

namespace Zentafen.Tests.DatabaseAdmin
{
    /// <summary>
    /// 003's jobs through the library calls its view models make (MainWindowViewModel for
    /// -l idf user pwd, PropertyGridViewModel, ChangeClassOrderViewModel,
    /// ExportMetadataDialogViewModel, DeleteDatabaseViewModel): the view models themselves are WPF
    /// types. The site is made as New database makes it, from the shipped template.
    /// </summary>
    [Collection("postgres")]
    public class DatabaseAdminTests : IClassFixture<TemplateSite>
    {
        /// <summary>
        /// The main test deletes this site's database and folder; the other tests use only its Root
        /// and Server.
        /// </summary>
        private readonly TemplateSite _site;

        public DatabaseAdminTests(TemplateSite site)
        {
            _site = site;
        }

        [Fact]
        public void Site_OpenedWithLogin_MetaModelEditedSavedExportedReadBackAndDeleted()
        {
            // MainWindowViewModel(idf, user, password), then the database node's properties (PopulateDatabaseProperties).
            var idf = IdfFile.Load(_site.Idf.FileName);
            // The login has to succeed and give a DatabaseAdministrator before any metadata is
            // edited.
            var session = DbSession.CreateNewSession(new Messages(), idf);
            Assert.True(session.ZentafenLogin(_site.UserName, _site.Password));
            Assert.Equal(ZentafenUserType.DatabaseAdministrator, session.DbUser.UserType);
            var facade = session.DbFacade;
            // The fresh template site already holds event 1, and its system object has no
            // metadata-template meta id value.
            Assert.NotNull(facade.Get<Event>(1));
            Assert.Null(facade.GetSystemObject().GetStringAttributeValue(SystemDefinitions.AttributeMetadatatemplateMetaId, true));

            // Tree menu: New (class) in the template's group, New attribute twice, New subclass, each saved by
            // PropertyGridViewModel.Save in its own transaction; then Change order (ChangeClassOrderViewModel.Save).
            var meta = facade.MetaDAO;
            var versionRef = meta.GetMetadataVersionReference();
            // The new class goes into the same info group as the template's site class, found
            // through its system-definition meta id.
            var group = facade.Get<ClassDef>(facade.SysDefs.GetMetaId(SystemDefinitions.ClassSiteMetaId)).InfoGroupDef;
            ClassDef pit;
            // Creating the class, saving it and writing its creation event are committed together,
            // as one property-grid save.
            using (var tx = facade.BeginTransaction(IsolationLevel.ReadCommitted))
            {
                pit = (ClassDef)meta.CreateClassDef("Pit", "PI", group, versionRef);
                facade.SaveNewEntity(pit);
                meta.CreateNewMetadataEvent(pit.ObjectDef.Definition);
                tx.Commit();
            }
            // Depth is connected before Fill, and the export check below expects that order by
            // AttributeOrder.
            foreach (var (name, type) in new[] { ("Depth", ZentafenDataType.Decimal), ("Fill", ZentafenDataType.String) })
            {
                using var tx = facade.BeginTransaction(IsolationLevel.ReadCommitted);
                var attribute = (AttributeDef)meta.CreateAttributeDef(name, name, versionRef);
                pit.ObjectDef.ConnectAttributeDef(attribute, true);
                // The data type is set after connecting and before the save, so the saved
                // attribute carries it.
                attribute.ZentafenDataType = type;
                facade.SaveNewEntity(attribute);
                meta.CreateNewMetadataEvent(attribute.Definition);
                // Besides the attribute's own creation event, Pit gets an edit event naming the
                // attribute connected to it.
                meta.CreateMetadataEvent("Pit: " + name + " connected", pit.ObjectDef.Definition, EventType.EventInput_Edit);
                tx.Commit();
            }
            using (var tx = facade.BeginTransaction(IsolationLevel.ReadCommitted))
            {
                var posthole = (SubClassDef)meta.CreateSubClassDef("Posthole", "PH", pit, versionRef);
                facade.SaveNewEntity(posthole);
                // The subclass's creation event is tied to both Posthole and Pit.
                meta.CreateMetadataEvent("Pit.Posthole created", new List<IDefinition> { posthole.ObjectDef.Definition, pit.ObjectDef.Definition }, EventType.EventInput_Create);
                tx.Commit();
            }
            // TakeWhile stops at Pit, so Last is the class ordered directly above it; Pit must not
            // be first in its group, or Last throws on the empty sequence. The tuple assignment
            // swaps the two ClassOrder values.
            using (var tx = facade.BeginTransaction(IsolationLevel.ReadCommitted))
            {
                // Move Up: Pit trades places with the class above it.
                var above = group.ClassDefs.OrderBy(c => c.ClassOrder).TakeWhile(c => c != pit).Last();
                (above.ClassOrder, pit.ClassOrder) = (pit.ClassOrder, above.ClassOrder);
                // Each of the two moved classes gets its own MetadataEdited event.
                foreach (var moved in new[] { above, pit })
                    meta.CreateMetadataEvent(moved.Name + " order modified", moved.ObjectDef.Definition, EventType.MetadataEdited);
                tx.Commit();
            }

            // Export (ExportMetadataDialogViewModel) and read back as the metadata import dialog reads a template.
            var server = _site.Server.Builder;
            string dir = Path.Combine(_site.Root, "export");
            // Characters of the site id that are invalid in a path become '_'.
            string file = UtilFunctions.MakeValidPath(idf.Id + ".db3", '_');
            // A null return means the export succeeded; it uses the server's own user and
            // password.
            Assert.Null(session.ExportMetadata(dir, file, server.Username, server.Password));
            // The session is closed before the export is read back and before the site is deleted.
            session.Close(true);
            // The exported file is opened through its own facade, which the finally block closes.
            var exported = new MetadataTemplate(Path.Combine(dir, file)).GetDbFacade();
            try
            {
                var classes = exported.ListClassDefs().Values.OrderBy(c => c.ClassOrder).Select(c => c.Name).ToList();
                // After Move Up, Pit has to sit directly before the import-file class in the
                // exported class order.
                Assert.Equal(classes.IndexOf(SystemDefinitions.ClassImportFile) - 1, classes.IndexOf("Pit"));
                // Pit keeps its meta id in the export, so it is looked up by the id it had on the
                // site.
                var readPit = exported.ListClassDefs()[pit.MetaId];
                Assert.Equal(new[] { "Depth", "Fill" }, readPit.ObjectDef.AttributeMembers.OrderBy(m => m.AttributeOrder).Select(m => m.AttributeDef.Label));
                Assert.Equal("Posthole", Assert.Single(readPit.SubClassDefs).Name);
            }
            finally
            {
                exported.Close();
            }

            // Delete (DeleteDatabaseViewModel: the server login, then the drop).
            Assert.True(DbSession.DeleteDatabaseAndFiles(idf, server.Username, server.Password, true, out _, out _, out var error), error);
            // After the delete, neither the site folder nor the database is left on the server.
            Assert.False(Directory.Exists(idf.SitePath));
            Assert.DoesNotContain(_site.Name, new DbManager(_site.Server.ConnectionString).ListDatabases().Keys);
        }

        [Fact]
        public void NewDatabase_WithoutTemplate_IsRefusedBeforeAnythingIsMade()
        {
            // A random eight-hex-digit suffix keeps the name unique between runs.
            string name = "zt_admin_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // A null template makes CreateNewDatabase throw, and the checks below show that no
            // folder and no database were made.
            var e = Assert.Throws<ApplicationException>(() => DbSessionFactory.GetInstance(false).CreateNewDatabase(new Messages(), _site.Root, name,
                "New site", name, _site.Server.Builder, "Admin", "admin", "pw1", 0, 0, null));
            Assert.Equal("Unsupported template format!", e.Message);
            Assert.False(Directory.Exists(Path.Combine(_site.Root, name)));
            Assert.DoesNotContain(name, new DbManager(_site.Server.ConnectionString).ListDatabases().Keys);
        }

        [Fact]
        public void TemplateFile_NotATemplate_FailsToLoad()
        {
            // CreateNewDatabaseViewModel loads the chosen file and shows "not a valid metadata template" when this throws.
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "no template");
                // Plain text is neither recognised as a template nor loadable as one.
                Assert.False(MetadataTemplate.IsMetadataTemplateFile(file));
                Assert.ThrowsAny<Exception>(() => new MetadataTemplate(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ChangeClassOrder_MoveWithNoRowSelected_ChangesNothing()
        {
            // Move Up and Move Down on the Change order page before any row is picked.
            var group = new Zentafen.DbModel.Entities.InfoGroupDef();
            // Three classes with orders 1, 2 and 3, so any swap would show in the order list.
            foreach (short order in new short[] { 1, 2, 3 })
                group.ClassDefs.Add(new ClassDef { ClassOrder = order });
            // No session is given; only the move commands and the view list are used.
            var vm = new ChangeClassOrderViewModel(null!, group);
            vm.MoveUpCommand.Execute(null);
            vm.MoveDownCommand.Execute(null);
            // With nothing selected, both commands leave the list unmodified, with orders still 1,
            // 2 and 3.
            Assert.False(vm.IsModified());
            Assert.Equal(new[] { 1, 2, 3 }, vm.ClassDefViews.Select(c => c.ClassOrder));
        }

        /// <summary>
        /// Both '/' and ':' become '_' while the dot stays, so 'a/b:c.db3' gives 'a_b_c.db3'.
        /// </summary>
        [Fact]
        public void ExportFileName_BadCharactersOfTheSiteId_AreReplaced()
        {
            // ExportMetadataDialogViewModel names the file after the site id this way.
            Assert.Equal("a_b_c.db3", UtilFunctions.MakeValidPath("a/b:c.db3", '_'));
        }
    }
}
