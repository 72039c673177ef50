using Npgsql;
using Xunit;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Tests.DataCore;
using Zentafen.Tests.NHibernate;
using Zentafen.UIComponents;
using Zentafen.UIComponents.Dialogs;

namespace Zentafen.Tests.Infrastructure
{
    /// <summary>
    /// A site made as 003's New database makes one (CreateNewDatabaseViewModel): from the metadata
    /// template the build ships beside the programs, through DbSessionFactory.CreateNewDatabase,
    /// with its administrator's user name and password. Its definitions do not carry their system
    /// ids as MetaIds (SysDefs maps them). Dropped, and its folder deleted, on Dispose.
    /// </summary>
    public class TemplateSite : IDisposable
    {
        public static string TemplateFile => Path.Combine(AppContext.BaseDirectory, "DatabaseTemplates", "Zentafen.db3");

        public TemplateSite()
        {
            Server = new PostgresFixture();
            Root = Directory.CreateTempSubdirectory("zentafen-tpl-").FullName;
            Name = "zt_tpl_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var builder = Server.Builder;
            builder.PersistSecurityInfo = true;
            builder.ApplicationName = "Zentafen.DatabaseAdmin";
            var session = DbSessionFactory.GetInstance(false).CreateNewDatabase(new Messages(), Root, Name, "New site", Name,
                builder, "Admin", UserName, Password, 0, 0, new MetadataTemplate(TemplateFile));
            Idf = session.IdfFile;
            session.Close(true);
        }

        public PostgresFixture Server { get; }
        public string Root { get; }
        public string Name { get; }
        public IdfFile Idf { get; }
        public string UserName => "admin";
        public string Password => "admin-pw";

        public void Dispose()
        {
            Zentafen.DataAccess.DbaSession.CloseAllSessions();
            SiteDatabase.Drop(Server, Name);
            Directory.Delete(Root, true);
        }
    }

    [Collection("postgres")]
    public class TemplateSiteTests : IClassFixture<TemplateSite>
    {
        private readonly TemplateSite _site;

        public TemplateSiteTests(TemplateSite site)
        {
            _site = site;
        }

        [Fact]
        public void NewSite_AsNewDatabaseShowsIt_PropertiesHoldTheSiteAndSystemSettings()
        {
            // The administrator's session CreateNewDatabase hands back, and the properties dialog
            // CreateNewDatabaseViewModel then opens on it.
            var session = DbSessionFactory.GetInstance(false).CreateNewSession(new Messages(), IdfFile.Load(_site.Idf.FileName));
            Assert.True(session.ZentafenLogin(_site.UserName, _site.Password));
            var properties = new DatabasePropertiesViewModel(session);
            session.Close();

            Assert.False(properties.IsReadOnly);
            Assert.Equal(("New site", _site.Name), (properties.Name, properties.SiteId));
            Assert.Equal((PublicIdManager.DefaultLowerLimit, PublicIdManager.DefaultUpperLimit, 0.03, 0.05),
                (properties.LowIdLimit, properties.HighIdLimit, properties.RMSErrorLimit, properties.InvalidRMSErrorLimit));
            // The template's definitions are not at their system ids.
            using var c = _site.Server.Open(_site.Name);
            Assert.Equal(0L, new NpgsqlCommand("SELECT count(*) FROM \"SysDefs\" WHERE \"SystemId\" = \"MetaId\"", c).ExecuteScalar());
        }
    }
}
