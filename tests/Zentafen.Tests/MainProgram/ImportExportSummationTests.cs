/*
 * Runs the library calls that the import and summation wizards make on Finish, in the same order,
 * against two PostgreSQL fixtures. OpenWithFindClass inserts a find class with a decimal Weight
 * attribute into the template site, then opens a session. The import test writes a DBF update file
 * matched by object id and checks the stored value. The summation test, using the data-access
 * site, checks that with no class ticked the group falls on the parent with the geo object.
 */
using System.Data;
using System.Data.SQLite;
using Npgsql;
using Xunit;
using Zentafen.DataAccess;
using Zentafen.DataAccess.Entities;
using Zentafen.Db.Common;
using Zentafen.Import;
using Zentafen.Import.FileImport;
using Zentafen.Import.Utils;
using Zentafen.Project.Tables;
using Zentafen.Tests.DataAccess;
using Zentafen.Tests.Infrastructure;

namespace Zentafen.Tests.MainProgram
{
    /// <summary>
    /// 011's import wizard updating existing objects, and a summation with no class ticked. The
    /// wizards derive from UIBase's WizardBaseViewModel (WPF), so the tests run the library calls
    /// their Finish makes, in its order.
    /// </summary>
    [Collection("postgres")]
    public class ImportExportSummationTests : IClassFixture<TemplateSite>, IClassFixture<DataAccessSite>, IDisposable
    {
        /// <summary>
        /// The template-site fixture, used by the import test.
        /// </summary>
        private readonly TemplateSite _template;
        /// <summary>
        /// The data-access-site fixture, used by the summation test.
        /// </summary>
        private readonly DataAccessSite _site;
        /// <summary>
        /// A temporary directory for each test instance, holding the DBF file and deleted in
        /// Dispose.
        /// </summary>
        private readonly string _dir = Directory.CreateTempSubdirectory("zentafen-ies-").FullName;

        public ImportExportSummationTests(TemplateSite template, DataAccessSite site)
        {
            _template = template;
            _site = site;
        }

        public void Dispose()
        {
            // Pooled SQLite connections may keep files open; clearing the pools first lets the
            // directory be deleted.
            SQLiteConnection.ClearAllPools();
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// A session on the template site with a class of finds (a decimal weight) added once, before the data layer caches the site's model.
        /// </summary>
        private DbaSession OpenWithFindClass(out IClassDef findClass)
        {
            // The fixture's database outlives a single test, so the count check makes the insert
            // run once, and only the first call adds the class.
            using (var c = _template.Server.Open(_template.Name))
            {
                if ((long)new NpgsqlCommand(@"SELECT count(*) FROM ""Definition"" WHERE ""MetaId"" = 30101", c).ExecuteScalar() == 0)
                {
                    // The find class goes into the lowest-numbered info group, and its one
                    // attribute, Weight, is a decimal at order 0.
                    var command = new NpgsqlCommand(@"INSERT INTO ""Definition"" (""MetaId"", ""VersionReferenceId"", ""Name"") VALUES (30101, 1, 'Find'), (30102, 1, 'Weight');
INSERT INTO ""ObjectDef"" (""MetaId"", ""Code"") VALUES (30101, 'F');
INSERT INTO ""ClassDef"" (""MetaId"", ""InfoGroupDefId"") VALUES (30101, (SELECT min(""MetaId"") FROM ""InfoGroupDef""));
INSERT INTO ""AttributeDef"" (""MetaId"", ""Label"", ""DataType"") VALUES (30102, 'Weight', 'Decimal');
INSERT INTO ""AttributeMember"" (""AttributeMemberId"", ""ObjectDefId"", ""AttributeDefId"", ""AttributeOrder"") VALUES (30101, 30101, 30102, 0);", c);
                    command.ExecuteNonQuery();
                }
            }
            // The session opens only after the insert, so its data layer reads class 30101.
            var session = OpenTemplate();
            findClass = session.DbFacade.Get<IClassDef>(30101);
            return session;
        }

        private DbaSession OpenTemplate()
        {
            // Any open sessions are closed first, so the new session loads the model afresh.
            DbaSession.CloseAllSessions();
            var session = DbaSession.CreateNewSession(null, IdfFile.Load(_template.Idf.FileName));
            Assert.True(session.ZentafenLogin(_template.UserName, _template.Password));
            return session;
        }

        [Fact]
        public void ImportWizard_AnUpdateFileWithoutNameColumnChangesTheValueOfTheExistingObject()
        {
            var session = OpenWithFindClass(out var findClass);
            var facade = (DbaFacade)session.DbFacade;
            // The find is created with Weight 1.5 and saved, so the import has an existing object
            // to update.
            var find = facade.DataDAO.CreateObject(findClass, null, true);
            find.Name = "Bead";
            facade.DataDAO.SetAttributeValue(find, 30102, 1.5, AttributeHandling.CreateIfNotExisting);
            facade.SaveNewEntity(find);

            var data = new DataTable("Finds");
            data.Columns.Add("Id", typeof(string));
            data.Columns.Add("Weight", typeof(string));
            data.Rows.Add(find.PublicId.ToString(), "2.75");
            // Registers the legacy code-page encodings, which .NET does not include by default,
            // before the DBF is written.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            var path = Path.Combine(_dir, "update.dbf");
            TableIO.DataTableToDbf(data, path);

            // Step 2 ticks "update existing objects"; step 3 maps the id column and the weight.
            var file = new DbfImportFile(session, path) { Class = findClass };
            // Rows are matched by the Id column holding the public id; the file has no name
            // column.
            file.ObjectFileMapping.IdField = "Id";
            // Attribute 30102 takes its value from the file's Weight column.
            file.ObjectFileMapping.ClassAttributeFieldMappings.Add(30102, Tuple.Create("Weight", "Weight"));
            ImportUtils.ValidateObjectFile(session, file, true);
            // The callback turns each valid row into an object in update mode and passes the
            // relations the finish step supplies.
            WizardJobsTests.Finish(facade, WizardJobsTests.ImportFileObject(facade, SystemDefinitions.SubClassObjectMetaId, "update.dbf"), relations =>
                file.ValidDataTable.Rows.Cast<DataRow>().Select(row => ImportUtils.ObjectFromRow(session, file, row, true, relations)).ToList());

            using var c = _template.Server.Open(_template.Name);
            // Reads back the stored text of the find's Weight through its attribute row.
            var stored = new NpgsqlCommand(@"SELECT av.""Value"" FROM ""AttributeValue"" av JOIN ""Attribute"" a ON a.""AttributeId"" = av.""AttributeId""
 JOIN ""Object"" o ON o.""ObjectId"" = a.""ObjectId"" WHERE o.""PublicId"" = @id AND a.""MetaId"" = 30102", c);
            stored.Parameters.AddWithValue("id", find.PublicId);
            // The value is stored as text and parsed with the invariant culture; 2.75 replaced
            // 1.5.
            Assert.Equal(2.75, double.Parse((string)stored.ExecuteScalar(), System.Globalization.CultureInfo.InvariantCulture));
        }

        [Fact]
        public void Summation_WithNoClassTickedFindsTheParentWithGeoObject()
        {
            // MakeFind creates a find with a single child; the file row below names that child by
            // public id.
            var created = DataAccessTests.MakeFind(_site.Open("anna", "secret"), "jet");
            var values = new DataTable("Weights");
            values.Columns.Add("IntrasisId", typeof(int));
            values.Columns.Add("Weight", typeof(double));
            values.Rows.Add(created.Children.Single().Child.PublicId, 3.0);

            var session = _site.Open();
            var facade = (DbaFacade)session.DbFacade;
            // Empty class and subclass lists mean no class is ticked; empty filter values leave
            // the filter open.
            var sum = new SummationData(null)
            {
                FileData = values,
                IdxIntrasisId = 0,
                RelationType = facade.Get<IRelationTypeDef>(20),
                FilterAttribute = new FilterAttribute { Values = new List<string>() },
                AdditionalFilterAttributes = new List<FilterAttribute>(),
                NumericalAttributes = new List<DefViewModel> { new DefViewModel(values.Columns[1], 1) },
                SummationType = SummationType.NearestGeoObject,
                SummationClasses = new List<IClassDef>(),
                SummationSubClasses = new List<ISubClassDef>(),
            };

            // Exactly one row passes the object filter.
            Assert.Equal(1, sum.RunObjectFilter(session, null));
            sum.PerformSummation(session);

            // The single group is keyed on the created find, the child's parent, not on the child
            // named in the file.
            Assert.Equal(created.PublicId, Assert.Single(sum.SummationGroups).GroupByObject.PublicId);
        }
    }
}
