using System.Data;
using System.Data.SQLite;
using System.Xml.Linq;
using Npgsql;
using Xunit;
using Zentafen.DataAccess;
using Zentafen.DataAccess.Entities;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.Db.Common.Data;
using Zentafen.Import;
using Zentafen.Import.FileImport;
using Zentafen.Import.Utils;
using Zentafen.Map;
using Zentafen.Map.Gml;
using Zentafen.Map.Utils;
using MapWinGIS;
using NetTopologySuite.Geometries;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Tests.Infrastructure;
using Zentafen.Translations;

namespace Zentafen.Tests.MainProgram
{
    /// <summary>
    /// 011's import, export, add-data and summation wizards. Their view models derive
    /// from UIBase's WizardBaseViewModel, whose image and CommandManager are WPF types, so the tests
    /// run the library calls each wizard makes on its path, in the wizard's order. The
    /// child-relations search (026 ChildRelationsData.GetChildRelations) calls the DialogService,
    /// a WPF type, so it has no test here. The import and export tests use a site made from the
    /// shipped template (TemplateSite) with a class of finds added.
    /// </summary>
    [Collection("postgres")]
    public class WizardJobsTests : IClassFixture<TemplateSite>, IDisposable
    {
        private readonly TemplateSite _template;
        private readonly string _dir = Directory.CreateTempSubdirectory("zentafen-wiz-").FullName;

        public WizardJobsTests(TemplateSite template)
        {
            _template = template;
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
        /// A class of finds on the site made from the shipped template, added once: material (text)
        /// and weight (decimal) attributes, the ImportFile class's file name, path and file (BLOB)
        /// attributes, the template's point and raster geo objects, and a relation of an import file
        /// to a find, written as the fixtures write their rows (003's meta model editor makes a class
        /// and its attributes through 018's MetaDAO, DatabaseAdminTests). Written before the data
        /// layer's model cache of the site is filled, which it keeps for every later session.
        /// </summary>
        private DbaSession OpenTemplateWithFindClass(out IClassDef findClass)
        {
            using (var c = _template.Server.Open(_template.Name))
            {
                if ((long)new NpgsqlCommand(@"SELECT count(*) FROM ""Definition"" WHERE ""MetaId"" = 30001", c).ExecuteScalar() == 0)
                {
                    var command = new NpgsqlCommand(@"INSERT INTO ""Definition"" (""MetaId"", ""VersionReferenceId"", ""Name"") VALUES
 (30001, 1, 'Find'), (30002, 1, 'Material'), (30003, 1, 'Weight'), (30004, 1, 'Documentation'), (30005, 1, 'documents');
INSERT INTO ""ObjectDef"" (""MetaId"", ""Code"") VALUES (30001, 'F');
INSERT INTO ""ClassDef"" (""MetaId"", ""InfoGroupDefId"") VALUES (30001, (SELECT min(""MetaId"") FROM ""InfoGroupDef""));
INSERT INTO ""AttributeDef"" (""MetaId"", ""Label"", ""DataType"") VALUES (30002, 'Material', 'String'), (30003, 'Weight', 'Decimal');
INSERT INTO ""AttributeMember"" (""AttributeMemberId"", ""ObjectDefId"", ""AttributeDefId"", ""AttributeOrder"") VALUES
 (30001, 30001, 30002, 0), (30002, 30001, 30003, 1), (30003, 30001, @fileName, 2), (30004, 30001, @path, 3), (30005, 30001, @file, 4);
INSERT INTO ""GeoObjectRule"" VALUES (@point, 30001), (@raster, 30001);
INSERT INTO ""RelationTypeDef"" VALUES (30004, 'Documentation');
INSERT INTO ""RelationDef"" VALUES (30005, 'documents', 'is documented by', false, 30004);
INSERT INTO ""RelationRule"" VALUES (30005, @importFile, 30001, true, NULL);", c);
                    // The template's meta ids of the system definitions the class uses.
                    foreach (var (name, systemId) in new[] { ("fileName", SystemDefinitions.AttributeFileNameMetaId), ("path", SystemDefinitions.AttributePathMetaId),
                                 ("file", SystemDefinitions.AttributeFileMetaId), ("point", SystemDefinitions.GeoObjectDefPointMetaId),
                                 ("raster", SystemDefinitions.GeoObjectDefRasterMetaId), ("importFile", SystemDefinitions.ClassImportFileMetaId) })
                        command.Parameters.AddWithValue(name, (int)new NpgsqlCommand($@"SELECT ""MetaId"" FROM ""SysDefs"" WHERE ""SystemId"" = {systemId}", c).ExecuteScalar());
                    command.ExecuteNonQuery();
                }
            }
            var session = OpenTemplate();
            findClass = session.DbFacade.Get<IClassDef>(30001);
            return session;
        }

        /// <summary>A session on the template site, logged in as its administrator.</summary>
        private DbaSession OpenTemplate()
        {
            DbaSession.CloseAllSessions();
            var session = DbaSession.CreateNewSession(null, IdfFile.Load(_template.Idf.FileName));
            Assert.True(session.ZentafenLogin(_template.UserName, _template.Password));
            return session;
        }

        private static int AttributeMetaId(IClassDef classDef, string label) =>
            classDef.ObjectDef.AttributeMembers.Single(am => am.AttributeDef.Label == label).AttributeDef.MetaId;

        /// <summary>A find of the material with a point, saved as the object browser saves a new object.</summary>
        private static IObject NewFind(DbaSession session, IClassDef findClass, string material)
        {
            var facade = (DbaFacade)session.DbFacade;
            var find = facade.DataDAO.CreateObject(findClass, null, true);
            find.Name = "Find " + material;
            facade.DataDAO.SetAttributeValue(find, AttributeMetaId(findClass, "Material"), material, AttributeHandling.CreateIfNotExisting);
            facade.SaveNewEntity(find);
            var point = facade.DataDAO.CreateGeoObject(facade.Get<IGeoObjectDef>(facade.SysDefs.GetMetaId(SystemDefinitions.GeoObjectDefPointMetaId)), null, null);
            point.Geometry = new NetTopologySuite.Geometries.Point(100, 200) { SRID = 3006 };
            facade.DataDAO.AddGeoObject(point, find);
            facade.SaveNewEntity(point);
            return find;
        }

        /// <summary>Step 2's import file object: the ImportFile class with the subclass of the file type.</summary>
        internal static IObject ImportFileObject(DbaFacade facade, int subClassSystemId, string name)
        {
            var importFileObject = facade.DataDAO.CreateTemplateObject(facade.Get<IClassDef>(facade.SysDefs.GetMetaId(SystemDefinitions.ClassImportFileMetaId)),
                facade.Get<ISubClassDef>(facade.SysDefs.GetMetaId(subClassSystemId)), true, false);
            importFileObject.Name = name;
            return importFileObject;
        }

        /// <summary>The wizard's Finish: the objects made in an import session (their origin the import file object) are saved with it.</summary>
        internal static void Finish(DbaFacade facade, IObject importFileObject, Func<List<IObjectRel>, List<IObject>> objectsToSave)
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
        public void ImportWizard_AnObjectFileSavesItsValidRows_TheOtherRowsAreListedWithTheirErrors()
        {
            var session = OpenTemplateWithFindClass(out var findClass);
            int material = AttributeMetaId(findClass, "Material"), weight = AttributeMetaId(findClass, "Weight");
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
            var file = new DbfImportFile(session, path) { Class = findClass };
            var importFileObject = ImportFileObject(facade, SystemDefinitions.SubClassObjectMetaId, "finds.dbf");
            file.ObjectFileMapping.NameField = "Name";
            file.ObjectFileMapping.ClassAttributeFieldMappings.Add(material, Tuple.Create("Material", "Material"));
            file.ObjectFileMapping.ClassAttributeFieldMappings.Add(weight, Tuple.Create("Weight", "Weight"));
            ImportUtils.ValidateObjectFile(session, file, false);
            Assert.Equal(new[] { "Bead", "Nail" }, file.ValidDataTable.Rows.Cast<DataRow>().Select(r => r["Name"]));
            var error = file.ErrorDataTable.Rows.Cast<DataRow>().Single();
            Assert.Equal(("Sherd", string.Format(Strings.IncorrectDataType_0_ForValue_1_, ZentafenDataType.Decimal, "heavy")), (error["Name"], error[Strings.ErrorsInImportFile]));

            var objects = new List<IObject>();
            Finish(facade, importFileObject, relations => objects = file.ValidDataTable.Rows.Cast<DataRow>().Select(row => ImportUtils.ObjectFromRow(session, file, row, false, relations)).ToList());

            var back = OpenTemplate().DbFacade;
            var bead = (Zentafen.DataAccess.Entities.Object)back.GetObjectByPublicId(objects[0].PublicId);
            var nail = (Zentafen.DataAccess.Entities.Object)back.GetObjectByPublicId(objects[1].PublicId);
            Assert.Equal(("Bead", findClass.MetaId, "glass", 1.5), (bead.Name, bead.ClassId, bead.GetStringAttributeValue(material, false), bead.GetDecimalAttributeValue(weight, false)));
            Assert.Equal(("Nail", "iron", (double?)null), (nail.Name, nail.GetStringAttributeValue(material, false), nail.GetDecimalAttributeValue(weight, true)));
            Assert.Equal(importFileObject.ObjectId, bead.Origin);
        }

        [Fact]
        public void ImportWizard_ADocumentStoredInTheDatabaseMakesANewObjectWithItsContent_TheImportFileIsRelated_ASurveyFileGivesNoObjects()
        {
            var session = OpenTemplateWithFindClass(out var findClass);
            var facade = (DbaFacade)session.DbFacade;
            var find = NewFind(session, findClass, "amber");
            var path = Temp("photo.png", "a photo of the trench");

            // A survey file is read in step 1, but nothing codes its measurements into the
            // ImportObjects that Finish saves (README).
            var gsi = GsiImportFile.Load(session, Temp("s.gsi", "*410001+0000000000000001 42....+00000000000JOB01\n" +
                "*110001+0000000000000001 81..00+0000006500100500 82..00+0000000150200250 83..00+0000000000012500 71....+00000000000000F1\n"));
            Assert.Single(gsi.Measurements);
            Assert.Empty(gsi.ImportObjects);

            // Step 1: the document file as its constructor leaves one whose name holds no code (its
            // image check is WPF's, its file types come from the Windows registry). Step 2: new
            // objects of the find class, the document stored in the database, the import file
            // related to the find (the relation dialog's choice).
            // Step 2 offers a document the creatable classes that can store it (Step2ViewModel).
            Assert.Contains(findClass.MetaId, facade.ListCreatableClasses(session.DbUser, true).Where(cd => cd.CanSaveBlobs).Select(cd => cd.MetaId));
            // A document named by an object's code is decoded to that object (DocumentImportFile's constructor).
            Assert.Equal(find.ObjectId, ZentafenCoding.DecodeFileName(session, $"/data/F{find.PublicId}.pdf").Object.ObjectId);
            var documentFile = (DocumentImportFile)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(DocumentImportFile));
            documentFile.FullPath = path;
            documentFile.CodedObject = new ZentafenCodedObject(session, -1, false);
            documentFile.Class = findClass;
            documentFile.StoreDocumentInDatabase = true;
            var importFileObject = ImportFileObject(facade, SystemDefinitions.SubClassDocumentMetaId, "photo.png");
            var rule = findClass.RelationRulesByChild.Single();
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

            var back = OpenTemplate().DbFacade;
            var saved = (Zentafen.DataAccess.Entities.Object)back.GetObjectByPublicId(document.PublicId);
            Assert.Equal(("photo.png", "photo.png", importFileObject.ObjectId),
                (saved.Name, saved.GetStringAttributeValue(back.SysDefs.GetMetaId(SystemDefinitions.AttributeFileNameMetaId), false), saved.Origin));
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
            var session = OpenTemplateWithFindClass(out var findClass);
            var facade = (DbaFacade)session.DbFacade;
            string tif = Temp("plan.tif"), tfw = Temp("plan.tfw", "0.5\n0\n0\n-0.5\n150200.25\n6500100.75\n");
            using (var t = BitMiracle.LibTiff.Classic.Tiff.Open(tif, "w"))
            {
                // The smallest raster: one pixel of one 8-bit band (64 bytes of raster WKB).
                t.SetField(BitMiracle.LibTiff.Classic.TiffTag.IMAGEWIDTH, 1);
                t.SetField(BitMiracle.LibTiff.Classic.TiffTag.IMAGELENGTH, 1);
                t.SetField(BitMiracle.LibTiff.Classic.TiffTag.SAMPLESPERPIXEL, 1);
                t.SetField(BitMiracle.LibTiff.Classic.TiffTag.BITSPERSAMPLE, 8);
                t.SetField(BitMiracle.LibTiff.Classic.TiffTag.PHOTOMETRIC, BitMiracle.LibTiff.Classic.Photometric.MINISBLACK);
                t.WriteScanline(new byte[] { 10 }, 0);
            }

            // Steps 1-2: the raster and its class; step 4 makes its raster geo object, kept out of saving.
            var rasterFile = new TifFile(session, tif) { Class = findClass };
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

            var saved = (Zentafen.DataAccess.Entities.Object)OpenTemplate().DbFacade.GetObjectByPublicId(owner.PublicId);
            Assert.Equal(("plan.tif", importFileObject.ObjectId), (saved.Name, saved.Origin));
            var geoObject = saved.GeoRels.Single().GeoObject;
            Assert.Equal((rasterFile.GeoObjectDef.MetaId, 3006, 1, 1), (geoObject.MetaId, geoObject.Raster.Header.Srid, geoObject.Raster.Header.Width, geoObject.Raster.Header.Height));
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
        public void ExportWizard_AClassTableAndTheClassLayerToEachFormatReadBack()
        {
            var session = OpenTemplateWithFindClass(out var findClass);
            var find = NewFind(session, findClass, "tin");
            // The wizard's FreeTextSource of the class's table (the class has no free-text
            // attribute; its GISTable is a WPF type) and its DbManager on the session's connection.
            var freeText = (FreeTextSource)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(FreeTextSource));
            freeText.LongTextFields = new();
            var dbManager = new DbManager(session.Connection);
            string txt = Temp("finds.txt"), xlsx = Temp("finds.xlsx"), gpkg = Temp("finds.gpkg");

            // The class table's rows as the table window loads them; the table exports to TXT,
            // XLSX and GeoPackage (DataTableToTxt, DataTableToXlsx, TableToGpkg), each read back by
            // the reader that TableIO.FileToITable takes for it when the GIS view adds the file.
            var gisDb = GisDb.GetGisDbForConnectionString(session.ConnectionString);
            var table = gisDb.FetchDataTable(TableDataUtils.GetTableSQL(gisDb, new GisSource(findClass),
                IntrasisObjectTableType.DbWithZ, false, false, out _, out _));
            TableIO.DataTableToTxt(table, txt);
            ExcelMgr.DataTableToExcel(table, xlsx);
            MapUtils.ExportTableToGpkg(MapUtils.ToTable(table), freeText, "findtable", false, gpkg, dbManager, new List<string>());
            foreach (var back in new[] { TableIO.ConvertITableToDataTable(TableIO.TxtToITable(txt), "finds"), ExcelMgr.ExcelToDataTable(xlsx),
                         TableIO.ConvertITableToDataTable(TableIO.GpkgToITable(gpkg + "|findtable"), "finds") })
            {
                var row = back.Rows.Cast<DataRow>().Single(r => r["PublicId"].ToString() == find.PublicId.ToString());
                Assert.Equal(("tin", table.Rows.Count), (row["Material"], back.Rows.Count));
            }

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

            // The layer itself, as LayerToGml and LayerToGpkg write it in the site's system (the
            // GeoPackage takes its definition from the site's server). The GML is read as XML (no
            // OGR driver reads GML here), the GeoPackage layer as the wizard opens it for the view.
            var gml = Temp("finds.gml");
            Assert.True(new GmlWriter(WmsBoundingBoxOrderMgr.GetWmsBoundingBoxOrder(3006)).Write(layer, false, freeText, gml, "finds", 3006, new List<string>()));
            XNamespace ogr = "http://ogr.maptools.org/";
            Assert.Equal("tin", XDocument.Load(gml).Descendants(ogr + "finds").Single().Element(ogr + "C11").Value);
            MapUtils.ExportShapefileToGpkg(layer, freeText, false, "finds", false, gpkg, dbManager, 3006, new List<string>());
            dbManager.ReleaseConnection();
            var features = MapUtils.CreateOgrLayerFromGpkg(gpkg, "finds", out _, true).GetBuffer();
            Assert.Equal((1, "tin", "SWEREF99 TM"), (features.NumShapes, features.CellValue[features.FieldIndexByName["Material"], 0], features.GeoProjection.Name));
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
