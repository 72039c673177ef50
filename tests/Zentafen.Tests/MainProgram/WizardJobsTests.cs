using System.Data;
using System.Data.SQLite;
using Npgsql;
using Xunit;
using Zentafen.DataAccess;
using Zentafen.DataAccess.Entities;
using Zentafen.Db.Common;
using Zentafen.Import.FileImport;
using Zentafen.Import.Utils;
using Zentafen.Map.Utils;
using Zentafen.Project.Tables;
using Zentafen.Tests.DataAccess;

namespace Zentafen.Tests.MainProgram
{
    /// <summary>
    /// 011's import, export, add-data and summation wizards (jobs 9-12). Their view models derive
    /// from UIBase's WizardBaseViewModel, whose image and CommandManager are WPF types, so the tests
    /// run the library calls each wizard makes on its path, in the wizard's order. The
    /// child-relations search (026 ChildRelationsData.GetChildRelations) calls the DialogService,
    /// a WPF type, so it has no test here.
    /// </summary>
    [Collection("postgres")]
    public class WizardJobsTests : IClassFixture<DataAccessSite>, IDisposable
    {
        private readonly DataAccessSite _site;
        private readonly string _dir = Directory.CreateTempSubdirectory("zentafen-wiz-").FullName;

        public WizardJobsTests(DataAccessSite site)
        {
            _site = site;
        }

        public void Dispose()
        {
            SQLiteConnection.ClearAllPools();
            Directory.Delete(_dir, true);
        }

        private string Temp(string name, string text = null)
        {
            var file = Path.Combine(_dir, name);
            if (text != null)
                File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void ImportWizard_ASurveyFileGivesNoObjects_ACodedDocumentSavesItsImportFileObject()
        {
            // The ImportFile class's subclass for document files.
            using (var c = _site.Server.Open(_site.Name))
                new NpgsqlCommand(@"INSERT INTO ""Definition"" (""MetaId"", ""VersionReferenceId"", ""Name"") VALUES (9994, 1, 'Document');
INSERT INTO ""ObjectDef"" (""MetaId"", ""Code"") VALUES (9994, 'D'); INSERT INTO ""SubClassDef"" VALUES (9994, 9990); INSERT INTO ""SysDefs"" VALUES (9994, 9994);", c).ExecuteNonQuery();
            var session = _site.Open("anna", "secret");
            var facade = (DbaFacade)session.DbFacade;
            var find = DataAccessTests.MakeFind(session, "jet");

            // Step 1 loads the file; Finish saves the survey file's ImportObjects, which nothing fills.
            var gsi = GsiImportFile.Load(session, Temp("s.gsi", "*410001+0000000000000001 42....+00000000000JOB01\n" +
                "*110001+0000000000000001 81..00+0000006500100500 82..00+0000000150200250 83..00+0000000000012500 71....+00000000000000F1\n"));
            Assert.Single(gsi.Measurements);
            Assert.Empty(gsi.ImportObjects);

            // A document or raster named by an object's code: the file class decodes its name (the
            // image check before it is WPF's), step 2 makes the import file object, Finish saves it
            // first, with the coded object.
            var coded = ZentafenCoding.DecodeFileName(session, $"/data/F{find.PublicId}.pdf");
            Assert.Equal(find.ObjectId, coded.Object.ObjectId);
            var importFileObject = facade.DataDAO.CreateTemplateObject(facade.Get<IClassDef>(facade.SysDefs.GetMetaId(SystemDefinitions.ClassImportFileMetaId)),
                facade.Get<ISubClassDef>(facade.SysDefs.GetMetaId(SystemDefinitions.SubClassDocumentMetaId)), true, false);
            importFileObject.Name = $"F{find.PublicId}.pdf";
            facade.SaveOrUpdate(new List<IObject> { importFileObject, coded.Object }.OfType<Base>().Distinct().ToList());

            var saved = _site.Open().DbFacade.GetObjectByPublicId(importFileObject.PublicId);
            Assert.Equal((9990, 9994, $"F{find.PublicId}.pdf"), (saved.ClassId, saved.SubClassId, saved.Name));
        }

        [Fact]
        public void ExportWizard_ATableToDbfKeepsLongColumnNamesApartInTen()
        {
            // The wizard's table export ends in TableIO.DataTableToDbf(table, path, true); dBase names
            // are at most ten characters. The program registers the code pages at its start.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            var data = new DataTable("Finds");
            data.Columns.Add("Description of find", typeof(string));
            data.Columns.Add("Description of layer", typeof(string));
            data.Columns.Add("Weight", typeof(double));
            data.Rows.Add("Bead", "Fill", 1.5);
            data.Rows.Add("Sherd", DBNull.Value, 7.25);
            var path = Temp("finds.dbf");
            TableIO.DataTableToDbf(data, path, true);

            var back = TableIO.DbfToDataTable(path);
            var names = back.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();
            Assert.Equal(3, names.Distinct().Count());
            Assert.All(names, n => Assert.True(n.Length <= 10, n));
            Assert.Equal(7.25, Convert.ToDouble(back.Rows[1][2], System.Globalization.CultureInfo.InvariantCulture));
        }

        [Fact]
        public void AddDataWizard_AGeoPackageTableIsReadForTheGisView()
        {
            var path = Temp("data.gpkg");
            var data = new DataTable("Finds");
            data.Columns.Add("name", typeof(string));
            data.Columns.Add("weight", typeof(double));
            data.Rows.Add("Bead", 1.5);
            data.Rows.Add("Sherd", 7.0);
            MapUtils.ExportTableToGpkg(data, "Finds", path, null, overWrite: true);

            Assert.True(MapUtils.IsGpkgPath(path + "|Finds"));
            var table = TableIO.GpkgToITable(path + "|Finds");
            Assert.Equal(2, table.NumRows);
            var names = Enumerable.Range(0, table.NumFields).Select(i => table.Field[i].Name).ToList();
            Assert.Equal("Sherd", table.CellValue[names.IndexOf("name"), 1]);
            Assert.Equal(7.0, table.CellValue[names.IndexOf("weight"), 1]);
        }
    }
}
