/*
 * Tests that drive main-window jobs against a shared Postgres site database. Every test logs in
 * through LoginFromArguments, which closes any open sessions, loads the .idf and returns a session
 * only when the login succeeds. Each test then performs the job through library calls or view
 * models. Most then reread the result through a new session, so the checks read stored rows and
 * not the objects still in memory. The database outlives each test within a class, so rows are
 * picked out by PublicId rather than counted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;
using Zentafen.DataAccess;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.IntrasisApp.Components.Attributes;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.Tests.DataAccess;
using Zentafen.Tests.Infrastructure;
using Zentafen.UIComponents;
using Zentafen.UIComponents.Components.DynamicDataGrid;

namespace Zentafen.Tests.MainProgram
{
    /// <summary>
    /// Jobs of the main window (011) on a site database, through the library calls and the 011
    /// view models its commands create, where those load without WPF.
    /// </summary>
    [Collection("postgres")]
    public class MainWindowJobsTests : IClassFixture<DataAccessSite>
    {
        /// <summary>
        /// Shared by every test in the class, so finds made by one test stay in the database for
        /// the others.
        /// </summary>
        private readonly DataAccessSite _site;

        public MainWindowJobsTests(DataAccessSite site)
        {
            _site = site;
        }

        /// <summary>As ProcessInputArguments does for a .idf given with user and password.</summary>
        internal static SessionBase LoginFromArguments(string idfPath, string user, string password)
        {
            // Clearing every session first means the session returned is the only one open,
            // whatever an earlier test left behind.
            DbaSession.CloseAllSessions();
            IdfFile idf = IdfFile.Load(idfPath);
            SessionBase session = DbSessionFactory.GetInstance(true).CreateNewSession(null, idf);
            // Gives null both when no session is made and when ZentafenLogin refuses the user or
            // password; the wrong-password start test relies on that null.
            return session != null && session.ZentafenLogin(user, password) ? session : null;
        }

        [Fact]
        public void CreateObject_AsTheCreateDialog_SavesObjectValueAndEvent()
        {
            var session = LoginFromArguments(_site.Idf.FileName, "anna", "secret");
            var dao = session.DbFacade.DataDAO;
            // The data session stays open through the object's creation, attribute edit and save,
            // and is ended only after the commit.
            dao.StartNewSession(DataSessionType.CreateObject, "Create object");
            // The dialog's class row offers the classes the user may create; the object is made of the chosen one.
            var classItem = new ClassItemViewModel(session, "Create");
            // Site must be absent, and Find must appear exactly once, or the Single below throws.
            Assert.DoesNotContain("Site", classItem.ClassDefValues.Select(c => c.Value));
            classItem.ClassDefViewModel = classItem.ClassDefValues.Single(c => c.Value == "Find");
            var find = dao.CreateObject(classItem.ClassDefViewModel.ClassDef, null, true, true);
            dao.SetCounterValuesForObject(find);
            // The row for attribute 11 is the one read back as text after the save.
            var material = AttributeItems(session, find).OfType<StringAttributeItemViewModel>().Single(i => i.AttributeDef.MetaId == 11);
            material.Value = "antler";
            // Writes the row's value onto the object; only after this does the saved object carry
            // the material.
            material.SetAttributeObject(find, true);

            // TrySaveCurrentObjects: one serializable transaction.
            var transaction = session.DbFacade.BeginTransaction(IsolationLevel.Serializable);
            // Saving inside a serializable transaction means nothing is stored unless the commit
            // below succeeds.
            session.DbFacade.SaveNewEntity(find, false);
            transaction.Commit();
            dao.EndCurrentSession();

            // A new session, so the check reads the committed row and not the in-memory object.
            var facade = (DbaFacade)_site.Open().DbFacade;
            Assert.Equal("antler", facade.GetObjectByPublicId(find.PublicId).GetStringAttributeValue(11, false));
            // Create info is keyed by PublicId and holds the id of the user that created the
            // object.
            Assert.Equal(2, facade.ListObjectCreateInfo(10, false)[find.PublicId].UserId);
        }

        /// <summary>The attribute items the object browser's attribute tab (and the create dialog) lists.</summary>
        private static List<AttributeBaseItemViewModel> AttributeItems(SessionBase session, IObject obj)
        {
            var items = new List<AttributeBaseItemViewModel>();
            // Members go in AttributeOrder, the order in which the attribute tab lists them.
            AttributeUtils.AddAttributes(session, obj, obj.Class.ObjectDef.AttributeMembers.OrderBy(m => m.AttributeOrder), items, null, null, true, false, true);
            return items;
        }

        [Fact]
        public void ObjectBrowser_EditedStringAndDecimalAttributes_AreSaved()
        {
            var session = LoginFromArguments(_site.Idf.FileName, "anna", "secret");
            var find = DataAccessTests.MakeFind((DbaSession)session, "bone");
            var items = AttributeItems(session, find).OfType<StringAttributeItemViewModel>().ToList();
            // Formatting 4.25 with the current culture gives the separator the row expects under
            // whatever culture the test runs.
            foreach (var (metaId, value) in new[] { (11, "ivory"), (12, 4.25.ToString()) })
            {
                var item = items.Single(i => i.AttributeDef.MetaId == metaId);
                item.BeginEdit();
                item.Value = value;
                // No explicit save follows; the reread in a new session shows that EndEdit alone
                // stores the value.
                item.EndEdit();
            }

            var reread = (Zentafen.DataAccess.Entities.Object)_site.Open().DbFacade.GetObjectByPublicId(find.PublicId);
            Assert.Equal("ivory", reread.GetStringAttributeValue(11, false));
            Assert.Equal(4.25, reread.GetDecimalAttributeValue(12, false));
        }

        [Fact]
        public void ClassTable_HoldsTheClassObjects_ColumnStatisticsOverAColumn()
        {
            var session = LoginFromArguments(_site.Idf.FileName, "anna", "secret");
            int publicId = DataAccessTests.MakeFind((DbaSession)session, "tin").PublicId;
            // The query of a class table (DbWithZ, OpenTableViewWindow), as IntrasisDBTable.ReloadTableFromSource runs it.
            var gisDb = GisDb.GetGisDbForConnectionString(session.ConnectionString);
            // The two out values are not needed here and are discarded.
            string sql = TableDataUtils.GetTableSQL(gisDb, new GisSource(session.DbFacade.Get<IClassDef>(10)), IntrasisObjectTableType.DbWithZ, false, false, out _, out _);
            var rows = gisDb.FetchDataTable(sql).Rows.Cast<DataRow>().ToList();
            // Other tests add finds to the same class table, so the row is picked out by PublicId.
            var row = rows.Single(r => Convert.ToInt32(r["PublicId"]) == publicId);
            Assert.Equal("tin", row["Material"]);

            // ShowColumnStatistics over the selected rows (here the tin finds): non-blank cells as text, parsed as double.
            var weights = rows.Where(r => (r["Material"] as string) == "tin").Select(r => double.Parse(r["Weight"].ToString())).ToList();
            var stats = new ColumnStatisticsDialogViewModel(weights);
            Assert.Equal(("1", "2.5", 2.5.ToString("N2")), (stats.Count, stats.Sum, stats.Mean));
        }

        [Fact]
        public void Project_WithDatabase_SavedAndOpenedAgain_LogsInToItsDatabase()
        {
            var session = LoginFromArguments(_site.Idf.FileName, "anna", "secret");
            // The temporary directory is deleted in the finally block even when an assertion
            // fails.
            string dir = Directory.CreateTempSubdirectory("zentafen-mw-").FullName;
            try
            {
                string first = Path.Combine(dir, "New.ipf");
                // A minimal project file with empty GIS view contents, enough for Load to parse.
                File.WriteAllText(first, "<IntrasisProject xmlns=\"http://www.zalmerex.se/Intrasis\"><GISViewContents /></IntrasisProject>");
                var project = ZentafenProject.Load(first, true);
                // Initializing with the logged-in session is what lets SaveAs write the project
                // together with the database's .idf.
                project.Initialize(DynamicFactory.Instance, session);
                string file = Path.Combine(dir, "Site.ipf");
                Assert.True(project.SaveAs(session, file));

                var loaded = ZentafenProject.Load(file, true);
                Assert.Equal(_site.Idf.FileName, loaded.DatabaseViewContent.IdfFile.FileName);
                // A login as a different user through the reloaded path shows that the saved
                // project reaches the same database.
                Assert.NotNull(LoginFromArguments(loaded.DatabaseViewContent.IdfFileName, "bo", "pw"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }

    /// <summary>The main window's start on a site made as 003 makes one, from the shipped template.</summary>
    [Collection("postgres")]
    public class MainWindowStartTests : IClassFixture<TemplateSite>
    {
        private readonly TemplateSite _site;

        public MainWindowStartTests(TemplateSite site)
        {
            _site = site;
        }

        [Fact]
        public void Start_IdfArgument_LogsInOnlyWithTheRightPassword()
        {
            // The wrong password must give null before the right one is tried; each call closes
            // the previous sessions first.
            Assert.Null(MainWindowJobsTests.LoginFromArguments(_site.Idf.FileName, _site.UserName, "wrong"));
            var session = MainWindowJobsTests.LoginFromArguments(_site.Idf.FileName, _site.UserName, _site.Password);
            Assert.IsType<DbaSession>(session);
            Assert.Equal(SessionState.LoggedIn, session.SessionState);
            Assert.Equal(ZentafenUserType.Admin, session.DbUser.UserType);
            // HasDbCoordinateSystem, which the import and edit commands ask: a new site has none yet.
            Assert.Equal(0, session.DbFacade.GetSystemObject().GetIntAttributeValue(SystemDefinitions.AttributeCoordinateSystemMetaId, true));
        }

        [Fact]
        public void Database_LogOffLogInRefreshThenDisconnectAndConnect_TheNewSessionLogsIn()
        {
            var session = MainWindowJobsTests.LoginFromArguments(_site.Idf.FileName, _site.UserName, _site.Password);
            session.SetAsMainSession();
            // Log off and Log in (LoginViewModel) on the same session; F5 (UpdateAction) clears the caches.
            Assert.True(session.ZentafenGuestLogin());
            Assert.True(session.ZentafenLogin(_site.UserName, _site.Password));
            // Both the global caches and this facade's cache are cleared, so the site name is read
            // again rather than served from memory.
            DbaSession.ClearAllCaches();
            session.DbFacade.ClearCache();
            Assert.Equal("New site", session.DbFacade.GetSiteObject().Name);

            // Disconnect closes the session; Connect (ConnectToDbViewModel) makes a new one.
            session.Close(true);
            // The .idf is loaded again from disk, as Connect does, rather than reusing the closed
            // session's file.
            var again = DbSessionFactory.GetInstance(true).CreateNewSession(null, IdfFile.Load(_site.Idf.FileName));
            Assert.True(again.ZentafenLogin(_site.UserName, _site.Password));
            Assert.Equal("New site", again.DbFacade.GetSiteObject().Name);
            // Closes the new session so that no open session is left behind for later tests.
            DbaSession.CloseAllSessions();
        }
    }
}
