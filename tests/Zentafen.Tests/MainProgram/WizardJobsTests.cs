using System.Data;
using System.Data.SQLite;
using Npgsql;
using Xunit;
using Zentafen.DataAccess;
using Zentafen.DataAccess.Entities;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.Import;
using Zentafen.Import.FileImport;
using Zentafen.Import.Utils;
using Zentafen.Map;
using Zentafen.Map.Utils;
using MapWinGIS;
using NetTopologySuite.Geometries;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Tests.DataAccess;
using Zentafen.Translations;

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

        /// <summary>
        /// What the import needs in the site's model, added once: the ImportFile class's subclasses
        /// for object, raster and document files, the file name, path and document (BLOB)
        /// attributes of the find class, a raster geo object it may have, and a relation of an
        /// import file to a find.
        /// </summary>
        private void ImportModel()
        {
            using var c = _site.Server.Open(_site.Name);
            if ((long)new NpgsqlCommand(@"SELECT count(*) FROM ""SysDefs"" WHERE ""MetaId"" = 9994", c).ExecuteScalar() > 0)
                return;
            new NpgsqlCommand(@"INSERT INTO ""Definition"" (""MetaId"", ""VersionReferenceId"", ""Name"") VALUES (9992, 1, 'Object'), (9993, 1, 'Raster'),
 (9994, 1, 'Document'), (148, 1, 'FileName'), (2569, 1, 'Path'), (60, 1, 'File'), (61, 1, 'Raster image');
INSERT INTO ""ObjectDef"" (""MetaId"", ""Code"") VALUES (9992, 'O'), (9993, 'R'), (9994, 'D');
INSERT INTO ""SubClassDef"" VALUES (9992, 9990), (9993, 9990), (9994, 9990);
INSERT INTO ""AttributeDef"" (""MetaId"", ""Label"", ""DataType"") VALUES (148, 'FileName', 'String'), (2569, 'Path', 'Path'), (60, 'File', 'BLOB');
INSERT INTO ""AttributeMember"" (""AttributeMemberId"", ""ObjectDefId"", ""AttributeDefId"", ""AttributeOrder"") VALUES (20, 10, 148, 7), (21, 10, 2569, 8), (22, 10, 60, 9);
INSERT INTO ""GeoObjectDef"" VALUES (61, 'R', 'Raster', true); INSERT INTO ""GeoObjectRule"" VALUES (61, 10);
INSERT INTO ""RelationRule"" VALUES (21, 9990, 10, true, NULL);
INSERT INTO ""SysDefs"" VALUES (9992, 9992), (9993, 9993), (9994, 9994), (148, 148), (2569, 2569), (60, 60), (61, 61);", c).ExecuteNonQuery();
        }

        /// <summary>Step 2's import file object: the ImportFile class with the subclass of the file type.</summary>
        private static IObject ImportFileObject(DbaFacade facade, int subClassMetaId, string name)
        {
            var importFileObject = facade.DataDAO.CreateTemplateObject(facade.Get<IClassDef>(SystemDefinitions.ClassImportFileMetaId),
                facade.Get<ISubClassDef>(subClassMetaId), true, false);
            importFileObject.Name = name;
            return importFileObject;
        }

        /// <summary>The wizard's Finish: the objects made in an import session (their origin the import file object) are saved with it.</summary>
        private static void Finish(DbaFacade facade, IObject importFileObject, Func<List<IObjectRel>, List<IObject>> objectsToSave)
        {
            facade.DataDAO.StartImportSession(importFileObject);
            try
            {
                var relations = new List<IObjectRel>();
                var objects = new List<IObject>(objectsToSave(relations));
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
        public void ImportWizard_ASurveyFileGivesNoObjects_ACodedDocumentSavesItsImportFileObject()
        {
            ImportModel();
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
            facade.DataDAO.CreateObjectFromTemplate(importFileObject);
            facade.SaveOrUpdate(new List<IObject> { importFileObject, coded.Object }.OfType<Base>().Distinct().ToList());

            var saved = _site.Open().DbFacade.GetObjectByPublicId(importFileObject.PublicId);
            Assert.Equal((9990, 9994, $"F{find.PublicId}.pdf"), (saved.ClassId, saved.SubClassId, saved.Name));
        }

        [Fact]
        public void ImportWizard_AnObjectFileSavesItsValidRows_TheOtherRowsAreListedWithTheirErrors()
        {
            ImportModel();
            var session = _site.Open("anna", "secret");
            var facade = (DbaFacade)session.DbFacade;
            var data = new DataTable("Finds");
            data.Columns.Add("Name", typeof(string));
            data.Columns.Add("Material", typeof(string));
            data.Columns.Add("Weight", typeof(string));
            data.Rows.Add("Bead", "glass", "1.5");
            data.Rows.Add("Sherd", "clay", "heavy");
            data.Rows.Add("Nail", "iron", "");
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            var path = Temp("finds.dbf");
            TableIO.DataTableToDbf(data, path);

            // Step 1 reads the dBase file (the workbook and text readers are Windows' own), step 2
            // chooses the class, step 3 maps the columns; leaving step 3 checks the rows.
            var file = new DbfImportFile(session, path) { Class = facade.Get<IClassDef>(10) };
            var importFileObject = ImportFileObject(facade, SystemDefinitions.SubClassObjectMetaId, "finds.dbf");
            file.ObjectFileMapping.NameField = "Name";
            file.ObjectFileMapping.ClassAttributeFieldMappings.Add(11, Tuple.Create("Material", "Material"));
            file.ObjectFileMapping.ClassAttributeFieldMappings.Add(12, Tuple.Create("Weight", "Weight"));
            ImportUtils.ValidateObjectFile(session, file, false);
            Assert.Equal(new[] { "Bead", "Nail" }, file.ValidDataTable.Rows.Cast<DataRow>().Select(r => r["Name"]));
            var error = file.ErrorDataTable.Rows.Cast<DataRow>().Single();
            Assert.Equal(("Sherd", string.Format(Strings.IncorrectDataType_0_ForValue_1_, ZentafenDataType.Decimal, "heavy")), (error["Name"], error[Strings.ErrorsInImportFile]));

            var objects = new List<IObject>();
            Finish(facade, importFileObject, relations => objects = file.ValidDataTable.Rows.Cast<DataRow>().Select(row => ImportUtils.ObjectFromRow(session, file, row, false, relations)).ToList());

            var back = _site.Open().DbFacade;
            var bead = (Zentafen.DataAccess.Entities.Object)back.GetObjectByPublicId(objects[0].PublicId);
            var nail = (Zentafen.DataAccess.Entities.Object)back.GetObjectByPublicId(objects[1].PublicId);
            Assert.Equal(("Bead", 10, "glass", 1.5), (bead.Name, bead.ClassId, bead.GetStringAttributeValue(11, false), bead.GetDecimalAttributeValue(12, false)));
            Assert.Equal(("Nail", "iron", (double?)null), (nail.Name, nail.GetStringAttributeValue(11, false), nail.GetDecimalAttributeValue(12, true)));
            Assert.Equal(importFileObject.ObjectId, bead.Origin);
        }

        [Fact]
        public void ImportWizard_ADocumentStoredInTheDatabaseMakesANewObjectWithItsContent_TheImportFileIsRelated()
        {
            ImportModel();
            var session = _site.Open("anna", "secret");
            var facade = (DbaFacade)session.DbFacade;
            var find = DataAccessTests.MakeFind(session, "amber");
            var path = Temp("photo.png", "a photo of the trench");

            // Step 1: the document file as its constructor leaves one whose name holds no code (its
            // image check is WPF's, its file types come from the Windows registry). Step 2: new
            // objects of the find class, the document stored in the database, the import file
            // related to the find (the relation dialog's choice).
            var documentFile = (DocumentImportFile)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(DocumentImportFile));
            documentFile.FullPath = path;
            documentFile.CodedObject = new ZentafenCodedObject(session, -1, false);
            documentFile.Class = facade.Get<IClassDef>(10);
            documentFile.StoreDocumentInDatabase = true;
            var importFileObject = ImportFileObject(facade, SystemDefinitions.SubClassDocumentMetaId, "photo.png");
            var rule = facade.Get<IClassDef>(10).RelationRulesByChild.Single(r => r.ParentId == SystemDefinitions.ClassImportFileMetaId);
            var importFileRelations = new Dictionary<RelationSelection, IList<IObject>> { { new RelationSelection(rule, rule.RelationDef.ParentText, RelationDirection.ParentChild), new List<IObject> { find } } };

            IObject document = null;
            Finish(facade, importFileObject, relations =>
            {
                document = ImportUtils.ObjectFromDocument(session, documentFile, false, relations);
                foreach (var relation in importFileRelations)
                    foreach (var relatedObject in relation.Value)
                        ImportUtils.AddRelation(relations, facade.DataDAO.CreateObjectRelation(importFileObject, relatedObject, relation.Key, Strings.ImportWizard));
                return new List<IObject> { document };
            });

            var back = _site.Open().DbFacade;
            var saved = (Zentafen.DataAccess.Entities.Object)back.GetObjectByPublicId(document.PublicId);
            Assert.Equal(("photo.png", "photo.png", importFileObject.ObjectId), (saved.Name, saved.GetStringAttributeValue(148, false), saved.Origin));
            var blob = back.GetExistingBlobs(saved, BLOBType.Image).Single();
            Assert.Equal(("photo.png", "image/png"), (blob.BinaryAttributeValues[0].Reference, blob.BinaryAttributeValues[0].MimeType));
            Assert.Equal(File.ReadAllBytes(path), back.GetBinaryValue(blob.AttributeId));
            Assert.Equal(find.PublicId, back.GetObjectByPublicId(importFileObject.PublicId).Children.Single().Child.PublicId);
        }

        /// <summary>TifImportFile without its image check, which is WPF's.</summary>
        private sealed class TifFile : RasterImportFile
        {
            public TifFile(IDbSession dbSession, string fullPath) : base(dbSession, fullPath) { }
        }

        [Fact]
        public void ImportWizard_ARasterIsAttachedToANewObjectAsItsRasterGeoObject()
        {
            ImportModel();
            var session = _site.Open("anna", "secret");
            var facade = (DbaFacade)session.DbFacade;
            string tif = Temp("plan.tif"), tfw = Temp("plan.tfw", "0.5\n0\n0\n-0.5\n150200.25\n6500100.75\n");
            using (var t = BitMiracle.LibTiff.Classic.Tiff.Open(tif, "w"))
            {
                t.SetField(BitMiracle.LibTiff.Classic.TiffTag.IMAGEWIDTH, 4);
                t.SetField(BitMiracle.LibTiff.Classic.TiffTag.IMAGELENGTH, 2);
                t.SetField(BitMiracle.LibTiff.Classic.TiffTag.SAMPLESPERPIXEL, 1);
                t.SetField(BitMiracle.LibTiff.Classic.TiffTag.BITSPERSAMPLE, 8);
                t.SetField(BitMiracle.LibTiff.Classic.TiffTag.PHOTOMETRIC, BitMiracle.LibTiff.Classic.Photometric.MINISBLACK);
                t.WriteScanline(new byte[] { 10, 20, 30, 40 }, 0);
                t.WriteScanline(new byte[] { 50, 60, 70, 80 }, 1);
            }

            // Steps 1-2: the raster and its class; step 4 makes its raster geo object, kept out of saving.
            var rasterFile = new TifFile(session, tif) { Class = facade.Get<IClassDef>(10) };
            var importFileObject = ImportFileObject(facade, SystemDefinitions.SubClassRasterMetaId, "plan.tif");
            var stepFourGeoObject = facade.DataDAO.CreateGeoObject(rasterFile.GeoObjectDef, null, null);
            ((Zentafen.DataAccess.Entities.Object)stepFourGeoObject.Object).SetDirtyStateDontSaveNewObjects();

            // Finish: the raster as PostGIS raster WKB, from 033's converter (which
            // ImportUtils.RasterFileToWkbBytes starts from the program's GDAL_bin folder).
            IObject owner = null;
            Finish(facade, importFileObject, relations =>
            {
                owner = ImportUtils.ObjectFromRaster(session, rasterFile, stepFourGeoObject, new Zentafen.RasterLib.RasterConverter().ConvertToWkb(3006, tif, tfw), relations);
                return new List<IObject> { owner };
            });

            var saved = (Zentafen.DataAccess.Entities.Object)_site.Open().DbFacade.GetObjectByPublicId(owner.PublicId);
            Assert.Equal(("plan.tif", importFileObject.ObjectId), (saved.Name, saved.Origin));
            var geoObject = saved.GeoRels.Single().GeoObject;
            Assert.Equal((61, 3006, 4, 2), (geoObject.MetaId, geoObject.Raster.Header.Srid, (int)geoObject.Raster.Header.Width, (int)geoObject.Raster.Header.Height));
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
        public void ExportWizard_AClassTableToTextAndTheClassLayerToAShapefileReadBack()
        {
            var session = _site.Open("anna", "secret");
            var find = DataAccessTests.MakeFind(session, "tin");

            // The class table's rows as the table window loads them; the table export to TXT, read
            // back as the add-data wizard reads a text table.
            var gisDb = GisDb.GetGisDbForConnectionString(session.ConnectionString);
            var table = gisDb.FetchDataTable(TableDataUtils.GetTableSQL(gisDb, new GisSource(session.DbFacade.Get<IClassDef>(10)),
                IntrasisObjectTableType.DbWithZ, false, false, out _, out _));
            var txt = Temp("finds.txt");
            TableIO.DataTableToTxt(table, txt);
            var text = TableIO.ConvertITableToDataTable(TableIO.TxtToITable(txt), "finds");
            var row = text.Rows.Cast<DataRow>().Single(r => r["PublicId"].ToString() == find.PublicId.ToString());
            Assert.Equal(("tin", table.Rows.Count), (row["Material"], text.Rows.Count));

            // The class layer (its point, a text field named by the layer and shown as Material),
            // written as LayerToShp writes it: a copy, fields named after their cleaned aliases and
            // given a width, dumped.
            IShapefile layer = new ShapefileClass();
            layer.CreateNew("", ShpfileType.SHP_POINT);
            layer.StartEditingShapes();
            int field = layer.EditAddField("C11", FieldType.STRING_FIELD, 0, 0);
            layer.get_Field(field).Alias = "Material";
            int shape = layer.EditAddShape(((Zentafen.DataAccess.Entities.Object)find).GeoRels.Single().GeoObject.Geometry.ToShape());
            layer.EditCellValue(field, shape, "tin");
            var copy = layer.DeepCloneExt(FieldNameAdjustment.Shapefile, new List<string>());
            for (int i = 0; i < copy.NumFields; i++)
            {
                var f = copy.get_Field(i);
                int width = f.Width, precision = f.Precision;
                f.Name = MapUtils.CleanName(f.Alias, false);
                if (f.Width <= 0)
                {
                    TableDataUtils.GetDefaultFieldConfig(f.Type, ref width, ref precision);
                    (f.Width, f.Precision) = (width, precision);
                }
            }
            var shp = Temp("finds.shp");
            MapUtils.DeleteShapefilesIfExist(shp);
            Assert.True(copy.Dump(shp, null));

            var read = MapUtils.OpenShapefile(shp, out _);
            Assert.Equal((1, "Material", "tin"), (read.NumShapes, read.get_Field(0).Name, read.get_CellValue(0, 0)));
            Assert.Equal((100.0, 200.0), (read.get_Shape(0).get_Point(0).x, read.get_Shape(0).get_Point(0).y));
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
