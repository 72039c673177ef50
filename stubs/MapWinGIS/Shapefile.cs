// Stand-in for the MapWinGIS engine (an ActiveX control no registry serves): shapefiles with their
// shapes, table, selection, categories, labels and drawing options. It keeps what the code puts
// in and gives it back; .shp/.dbf reading and writing hand on to NetTopologySuite.IO.Esri.Shapefile.
// It draws nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetTopologySuite.Features;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;

namespace MapWinGIS
{
    public class IShapefile
    {
        internal readonly List<Shape> Shapes = new List<Shape>();
        internal readonly List<bool> Selected = new List<bool>();
        internal readonly List<int> ShapeCategories = new List<int>();

        public IShapefile()
        {
            Shape = new ComIndexer<int, Shape>(get_Shape);
            ShapeSelected = new ComIndexer<int, bool>(get_ShapeSelected, set_ShapeSelected);
            CellValue = new ComIndexer<int, int, object>(get_CellValue, (f, r, v) => EditCellValue(f, r, v));
            Field = new ComIndexer<int, Field>(get_Field);
            FieldIndexByName = new ComIndexer<string, int>(get_FieldIndexByName);
        }

        public ComIndexer<int, Shape> Shape { get; }
        public ComIndexer<int, bool> ShapeSelected { get; }
        public ComIndexer<int, int, object> CellValue { get; }
        public ComIndexer<int, Field> Field { get; }
        public ComIndexer<string, int> FieldIndexByName { get; }

        public Table Table { get; private set; } = new TableClass();
        public ShpfileType ShapefileType { get; private set; }
        public string Filename { get; private set; } = "";
        public string Key { get; set; } = "";
        public GeoProjection GeoProjection { get; set; } = new GeoProjectionClass();
        public Labels Labels { get; set; } = new Labels();
        public ShapefileCategories Categories { get; set; } = new ShapefileCategoriesClass();
        public ShapeDrawingOptions DefaultDrawingOptions { get; set; } = new ShapeDrawingOptionsClass();
        public ShapeDrawingOptions SelectionDrawingOptions { get; set; } = new ShapeDrawingOptionsClass();
        public ICallback GlobalCallback { get; set; }
        public int LastErrorCode { get; private set; }
        public bool EditingShapes { get; private set; }
        public bool EditingTable => Table.EditingTable;
        public bool Selectable { get; set; }
        public uint SelectionColor { get; set; }
        public bool Identifiable { get; set; } = true;
        public bool InteractiveEditing { get; set; }
        public bool Volatile { get; set; }
        public bool UseSpatialIndex { get; set; }
        public tkCollisionMode CollisionMode { get; set; }
        public tkSelectionAppearance SelectionAppearance { get; set; }
        public string SortField { get; set; } = "";
        public bool SortAscending { get; set; } = true;
        public tkShapefileSourceType SourceType { get; private set; }
        public int NumShapes => Shapes.Count;
        public int NumFields => Table.NumFields;
        public int NumSelected => Selected.Count(s => s);

        public Extents Extents
        {
            get
            {
                var ext = new ExtentsClass();
                var all = Shapes.Where(s => s.NumPoints > 0).Select(s => s.Extents).ToList();
                if (all.Count > 0)
                    ext.SetBounds(all.Min(e => e.xMin), all.Min(e => e.yMin), all.Min(e => e.zMin), all.Max(e => e.xMax), all.Max(e => e.yMax), all.Max(e => e.zMax));
                return ext;
            }
        }

        public bool CreateNew(string ShapefileName, ShpfileType ShapefileType)
        {
            Close();
            Filename = ShapefileName ?? "";
            this.ShapefileType = ShapefileType;
            SourceType = tkShapefileSourceType.sstInMemory;
            EditingShapes = true;
            Table.CreateNew(Path.ChangeExtension(Filename, ".dbf"));
            return true;
        }

        public bool CreateNewWithShapeID(string ShapefileName, ShpfileType ShapefileType)
        {
            CreateNew(ShapefileName, ShapefileType);
            Table.EditAddField("MWShapeID", FieldType.INTEGER_FIELD, 0, 10);
            return true;
        }

        /// <summary>Reads a .shp file with its .dbf through NetTopologySuite.IO.Esri.Shapefile.</summary>
        public bool Open(string ShapefileName, ICallback cBack = null)
        {
            // Every failure here leaves LastErrorCode at 1, whatever its cause, while the engine
            // sets a code that tells the causes apart.
            try
            {
                var features = NetTopologySuite.IO.Esri.Shapefile.ReadAllFeatures(ShapefileName);
                CreateNew(ShapefileName, ShpfileType.SHP_NULLSHAPE);
                EditingShapes = false;
                Table.Open(Path.ChangeExtension(ShapefileName, ".dbf"));
                foreach (var feature in features)
                {
                    var shp = new ShapeClass();
                    shp.FromNts(feature.Geometry);
                    AddShape(shp);
                }
                ShapefileType = Shapes.FirstOrDefault()?.ShapeType ?? (ShpfileType)NetTopologySuite.IO.Esri.Shapefile.GetShapeType(ShapefileName);
                SourceType = tkShapefileSourceType.sstDiskBased;
                return true;
            }
            catch (Exception) { LastErrorCode = 1; return false; }
        }

        /// <summary>
        /// Writes the shapes and their table through NetTopologySuite.IO.Esri.Shapefile, as the
        /// shapefile's type and its table's fields (a column empty in every row keeps its type).
        /// </summary>
        public bool SaveAs(string ShapefileName, ICallback cBack = null)
        {
            try
            {
                var features = Shapes.Select((s, i) => (IFeature)new Feature(s.ToNts(), new AttributesTable(Table.RowValues(i))));
                // No projection is handed to the writer, so only the .shp, .shx and .dbf are
                // written and GeoProjection is not saved as a .prj, unlike the engine, which
                // writes the projection beside the shapefile.
                using (var writer = NetTopologySuite.IO.Esri.Shapefile.OpenWrite(ShapefileName, new ShapefileWriterOptions((ShapeType)ShapefileType, Table.ToDbfFields().ToArray())))
                    writer.Write(features);
                Filename = ShapefileName;
                return true;
            }
            catch (Exception) { LastErrorCode = 1; return false; }
        }

        public bool Save(ICallback cBack = null) => !string.IsNullOrEmpty(Filename) && SaveAs(Filename, cBack);
        public bool Dump(string ShapefileName, ICallback cBack = null) => SaveAs(ShapefileName, cBack);

        public bool Close()
        {
            Shapes.Clear(); Selected.Clear(); ShapeCategories.Clear();
            Table.Close();
            EditingShapes = false;
            return true;
        }

        public bool StartEditingShapes(bool StartEditTable = true, ICallback cBack = null) { EditingShapes = true; if (StartEditTable) Table.StartEditingTable(); return true; }
        /// <summary>
        /// ApplyChanges is ignored, so shapes edited since StartEditingShapes stay as they are,
        /// unlike the engine, which discards the edits when ApplyChanges is false.
        /// </summary>
        public bool StopEditingShapes(bool ApplyChanges = true, bool StopEditTable = true, ICallback cBack = null) { EditingShapes = false; if (StopEditTable) Table.StopEditingTable(); return true; }
        public bool StartEditingTable(ICallback cBack = null) => Table.StartEditingTable(cBack);
        public bool StopEditingTable(bool ApplyChanges = true, ICallback cBack = null) => Table.StopEditingTable(ApplyChanges, cBack);
        /// <summary>
        /// Empty in this stub because Extents is computed from the shapes on each read, while the
        /// engine recalculates its stored extents here.
        /// </summary>
        public void RefreshExtents() { }
        public string get_ErrorMsg(int ErrorCode) => Table.get_ErrorMsg(ErrorCode);

        private void AddShape(Shape shape)
        {
            int row = Shapes.Count;
            Shapes.Add(shape); Selected.Add(false); ShapeCategories.Add(-1);
            if (Table.NumRows < Shapes.Count) Table.EditInsertRow(ref row);
        }

        /// <summary>
        /// Neither this nor the other Edit methods check EditingShapes, so shapes change even when
        /// editing was never started, unlike the engine, which refuses shape edits outside editing
        /// mode.
        /// </summary>
        public bool EditInsertShape(Shape Shape, ref int ShapeIndex)
        {
            ShapeIndex = Math.Clamp(ShapeIndex, 0, Shapes.Count);
            Shapes.Insert(ShapeIndex, Shape); Selected.Insert(ShapeIndex, false); ShapeCategories.Insert(ShapeIndex, -1);
            int row = ShapeIndex;
            return Table.EditInsertRow(ref row);
        }

        public int EditAddShape(IShape Shape)
        {
            int index = Shapes.Count;
            return EditInsertShape((Shape)Shape, ref index) ? index : -1;
        }

        public bool EditUpdateShape(int ShapeIndex, IShape Shape)
        {
            if (ShapeIndex < 0 || ShapeIndex >= Shapes.Count) return false;
            Shapes[ShapeIndex] = (Shape)Shape;
            return true;
        }

        public bool EditDeleteShape(int ShapeIndex)
        {
            if (ShapeIndex < 0 || ShapeIndex >= Shapes.Count) return false;
            Shapes.RemoveAt(ShapeIndex); Selected.RemoveAt(ShapeIndex); ShapeCategories.RemoveAt(ShapeIndex);
            return Table.EditDeleteRow(ShapeIndex);
        }

        public bool EditClear() { Shapes.Clear(); Selected.Clear(); ShapeCategories.Clear(); return Table.EditClear(); }
        public int EditAddField(string Name, FieldType Type, int Precision, int Width) => Table.EditAddField(Name, Type, Precision, Width);
        public bool EditInsertField(Field NewField, ref int FieldIndex, ICallback cBack = null) => Table.EditInsertField(NewField, ref FieldIndex, cBack);
        public bool EditDeleteField(int FieldIndex, ICallback cBack = null) => Table.EditDeleteField(FieldIndex, cBack);
        public bool EditCellValue(int FieldIndex, int ShapeIndex, object NewVal) => Table.EditCellValue(FieldIndex, ShapeIndex, NewVal);
        public object get_CellValue(int FieldIndex, int ShapeIndex) => Table.get_CellValue(FieldIndex, ShapeIndex);
        public Field get_Field(int FieldIndex) => Table.get_Field(FieldIndex);
        public int get_FieldIndexByName(string FieldName) => Table.get_FieldIndexByName(FieldName);
        public Shape get_Shape(int ShapeIndex) => ShapeIndex >= 0 && ShapeIndex < Shapes.Count ? Shapes[ShapeIndex] : null;
        public bool get_ShapeSelected(int ShapeIndex) => ShapeIndex >= 0 && ShapeIndex < Selected.Count && Selected[ShapeIndex];
        public void set_ShapeSelected(int ShapeIndex, bool pVal) { if (ShapeIndex >= 0 && ShapeIndex < Selected.Count) Selected[ShapeIndex] = pVal; }
        public int get_ShapeCategory(int ShapeIndex) => ShapeIndex >= 0 && ShapeIndex < ShapeCategories.Count ? ShapeCategories[ShapeIndex] : -1;
        public void set_ShapeCategory(int ShapeIndex, int pVal) { if (ShapeIndex >= 0 && ShapeIndex < ShapeCategories.Count) ShapeCategories[ShapeIndex] = pVal; }
        public void SelectNone() { for (int i = 0; i < Selected.Count; i++) Selected[i] = false; }
        public void SelectAll() { for (int i = 0; i < Selected.Count; i++) Selected[i] = true; }

        /// <summary>Indices of the shapes whose bounds meet (or lie inside) the box.</summary>
        public bool SelectShapes(IExtents BoundBox, double Tolerance, SelectMode SelectMode, ref object Result)
        {
            double x0 = BoundBox.xMin - Tolerance, y0 = BoundBox.yMin - Tolerance, x1 = BoundBox.xMax + Tolerance, y1 = BoundBox.yMax + Tolerance;
            var hits = Enumerable.Range(0, Shapes.Count).Where(i =>
            {
                var e = Shapes[i].Extents;
                return SelectMode == SelectMode.INCLUSION
                    ? e.xMin >= x0 && e.xMax <= x1 && e.yMin >= y0 && e.yMax <= y1
                    : e.xMin <= x1 && e.xMax >= x0 && e.yMin <= y1 && e.yMax >= y0;
            }).ToArray();
            Result = hits;
            return hits.Length > 0;
        }

        /// <summary>Indices of the shapes that the reference shape stands in the given relation to (the reference within a shape for srWithin, as the engine tests).</summary>
        public bool GetRelatedShapes2(IShape referenceShape, tkSpatialRelation Relation, ref object ResultArray) => RelatedShapes(referenceShape, Relation, false, ref ResultArray);

        /// <summary>With shapeFirst, the other way round: the shapes that stand in the relation to the reference shape, as SelectByShapefile finds them.</summary>
        private bool RelatedShapes(IShape referenceShape, tkSpatialRelation Relation, bool shapeFirst, ref object ResultArray)
        {
            var reference = referenceShape.ToNts();
            var hits = Enumerable.Range(0, Shapes.Count).Where(i =>
            {
                var (a, b) = shapeFirst ? (Shapes[i].ToNts(), reference) : (reference, Shapes[i].ToNts());
                return Relation switch
                {
                    tkSpatialRelation.srContains => a.Contains(b),
                    tkSpatialRelation.srCrosses => a.Crosses(b),
                    tkSpatialRelation.srDisjoint => a.Disjoint(b),
                    tkSpatialRelation.srEquals => a.EqualsTopologically(b),
                    tkSpatialRelation.srOverlaps => a.Overlaps(b),
                    tkSpatialRelation.srTouches => a.Touches(b),
                    tkSpatialRelation.srWithin => a.Within(b),
                    _ => a.Intersects(b)
                };
            }).ToArray();
            ResultArray = hits;
            return hits.Length > 0;
        }

        /// <summary>The shapes standing in the relation to any shape of sf (its selected ones with SelectedOnly) as Result's indices; the caller selects them.</summary>
        public bool SelectByShapefile(IShapefile sf, tkSpatialRelation Relation, bool SelectedOnly, ref object Result, ICallback cBack = null)
        {
            var hits = new SortedSet<int>();
            for (int i = 0; i < sf.NumShapes; i++)
            {
                if (SelectedOnly && !sf.get_ShapeSelected(i)) continue;
                object found = null;
                if (RelatedShapes(sf.get_Shape(i), Relation, true, ref found)) hits.UnionWith((int[])found);
            }
            Result = hits.ToArray();
            return hits.Count > 0;
        }

        public ShapefileCategory get_ShapeCategory3(int ShapeIndex) => Categories.get_Item(get_ShapeCategory(ShapeIndex));
        public bool CacheExtents { get; set; }
        /// <summary>The indices of the selected shapes, in order.</summary>
        public int[] SelectionIndices => Enumerable.Range(0, Selected.Count).Where(i => Selected[i]).ToArray();
        public void ClearCachedGeometries() { }
        /// <summary>Nothing is drawn, so there is no drawing order to refresh.</summary>
        public void UpdateSortField() { }

        /// <summary>
        /// A copy with every point transformed from this shapefile's projection to the new one
        /// (through GeoProjection.Transform); reprojectedCount counts the shapes whose points all
        /// transformed. Null when there is no transformation between the two.
        /// </summary>
        public Shapefile Reproject(GeoProjection newProjection, ref int reprojectedCount)
        {
            reprojectedCount = 0;
            var transform = GeoProjection.Clone();
            if (!transform.StartTransform(newProjection)) return null;
            var copy = Clone();
            for (int i = 0; i < Shapes.Count; i++)
            {
                var shape = Shapes[i].Clone();
                bool transformed = true;
                foreach (var p in shape.Points)
                {
                    double x = p.x, y = p.y;
                    transformed &= transform.Transform(ref x, ref y);
                    p.x = x; p.y = y;
                }
                if (transformed) reprojectedCount++;
                copy.AddShape(shape);
                for (int f = 0; f < NumFields; f++) copy.EditCellValue(f, i, get_CellValue(f, i));
            }
            transform.StopTransform();
            copy.GeoProjection = newProjection;
            return copy;
        }

        /// <summary>A new shapefile of the same type, fields and projection, without shapes.</summary>
        public Shapefile Clone()
        {
            var copy = new ShapefileClass();
            copy.CreateNew("", ShapefileType);
            foreach (var f in Table.Fields) copy.Table.Fields.Add(f.Clone());
            copy.GeoProjection = GeoProjection;
            return copy;
        }
    }
    public class Shapefile : IShapefile { }
    public class ShapefileClass : Shapefile { }
}
