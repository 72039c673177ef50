/*
 * Builds and fills in-memory attribute tables for map layers: empty MapWinGIS tables and
 * shapefiles, tables loaded from PostgreSQL queries through Npgsql or OGR, and merged tables.
 * CombineTables takes a base table, usually a shapefile, and appends computed geometry columns,
 * columns from a PublicId-keyed and a GeoObjectId-keyed side table, and values gathered from
 * related database objects. JoinTables appends columns from other tables matched on a key field.
 * Both first lay out a GisTableField list, create the empty target through MakeEmptyShapefile or
 * MakeEmptyTable, and then write cells row by row, so every value's column index must match its
 * place in that list. GetTableSQL composes the queries that SqlQueryToTable and SqlQueryToOgrLayer
 * run, and small helpers test source paths, map field types and derive grid values.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;
using Zentafen.Db.Common.Entities;
using System.Collections.Generic;
using MapWinGIS;
using AttributeDef = Zentafen.Db.Common.Entities.AttributeDef;
using Zentafen.Geometry;
using NetTopologySuite.Geometries;
using Npgsql;
using Zentafen.Map;
using Zentafen.Map.Entities;
using ColorMine.ColorSpaces;
using Zentafen.Common.Utils;
using Zentafen.Map.Utils;
using TableJoin = Zentafen.Project.Tables.TableJoin;
using translations = Zentafen.Translations;

namespace Zentafen.Project.Tables
{
   /// <summary>
   /// Static so it can host the FieldType extension method MapWinTypeToTableFieldDataType; its only
   /// state is the visited set declared below.
   /// </summary>
   public static class TableDataUtils
   {
      #region make empty table/shapefile

      /// <summary>
      /// Visited set shared by every recursive call of FindParentsOfClass. It is a static field, so
      /// CombineTables sets it to null before each new search and the first call creates a fresh
      /// set; parent ids left over in it would stop a later search from passing through those
      /// objects.
      /// </summary>
      private static HashSet<int> _findParentObjectIds;

      /// <summary>
      /// Creates an unsaved MapWinGIS table keyed by tableName, with one column per entry of fields
      /// in list order, so column i of the result corresponds to fields[i]. Width and precision
      /// come from the GisTableField when they are set and otherwise from defaults derived from the
      /// field type. The table is returned still in edit mode, ready for EditInsertRow and
      /// EditCellValue calls from the caller.
      /// </summary>
      public static ITable MakeEmptyTable(List<GisTableField> fields, string tableName)
      {
         var table = new TableClass();

         // MapCallback.Instance is registered as the table's global callback before any other
         // call, so messages from CreateNew and the editing calls below reach it.
         table.GlobalCallback = MapCallback.Instance;

         // An empty file name gives a table that lives only in memory; Key then carries the name
         // callers use to identify it.
         var res = table.CreateNew(string.Empty);
         table.Key = tableName;

         // Edit mode is started before any field is added and is deliberately left on, because
         // callers insert rows and write cells into the returned table.
         res = table.StartEditingTable(MapCallback.Instance);
         foreach (var tableField in fields)
         {
            int precision = tableField.Precision ?? tableField.FieldType.ToPrecision();
            int width = tableField.Width ?? tableField.FieldType.ToWidth();

            // Double with width 8 is not what we want
            if (tableField.FieldType == FieldType.DOUBLE_FIELD)
            {
               // Example: a double field arriving with width 8 or with the default width 10 is
               // widened to 19 characters, while an explicit width such as 12 is kept unchanged.
               if (width <= 10) // means 8 or the default 10
               {
                  width = 19;
               }
            }
            var fieldIdx = table.EditAddField(tableField.Name, tableField.FieldType, precision, width);
            // EditAddField returns -1 when the field could not be added; the error code is turned
            // into a message through get_ErrorMsg and written to the debug log together with the
            // requested name, type, precision and width.
            if (fieldIdx == -1)
            {
               int err = table.LastErrorCode;
               var errorMessage = table.get_ErrorMsg(err);
               Kernel32.DebugLog($"table.EditAddField({tableField.Name}, {tableField.FieldType}, {precision}, {width}) failed with return: {res} ErrorMessage: {errorMessage}");
            }
            // The alias is the display name; the field Name stays the internal key that this file
            // later passes to FindField.
            table.get_Field(fieldIdx).Alias = tableField.Alias;
         }

         return table;
      }

      /// <summary>
      /// Shapefile counterpart of MakeEmptyTable: an in-memory shapefile of the given geometry type
      /// keyed by tableName, whose attribute columns follow the order of fields, skipping a
      /// the_geom placeholder. Width and precision come from the GisTableField's own ToWidth and
      /// ToPrecision helpers. The shapefile is returned in table-edit mode for EditAddShape and
      /// EditCellValue calls.
      /// </summary>
      public static IShapefile MakeEmptyShapefile(List<GisTableField> fields, string tableName, ShpfileType shpfileType)
      {
         var shapefile = new ShapefileClass();

         shapefile.GlobalCallback = MapCallback.Instance;

         shapefile.CreateNew(string.Empty, shpfileType);
         shapefile.Key = tableName;

         shapefile.StartEditingTable(MapCallback.Instance); // does nothing for shapefiles, except setting IsEditingTable to true (bug in MapWinGIS)
         foreach (var tableField in fields)
         {
            int precision = tableField.ToPrecision();
            int width = tableField.ToWidth();

            // Don't add the_geom field, it is added automatically, if we add it we will have two
            if (!(tableField.Name == "the_geom" && width == 0&& tableField.FieldType == FieldType.STRING_FIELD))
            {
               int fieldIdx = shapefile.Table.EditAddField(tableField.Name, tableField.FieldType, precision, width);
               shapefile.Table.get_Field(fieldIdx).Alias = tableField.Alias;
            }
         }

         return shapefile;
      }

      #endregion

      /// <summary>
      /// Builds the display source for a table from the database file name and a bracketed label:
      /// the translated Root or Selection word for those two table types, and the given name for
      /// every other type. Example: a file named Site1 and a Class table named Houses give "Site1
      /// (Houses)".
      /// </summary>
      public static GisSource GetGisSource(IDbSession dbSession, IntrasisObjectTableType type, string name)
      {
         if (type == IntrasisObjectTableType.Root)
         {
            return new GisSource(dbSession.IdfFile.Name + " (" + translations.Strings.Root + ")", dbSession);
         }
         if (type == (IntrasisObjectTableType.Selection))
         {
            return new GisSource(dbSession.IdfFile.Name + " (" + translations.Strings.Selection + ")", dbSession);

         }
         return new GisSource(dbSession.IdfFile.Name + " (" + name + ")", dbSession);
      }


      /// <summary>
      /// Treats a path as a spreadsheet or delimited-text source by its extension, compared in
      /// lower case. A path may carry a layer after a '|' separator, so only the part before the
      /// first '|' is tested; "C:\data\Book.XLSX|Sheet1" yields true, while "x.gdb|layer" yields
      /// false.
      /// </summary>
      public static bool GetIsSourceXls(string path)
      {
         string[] parts = path.ToLower().Split('|');
         return (parts[0].EndsWith(".xls") || parts[0].EndsWith(".xlsx") || parts[0].EndsWith(".txt") || parts[0].EndsWith(".csv"));
      }

      /// <summary>
      /// Decides whether edits can be written back to the files behind a table. A shapefile needs
      /// both its .shp and its .dbf writable, and a TableSource backed by a .dbf file needs that
      /// file writable. An empty or whitespace path, a null table and every other source, including
      /// spreadsheets, text files and geodatabase or mdb layers, give false.
      /// </summary>
      public static bool GetIsSourceEditable(string path, ITable table)
      {
         if (string.IsNullOrWhiteSpace(path)) return false;

         if (table == null) return false;

         // Shapefile
         var extension = Path.GetExtension(path).ToLower();
         // The extension test runs before the TableSource test, so a .shp path is judged on its
         // own files even when the table is a TableSource.
         if (extension == ".shp")
         {
            return FileIsWritable(path) && FileIsWritable(Path.ChangeExtension(path, ".dbf"));
         }

         // For a TableSource the decision rests on its Filename rather than on path; a null
         // Filename or any extension other than .dbf gives false.
         if (table is TableSource tblSrc)
         {
            return tblSrc.Filename != null && tblSrc.Filename.ToLower().EndsWith(".dbf") && FileIsWritable(tblSrc.Filename);
         }

         // Xls, not editable for now
         string[] parts = path.ToLower().Split('|');
         if (parts[0].EndsWith(".xls")
             || parts[0].EndsWith(".xlsx")
             || parts[0].EndsWith(".txt")
             || parts[0].EndsWith(".csv")
             || (parts.Length == 2 && parts[0].EndsWith(".gdb"))
             || (parts.Length == 2 && parts[0].EndsWith(".mdb"))) // don't think mdb is for writing     
            return false;

         return false;
      }


      /// <summary>
      /// A missing file gives false; an existing one is writable unless its read-only attribute is
      /// set, and no other access restriction is examined.
      /// </summary>
      private static bool FileIsWritable(string fileName)
      {
         if (!File.Exists(fileName)) return false;

         FileInfo fInfo = new FileInfo(fileName);
         return !fInfo.IsReadOnly;
      }


      /// <summary>
      /// Produces the value written into a relation attribute column for a parent object. When the
      /// child has several parents through the relation (multiRelation), no single value applies,
      /// so a placeholder is returned by attribute type: -1 for integer, decimal and list types,
      /// null for dates and "-1" for everything else, without reading obj. Otherwise the attribute
      /// is loaded from obj and converted to a value that fits the column's field type.
      /// </summary>
      private static object GetObjectAttributeValues(IObject obj, int metaId, IDbSession session, bool multiRelation)
      {
         if (multiRelation)
         {
            // Only the attribute definition is fetched here, so the placeholder type follows the
            // attribute's data type and not any parent's stored value.
            IAttributeDef attrDef = session.DbFacade.Get<IAttributeDef>(metaId);
            switch (attrDef.ZentafenDataType)
            {
               case ZentafenDataType.Integer:
               case ZentafenDataType.Decimal:
               case ZentafenDataType.ListType:
                  // From the SqlQueryToTable method:
                  // This should imply that we don't add the int to ids where the value == -1, as those could be foreignkeys.
                  // I don't know if all ints are to be added or only listtype? Unsure how int list should be handled
                  return -1;
               case ZentafenDataType.Date:
                  return null;
               default:
                  return "-1";
            }
         }
         else
         {
            // A missing object, or an attribute the object does not have, gives null;
            // CombineTables then writes the column type's default value instead.
            if (obj == null) return null;
            var attribute = obj.GetAttribute(metaId, AttributeHandling.Load);
            if (attribute == null) return null;
            // Multi-valued attributes are flattened into one comma-separated string whatever their
            // data type, so values A and B become "A, B".
            if (attribute.AttributeDef.MultipleAllowed)
            {
               var values = attribute.GetStringValues();
               return string.Join(", ", values);
            }
            else
            {
               switch (attribute.AttributeDef.ZentafenDataType)
               {
                  // Booleans become the translated Yes or No text and an unset flag becomes an
                  // empty string, which matches ToTableFieldDataType mapping Boolean to a string
                  // column.
                  case ZentafenDataType.Boolean:
                     var flagValue = attribute.GetBoolValue();
                     return flagValue == null ? string.Empty : (flagValue.Value ? translations.Strings.Yes : translations.Strings.No);
                  case ZentafenDataType.Integer:
                  case ZentafenDataType.ListType:
                     return attribute.GetIntValue();
                  case ZentafenDataType.Decimal:
                     return attribute.GetDecimalValue();
                  case ZentafenDataType.Date:
                     return attribute.GetDateTimeValue();
                  case ZentafenDataType.Text:
                     // Free text is stored as RTF; only the first free text entry is decoded
                     // through DbUtils.DecodeRTF, and an attribute with no free texts passes null
                     // to the decoder.
                     return DbUtils.DecodeRTF(attribute.FreeTexts.FirstOrDefault(), false, true, 250);
                  default:
                     return attribute.GetStringValue();
               }
            }
         }
      }

      /// <summary>
      /// Lists every object relation of one relation definition as a DataTable: one row per
      /// relation with the parent's id, name, class and subclass, the relation's parent text as
      /// verb, the child's id, name, class and subclass, and the relation type label. Column names
      /// come from the translation strings, so they follow the UI language, and the table name ends
      /// in an underscore, e.g. "&lt;RelationTable&gt;_&lt;ParentText&gt;_&lt;ChildText&gt;_".
      /// </summary>
      public static DataTable CreateRelationTable(IRelationDef rd)
      {
         DataTable table = new DataTable(translations.Strings.RelationTable + "_" + rd.ParentText + "_" + rd.ChildText + "_");
         // Column order and types are fixed here: the two id columns are int and every other
         // column is string, which is what the row values assigned below must fit.
         foreach (KeyValuePair<string, Type> keyValuePair in new List<KeyValuePair<string, Type>>
{
  new KeyValuePair<string, Type>(translations.Strings.Id, typeof (int)),
  new KeyValuePair<string, Type>(translations.Strings.Name, typeof (string)),
  new KeyValuePair<string, Type>(translations.Strings.Class, typeof (string)),
  new KeyValuePair<string, Type>(translations.Strings.Subclass, typeof (string)),
  new KeyValuePair<string, Type>(translations.Strings.RelationVerb, typeof (string)),
  new KeyValuePair<string, Type>(translations.Strings.RelatedObjectId, typeof (int)),
  new KeyValuePair<string, Type>(translations.Strings.RelObjName, typeof (string)),
  new KeyValuePair<string, Type>(translations.Strings.RelObjClass, typeof (string)),
  new KeyValuePair<string, Type>(translations.Strings.RelObjSubClass, typeof (string)),
  new KeyValuePair<string, Type>(translations.Strings.RelationType, typeof (string))
})
         {
            DataColumn column = new DataColumn();
            column.ColumnName = keyValuePair.Key;
            column.DataType = keyValuePair.Value;
            column.ReadOnly = false;
            table.Columns.Add(column);
         }
         foreach (IObjectRel objectRel in rd.ObjectRels)
         {
            DataRow row = table.NewRow();
            row.BeginEdit();
            row[translations.Strings.Id] = objectRel.Parent.PublicId;
            row[translations.Strings.Name] = objectRel.Parent.Name;
            row[translations.Strings.Class] = objectRel.Parent.Class.Name;
            // A missing subclass is stored as an empty string rather than DBNull, for the parent
            // here and for the child below.
            row[translations.Strings.Subclass] = objectRel.Parent.SubClass == null ? "" : objectRel.Parent.SubClass.Name;
            row[translations.Strings.RelationVerb] = rd.ParentText;
            row[translations.Strings.RelatedObjectId] = objectRel.Child.PublicId;
            row[translations.Strings.RelObjName] = objectRel.Child.Name;
            row[translations.Strings.RelObjClass] = objectRel.Child.Class.Name;
            row[translations.Strings.RelObjSubClass] = objectRel.Child.SubClass == null ? "" : objectRel.Child.SubClass.Name;
            row[translations.Strings.RelationType] = rd.RelationTypeDef.Label;
            row.EndEdit();
            table.Rows.Add(row);
         }
         // AcceptChanges marks all added rows as unchanged, so the returned table reports no
         // pending edits.
         table.AcceptChanges();
         // Sorting runs only when rows exist; DataView.ToTable then returns a new DataTable with
         // the rows in ascending id order, and that copy replaces the original. An empty table is
         // returned as built.
         if (table.Rows.Count > 0)
         {
            DataView defaultView = table.DefaultView;
            defaultView.Sort = translations.Strings.Id;
            table = defaultView.ToTable();
         }
         return table;
      }

      /// <summary>
      /// Extension method mapping a MapWinGIS field type to a table field data type: integer,
      /// double and date map to their counterparts and every other type, boolean included, becomes
      /// String. JoinTables uses its own mapping, in which boolean becomes Short.
      /// </summary>
      public static TableFieldDataType MapWinTypeToTableFieldDataType(this FieldType fieldType)
      {
         switch (fieldType)
         {
            case FieldType.INTEGER_FIELD:
               return TableFieldDataType.Int;
            case FieldType.DOUBLE_FIELD:
               return TableFieldDataType.Double;
            case FieldType.DATE_FIELD:
               return TableFieldDataType.DateTime;
            default:
               return TableFieldDataType.String;
         }
      }

      /// <summary>
      /// Extracts the layer name from a path of the form "file|layer", so "data.gdb|Roads" gives
      /// "Roads". A null path gives null, and a path with no '|' or with more than one gives an
      /// empty string.
      /// </summary>
      public static string GdbPathToName(string sourcePath)
      {
         if (sourcePath == null) return null;
         string[] parts = sourcePath.Split('|');
         if (parts.Length != 2) return string.Empty;
         return parts[1];
      }



      /// <summary>
      /// Runs a SQL query and loads its whole result into an in-memory MemTable wrapped as a
      /// TableSource. Column metadata is read from the reader together with the class and subclass
      /// attribute definitions, and every column gets a display alias and an internal key name
      /// before the rows are loaded. An empty column set gives null, and any exception is logged
      /// with the SQL text and also gives null.
      /// </summary>
      public static TableSource SqlQueryToTable(string sql, TableTarget target, List<AttributeDef> classAttributes, List<AttributeDef> subClassAttributes, GisDb gisDb)
      {
         NpgsqlDataReader dataReader = null;
         try
         {
            dataReader = gisDb.ExecuteReader(sql);
            var columns = GisDb.ReadResultColumns(dataReader, classAttributes, subClassAttributes);

            if (columns == null || !columns.Any()) return null;

            // Naming rule: PublicId is shown under the translated id label and every other column
            // keeps its name as alias. Internal names get a leading underscore for root columns,
            // so "Name" becomes "_Name", use the TableFieldKeys attribute keys for class and
            // subclass attributes, and keep the plain name otherwise; these internal names are the
            // keys later looked up in the table.
            foreach (var column in columns)
            {
               column.AliasName = column.Name == "PublicId" ? translations.Strings.IntrasisId : column.Name;
               column.InternalName = column.AttributeType == AttributeType.Root ? $"_{column.Name}" : 
                                     column.AttributeType == AttributeType.Class ? TableFieldKeys.GetClassAttributeKey(column.MetaId) :
                                     column.AttributeType == AttributeType.SubClass ? TableFieldKeys.GetSubclassAttributeKey(column.MetaId) :
                                     column.Name;
            }

            // The columns must be named before Load, because the MemTable is built from this
            // column list and then filled from the same reader that ReadResultColumns inspected.
            var memTable = new MemTable("", columns);
            memTable.Load(dataReader);


            return new TableSource(memTable);
         }
         catch (Exception e)
         {
            Kernel32.DebugLog("SqlQueryToTable(\"{0}\")\r\n gave Exception: {1}", sql, e.ToString());
            return null;
         }
         finally
         {
            // Runs on every exit, including after an exception, so the reader is closed and
            // disposed whether or not loading succeeded.
            if (dataReader != null) dataReader.Close();
            dataReader?.Dispose();
         }
      }


      /// <summary>
      /// Loads a query result as an OGR layer from the PostgreSQL source. When class or subclass
      /// attributes are given, the query is first run once through Npgsql only to read the result's
      /// column descriptions into columns, and that reader is closed before OGR runs the same SQL
      /// through its own connection string. With no attributes, columns is returned empty. Errors
      /// are logged and give null, with columns keeping whatever had been read.
      /// </summary>
      public static OgrLayer SqlQueryToOgrLayer(string sql, TableTarget target, OgcGeometryType geometryType, List<AttributeDef> classAttributes, List<AttributeDef> subClassAttributes, bool setAlias,
         GisDb gisDb, out List<Column> columns)
      {
         columns = new List<Column>();

         NpgsqlDataReader dataReader = null;
         try
         {
            // This is done to get the columns for the table
            if (classAttributes.Count > 0 || subClassAttributes.Count > 0)
            {
               dataReader = gisDb.ExecuteReader(sql);
               columns = GisDb.ReadResultColumns(dataReader, classAttributes, subClassAttributes);
               // Closing here, before LoadPgOgrLayer, frees the reader while OGR loads the layer;
               // the finally block calls Close again and then disposes it.
               dataReader.Close();
            }

            return MapUtils.LoadPgOgrLayer(gisDb.OgrConnectionString(), sql);
         }
         catch (Exception e)
         {
            Kernel32.DebugLog("SqlQueryToTable(\"{0}\")\r\n gave Exception: {1}", sql, e.ToString());
            return null;
         }
         finally
         {
            if (dataReader != null)
            {
               dataReader.Close();
               dataReader.Dispose();
            }
         }
      }
      /// <summary>
      /// Wraps the OGR layer from SqlQueryToOgrLayer in a TableSource. Both out indexes are always
      /// set to -1, and the column list read along the way is discarded.
      /// </summary>
      public static TableSource SqlQueryToFeatureClass(string sql, TableTarget target, OgcGeometryType geometryType, List<AttributeDef> classAttributes, List<AttributeDef> subClassAttributes,
         GisDb gisDb, out int oidFieldIndex, out int shpFieldIndex)
      {
         oidFieldIndex = -1;
         shpFieldIndex = -1;
         var ogrLayer = SqlQueryToOgrLayer(sql, target, geometryType, classAttributes, subClassAttributes, false, gisDb, out var columns);
         return new TableSource(ogrLayer);
      }

      /// <summary>
      /// Computes the mean centroid of all geometries linked to the objects, rounded to three
      /// decimals. Each geo relation counts once, so an object with two linked geometries weighs
      /// twice, and relations without a geometry object, a geometry or coordinates are left out.
      /// Example: centroids (100, 200) and (104, 211) give (102, 205.5). With nothing to average,
      /// both outputs are 0.
      /// </summary>
      public static void GetMeanValues(out double meanX, out double meanY, IList<IObject> objects)
      {
         var geoObjects = objects.SelectMany(o => o.GeoRels.ToList()).Where(geoRel => geoRel.GeoObject != null && geoRel.GeoObject.Geometry != null && geoRel.GeoObject.Geometry.Coordinates != null && geoRel.GeoObject.Geometry.Coordinates.Any()).ToList();
         meanX = geoObjects.Any() ? Math.Round(geoObjects.Average(geoRel => geoRel.GeoObject.Geometry.Centroid.X), 3) : 0D;
         meanY = geoObjects.Any() ? Math.Round(geoObjects.Average(geoRel => geoRel.GeoObject.Geometry.Centroid.Y), 3) : 0D;
      }

      /// <summary>
      /// Given a list of objects calculates values for the denominator, the values are used to create a grid in QGIS that can then be converted to a raster and be styled qualitatively, too many distinct values in the qualitatively styled raster or a randomized color ramp does not look good. 
      /// </summary>
      public static void GetDenValues(out double denX, out double denY, ICollection<IObject> objects, double squareSize)
      {
         // Starts from the unrounded mean centroid over the same qualifying geometries as
         // GetMeanValues, or 0 for both axes when none qualify.
         var geoObjects = objects.SelectMany(o => o.GeoRels.ToList()).Where(geoRel => geoRel.GeoObject != null && geoRel.GeoObject.Geometry != null && geoRel.GeoObject.Geometry.Coordinates != null && geoRel.GeoObject.Geometry.Coordinates.Any()).ToList();
         denX = geoObjects.Any() ? geoObjects.Average(geoRel => geoRel.GeoObject.Geometry.Centroid.X) : 0D;
         denY = geoObjects.Any() ? geoObjects.Average(geoRel => geoRel.GeoObject.Geometry.Centroid.Y) : 0D;

         // A square size of zero or less returns the plain mean, avoiding a division by zero
         // below.
         if (squareSize <= 0) return;

         // Snaps each mean down to a multiple of squareSize. Example: mean X 1234.7 with square
         // size 100 gives 12.347, floored to 12, so denX is 1200; a negative mean such as -50
         // gives -0.5, floored to -1, so -100.
         var den = denX / squareSize;
         denX = Math.Floor(den) * squareSize;
         den = denY / squareSize;
         denY = Math.Floor(den) * squareSize;
      }

      /// <summary>
      /// Starts a parent search with an empty visited set; the overload below does the work.
      /// </summary>
      private static List<IGeoObject> SearchParentsForGeometries(ICollection<IObjectRel> parents)
      {
         return SearchParentsForGeometries(parents, new HashSet<int>());
      }

      /// <summary>
      /// Breadth-first search up the parent relations for the nearest ancestor level that has
      /// geometries. Each call checks one level, and the first relation on it whose parent has a
      /// geo object with a geometry returns that parent's geometries at once. Otherwise the
      /// parents' own parent relations form the next level, skipping parent ids already queued so
      /// cycles in the relation graph end. An empty level gives an empty list.
      /// </summary>
      private static List<IGeoObject> SearchParentsForGeometries(ICollection<IObjectRel> parents, HashSet<int> visited)
      {
         IList<IObjectRel> newParents = new List<IObjectRel>();
         foreach (IObjectRel objectRel in parents)
         {
            List<IGeoObject> list = objectRel.Parent.GeoRels.Select(gr => gr.GeoObject).Where(go => go.Geometry != null).ToList<IGeoObject>();
            if (list.Count != 0)
            {
               return list;
            }

            foreach (var r in objectRel.Parent.Parent)
            {
               // HashSet.Add returns false for an id already present, so each ancestor is queued
               // at most once across all levels.
               if (visited.Add(r.ParentId))
               {
                  newParents.Add(r);
               }
            }
         }

         // Reached only when no relation on this level had geometries: an empty level ends the
         // search, and any other level moves on to the next one.
         if (parents.Count == 0)
         {
            return new List<IGeoObject>();
         }

         return SearchParentsForGeometries(newParents, visited);
      }

      /// <summary>
      /// Combines the ITable from a GIS source with the requested data from the Intrasis database
      /// </summary>
      /// <param name="table">GISTable that is a list of information on what information we want from the Intrasis database</param>
      /// <param name="baseTable">The ITable, in practice always a shapefile, from the GIS source</param>
      /// <param name="publicIdTable">If we are working on a master class table, an extra table containing Intrasis data from the master class</param>
      /// <param name="geoObjIdTable">If we are working on a master class table, an extra table containing GeoObject data from the master class</param>
      /// <param name="slObjects">A SortedList that maps the object id of the base Shapefile table to an IObject from the Databse</param>
      public static TableSource CombineTables(IDbSession dbSession, GISTable table, ITable baseTable, ITable publicIdTable, ITable geoObjIdTable, SortedList<int, IObject> slObjects)
      {
         // Works in two phases. First it lays out the output columns in a fixed order: the base
         // fields, the calculated geometry fields, the publicIdTable and geoObjIdTable fields
         // without their key columns, then the relation, info group and parent relation fields.
         // Then it copies each base row into a new shapefile or table and fills the extra columns.
         // The copy loop writes the first blocks through a running position counter, so layout
         // order and write order must match. Any exception is logged and gives null.
         try
         {
            TableSource baseSrcTable = baseTable as TableSource;
            // n is the number of decimals kept for copied doubles and every calculated value; with
            // n = 3, 12.34567 is stored as 12.346.
            var n = 3;
            var geoProjection = baseSrcTable?.Shapefile?.GeoProjection;

            var calculatedFields = new List<string>();

            /////////////////////
            //Geometry calculated fields
            if (table.TableFieldProperties.NCoordinate.IsVisible && table.GisTableData.Table.FindField(TableFieldKeys.NCoordinate) == -1)
            {
               calculatedFields.Add(table.TableFieldProperties.NCoordinate.Name);
            }
            if (table.TableFieldProperties.ECoordinate.IsVisible && table.GisTableData.Table.FindField(TableFieldKeys.ECoordinate) == -1)
            {
               calculatedFields.Add(table.TableFieldProperties.ECoordinate.Name);
            }
            if (table.TableFieldProperties.MaxHeight.IsVisible)
            {
               calculatedFields.Add(table.TableFieldProperties.MaxHeight.Name);
            }
            if (table.TableFieldProperties.MinHeight.IsVisible)
            {
               calculatedFields.Add(table.TableFieldProperties.MinHeight.Name);
            }
            if (table.TableFieldProperties.Area.IsVisible)
            {
               calculatedFields.Add(table.TableFieldProperties.Area.Name);
            }
            if (table.TableFieldProperties.LengthPerimeter.IsVisible)
            {
               calculatedFields.Add(table.TableFieldProperties.LengthPerimeter.Name);
            }

            // GeoInfoDerivedFrom
            TableField geoInfoTableField = table.TableFieldProperties.GeoInfoDerivedFrom;
            if (geoInfoTableField != null && geoInfoTableField.IsVisible)
            {
               calculatedFields.Add(table.TableFieldProperties.GeoInfoDerivedFrom.Name);
            }

            var fields = new List<GisTableField>();
            if (fields == null)
            {
               throw new ApplicationException("Failed to cast Fields to IFieldsEdit!");
            }
            // d)
            var nonEditableFields = new HashSet<int>();
            // Every base field keeps its index in the new layout. Double fields are recorded by
            // index so the copy loop rounds their values to n decimals (case b), while all other
            // fields are copied as they are (case a).
            for (int i = 0; i < baseTable.NumFields; i++)
            {
               var fld = baseTable.get_Field(i);
               if (fld.Type == FieldType.DOUBLE_FIELD)
               {
                  nonEditableFields.Add(i);
               }
               fields.Add(new GisTableField(fld));
            }

            // calcDone switches on the calculated-field step of the copy loop, and
            // hasParentRelations the parent relation step.
            bool calcDone = false;
            bool hasParentRelations = false;

            // Each index stays -1 when its column is not added, and every later step tests it
            // against -1 before writing.
            int ncoord = -1,
               ecoord = -1,
               maxH = -1,
               minH = -1,
               area = -1,
               perim = -1,
               geoObjectDerivedFrom = -1;

            // Calculated columns are appended right after the base fields in the order north,
            // east, max height, min height, area, perimeter, derived-from; a result of -1 from
            // AddFieldIfWanted means that field was not requested, and calcDone is true when at
            // least one was added.
            if (calculatedFields.Count > 0)
            {
               //Geometry fields
               ncoord = GISTable.AddFieldIfWanted(ref fields, calculatedFields, TableFieldKeys.NCoordinate, translations.Strings.NCoordinate, FieldType.DOUBLE_FIELD);
               ecoord = GISTable.AddFieldIfWanted(ref fields, calculatedFields, TableFieldKeys.ECoordinate, translations.Strings.ECoordinate, FieldType.DOUBLE_FIELD);
               maxH = GISTable.AddFieldIfWanted(ref fields, calculatedFields, TableFieldKeys.MaxHeight, translations.Strings.MaxHeight, FieldType.DOUBLE_FIELD);
               minH = GISTable.AddFieldIfWanted(ref fields, calculatedFields, TableFieldKeys.MinHeight, translations.Strings.MinHeight, FieldType.DOUBLE_FIELD);
               area = GISTable.AddFieldIfWanted(ref fields, calculatedFields, TableFieldKeys.Area, translations.Strings.Area, FieldType.DOUBLE_FIELD);
               perim = GISTable.AddFieldIfWanted(ref fields, calculatedFields, TableFieldKeys.LengthPerimeter, translations.Strings.LengthPerimeter, FieldType.DOUBLE_FIELD);
               // optinal
               geoObjectDerivedFrom = GISTable.AddFieldIfWanted(ref fields, calculatedFields, TableFieldKeys.GeoInfoDerivedFrom, translations.Strings.GeoInfoDerivedFrom, FieldType.STRING_FIELD);

               calcDone = ncoord != -1 || ecoord != -1 || maxH != -1 || minH != -1 || area != -1 || perim != -1 || geoObjectDerivedFrom != -1;
            }

            // The PublicId side table's columns follow, without its PublicId key; the copy loop
            // writes them through the running position in this same order, right after the
            // calculated block.
            if (publicIdTable != null)
            {
               for (int i = 0; i < publicIdTable.NumFields; i++)
               {
                  var fld = publicIdTable.get_Field(i);
                  if (fld.Name != TableFieldKeys.PublicId)
                  {
                     int idx = fields.Count;
                     fields.Add(new GisTableField(fld));
                     Kernel32.DebugLog("PubId Name: {0}, Alias: {1}, Idx: {2}  ({3})", fld.Name, fld.Alias, idx, fields.Count - 1);                  
                  }
               }
            }

            // Likewise for the GeoObjectId-keyed table, without its GeoObjectId column; these
            // columns follow those of the PublicId table.
            if (geoObjIdTable != null)
            {
               for (int i = 0; i < geoObjIdTable.NumFields; i++)
               {
                  var fld = geoObjIdTable.get_Field(i);
                  if (fld.Name != TableFieldKeys.GeoObjectId)
                  {
                     fields.Add(new GisTableField(fld));
                  }
               }
            }


            // Relation columns are grouped per RelationTableFields entry, and each RelField
            // records its output column index, so the fill step writes them by index instead of by
            // position. Labels combine the class name with the relation's child text, keys come
            // from TableFieldKeys, and a group's list is created on its first use.
            var fieldDict = new SortedList<RelationTableFields, List<RelField>>();
            if (table.TableFieldProperties.RelationFields != null)
            {
               foreach (RelationTableFields rtfs in table.TableFieldProperties.RelationFields)
               {
                  string cname = dbSession.DbFacade.Get<IClassDef>(rtfs.ClassDefId).Name;
                  string relname = dbSession.DbFacade.Get<IRelationDef>(rtfs.RelationDefId).ChildText;

                  if (rtfs.Id != null && rtfs.Id.IsVisible)
                  {
                     string label = string.Format(translations.Strings._0_1_IdS, cname, relname);
                     string newKey = TableFieldKeys.GetRelIdKey(rtfs.RelationDefId, rtfs.ClassDefId);
                     int fldIdx = GISTable.AddField(ref fields, newKey, label, FieldType.STRING_FIELD);
                     if (!fieldDict.ContainsKey(rtfs))
                     {
                        fieldDict.Add(rtfs, new List<RelField>());
                     }

                     fieldDict[rtfs].Add(new RelField(fldIdx, rtfs.Id, rtfs));
                  }

                  if (rtfs.Name != null && rtfs.Name.IsVisible)
                  {
                     // the Name field
                     string label = string.Format(translations.Strings._0_1_Name, cname, relname);
                     string newKey = TableFieldKeys.GetRelNameKey(rtfs.RelationDefId, rtfs.ClassDefId);
                     int fldIdx = GISTable.AddField(ref fields, newKey, label, FieldType.STRING_FIELD);
                     if (!fieldDict.ContainsKey(rtfs))
                     {
                        fieldDict.Add(rtfs, new List<RelField>());
                     }

                     fieldDict[rtfs].Add(new RelField(fldIdx, rtfs.Name, rtfs));
                  }

                  if (rtfs.Subclass != null && rtfs.Subclass.IsVisible)
                  {
                     // and the Subclass
                     string label = string.Format(translations.Strings._0_1_Subclass, cname, relname);
                     string newKey = TableFieldKeys.GetRelSubclassKey(rtfs.RelationDefId, rtfs.ClassDefId);
                     int fldIdx = GISTable.AddField(ref fields, newKey, label, FieldType.STRING_FIELD);
                     if (!fieldDict.ContainsKey(rtfs))
                     {
                        fieldDict.Add(rtfs, new List<RelField>());
                     }

                     fieldDict[rtfs].Add(new RelField(fldIdx, rtfs.Subclass, rtfs));
                  }

                  // Class Attributes
                  foreach (var atf in rtfs.ClassAttributes.Where(clsAttr => clsAttr.Value.IsVisible))
                  {
                     TableField tableField = atf.Value;
                     int atfMetaId = atf.Key;

                     var attrDef = dbSession.DbFacade.Get<IAttributeDef>(atfMetaId);
                     string colName = $"{cname} ({relname}) {attrDef.Label}";
                     GisTableField requestedField = new GisTableField(tableField.Name, colName, tableField.DataType.ToFieldType());
                     int tableIndex = fields.Count;
                     fields.Add(requestedField);
                     if (!fieldDict.ContainsKey(rtfs))
                     {
                        fieldDict.Add(rtfs, new List<RelField>());
                     }

                     fieldDict[rtfs].Add(new RelField(tableIndex, atfMetaId, atf.Value, rtfs));
                  }

                  //subclass attributes
                  foreach (var csAttrLst in rtfs.SubclassAttributesList.Where(attributesList => attributesList.Value.Any(clsAttr=>clsAttr.Value.IsVisible)))
                  {
                     int csDefId = csAttrLst.Key;
                     var pr = dbSession.DbFacade.Get<ISubClassDef>(csDefId).Name;


                     foreach (var atf in csAttrLst.Value.Where(subClsAttr => subClsAttr.Value.IsVisible))
                     {
                        TableField tableField = atf.Value;
                        int atfMetaId = atf.Key;

                        var attrDef = dbSession.DbFacade.Get<IAttributeDef>(atfMetaId);
                        string colName = $"{cname} - {pr} ({relname}) {attrDef.Label}";
                        GisTableField requestedField = new GisTableField(tableField.Name, colName, tableField.DataType.ToFieldType());
                        int tableIndex = fields.Count;
                        fields.Add(requestedField);
                        if (!fieldDict.ContainsKey(rtfs))
                        {
                           fieldDict.Add(rtfs, new List<RelField>());
                        }

                        fieldDict[rtfs].Add(new RelField(tableIndex, atfMetaId, atf.Value, rtfs));
                     }
                  }

               }
            }

            // Info group relation columns are laid out the same way, keyed by info group and
            // relation definition, with optional id, class and subclass columns.
            var infoGroupFieldDict = new SortedList<InfoGroupRelationTableFields, List<RelField>>();
            if (table.TableFieldProperties.InfoGroupRelationFields != null)
            {
               foreach (InfoGroupRelationTableFields ingrptf in table.TableFieldProperties.InfoGroupRelationFields)
               {
                  string infoGrpName = dbSession.DbFacade.Get<IInfoGroupDef>(ingrptf.InfoGroupId).Definition.Name;
                  string relName = dbSession.DbFacade.Get<IRelationDef>(ingrptf.RelationDefId).ChildText;

                  if (ingrptf.Id != null && ingrptf.Id.IsVisible)
                  {
                     string newKey = TableFieldKeys.GetInfoGroupRelIdKey(ingrptf.InfoGroupId, ingrptf.RelationDefId);
                     string label = string.Format(translations.Strings.InfoGroup_0_1_idS, infoGrpName, relName);
                     int fldIdx = GISTable.AddField(ref fields, newKey, label, FieldType.STRING_FIELD);
                     if (!infoGroupFieldDict.ContainsKey(ingrptf))
                     {
                        infoGroupFieldDict.Add(ingrptf, new List<RelField>());
                     }

                     infoGroupFieldDict[ingrptf].Add(new RelField(fldIdx, ingrptf.Id, ingrptf));
                  }

                  if (ingrptf.Class != null && ingrptf.Class.IsVisible)
                  {
                     // and the Class
                     string newKey = TableFieldKeys.GetInfoGroupRelClassKey(ingrptf.InfoGroupId, ingrptf.RelationDefId);
                     string label = string.Format(translations.Strings.InfoGroup_0_1_class, infoGrpName, relName);
                     int fldIdx = GISTable.AddField(ref fields, newKey, label, FieldType.STRING_FIELD);
                     if (!infoGroupFieldDict.ContainsKey(ingrptf))
                     {
                        infoGroupFieldDict.Add(ingrptf, new List<RelField>());
                     }

                     infoGroupFieldDict[ingrptf].Add(new RelField(fldIdx, ingrptf.Class, ingrptf));
                  }

                  if (ingrptf.SubClass != null && ingrptf.SubClass.IsVisible)
                  {
                     // and the SubClass
                     string newKey = TableFieldKeys.GetInfoGroupRelSubclassKey(ingrptf.InfoGroupId, ingrptf.RelationDefId);
                     string label = string.Format(translations.Strings.InfoGroup_0_1_subclass, infoGrpName, relName);
                     int fldIdx = GISTable.AddField(ref fields, newKey, label, FieldType.STRING_FIELD);
                     if (!infoGroupFieldDict.ContainsKey(ingrptf))
                     {
                        infoGroupFieldDict.Add(ingrptf, new List<RelField>());
                     }

                     infoGroupFieldDict[ingrptf].Add(new RelField(fldIdx, ingrptf.SubClass, ingrptf));
                  }
               }
            }

            // Parent relation columns come last. The same field can appear in several parent
            // relations, so a repeated name or alias receives a counter suffix, and the renamed
            // name and alias are stored back into the TableField objects themselves.
            var parentRelationMap = new List<ParentRelationField>();
            if (table.TableFieldProperties.ParentRelations.Count > 0)
            {
               var parentRelations = table.TableFieldProperties.ParentRelations;
               var m_spnTableParentsMetaId = new Dictionary<string, int>();
               var m_spnTableParentsAlias = new Dictionary<string, int>();
               foreach (var parentRelation in parentRelations)
               {
                  foreach (var tableField in parentRelation.Fields)
                  {
                     var colName = tableField.Name;
                     var alias = tableField.Alias;
                     int prfCount = -1;
                     // Example: the first use of name K with alias A is recorded with count 0 and
                     // kept as is. The second finds K with count 0; the alias lookup is then
                     // skipped, so prfCount stays -1, maxCount is 1 and the column becomes K_1
                     // with alias "A (1)". A third use gives K_2 and "A (2)", since the counters
                     // stay keyed by the original name and alias.
                     if (m_spnTableParentsMetaId.TryGetValue(tableField.Name, out int tpfMetaCount) || m_spnTableParentsAlias.TryGetValue(tableField.Alias, out prfCount))
                     {
                        var maxCount = Math.Max(tpfMetaCount, prfCount) + 1;
                        colName = $"{tableField.Name}_{maxCount}";
                        alias = $"{tableField.Alias} ({maxCount})";

                        m_spnTableParentsMetaId[tableField.Name] = maxCount;
                        m_spnTableParentsAlias[tableField.Alias] = maxCount;

                        tableField.Name = colName;
                        tableField.Alias = alias;
                     }
                     else
                     {
                        m_spnTableParentsMetaId.Add(tableField.Name, 0);
                        m_spnTableParentsAlias.Add(tableField.Alias, 0);
                     }

                     var fldIdx = GISTable.AddField(ref fields, colName, alias, tableField.DataType.ToFieldType());
                     Kernel32.DebugLog($"ParentRelations AddField({tableField.Name}, {tableField.Alias}) idx: {fldIdx}");
                     var prf = new ParentRelationField(parentRelation, tableField, fldIdx);
                     // Names starting with _RId_ mark id fields; in the fill step such a field
                     // moves the search start up to the parents it found.
                     prf.IdField = tableField.Name.StartsWith("_RId_");
                     // The relation field type is read from the name, taking the text from index 1
                     // up to and including the next underscore, so "_RId_12" gives "RId_";
                     // attribute fields also get their attribute meta id parsed from the key.
                     var keySplit = tableField.Name.IndexOf('_', 1);
                     prf.RelationFieldType = TableFieldKeys.RelationFieldTypeExtension.FromString(tableField.Name.Substring(1, keySplit));
                     if (prf.RelationFieldType == TableFieldKeys.RelationFieldType.RelClassAttribute &&
                         TableFieldKeys.IsRelClassAttributeKey(prf.Field.Name, out var relationDefMetaId, out var classDefMetaId, out int attrMetaId))
                     {
                        prf.AttributeMetaId = attrMetaId;
                     }
                     else if (prf.RelationFieldType == TableFieldKeys.RelationFieldType.RelSubclassAttribute &&
                              TableFieldKeys.IsRelSubclassAttributeKey(prf.Field.Name, out classDefMetaId, out relationDefMetaId, out int subclassDefMetaId, out attrMetaId))
                     {
                        prf.AttributeMetaId = attrMetaId;
                     }

                     parentRelationMap.Add(prf);
                  }
               }

               // True only when at least one parent relation field was added.
               hasParentRelations = parentRelationMap.Count > 0;
            }

            // The side tables are indexed by key so each base row finds its match directly. Every
            // entry holds the full row, key column included, and the key is converted with
            // Convert.ToInt32; a key repeated in two rows makes SortedList.Add throw, which the
            // outer handler logs before returning null.
            SortedList<int, List<object>> publicIdTableList = null;
            if (publicIdTable != null)
            {
               publicIdTableList = new SortedList<int, List<object>>();
               var idArray = publicIdTable.FindField(TableFieldKeys.PublicId);
               Kernel32.DebugLog("PublicIdTable.RowCount: {0}", publicIdTable.NumRows);
               for (int r = 0; r < publicIdTable.NumRows; r++)
               {
                  var row = Convert.ToInt32(publicIdTable.get_CellValue(idArray, r));
                  var values = new List<object>();
                  for (int c = 0; c < publicIdTable.NumFields; c++)
                  {
                     values.Add(publicIdTable.get_CellValue(c, r));
                  }

                  publicIdTableList.Add(row, values);
               }
            }

            SortedList<int, List<object>> geoObjectIdTableList = null;
            if (geoObjIdTable != null)
            {
               geoObjectIdTableList = new SortedList<int, List<object>>();
               var idArray = geoObjIdTable.FindField(TableFieldKeys.GeoObjectId);
               Kernel32.DebugLog("GeoObjectIdTable.RowCount: {0}", geoObjIdTable.NumRows);
               for (int r = 0; r < geoObjIdTable.NumRows; r++)
               {
                  var row = Convert.ToInt32(geoObjIdTable.get_CellValue(idArray, r));
                  var values = new List<object>();
                  for (int c = 0; c < geoObjIdTable.NumFields; c++)
                  {
                     values.Add(geoObjIdTable.get_CellValue(c, r));
                  }

                  geoObjectIdTableList.Add(row, values);
               }
            }


            GC.Collect();

            try
            {
               // The key is "MasterClass_" plus a GUID in its 32-digit form when the base has a
               // shapefile and "MasterTable_" plus one otherwise, so every call gets a distinct
               // key. If baseTable is not a TableSource, baseSrcTable is null, this line throws,
               // and the handler below logs it so the method returns null.
               string tableName = ((baseSrcTable.Shapefile != null ? "MasterClass" : "MasterTable") + "_" + Guid.NewGuid().ToString("N"));
               IShapefile shp = null;
               ITable t;
               // A shapefile base gets a shapefile target of the same shape type, with a clone of
               // the base projection when that projection is set and not empty; a plain table base
               // gets a plain table.
               if (baseSrcTable.Shapefile != null)
               {
                  shp = MakeEmptyShapefile(fields, tableName, baseSrcTable.Shapefile.ShapefileType);
                  if (baseSrcTable.Shapefile.GeoProjection != null && !baseSrcTable.Shapefile.GeoProjection.IsEmpty)
                     shp.GeoProjection = baseSrcTable.Shapefile.GeoProjection.Clone();
                  t = shp.Table;
               }
               else
               {
                  t = MakeEmptyTable(fields, tableName);
               }


               // Field counts and key column indexes are read once before the loop. The base
               // PublicId column is looked up by key and, failing that, by the translated id
               // label; when neither exists, publicId is -1 for every row.
               int tableFieldCount = baseTable.NumFields;
               int publicIdTableFieldCount = publicIdTable != null ? publicIdTable.NumFields : 0;
               int geoObjectFieldCount = geoObjIdTable != null ? geoObjIdTable.NumFields : 0;
               var baseTablePublicIdIdx = baseTable.FindField(TableFieldKeys.PublicId);
               if (baseTablePublicIdIdx == -1) baseTablePublicIdIdx = baseTable.FindField(translations.Strings.IntrasisId);
               var pubIdTblIdIdx = publicIdTable?.FindField(TableFieldKeys.PublicId) ?? -1;
               var baseGeoObjIdTblIdx = baseTable.FindField(TableFieldKeys.GeoObjectId);
               var gOIDTblIdIdx = geoObjIdTable?.FindField(TableFieldKeys.GeoObjectId) ?? -1;

               // The geometries built for the calculations carry SRID 0; only lengths, areas,
               // heights and mean points are read from them.
               int srid = 0;

               // One output row per base row. pos tracks the next column for the blocks written in
               // layout order: base fields, calculated fields, then side table fields.
               for (int shapeIdx = 0; shapeIdx < baseTable.NumRows; ++shapeIdx)
               {
                  int pos = 0;

                  Shape copiedShape = baseSrcTable.Shapefile?.get_Shape(shapeIdx);
                  int insertRow = -1;
                  NetTopologySuite.Geometries.Geometry geometry = null;
                  // With a shape, the shape itself is added to the target shapefile, which creates
                  // the row, and an NTS geometry is built from it for the calculations; an
                  // exception from EditAddShape is only logged and leaves insertRow at -1. Without
                  // a shapefile a blank row is inserted through EditInsertRow, which reports its
                  // index in insertRow.
                  if (copiedShape != null)
                  {
                     geometry = copiedShape?.ToGeometry(srid);
                     try
                     {
                        insertRow = shp.EditAddShape(copiedShape);
                     }
                     catch (Exception e)
                     {
                        Kernel32.DebugLog(e.ToString());
                     }
                  }
                  else
                  {
                     t.EditInsertRow(ref insertRow);
                  }

                  // The row's public id links it to slObjects, which maps public ids to the
                  // database objects, and to the PublicId side table.
                  int publicId = baseTablePublicIdIdx!=-1 ? Convert.ToInt32(baseTable.CellValue[baseTablePublicIdIdx, shapeIdx]) : -1;

                  // Intrasis PublicID & GeoObject
                  for (int ii = 0; ii < tableFieldCount; ++ii)
                  {
                     // Base cells go to the same column index. pos advances on every field in both
                     // branches, so after this loop it equals the base field count.
                     var baseTableCellValue = baseTable.CellValue[ii, shapeIdx];

                     // a)
                     if (!nonEditableFields.Contains(pos))
                     {
                        // A null cell is written as DBNull.Value.
                        t.EditCellValue(pos++, insertRow, baseTableCellValue ?? DBNull.Value);
                     }
                     // b)
                     else
                     {
                        // Make sure we remove whitespace that the value might be only whitespace.
                        if (string.IsNullOrWhiteSpace(baseTableCellValue?.ToString()))
                        {
                           t.EditCellValue(pos++, insertRow, DBNull.Value);
                        }
                        else
                        {
                           t.EditCellValue(pos++, insertRow, Math.Round(Convert.ToDouble(baseTableCellValue), n));
                        }
                     }
                  }

                 

                  // Calculated Geometry-based Intrasis fields
                  // i added a bool calcDone just to refactor the code, there is no other point to it
                  if (calcDone)
                  {
                     // The calculated block has two sources. A row with its own geometry computes
                     // from that geometry, and calculatedIndexes records the columns it filled.
                     // When the derived-from column is wanted or there was no geometry, the row's
                     // database object and its linked geo objects fill what remains; if neither
                     // applies, the remaining columns are set to null.
                     bool valuesSet = false;
                     var calculatedIndexes = new List<int>();

                     // Shape type fields
                     if (geometry != null)
                     {
                        // The mean point is computed once and shared by both coordinate columns:
                        // its Y goes to north and its X to east, and an empty point gives null.
                        var meanPoint = (ncoord != -1 || ecoord != -1)
                           ? geometry.ToMeanPoint()
                           : null; // Calculate only if needed (This is a heavy calculation)


                        if (ncoord != -1)
                        {
                           if (meanPoint != null && !meanPoint.IsEmpty)
                           {
                              t.EditCellValue(ncoord, insertRow, Math.Round(meanPoint.Y, n));
                           }
                           else
                           {
                              t.EditCellValue(ncoord, insertRow, null);
                           }

                           pos++;
                           calculatedIndexes.Add(ncoord);
                        }

                        if (ecoord != -1)
                        {
                           if (meanPoint != null && !meanPoint.IsEmpty)
                           {
                              t.EditCellValue(ecoord, insertRow, Math.Round(meanPoint.X, n));
                           }
                           else
                           {
                              t.EditCellValue(ecoord, insertRow, null);
                           }

                           pos++;
                           calculatedIndexes.Add(ecoord);
                        }

                        // Heights are written only for shape types with Z values; a 2D shape gets
                        // null in both height columns.
                        if (maxH != -1)
                        {
                           if (copiedShape.ShapeType.HaveZ())
                           {
                              t.EditCellValue(maxH, insertRow, Math.Round(geometry.GetMaxZ(), n));
                           }
                           else
                           {
                              t.EditCellValue(maxH, insertRow, null);
                           }
                           pos++;
                           calculatedIndexes.Add(maxH);
                        }

                        if (minH != -1)
                        {
                           if (copiedShape.ShapeType.HaveZ())
                           {
                              t.EditCellValue(minH, insertRow, Math.Round(geometry.GetMinZ(), n));
                           }
                           else
                           {
                              t.EditCellValue(minH, insertRow, null);
                           }

                           pos++;
                           calculatedIndexes.Add(minH);
                        }

                        // The perimeter column receives the geometry length and the area column
                        // its absolute area, both rounded to n decimals; a point has length and
                        // area 0.
                        if (perim != -1)
                        {
                           t.EditCellValue(perim, insertRow, Math.Round(geometry.Length, n));
                           pos++;
                           calculatedIndexes.Add(perim);
                        }

                        if (area != -1)
                        {
                           t.EditCellValue(area, insertRow, Math.Round(Math.Abs(geometry.Area), n));
                           pos++;
                           calculatedIndexes.Add(area);
                        }

                        // A shape fills every geometric column, so only the derived-from column,
                        // which needs database objects, keeps the fallback step below active.
                        valuesSet = geoObjectDerivedFrom == -1;
                     }

                     // Fallback through the database object with this public id: its own linked
                     // geometries or, when it has none, those of the nearest ancestor level found
                     // by SearchParentsForGeometries. Columns already computed from the shape are
                     // skipped through calculatedIndexes.
                     if (!valuesSet && slObjects != null && slObjects.TryGetValue(publicId, out var currObj))
                     {
                        List<IGeoObject> geoObjects = currObj.GeoRels.Select(gr => gr.GeoObject).Where(go => go.Geometry != null).ToList();
                        int num = geoObjects.Count();
                        if (num == 0)
                        {
                           // let's search the tree until we have at least one geometry we can use....
                           geoObjects = SearchParentsForGeometries(currObj.Parent);
                           num = geoObjects.Count();
                        }
                        var meanPoint = num > 0 && (ncoord != -1 || ecoord != -1) ? geoObjects.ToMeanPoint() : null;

                        if (ncoord != -1 && !calculatedIndexes.Contains(ncoord))
                        {
                           if (meanPoint != null && !meanPoint.IsEmpty)
                           {
                              t.EditCellValue(ncoord, insertRow, Math.Round(meanPoint.Y, n));
                           }
                           else
                           {
                              t.EditCellValue(ncoord, insertRow, null);
                           }

                           pos++;
                        }

                        if (ecoord != -1 && !calculatedIndexes.Contains(ecoord))
                        {
                           if (meanPoint != null && !meanPoint.IsEmpty)
                           {
                              t.EditCellValue(ecoord, insertRow, Math.Round(meanPoint.X, n));
                           }
                           else
                           {
                              t.EditCellValue(ecoord, insertRow, null);
                           }

                           pos++;
                        }

                        if (maxH != -1 && !calculatedIndexes.Contains(maxH))
                        {
                           // Height rule by count: no geometry gives null; one geometry gives the
                           // highest Z of its coordinates, or 0.0 when it has none; several give
                           // the highest Z over all geometries with coordinates, or 0.0 when none
                           // has any. Example: geometries with Z values from 10 to 12 and from 8
                           // to 15 give 15.
                           if (num == 0)
                           {
                              t.EditCellValue(maxH, insertRow, null);
                           }
                           else if (num == 1)
                           {
                              if (geoObjects[0].Geometry.Coordinates.Length != 0)
                              {
                                 double maxZ = geoObjects[0].Geometry.Coordinates.Max(coordinate => coordinate.Z);
                                 t.EditCellValue(maxH, insertRow, Math.Round(maxZ, n));
                              }
                              else
                              {
                                 t.EditCellValue(maxH, insertRow, 0.0);
                              }
                           }
                           else
                           {
                              var geoObjectsWithGeoCoords = geoObjects.Where(go => go.Geometry.Coordinates.Length != 0).ToList();
                              if (geoObjectsWithGeoCoords.Count != 0)
                              {
                                 double maxZ = geoObjectsWithGeoCoords.Max(go => go.Geometry.Coordinates.Max(coordinate => coordinate.Z));
                                 t.EditCellValue(maxH, insertRow, Math.Round(maxZ, n));
                              }
                              else
                              {
                                 t.EditCellValue(maxH, insertRow, 0.0);
                              }
                           }

                           pos++;
                        }

                        if (minH != -1 && !calculatedIndexes.Contains(minH))
                        {
                           // Mirror of the maximum rule using the lowest Z; with the same two
                           // geometries the result is 8.
                           if (num == 0)
                           {
                              t.EditCellValue(minH, insertRow, null);
                           }
                           else if (num == 1)
                           {
                              if (geoObjects[0].Geometry.Coordinates.Length != 0)
                              {
                                 double minZ = geoObjects[0].Geometry.Coordinates.Min(coordinate => coordinate.Z);
                                 t.EditCellValue(minH, insertRow, Math.Round(minZ, n));
                              }
                              else
                              {
                                 t.EditCellValue(minH, insertRow, 0.0);
                              }
                           }
                           else
                           {
                              var geoObjectsWithGeoCoords = geoObjects.Where(go => go.Geometry.Coordinates.Length != 0).ToList();
                              if (geoObjectsWithGeoCoords.Count != 0)
                              {
                                 double minZ = geoObjectsWithGeoCoords.Min(go => go.Geometry.Coordinates.Min(coordinate => coordinate.Z));
                                 t.EditCellValue(minH, insertRow, Math.Round(minZ, n));
                              }
                              else
                              {
                                 t.EditCellValue(minH, insertRow, 0.0);
                              }
                           }

                           pos++;
                        }

                        if (perim != -1 && !calculatedIndexes.Contains(perim))
                        {
                           // Perimeter needs at least one line or polygon among the geometries,
                           // otherwise null. One geometry gives its length and several give the
                           // sum of all lengths, where points add 0. Example: polygons with
                           // perimeters 40 and 12.5 give 52.5.
                           if (num == 0 || !geoObjects.Any(go => go.Geometry.OgcGeometryType == OgcGeometryType.LineString || go.Geometry.OgcGeometryType == OgcGeometryType.Polygon || go.Geometry.OgcGeometryType == OgcGeometryType.MultiLineString || go.Geometry.OgcGeometryType == OgcGeometryType.MultiPolygon))
                           {
                              t.EditCellValue(perim, insertRow, null);
                           }
                           else if (num == 1)
                           {
                              t.EditCellValue(perim, insertRow, Math.Round(geoObjects[0].Geometry.Length, n));
                           }
                           else
                           {
                              var sum = geoObjects.Sum(go => go.Geometry.Length);
                              t.EditCellValue(perim, insertRow, Math.Round(sum, n));
                           }

                           pos++;
                        }

                        if (area != -1 && !calculatedIndexes.Contains(area))
                        {
                           // Area needs at least one polygon, otherwise null; with several
                           // geometries only polygon areas are summed, so areas 100 and 25.5 give
                           // 125.5.
                           if (num == 0 || !geoObjects.Any(go => go.Geometry.OgcGeometryType == OgcGeometryType.Polygon || go.Geometry.OgcGeometryType == OgcGeometryType.MultiPolygon))
                           {
                              t.EditCellValue(area, insertRow, null);
                           }
                           else if (num == 1)
                           {
                              t.EditCellValue(area, insertRow, Math.Round(geoObjects[0].Geometry.Area, n));
                           }
                           else
                           {
                              var sum = geoObjects.Where(go => go.Geometry.OgcGeometryType == OgcGeometryType.Polygon || go.Geometry.OgcGeometryType == OgcGeometryType.MultiPolygon).Sum(go => go.Geometry.Area);
                              t.EditCellValue(area, insertRow, Math.Round(sum, n));
                           }

                           pos++;
                        }

                        // Lists the distinct GeoObjectParentPublicId values of the geometries
                        // used, joined by ", " such as "12, 15"; no geometries give an empty
                        // string.
                        if (geoObjectDerivedFrom != -1)
                        {
                           var derivedFrom = string.Empty;

                           if (num != 0)
                           {
                              derivedFrom = string.Join(", ", geoObjects.Select(ggo => ggo.GeoObjectParentPublicId).Distinct());
                           }

                           t.EditCellValue(geoObjectDerivedFrom, insertRow, derivedFrom);
                           pos++;
                        }

                        valuesSet = true;
                     }

                     // If nothing else was found, set fields to null
                     if (!valuesSet)
                     {
                        if (ncoord != -1 && !calculatedIndexes.Contains(ncoord))
                        {
                           t.EditCellValue(ncoord, insertRow, null!);
                           pos++;
                        }

                        if (ecoord != -1 && !calculatedIndexes.Contains(ecoord))
                        {
                           t.EditCellValue(ecoord, insertRow, null!);
                           pos++;
                        }

                        if (maxH != -1 && !calculatedIndexes.Contains(maxH))
                        {
                           t.EditCellValue(maxH, insertRow, null!);
                           pos++;
                        }

                        if (minH != -1 && !calculatedIndexes.Contains(minH))
                        {
                           t.EditCellValue(minH, insertRow, null!);
                           pos++;
                        }

                        if (perim != -1 && !calculatedIndexes.Contains(perim))
                        {
                           t.EditCellValue(perim, insertRow, null!);
                           pos++;
                        }

                        if (area != -1 && !calculatedIndexes.Contains(area))
                        {
                           t.EditCellValue(area, insertRow, null!);
                           pos++;
                        }

                        if (geoObjectDerivedFrom != -1)
                        {
                           t.EditCellValue(geoObjectDerivedFrom, insertRow, null!);
                           pos++;
                        }
                     }
                  }

                  // Values from parent relations
                  if (hasParentRelations && slObjects != null && slObjects.TryGetValue(publicId, out var childObj))
                  {
                     var currentObjects = new List<IObject> { childObj };
                     foreach (var parentRelation in table.TableFieldProperties.ParentRelations)
                     {
                        var foundParents = new List<IObject>();
                        foreach (var prf in parentRelationMap.Where(field => field.Guid == parentRelation.Id))
                        {
                           var hsFoundParents = new HashSet<int>();
                           // Clearing the static visited set makes this field's search start
                           // fresh; FindParentsOfClass creates a new set on its first call.
                           _findParentObjectIds = null;
                           try
                           {
                              foreach (var currentObject in currentObjects)
                              {
                                 var parents = FindParentsOfClass(currentObject, prf.ParentRelation.ParentId, parentRelation.RelationIds, ref hsFoundParents);
                                 foundParents.AddRange(parents);
                              }
                           }
                           catch (Exception e)
                           {
                              Kernel32.DebugLog(e.ToString());
                              continue;
                           }

                           if (foundParents.Count == 0)
                           {
                              continue;
                           }

                           if (prf.IdField)
                           {
                              // After an id field, later fields search upward from the parents
                              // just found instead of from the row's object.
                              currentObjects = foundParents.ToList();
                           }

                           string fieldValue;
                           // Values are joined with ", " across all found parents, so ids 3 and 7
                           // give "3, 7"; subclass attribute fields receive no value here.
                           switch (prf.RelationFieldType)
                           {
                              case TableFieldKeys.RelationFieldType.RelSubclassAttribute:
                                 break;
                              case TableFieldKeys.RelationFieldType.RelId:
                                 fieldValue = string.Join(", ", foundParents.Select(o => o.PublicId.ToString()));
                                 t.EditCellValue(prf.Index, insertRow, fieldValue);
                                 break;
                              case TableFieldKeys.RelationFieldType.RelName:
                                 fieldValue = string.Join(", ", foundParents.Select(o => o.Name));
                                 t.EditCellValue(prf.Index, insertRow, fieldValue);
                                 break;
                              case TableFieldKeys.RelationFieldType.RelSubclass:
                                 fieldValue = string.Join(", ", foundParents.Select(o => o.SubClass != null ? o.SubClassName : translations.Strings.NoSubclass));
                                 t.EditCellValue(prf.Index, insertRow, fieldValue);
                                 break;
                              case TableFieldKeys.RelationFieldType.RelClassAttribute:
                                 switch (prf.Field.DataType)
                                 {
                                    case TableFieldDataType.Single:
                                    case TableFieldDataType.Double:
                                       // Numeric attributes keep only the first parent's value, 0
                                       // when it is null; long texts are decoded from RTF and
                                       // joined by line breaks, skipping blank ones; dates are
                                       // written in yyyy-MM-dd HH:mm:ss form.
                                       var firstValue = foundParents.Select(o => o.GetDecimalAttributeValue(prf.AttributeMetaId, true)).FirstOrDefault();
                                       t.EditCellValue(prf.Index, insertRow, firstValue ?? 0d);
                                       break;
                                    case TableFieldDataType.String:
                                       if (prf.Field.IsLongText)
                                       {
                                          var texts = new List<string>();
                                          foreach (var parentObj in foundParents)
                                          {
                                             var text = parentObj.GetStringAttributeValue(prf.AttributeMetaId, true, false);
                                             if (!string.IsNullOrWhiteSpace(text))
                                             {
                                                texts.Add(DbUtils.DecodeRTF(text, false, true, -1));
                                             }
                                          }
                                          fieldValue = texts.Count > 0 ? string.Join("\r\n", texts) : "";
                                       }
                                       else
                                       {
                                          fieldValue = string.Join(", ", foundParents.Select(o => o.GetStringAttributeValue(prf.AttributeMetaId, true, false)).ToArray());
                                       }
                                       t.EditCellValue(prf.Index, insertRow, fieldValue);
                                       break;
                                    case TableFieldDataType.Short:
                                    case TableFieldDataType.Int:
                                       fieldValue = string.Join(", ", foundParents.Select(o => o.GetIntAttributeValue(prf.AttributeMetaId, true)).ToArray());
                                       t.EditCellValue(prf.Index, insertRow, fieldValue);
                                       break;
                                    case TableFieldDataType.DateTime:
                                       fieldValue = string.Join(", ", foundParents.Select(o => o.GetDateTimeAttributeValue(prf.AttributeMetaId, true)?.ToString("yyyy-MM-dd HH:mm:ss")).ToArray());
                                       t.EditCellValue(prf.Index, insertRow, fieldValue);
                                       break;
                                    default:
                                       Kernel32.DebugLog($"Unsupported TableFieldDataType: {prf.Field.DataType}");
                                       break;
                                 }
                                 break;
                              default:
                                 Kernel32.DebugLog($"Unsupported RelationFieldType: {prf.RelationFieldType}");
                                 break;
                           }
                        }
                     }
                  }

                  // PublicId from other table
                  if (publicIdTableList != null)
                  {
                     var publicIdTableRow = publicIdTableList.GetValueOrDefault(publicId);
                     for (int cc = 0; cc < publicIdTableFieldCount; cc++)
                     {
                        if (cc != pubIdTblIdIdx)
                        {
                           try
                           {
                              t.EditCellValue(pos++, insertRow, publicIdTableRow?[cc]);
                           }
                           catch (Exception e)
                           {
                              Kernel32.DebugLog(e.ToString());
                           }
                        }
                     }
                  }

                  // GeoObjectId from other table
                  if (geoObjectIdTableList != null)
                  {
                     // Unlike the PublicId table, a missing GeoObjectId column or a missing row is
                     // an error: the exception ends the copy and the method logs it and returns
                     // null.
                     if (baseGeoObjIdTblIdx == -1)
                     {
                        throw new ApplicationException("Column GeoObjectId does not exist in the base table, join with GeoObjectIdTable can't be done!");
                     }

                     // Converted with Convert.ToInt32 to match the integer keys of the lookup
                     // built earlier.
                     int shpGeoObjectId = Convert.ToInt32(baseTable.CellValue[baseGeoObjIdTblIdx, shapeIdx]);
                     if (!geoObjectIdTableList.TryGetValue(shpGeoObjectId, out var geoObjIdTableRow))
                     {
                        throw new ApplicationException($"GeoObjectIdTable does not contain row for GeoObjectId: {shpGeoObjectId}");
                     }

                     for (int cc = 0; cc < geoObjectFieldCount; cc++)
                     {
                        if (cc != gOIDTblIdIdx)
                        {
                           try
                           {
                              t.EditCellValue(pos++, insertRow, geoObjIdTableRow[cc]);
                           }
                           catch (Exception e)
                           {
                              Kernel32.DebugLog(e.ToString());
                           }
                        }
                     }
                  }

                  // Relation columns are filled through their stored indexes. Parents are those
                  // reached through the object's parent relations that use the configured relation
                  // definition and lead to an object of the configured class.
                  if (slObjects != null && slObjects.ContainsKey(publicId))
                  {
                     var obj = slObjects[publicId];
                     foreach (var relFields in fieldDict.Keys)
                     {
                        var relationDefMetaId = relFields.RelationDefId;
                        var classDefMetaId = relFields.ClassDefId;
                        var parentRels = obj.Parent.Where(rel => rel.MetaId == relationDefMetaId && rel.Parent.ClassId == classDefMetaId).Select(rel => rel.Parent).ToList();

                        //something wrong with parent-child configuration if !toRel.Any(). Then get all values that exists and fill with null if missing.
                        if (!parentRels.Any())
                        {
                           // With no such parent, each column gets a value by its data type: 0.0
                           // for Double, an empty string for String and null for any other type.
                           foreach (var relField in fieldDict[relFields])
                           {
                              var type = relField.TableField.DataType;
                              switch (type) // We get the field data type via DataType created by the user.
                              {
                                 case TableFieldDataType.Double:
                                    t.EditCellValue(relField.Index, insertRow, 0.0);
                                    break;
                                 case TableFieldDataType.String:
                                    t.EditCellValue(relField.Index, insertRow, "");
                                    break;
                                 default:
                                    t.EditCellValue(relField.Index, insertRow, null);
                                    break;
                              }
                           }
                        }
                        else
                        {
                           // With several parents the id column lists all their ids joined by ",
                           // ", while name and subclass columns get "-1" and attribute columns the
                           // typed placeholder from GetObjectAttributeValues. With one parent they
                           // show its values, and a null attribute value falls back to the data
                           // type's default value.
                           bool multiRelation = parentRels.Count > 1;
                           var firstParent = parentRels.FirstOrDefault();
                           foreach (var relField in fieldDict[relFields])
                           {
                              if (relField.TableField.Name.IsRelIdKey(out var otherId, out int otherMetaId))
                              {
                                 var ids = string.Join(", ", parentRels.Select(o => o.PublicId.ToString()));
                                 t.EditCellValue(relField.Index, insertRow, ids);
                              }
                              else if (relField.TableField.Name.IsRelNameKey(out otherMetaId, out otherId))
                              {
                                 // firstParent exists here because parentRels has at least one
                                 // entry; a null name becomes an empty string.
                                 t.EditCellValue(relField.Index, insertRow, multiRelation ? "-1" : firstParent.Name ?? "");
                              }
                              else if (relField.TableField.Name.IsRelSubclassKey(out otherId, out otherMetaId))
                              {
                                 t.EditCellValue(relField.Index, insertRow, multiRelation ? "-1" : firstParent.SubClassName);
                              }
                              else
                              {
                                 var attrValue = GetObjectAttributeValues(firstParent, relField.AttributeMetaId, dbSession, multiRelation);
                                 t.EditCellValue(relField.Index, insertRow, attrValue ?? relField.TableField.DataType.DefaultFieldDataTypeValue());
                              }
                           }
                        }
                     }

                     foreach (var infoGrpRelFields in infoGroupFieldDict.Keys)
                     {
                        var infoGroupMetaId = infoGrpRelFields.InfoGroupId;
                        var relationDefMetaId = infoGrpRelFields.RelationDefId;
                        // Info group parents are those reached through the relation definition
                        // whose class belongs to the info group. With none, every column gets
                        // DBNull; otherwise the class and subclass columns show the shared name
                        // when all parents agree and "-1" when they differ.
                        var parentRels = obj.Parent.Where(rel => rel.MetaId == relationDefMetaId && rel.Parent.Class.InfoGroupDef.MetaId == infoGroupMetaId).Select(rel => rel.Parent).ToList();

                        //something wrong with parent-child configuration if !toRel.Any(). Then get all values that exists and fill with null if missing.
                        if (!parentRels.Any())
                        {
                           foreach (var relField in infoGroupFieldDict[infoGrpRelFields])
                           {
                              t.EditCellValue(relField.Index, insertRow, DBNull.Value);
                           }
                        }
                        else
                        {
                           foreach (var relField in infoGroupFieldDict[infoGrpRelFields])
                           {
                              if (relField.TableField.Name.IsInfoGroupRelIdKey(out var otherId, out var otherMetaId))
                              {
                                 var ids = string.Join(", ", parentRels.Select(o => o.PublicId.ToString()));
                                 t.EditCellValue(relField.Index, insertRow, ids);
                              }
                              else if (relField.TableField.Name.IsInfoGroupRelClassKey(out otherMetaId, out otherId))
                              {
                                 var classDefId = parentRels.All(o => o.ClassId == parentRels[0].ClassId) ? parentRels[0].ClassName : "-1";
                                 t.EditCellValue(relField.Index, insertRow, classDefId);
                              }
                              else if (relField.TableField.Name.IsInfoGroupRelSubclassKey(out otherId, out otherMetaId))
                              {
                                 string subClassId = parentRels.All(o => o.SubClassId == parentRels[0].SubClassId) ? parentRels[0].SubClassName : "-1";
                                 t.EditCellValue(relField.Index, insertRow, subClassId);
                              }
                           }
                        }
                     }
                  }

               }

               // The lookups are emptied once the copy ends. The result wraps the shapefile when
               // one was built, so its shapes stay with the attributes, and RefreshExtents runs
               // after all shapes were added.
               if (publicIdTableList != null) publicIdTableList.Clear();
               if (geoObjectIdTableList != null) geoObjectIdTableList.Clear();

               var source = (shp != null) ? new TableSource(shp) : new TableSource(t);
               source.RefreshExtents();
               return source;
            }
            catch (Exception e)
            {
               Kernel32.DebugLog(e.ToString());
            }

            return null;
         }
         catch (Exception ee)
         {
            Kernel32.DebugLog(ee.ToString());
            return null;
         }
         finally
         {
            // Runs on every exit, success or failure, after the RTF decoding done by
            // GetObjectAttributeValues and the long text branch.
            DbUtils.DisposeRTFDecoder();
         }

      }

      /// <summary>
      /// Collects every ancestor of obj whose class is parentClassId and that can be reached
      /// through parent relations listed in relationIds, or through any relation when relationIds
      /// is null. Objects of another class are passed through and searched above. Visited ids go
      /// into the static _findParentObjectIds so each parent is entered once per search,
      /// hsFoundParents keeps an ancestor from being listed twice, and results from deeper levels
      /// leave out any object with obj's own public id.
      /// </summary>
      private static List<IObject> FindParentsOfClass(IObject obj, int parentClassId, List<int> relationIds, ref HashSet<int> hsFoundParents)
      {
         if (_findParentObjectIds == null) { _findParentObjectIds = new HashSet<int>(); }

         List<IObject> returnList = new List<IObject>();
         // The filter skips parents already visited in this search and relations outside
         // relationIds.
         foreach (var parent in obj.Parent.Where(objRel => !(_findParentObjectIds.Contains(objRel.ParentId)) && (relationIds == null || relationIds.Contains(objRel.MetaId))))
         {
            if (parent.Parent.ClassId == parentClassId && (relationIds == null || relationIds.Contains(parent.MetaId)))
            {
               // A matching parent that was already found is skipped without searching above it; a
               // new one is added and the search continues above it, so ancestors of the same
               // class further up are returned as well.
               if (hsFoundParents.Contains(parent.ParentId))
               {
                  continue;
               }
               else
               {
                  returnList.Add(parent.Parent);
                  hsFoundParents.Add(parent.ParentId);
                  _findParentObjectIds.Add(parent.ParentId);

                  List<IObject> tmpList = FindParentsOfClass(parent.Parent, parentClassId, relationIds, ref hsFoundParents);
                  if (tmpList.Count > 0)
                  {
                     returnList.AddRange(tmpList.Where(o => !(o.PublicId == obj.PublicId)));
                  }
               }

            }
            else
            {
               // A parent of another class is marked visited before the recursion, so a cycle
               // leading back to it stops there.
               _findParentObjectIds.Add(parent.ParentId);

               var list = FindParentsOfClass(parent.Parent, parentClassId, relationIds, ref hsFoundParents);
               if (list != null && list.Count > 0)
               {
                  returnList.AddRange(list.Where(o => !(o.PublicId == obj.PublicId)));
               }
            }
         }
         return returnList;
      }
      /// <summary>
      /// Takes two TableSource objects, an altered source table and a second source table, such as an Excel Document.
      /// </summary>
      public static ITable JoinTables(GISTable gisTable, ITable table)
      {
         // Builds a new table holding the base table's columns followed by the visible columns of
         // each configured join table, matched on a key field. For each join, rows of the other
         // table are grouped by the text of their key, and a matching base row produces one output
         // row per matching row. JoinedFields is rebuilt to describe the added columns. Errors,
         // including a missing key field or an unsupported field type, are logged and give null.
         try
         {
            TableSource tableSrc = table as TableSource;
            var fields = new List<GisTableField>();

            for (int i = 0; i < table.NumFields; i++)
            {
               var fld = table.get_Field(i);
               fields.Add(new GisTableField(fld));
            }

            // Get the list of fields saved earlier
            // and clear it so we don't get duplicates
            // if they run repeated calcs
            var listofJoinedFields = gisTable.TableFieldProperties.JoinedFields.ToList();
            // The saved list is kept in listofJoinedFields, so a column that gets the same
            // generated name again reuses its earlier settings.
            gisTable.TableFieldProperties.JoinedFields.Clear();

            // Data fields
            var tblSrcs = new List<ITable>();
            var myFldIndexes = new List<int>();
            List<SortedList<string, List<List<object>>>> sls = new List<SortedList<string, List<List<object>>>>();
            // allKeeps[i][fi] is true when column fi of join i is copied, and hidden columns get
            // no output column. sls[i] maps a key text to the rows of join i with that key,
            // tblSrcs[i] holds the join's table, and myFldIndexes[i] is the base table's key
            // column.
            List<List<bool>> allKeeps = new List<List<bool>>();
            for (int i = 0; i < gisTable.TableJoins.Count; i++)
            {
               allKeeps.Add(new List<bool>());
               int otherFldIndex = -1;
               int myFldIndex = -1;

               TableJoin baseTbl = gisTable.TableJoins[i];
               string jName = "(" + baseTbl.JoinTable.TableName + ")";


               var cjTable = baseTbl.JoinTable.GisTableData.MasterTable ?? baseTbl.JoinTable.GisTableData.Table;

               // A join table that has not been loaded yet is initialized with its own session, or
               // the base table's session when it has none, and refreshed before its data is read.
               if (cjTable == null)
               {
                  baseTbl.JoinTable.Initialize(null, baseTbl.JoinTable.DbSession ?? gisTable.DbSession);
                  baseTbl.JoinTable.Refresh();
                  cjTable = baseTbl.JoinTable.GisTableData.MasterTable ?? baseTbl.JoinTable.GisTableData.Table;
               }

               tblSrcs.Add(cjTable);
               var jFields = baseTbl.JoinTable.TableFieldProperties.AllFields;
               for (int fi = 0; fi < cjTable.NumFields; ++fi)
               {
                  var fld = cjTable.get_Field(fi);
                  if (baseTbl.OtherField.Key == fld.Name)
                  {
                     otherFldIndex = fi;
                  }
                  // A column is hidden when any field in the join's configuration with the same
                  // name is not visible.
                  if (jFields.Any(f => !f.IsVisible && f.Name == fld.Name))
                  {
                     allKeeps.Last().Add(false);
                     continue;
                  }

                  allKeeps.Last().Add(true);

                  // Generated names encode the join and column index, so column 3 of join 0
                  // becomes "_J0_3"; the alias appends the translated join bracket and the join
                  // table's name in parentheses.
                  string fieldName = $"{'_'}J{i}_{fi}";
                  string alias = fld.Alias + translations.Strings.JoinBracket + jName;
                  fields.Add(new GisTableField(fieldName, alias, fld.Type));

                  // Boolean columns are described as Short here, unlike
                  // MapWinTypeToTableFieldDataType; any type outside these five aborts the whole
                  // join.
                  TableFieldDataType dType;
                  switch (fld.Type)
                  {
                     case FieldType.INTEGER_FIELD:
                        dType = TableFieldDataType.Int;
                        break;
                     case FieldType.DOUBLE_FIELD:
                        dType = TableFieldDataType.Double;
                        break;
                     case FieldType.DATE_FIELD:
                        dType = TableFieldDataType.DateTime;
                        break;
                     case FieldType.STRING_FIELD:
                        dType = TableFieldDataType.String;
                        break;
                     case FieldType.BOOLEAN_FIELD:
                        dType = TableFieldDataType.Short;
                        break;
                     default:
                        throw new ApplicationException($"Unsupported FieldType: {fld.Type}");
                  }

                  // An earlier JoinedField with the same generated name is reused, keeping its
                  // settings, and SourceIndexer is set to its column index in the new layout.
                  var joinField = listofJoinedFields.FirstOrDefault(tf => tf.Name == fieldName) ?? new JoinedField(fieldName, true, dType) { Alias = alias };

                  joinField.SourceIndexer = fields.Count - 1;
                  gisTable.TableFieldProperties.JoinedFields.Add(joinField);
               }

               //Find my field index
               for (int fi = 0; fi < table.NumFields; fi++)
               {
                  var fld = table.get_Field(fi);
                  if (baseTbl.MyField.Key == fld.Name)
                  {
                     myFldIndex = fi;
                     break;
                  }
               }

               // Both key fields must exist; the thrown exception is caught below and the whole
               // join returns null.
               if (otherFldIndex == -1)
               {
                  throw new ApplicationException("Failed to find Join field: " + baseTbl.OtherField.Key + " in other table!");
               }
               if (myFldIndex == -1)
               {
                  throw new ApplicationException("Failed to find Join field: " + baseTbl.MyField.Key + " in main table");
               }


               //Populate Sorted lists
               sls.Add(new SortedList<string, List<List<object>>>());
               // Rows whose key cell is null are left out; the others are grouped by key text, so
               // two rows with key "A" both sit under "A".
               for (int ir = 0; ir < cjTable.NumRows; ir++)
               {
                  string otherVal = cjTable.get_CellValue(otherFldIndex, ir)?.ToString();
                  if (otherVal != null)
                  {
                     if (!sls[i].ContainsKey(otherVal))
                     {
                        sls[i].Add(otherVal, new List<List<object>>());
                     }

                     var row = new List<object>();
                     for (int ic = 0; ic < cjTable.NumFields; ic++)
                     {
                        row.Add(cjTable.get_CellValue(ic, ir));
                     }

                     sls[i][otherVal].Add(row);
                  }
               }

               myFldIndexes.Add(myFldIndex);
            }

            // Create table
            string tableName = ((tableSrc?.Shapefile != null ? "MasterTable" : "MasterTable") + "_" + Guid.NewGuid().ToString("N"));
            ITable t;
            TableSource newTableSrc;
            // A shapefile base produces a new shapefile of the same shape type, and its
            // TableSource is also the returned table; otherwise a plain table is made and wrapped.
            if (tableSrc?.Shapefile != null)
            {
               newTableSrc = new TableSource(TableDataUtils.MakeEmptyShapefile(fields, tableName, tableSrc.Shapefile.ShapefileType));
               t = newTableSrc;
            }
            else
            {
               t = TableDataUtils.MakeEmptyTable(fields, tableName);
               newTableSrc = new TableSource(t);
            }

            var hsAddedFldIcs = new HashSet<int>();
            int nMyFldCount = table.NumFields;
            string[] vals = new string[sls.Count];
            // When any join keeps all rows, every base row is output even without a match
            // anywhere; otherwise a row needs a match in at least one join.
            bool addRows = gisTable.TableJoins.Any(tj => tj.KeepAllRows);
            for (int ir = 0; ir < table.NumRows; ir++)
            {
               bool found = addRows;
               for (int jr = 0; jr < myFldIndexes.Count; jr++)
               {
                  int myFldIndex = myFldIndexes[jr];

                  // Keys are compared as text: a null base cell becomes an empty string, and an
                  // integer 12 matches a text key "12".
                  string myVal = table.get_CellValue(myFldIndex, ir)?.ToString() ?? string.Empty;

                  vals[jr] = myVal;
                  if (sls[jr].ContainsKey(myVal))
                  {
                     found = true;
                  }
               }
               if (found)
               {
                  // Output rows are produced per join: each matching row of join jr adds a row
                  // with the base values and that join's columns filled, and a join with no match
                  // adds one row with the base values and DBNull in its kept columns. Example: a
                  // base row matching two rows in join 0 and none in join 1 yields three output
                  // rows.
                  for (int jr = 0; jr < myFldIndexes.Count; jr++)
                  {
                     string val = vals[jr];
                     ITable baseTable = tblSrcs[jr];
                     if (sls[jr].ContainsKey(val))
                     {
                        foreach (var source in sls[jr][val])
                        {
                           // The base fields are copied first; pos then skips the kept columns of
                           // earlier joins, so the values land in this join's own columns.
                           int pos = AddBaseFields(newTableSrc, tableSrc, ir, hsAddedFldIcs, nMyFldCount, out int insertRow);
                           pos += allKeeps.Take(jr).Sum(keeps => keeps.Count(keep => keep));
                           for (int ii = 0; ii < baseTable.NumFields; ii++)
                           {
                              if (allKeeps[jr][ii])
                              {
                                 try
                                 {
                                    newTableSrc.EditCellValue(pos++, insertRow, source[ii]);
                                 }
                                 catch (Exception e)
                                 {
                                    Kernel32.DebugLog(e.ToString());
                                 }
                              }
                           }
                        }
                     }
                     else
                     {
                        int pos = AddBaseFields(newTableSrc, tableSrc, ir, hsAddedFldIcs, nMyFldCount, out int insertRow);
                        for (int ii = 0; ii < baseTable.NumFields; ii++)
                        {
                           if (allKeeps[jr][ii])
                           {
                              try
                              {
                                 newTableSrc.EditCellValue(pos++, insertRow, DBNull.Value);
                              }
                              catch (Exception e)
                              {
                                 Kernel32.DebugLog(e.ToString());
                              }
                           }
                        }
                     }
                  }
               }
            }

            // Clear tables to free up memory
            sls.Clear();
            return t;
         }
         catch (Exception e)
         {
            Kernel32.DebugLog(e.ToString());
            return null;
         }

      }

      /// <summary>
      /// Starts a new output row and copies the first baseFldCount cells of row shpIdx from the
      /// source. A shapefile source adds a copy of its shape, which creates the row; otherwise a
      /// blank row is inserted. Columns in hsNonEditableFields are left unwritten but still
      /// counted, so the returned position is always baseFldCount. Example: baseFldCount 4 with {2}
      /// skipped writes columns 0, 1 and 3 and returns 4.
      /// </summary>
      private static int AddBaseFields(TableSource toTable, TableSource fromTable, int shpIdx, IReadOnlySet<int> hsNonEditableFields, int baseFldCount, out int insertRow)
      {

         if (fromTable.Shapefile != null)
         {
            var geom = fromTable.Shapefile.get_Shape(shpIdx).Clone();
            insertRow = toTable.EditAddShape(geom);
         }
         else
         {
            insertRow = -1;
            toTable.EditInsertRow(ref insertRow);
         }

         int pos = 0;
         for (int i = 0; i < baseFldCount; ++i)
         {
            if (!hsNonEditableFields.Contains(i))
            {
               toTable.EditCellValue(pos++, insertRow, fromTable.CellValue[i, shpIdx]);
            }
            else
            {
               pos++;
            }
         }

         return pos;
      }

      #region sql query helpers

      /// <param name="geomAsBytea">true: Geometry definition using geometry_expr (select geometry as bytea where possible), otherwise field is geometry (go.the_geom)</param>
      public static string GetTableSQL(GisDb gisDb, GisSource source, IntrasisObjectTableType tableType, bool withGeom, bool geomAsBytea, out List<AttributeDef> attributes, out List<AttributeDef> subClassAttributes)
      {
         // Composes the SELECT for one kind of object table. Class and subclass queries come from
         // the GisDb builders, which also return the attribute definitions they include, while the
         // root query and the selection without a class are written here. With withGeom, a
         // geometry type filter from the layer definition is added when one applies, and AsOtherDb
         // exposes the public id under the name OtherDbId.
         if (gisDb == null) throw new ArgumentNullException(nameof(gisDb));
         if (source == null) throw new ArgumentNullException(nameof(source));

         StringBuilder sb = new StringBuilder();
         attributes = new List<AttributeDef>();
         subClassAttributes = new List<AttributeDef>();
         string whereGeomType;

         // Column the id filter applies to: empty when filtering by geo object id, otherwise
         // OtherDbId or PublicId when the filter holds public ids, else ObjectId.
         string filterByIdField = source.FilterByGeoObjectId ? "" : (source.FilterByIdIsPublicId ? (source.AsOtherDb ? "OtherDbId" : "PublicId") : "ObjectId");

         // Missing ids become -1 for the builder calls; the Selection case tests the nullable
         // values itself instead.
         var classId = source.ClassId ?? -1;
         var subClassId = source.SubClassId ?? -1;
         switch (tableType)
         {
            case IntrasisObjectTableType.Root:
               // Root tables never carry geometry and asking for it throws. The query lists every
               // object with its class name and its optional subclass name, ordered by public id.
               if (withGeom) throw new ApplicationException($"tableType: {nameof(IntrasisObjectTableType.Root)} and {nameof(withGeom)} true is not supported!");

               if (source.AsOtherDb)
               {
                  sb.Append(@"SELECT o.""PublicId"" as ""OtherDbId"", o.""Name"", d1.""Name"" as ""Class"", d2.""Name"" as ""SubClass"" FROM ""Object"" o JOIN ""Definition"" d1 ON o.""ClassId"" = d1.""MetaId"" LEFT OUTER JOIN ""Definition"" d2 ON o.""SubClassId"" = d2.""MetaId"" ORDER BY o.""PublicId"" ASC");
               }
               else
               {
                  sb.Append(@"SELECT o.""PublicId"", o.""Name"", d1.""Name"" as ""Class"", d2.""Name"" as ""SubClass"" FROM ""Object"" o JOIN ""Definition"" d1 ON o.""ClassId"" = d1.""MetaId"" LEFT OUTER JOIN ""Definition"" d2 ON o.""SubClassId"" = d2.""MetaId"" ORDER BY o.""PublicId"" ASC");
               }
               break;

            // An Object table uses the subclass builder when a subclass is set, and unlike the
            // other cases it gets no ORDER BY.
            case IntrasisObjectTableType.Object:
               if (source.SubClassId != null)
               {
                  sb.Append(gisDb.BuildSubClassLayerQuerySql(classId, subClassId, source.FilterById, filterByIdField, withGeom, geomAsBytea, true, out attributes, out subClassAttributes, true));
               }
               else
               {
                  sb.Append(gisDb.BuildClassLayerQuerySql(classId, source.FilterById, filterByIdField, withGeom, geomAsBytea, true, true, out attributes, true));
               }

               // The WHERE clause is added only when geometry is requested and the layer's geo
               // object type yields a filter; a null filter means no restriction.
               whereGeomType = !withGeom ? null : Zentafen.Map.GisDb.BuildGeoObjectTypeWhereFilter(source.LayerDef.GeoObjectType);
               if (whereGeomType != null)
               {
                  sb.Append($" WHERE {whereGeomType}");
               }
               break;

            case IntrasisObjectTableType.Class:
               sb.Append(gisDb.BuildClassLayerQuerySql(classId, source.FilterById, filterByIdField, withGeom, geomAsBytea, true, true, out attributes, true));
               whereGeomType = !withGeom ? null : Zentafen.Map.GisDb.BuildGeoObjectTypeWhereFilter(source.LayerDef.GeoObjectType);
               if (whereGeomType != null)
               {
                  sb.Append($" WHERE {whereGeomType}");
               }

               // The alias is inserted by text replacement, so it takes effect only when the
               // builder's SQL contains DISTINCT o."PublicId" exactly.
               if (source.AsOtherDb)
               {
                  sb.Replace(@"DISTINCT o.""PublicId""", @"DISTINCT o.""PublicId"" as ""OtherDbId""");
                  sb.Append(@" ORDER BY o.""PublicId""");
               }
               else
               {
                  sb.Append(@" ORDER BY o.""PublicId"" ASC");
               }
               break;

            case IntrasisObjectTableType.SubClass:
               sb.Append(gisDb.BuildSubClassLayerQuerySql(classId, subClassId, source.FilterById, filterByIdField, withGeom, geomAsBytea, true, out attributes, out subClassAttributes, true));
               whereGeomType = !withGeom ? null : Zentafen.Map.GisDb.BuildGeoObjectTypeWhereFilter(source.LayerDef.GeoObjectType);
               if (whereGeomType != null)
               {
                  sb.Append($" WHERE {whereGeomType}");
               }

               if (source.AsOtherDb)
               {
                  sb.Replace(@"DISTINCT o.""PublicId""", @"DISTINCT o.""PublicId"" as ""OtherDbId""");
                  sb.Append(@" ORDER BY o.""PublicId""");
               }
               else
               {
                  sb.Append(@" ORDER BY o.""PublicId"" ASC");
               }
               break;

            case IntrasisObjectTableType.Group:
               if (source.SubClassId != null)
               {
                  sb.Append(gisDb.BuildSubClassLayerQuerySql(classId, subClassId, source.FilterById, filterByIdField, withGeom, geomAsBytea, true, out attributes, out subClassAttributes, true));
               }
               else
               {
                  sb.Append(gisDb.BuildClassLayerQuerySql(classId, source.FilterById, filterByIdField, withGeom, geomAsBytea, true, true, out attributes, true));
               }
               whereGeomType = !withGeom ? null : Zentafen.Map.GisDb.BuildGeoObjectTypeWhereFilter(source.LayerDef.GeoObjectType);
               if (whereGeomType != null)
               {
                  sb.Append($" WHERE {whereGeomType}");
               }

               sb.Append(@" ORDER BY o.""PublicId"" ASC");
               break;

            case IntrasisObjectTableType.Selection:
               if (source.ClassId != null)
               {
                  if (source.SubClassId != null)
                  {
                     sb.Append(gisDb.BuildSubClassLayerQuerySql(source.ClassId.Value, source.SubClassId.Value, source.FilterById, filterByIdField, withGeom, geomAsBytea, true, out attributes, out subClassAttributes, true));
                  }
                  else
                  {
                     sb.Append(gisDb.BuildClassLayerQuerySql(source.ClassId.Value, source.FilterById, filterByIdField, withGeom, geomAsBytea, true, true, out attributes, true));
                  }
                  whereGeomType = !withGeom ? null : Zentafen.Map.GisDb.BuildGeoObjectTypeWhereFilter(source.LayerDef.GeoObjectType);
                  if (whereGeomType != null)
                  {
                     sb.Append($" WHERE {whereGeomType}");
                  }

                  sb.Append(@" ORDER BY o.""PublicId"" ASC");
               }
               else
               {
                  // Without a class the selection query is assembled here: with geometry it joins
                  // GeoRel and GeoObject, adds the symbol and geo object ids, and selects the
                  // geometry either cast to bytea or as the raw column.
                  string goId = !withGeom ? string.Empty : ", go.\"SymbolId\", go.\"ObjectId\" as \"GeoObjectId\"";
                  string join = !withGeom ? string.Empty : " join \"GeoRel\" gr on o.\"ObjectId\" = gr.\"ObjectId\" join \"GeoObject\" go on gr.\"GeoObjectId\" = go.\"ObjectId\"";

                  // This where filter is because not all geometries are persisted
                  string whereFilter = string.Empty;
                  if (source.FilterById.Count > 0)
                  {
                     if (source.FilterByGeoObjectId)
                     {
                        // Geo object filters honour InvertFilter by adding NOT, while the object
                        // id filter does not. Example: ids 5 and 9 filtered on PublicId give AND
                        // o."PublicId" IN(5, 9).
                        whereFilter = $" AND go.\"ObjectId\"{(source.InvertFilter ? " NOT" : "")} IN({string.Join(", ", source.FilterById.ToArray())})";
                     }
                     else
                     {
                        whereFilter = source.FilterById is {Count: > 0 } ? $" AND o.\"{filterByIdField}\" IN({string.Join(", ", source.FilterById.ToArray())})" : "";
                     }
                  }

                  whereGeomType = "";
                  if (withGeom)
                  {
                     var geomTypeFilter = Zentafen.Map.GisDb.BuildGeoObjectTypeWhereFilter(source.LayerDef.GeoObjectType);
                     whereGeomType = geomTypeFilter != null ? " AND " + geomTypeFilter : "";
                  }
                  string geoms = !withGeom ? string.Empty : (geomAsBytea ? ", Cast(go.the_geom as bytea)" : ", go.the_geom");

                  if (source.AsOtherDb)
                  {
                     sb.Append($"SELECT o.\"PublicId\" as \"OtherDbId\"{geoms}, o.\"Name\", d1.\"Name\" as \"Class\", d2.\"Name\" as \"SubClass\"{goId}");
                  }
                  else
                  {
                     sb.Append($"SELECT o.\"PublicId\"{geoms}, o.\"Name\", d1.\"Name\" as \"Class\", d2.\"Name\" as \"SubClass\"{goId}");
                  }

                  // The geometry type and id filters start with AND and are placed after the ON
                  // condition of the inner join with Definition d1, where they drop rows just as a
                  // WHERE clause would.
                  sb.AppendFormat(@" FROM ""Object"" o{0} JOIN ""Definition"" d1 ON o.""ClassId"" = d1.""MetaId""{1}{2} LEFT OUTER JOIN ""Definition"" d2 ON o.""SubClassId"" = d2.""MetaId""", join, whereGeomType, whereFilter);
                  sb.Append(@" ORDER BY o.""PublicId"" ASC");
               }

               break;
         }

         return sb.ToString();
      }
      #endregion

      /// <summary>
      /// Maps an attribute data type to a table column type. Booleans map to String because
      /// GetObjectAttributeValues renders them as translated Yes or No text; relation, text and any
      /// other type also map to String.
      /// </summary>
      public static TableFieldDataType ToTableFieldDataType(ZentafenDataType dataType)
      {
         switch (dataType)
         {
            case ZentafenDataType.Boolean:
               return TableFieldDataType.String;
            case ZentafenDataType.Integer:
            case ZentafenDataType.ListType:
               return TableFieldDataType.Int;
            case ZentafenDataType.Date:
               return TableFieldDataType.DateTime;
            case ZentafenDataType.Decimal:
               return TableFieldDataType.Double;
            case ZentafenDataType.ObjectRel:
               return TableFieldDataType.String;
            case ZentafenDataType.Text:
               return TableFieldDataType.String;
            case ZentafenDataType.SelectionRel:
               return TableFieldDataType.String;
            default:
               return TableFieldDataType.String;
         }
      }

      #region copied

      /// <summary>
      /// Links one output column, by Index, to what fills it: the TableField describing it and
      /// either the RelationTableFields or the InfoGroupRelationTableFields entry it came from.
      /// AttributeMetaId is set only by the attribute constructor and stays 0 for id, name, class
      /// and subclass columns.
      /// </summary>
      internal class RelField
      {
         public int Index { get; set; }

         public TableField TableField { get; set; }

         public int AttributeMetaId { get; set; }

         public RelationTableFields RelationTableFields { get; set; }

         public InfoGroupRelationTableFields InfoGroupRelationTableFields { get; set; }

         /// <summary>
         /// Used for relation id, name and subclass columns.
         /// </summary>
         public RelField(int idx, TableField tableField, RelationTableFields relTblFields)
         {
            Index = idx;
            TableField = tableField;
            RelationTableFields = relTblFields;
         }
         /// <summary>
         /// Used for info group id, class and subclass columns.
         /// </summary>
         public RelField(int idx, TableField tableField, InfoGroupRelationTableFields infoGrpRelTblFields)
         {
            Index = idx;
            TableField = tableField;
            InfoGroupRelationTableFields = infoGrpRelTblFields;
         }

         /// <summary>
         /// Used for class and subclass attribute columns of a relation; the meta id names the
         /// attribute read from the parent.
         /// </summary>
         public RelField(int idx, int attributeMetaId, TableField tableField, RelationTableFields relTblFields)
         {
            Index = idx;
            TableField = tableField;
            AttributeMetaId = attributeMetaId;
            RelationTableFields = relTblFields;
         }
      }

      #endregion

      /// <summary>
      /// Fills in default width and precision for a field type. Precision is reset to 0 for every
      /// type except double, which always gets precision 12 and width 18 whatever was passed in.
      /// Integer and date fields get width 12 and string fields width 50, but only when width is 0;
      /// other types keep the given width. Example: a string field with width 0 gets width 50 and
      /// precision 0.
      /// </summary>
      public static void GetDefaultFieldConfig(FieldType fieldType, ref int width, ref int precision)
      {
         precision = 0;
         switch (fieldType)
         {
            case FieldType.INTEGER_FIELD:
               if (width == 0)
               {
                  width = 12;
               }
               break;
            case FieldType.DOUBLE_FIELD:
               precision = 12;
               width = 18;
               break;
            case FieldType.DATE_FIELD:
               if (width == 0)
               {
                  width = 12;
               }
               break;
            case FieldType.STRING_FIELD:
               if (width == 0)
               {
                  width = 50;
               }
               break;
            default:
               break;
         }
      }
   }
}
