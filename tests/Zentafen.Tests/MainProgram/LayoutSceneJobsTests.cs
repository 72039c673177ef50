using System.IO;
using System.Runtime.CompilerServices;
using CefSharp;
using ICSharpCode.SharpZipLib.Zip;
using Npgsql;
using Xunit;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Engine3D;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Map.Entities;
using Zentafen.Project;
using Zentafen.Project.Scene;

namespace Zentafen.Tests.MainProgram
{
    /// <summary>
    /// The 3D scene's object models of 011, the layout's shipped north arrow and
    /// the thumbnails' data. The rest of the layout and the graph is
    /// WPF-bound all the way down: 026's LayoutElements cannot be serialized, not even empty, as its
    /// legend, text and scale text hold System.Windows alignments; every layout element view model
    /// and LayoutViewModel, which the SVG and PDF exports read, are WPF view models, and so is the
    /// graph's; the GIS view's scene is made by GISViewViewModel and served through App.
    /// </summary>
    [Collection("postgres")]
    public sealed class LayoutSceneJobsTests : IDisposable, IClassFixture<Zentafen.Tests.DataAccess.DataAccessSite>
    {
        private readonly string _dir = Directory.CreateTempSubdirectory("zentafen-layout-").FullName;
        private readonly Zentafen.Tests.DataAccess.DataAccessSite _site;

        public LayoutSceneJobsTests(Zentafen.Tests.DataAccess.DataAccessSite site) => _site = site;

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// The scene layers' "save as Intrasis object model": the model's info from
        /// GisView3DSceneViewModel.CreateIomInfo, the .iom from Util3D.BuildIntrasisObjectModel; then
        /// the scene loads it (ElementsResourceHandler.LoadIntrasisObjectModel) and serves its mesh
        /// to the browser, the positions as floats in the scene's value space.
        /// </summary>
        [Fact]
        public void ObjectModel_SavedAsIom_IsLoadedAndServedToTheScene()
        {
            var (iom, _) = SaveIom();
            var sceneModel = Util3D.MakeSceneModelFromIom(iom);

            var urls = ElementsResourceHandler.LoadIntrasisObjectModel(ref sceneModel, new ValueSpace3D(null), out var error);

            Assert.Equal("", error);
            Assert.Equal($"iom_layer_{sceneModel.LayerId}/arraybuffer_0.bin", Assert.Single(urls));
            var served = Request(urls[0]);
            long meshLength;
            using (var zip = new ZipFile(iom))
                meshLength = zip.GetEntry("arraybuffer_0.bin").Size;
            var positions = new BinaryReader(new MemoryStream(served[(int)meshLength..]));
            Assert.Equal(18, positions.ReadInt32());
            var values = Enumerable.Range(0, 18).Select(_ => positions.ReadSingle()).ToArray();
            Assert.Equal(new float[] { 100, 200, 3, 110, 200, 3, 110, 210, 4 }, values[..9]);
            Assert.Equal(new float[] { 100, 200, 3, 110, 210, 4, 100, 210, 4 }, values[9..]);
        }

        [Fact]
        public void ObjectModel_OfATransformingScene_IsRejectedByAPlainScene()
        {
            var (iom, _) = SaveIom(new ValueSpace3D(new Envelope3D(0, 1000, 0, 1000)));
            var sceneModel = Util3D.MakeSceneModelFromIom(iom);

            Assert.Null(ElementsResourceHandler.LoadIntrasisObjectModel(ref sceneModel, new ValueSpace3D(null), out var error));
            Assert.Contains("not compatible", error);
        }

        /// <summary>
        /// An .obj model added to the scene (Util3D.MakeSceneModelFromObj) takes its texture from
        /// its .mtl library, also where a tab parts the tag from its value.
        /// </summary>
        [Fact]
        public void ObjModel_WhoseMtlParts_TagAndValueByATab_IsAddedWithItsTexture()
        {
            string obj = Path.Combine(_dir, "pot.obj");
            File.WriteAllLines(obj, ["mtllib pot.mtl", "v 0 0 0", "v 1 0 0", "v 1 1 0", "f 1 2 3"]);
            File.WriteAllLines(Path.Combine(_dir, "pot.mtl"), ["newmtl clay", "Kd 0.8 0.5 0.3", "map_Kd\tclay.png"]);

            var model = Util3D.MakeSceneModelFromObj(obj);

            Assert.Equal(ModelStyle.TexturedMesh, model.ModelStyle);
            Assert.Equal(Path.Combine(_dir, "clay.png"), model.TextureFileName);
        }

        /// <summary>A scene layer's label style that has no colour set is copied with the layer.</summary>
        [Fact]
        public void LabelStyle_WithoutColour_IsCloned()
        {
            var copy = new Zentafen.Project.Scene.Style.LabelStyle("Arial", 10, true, false, false) { FieldName = "Name" }.Clone();

            Assert.Equal(("Arial", 10f, true, "Name"), (copy.FontFamily, copy.FontSize, copy.Bold, copy.FieldName));
            Assert.Null(copy.Color);
        }

        /// <summary>
        /// The thumbnails of a class (ThumbnailViewModel's loader): the class's objects, the
        /// thumbnail attribute of each and its image bytes; an object without one gets no tile.
        /// </summary>
        [Fact]
        public void Thumbnails_OfAClass_GiveEachObjectWithAnImageItsBytes()
        {
            using (var c = _site.Server.Open(_site.Name))
                new NpgsqlCommand(@"INSERT INTO ""Definition"" (""MetaId"", ""VersionReferenceId"", ""Name"") VALUES (9995, 1, 'Thumbnail');
INSERT INTO ""AttributeDef"" (""MetaId"", ""Label"", ""DataType"") VALUES (9995, 'Thumbnail', 'Binary');
INSERT INTO ""SysDefs"" VALUES (9995, 9995);
INSERT INTO ""Object"" (""ObjectId"", ""ClassId"", ""PublicId"", ""Name"", ""SiteId"") VALUES (50, 10, 50, 'Pot', 1), (51, 10, 51, 'Sherd', 1);
INSERT INTO ""Attribute"" VALUES (60, 50, 9995, NULL);
INSERT INTO ""BinaryAttributeValue"" VALUES (60, 'image/png', NULL, true, '\x89504e47')", c).ExecuteNonQuery();
            var facade = _site.Open("anna", "secret").DbFacade;

            var objects = facade.ListObjectsByClass(10).OrderBy(o => o.PublicId).ToList();
            var thumbnails = facade.ListThumbnailAttributeInfos(facade.SysDefs.GetMetaId(SystemDefinitions.AttributeThumbnailMetaId));

            Assert.Equal(new[] { 50, 51 }, objects.Select(o => o.PublicId));
            Assert.Equal(new[] { 60, 1 }, thumbnails[50]);
            Assert.False(thumbnails.ContainsKey(51));
            Assert.Equal(new byte[] { 0x89, 0x50, 0x4e, 0x47 }, facade.GetBinaryValue(thumbnails[50][0]));
        }

        /// <summary>
        /// The layout's default north arrow ships in the build's NorthArrows folder, where the
        /// layout lists its arrows, and the SVG export embeds it as the arrow's group: the file's
        /// root style and its path.
        /// </summary>
        [Fact]
        public void NorthArrow_ShippedWithTheProgram_IsEmbeddedInTheSvgExport()
        {
            var root = new SvgNet.Elements.SvgSvgElement(new SvgNet.Types.SvgLength(96), new SvgNet.Types.SvgLength(96));
            var group = new SvgNet.Elements.SvgGroupElement("NorthArrow1");
            root.AddChild(group);

            Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.NorthArrow.EmbedInNorthArrowGroupElement(group,
                Path.Combine(AppContext.BaseDirectory, "NorthArrows", "North_Arrow_Ark.svg"));

            var written = System.Xml.Linq.XDocument.Parse(root.WriteSVGString(false)).Descendants().Single(e => e.Name.LocalName == "g");
            Assert.Equal("fill:#000000;stroke:none", (string?)written.Attribute("style"));
            Assert.StartsWith("M", ((string?)Assert.Single(written.Elements()).Attribute("d"))?.Trim());
        }

        /// <summary>An arrow file whose root has no style attribute is embedded with its path all the same.</summary>
        [Fact]
        public void NorthArrow_WithoutRootStyle_IsEmbeddedWithItsPath()
        {
            var file = Path.Combine(_dir, "arrow.svg");
            File.WriteAllText(file, "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"96\" height=\"96\"><path d=\"M 48,4 L 80,92 L 16,92 Z\" /></svg>");
            var root = new SvgNet.Elements.SvgSvgElement(new SvgNet.Types.SvgLength(96), new SvgNet.Types.SvgLength(96));
            var group = new SvgNet.Elements.SvgGroupElement("NorthArrow1");
            root.AddChild(group);

            Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.NorthArrow.EmbedInNorthArrowGroupElement(group, file);

            var written = System.Xml.Linq.XDocument.Parse(root.WriteSVGString(false)).Descendants().Single(e => e.Name.LocalName == "g");
            Assert.Null(written.Attribute("style"));
            Assert.StartsWith("M", ((string?)Assert.Single(written.Elements()).Attribute("d"))?.Trim());
        }

        /// <summary>A square of two triangles as .obj, saved as .iom the way the scene layers' view model does.</summary>
        private (string iom, SceneModel model) SaveIom(ValueSpace3D? valueSpace = null)
        {
            string obj = Path.Combine(_dir, "square.obj");
            File.WriteAllLines(obj, ["v 100 200 3", "v 110 200 3", "v 110 210 4", "v 100 210 4", "f 1 2 3 4"]);
            var model = Util3D.MakeSceneModelFromObj(obj);
            model.Extent3D = new Extent3D(100, 110, 200, 210, 3, 4);
            IomInfo info;
            try
            {
                var scene = (GisView3DSceneViewModel)RuntimeHelpers.GetUninitializedObject(typeof(GisView3DSceneViewModel));
                info = scene.CreateIomInfo(model);
            }
            catch (Exception e) when (e is TypeLoadException or FileNotFoundException)
            {
                throw new Exception("CreateIomInfo is WPF-bound: " + e.Message);
            }
            if (valueSpace != null)
                valueSpace.InitIomInfo(ref info);
            string iom = Path.Combine(_dir, "square.iom");
            Assert.Equal(iom, Util3D.BuildIntrasisObjectModel(null, obj, iom, info, model));
            return (iom, model);
        }

        /// <summary>One browser request to the scene's resource handler; the bytes it serves.</summary>
        private static byte[] Request(string url)
        {
            var handler = new ElementsResourceHandler();
            var callback = new Callback();
            handler.ProcessRequestAsync(new Req { Url = "http://elements/" + url }, callback);
            Assert.True(callback.Done.Wait(10000) && callback.Continued);
            var bytes = new MemoryStream();
            handler.Stream.CopyTo(bytes);
            return bytes.ToArray();
        }

        private sealed class Req : IRequest { public string Url { get; set; } = ""; }

        private sealed class Callback : ICallback
        {
            public readonly ManualResetEventSlim Done = new();
            public bool Continued;
            public void Continue() { Continued = true; Done.Set(); }
            public void Cancel() => Done.Set();
            public void Dispose() { }
        }
    }
}
