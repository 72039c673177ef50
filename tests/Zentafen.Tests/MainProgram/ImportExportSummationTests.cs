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
using Zentafen.Map.Utils;
using Zentafen.Project.Tables;
using Zentafen.Tests.DataAccess;
using Zentafen.Tests.Infrastructure;

namespace Zentafen.Tests.MainProgram
{
    /// <summary>
    /// 011's import wizard updating existing objects and importing a raster without .prj, the
    /// export wizard's table export to the default target (a file geodatabase), and a summation
    /// with no class ticked. The wizards derive from UIBase's WizardBaseViewModel (WPF), so the
    /// tests run the library calls their Finish makes, in its order.
    /// </summary>
    [Collection("postgres")]
    public class ImportExportSummationTests : IClassFixture<TemplateSite>, IClassFixture<DataAccessSite>, IDisposable
    {
        private readonly TemplateSite _template;
        private readonly DataAccessSite _site;
        private readonly string _dir = Directory.CreateTempSubdirectory("zentafen-ies-").FullName;

        public ImportExportSummationTests(TemplateSite template, DataAccessSite site)
        {
            _template = template;
            _site = site;
        }

        public void Dispose()
        {
            SQLiteConnection.ClearAllPools();
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// A session on the template site with a class of finds (a decimal weight, raster geo
        /// objects) added once, before the data layer caches the site's model.
        /// </summary>
        private DbaSession OpenWithFindClass(out IClassDef findClass)
        {
            using (var c = _template.Server.Open(_template.Name))
            {
                if ((long)new NpgsqlCommand(@"SELECT count(*) FROM ""Definition"" WHERE ""MetaId"" = 30101", c).ExecuteScalar() == 0)
                {
                    var command = new NpgsqlCommand(@"INSERT INTO ""Definition"" (""MetaId"", ""VersionReferenceId"", ""Name"") VALUES (30101, 1, 'Find'), (30102, 1, 'Weight');
INSERT INTO ""ObjectDef"" (""MetaId"", ""Code"") VALUES (30101, 'F');
INSERT INTO ""ClassDef"" (""MetaId"", ""InfoGroupDefId"") VALUES (30101, (SELECT min(""MetaId"") FROM ""InfoGroupDef""));
INSERT INTO ""AttributeDef"" (""MetaId"", ""Label"", ""DataType"") VALUES (30102, 'Weight', 'Decimal');
INSERT INTO ""AttributeMember"" (""AttributeMemberId"", ""ObjectDefId"", ""AttributeDefId"", ""AttributeOrder"") VALUES (30101, 30101, 30102, 0);
INSERT INTO ""GeoObjectRule"" VALUES ((SELECT ""MetaId"" FROM ""SysDefs"" WHERE ""SystemId"" = @raster), 30101);", c);
                    command.Parameters.AddWithValue("raster", SystemDefinitions.GeoObjectDefRasterMetaId);
                    command.ExecuteNonQuery();
                }
            }
            var session = OpenTemplate();
            findClass = session.DbFacade.Get<IClassDef>(30101);
            return session;
        }

        private DbaSession OpenTemplate()
        {
            DbaSession.CloseAllSessions();
            var session = DbaSession.CreateNewSession(null, IdfFile.Load(_template.Idf.FileName));
            Assert.True(session.ZentafenLogin(_template.UserName, _template.Password));
            return session;
        }

        /// <summary>Step 2's import file object: the ImportFile class with the subclass of the file type.</summary>
        private static IObject ImportFileObject(DbaFacade facade, int subClassSystemId, string name)
        {
            var importFileObject = facade.DataDAO.CreateTemplateObject(facade.Get<IClassDef>(facade.SysDefs.GetMetaId(SystemDefinitions.ClassImportFileMetaId)),
                facade.Get<ISubClassDef>(facade.SysDefs.GetMetaId(subClassSystemId)), true, false);
            importFileObject.Name = name;
            return importFileObject;
        }

        /// <summary>The wizard's Finish: the objects made in the import session are saved with the import file object.</summary>
        private static void Finish(DbaFacade facade, IObject importFileObject, Func<List<IObjectRel>, List<IObject>> objectsToSave)
        {
            facade.DataDAO.StartImportSession(importFileObject);
            try
            {
                var relations = new List<IObjectRel>();
                var objects = objectsToSave(relations);
                facade.DataDAO.CreateObjectFromTemplate(importFileObject);
                objects.Insert(0, importFileObject);
                facade.SaveOrUpdate(objects.OfType<Base>().Concat(relations.OfType<Base>()).Distinct().ToList());
            }
            finally
            {
                facade.DataDAO.EndCurrentSession();
            }
        }

        [Fact]
        public void ImportWizard_AnUpdateFileWithoutNameColumnChangesTheValueOfTheExistingObject()
        {
            var session = OpenWithFindClass(out var findClass);
            var facade = (DbaFacade)session.DbFacade;
            var find = facade.DataDAO.CreateObject(findClass, null, true);
            find.Name = "Bead";
            facade.DataDAO.SetAttributeValue(find, 30102, 1.5, AttributeHandling.CreateIfNotExisting);
            facade.SaveNewEntity(find);

            var data = new DataTable("Finds");
            data.Columns.Add("Id", typeof(string));
            data.Columns.Add("Weight", typeof(string));
            data.Rows.Add(find.PublicId.ToString(), "2.75");
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            var path = Path.Combine(_dir, "update.dbf");
            TableIO.DataTableToDbf(data, path);

            // Step 2 ticks "update existing objects"; step 3 maps the id column and the weight.
            var file = new DbfImportFile(session, path) { Class = findClass };
            file.ObjectFileMapping.IdField = "Id";
            file.ObjectFileMapping.ClassAttributeFieldMappings.Add(30102, Tuple.Create("Weight", "Weight"));
            ImportUtils.ValidateObjectFile(session, file, true);
            Finish(facade, ImportFileObject(facade, SystemDefinitions.SubClassObjectMetaId, "update.dbf"), relations =>
                file.ValidDataTable.Rows.Cast<DataRow>().Select(row => ImportUtils.ObjectFromRow(session, file, row, true, relations)).ToList());

            using var c = _template.Server.Open(_template.Name);
            var stored = new NpgsqlCommand(@"SELECT av.""Value"" FROM ""AttributeValue"" av JOIN ""Attribute"" a ON a.""AttributeId"" = av.""AttributeId""
 JOIN ""Object"" o ON o.""ObjectId"" = a.""ObjectId"" WHERE o.""PublicId"" = @id AND a.""MetaId"" = 30102", c);
            stored.Parameters.AddWithValue("id", find.PublicId);
            Assert.Equal(2.75, double.Parse((string)stored.ExecuteScalar(), System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>TifImportFile without its image check, which is WPF's.</summary>
        private sealed class TifFile : RasterImportFile
        {
            public TifFile(IDbSession dbSession, string fullPath) : base(dbSession, fullPath) { }
        }

        [Fact]
        public void ImportWizard_ARasterWithoutPrjIsStoredInTheSystemChosenInStepTwo()
        {
            var session = OpenWithFindClass(out var findClass);
            var facade = (DbaFacade)session.DbFacade;
            string tif = Path.Combine(_dir, "plan.tif"), tfw = Path.Combine(_dir, "plan.tfw");
            File.WriteAllText(tfw, "0.5\n0\n0\n-0.5\n150200.25\n6500100.75\n");
            using (var t = BitMiracle.LibTiff.Classic.Tiff.Open(tif, "w"))
            {
                t.SetField(BitMiracle.LibTiff.Classic.TiffTag.IMAGEWIDTH, 1);
                t.SetField(BitMiracle.LibTiff.Classic.TiffTag.IMAGELENGTH, 1);
                t.SetField(BitMiracle.LibTiff.Classic.TiffTag.SAMPLESPERPIXEL, 1);
                t.SetField(BitMiracle.LibTiff.Classic.TiffTag.BITSPERSAMPLE, 8);
                t.SetField(BitMiracle.LibTiff.Classic.TiffTag.PHOTOMETRIC, BitMiracle.LibTiff.Classic.Photometric.MINISBLACK);
                t.WriteScanline(new byte[] { 10 }, 0);
            }

            // Step 1: the raster has no system of its own. Step 2: SWEREF 99 TM chosen for the
            // import file object, as its coordinate system item commits it; step 4's geo object.
            var rasterFile = new TifFile(session, tif) { Class = findClass };
            Assert.Null(rasterFile.CoordinateSystem);
            var importFileObject = ImportFileObject(facade, SystemDefinitions.SubClassRasterMetaId, "plan.tif");
            int coordinateSystem = facade.SysDefs.GetMetaId(SystemDefinitions.AttributeCoordinateSystemMetaId);
            facade.DataDAO.SetAttributeValue(importFileObject, coordinateSystem, 3006, AttributeHandling.CreateIfNotExisting);
            var stepFourGeoObject = facade.DataDAO.CreateGeoObject(rasterFile.GeoObjectDef, null, null);
            ((Zentafen.DataAccess.Entities.Object)stepFourGeoObject.Object).SetDirtyStateDontSaveNewObjects();

            // Finish (GetObjectsToSave): the file's system, else step 2's, handed to 033's converter.
            IObject owner = null;
            Finish(facade, importFileObject, relations =>
            {
                int? srid = rasterFile.CoordinateSystem?.Srid ?? importFileObject.GetIntAttributeValue(coordinateSystem);
                owner = ImportUtils.ObjectFromRaster(session, rasterFile, stepFourGeoObject, new Zentafen.RasterLib.RasterConverter().ConvertToWkb(srid.Value, tif, tfw), relations);
                return new List<IObject> { owner };
            });

            var saved = (Zentafen.DataAccess.Entities.Object)OpenTemplate().DbFacade.GetObjectByPublicId(owner.PublicId);
            Assert.Equal(3006, saved.GeoRels.Single().GeoObject.Raster.Header.Srid);
        }

        [Fact]
        public void ExportWizard_ATableToTheDefaultFileGeodatabaseWritesNothingAndIsNotReopened()
        {
            // DataTableToGeodatabase: the table written to the .gdb folder, then reopened; nothing
            // opens (no FileGDB driver here), so the wizard tells the user instead of adding a
            // table it does not have to the view.
            var data = new DataTable("Finds");
            data.Columns.Add("Name", typeof(string));
            data.Rows.Add("Bead");
            var gdb = Directory.CreateDirectory(Path.Combine(_dir, "finds.gdb")).FullName;
            data.TableName = MapUtils.CleanName("Finds", false);
            TableIO.DataTableToGdb(data, gdb, true);

            Assert.Null(MapUtils.CreateTableFromGdb(gdb, data.TableName));
        }

        [Fact]
        public void Summation_WithNoClassTickedFindsTheParentWithGeoObject()
        {
            var created = DataAccessTests.MakeFind(_site.Open("anna", "secret"), "jet");
            var values = new DataTable("Weights");
            values.Columns.Add("IntrasisId", typeof(int));
            values.Columns.Add("Weight", typeof(double));
            values.Rows.Add(created.Children.Single().Child.PublicId, 3.0);

            var session = _site.Open();
            var facade = (DbaFacade)session.DbFacade;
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

            Assert.Equal(1, sum.RunObjectFilter(session, null));
            sum.PerformSummation(session);

            Assert.Equal(created.PublicId, Assert.Single(sum.SummationGroups).GroupByObject.PublicId);
        }
    }
}
