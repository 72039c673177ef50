/*
 * Builds the SQL for one geometry-type slice of a GIS layer and exposes that layer's columns and
 * extent. The public constructor stamps the geometry type into the LayerDef and calls
 * UpdateSqlFromLayerDef, which stores the query in LayerDef.Sql and sets Name. ReadLayer then
 * hands that SQL to a DbLayerReader; with no LayerDef, the reader instead builds a table query
 * from Name. The column list is fetched from the database once and cached in m_columns, which
 * ListColumns and GetGeometryColumnIndex share. GetSqlForAllGeoObjectsInDb is a static path that
 * builds the query over every geo object.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using NetTopologySuite.Geometries;

using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.Db.Common.Entities;
using Zentafen.SystemUtils;
using Zentafen.Map.PgGis.Lib;

namespace Zentafen.Map.Entities
{
    /// <summary>
    /// Shows name, geometry type and SRID in the debugger. CompareTo orders layers by Name alone,
    /// using String.Compare's culture-sensitive, case-sensitive rules.
    /// </summary>
    [DebuggerDisplay("Name = {Name}, GeometryType = {GeometryType}, Srid = {Srid}")]
    public class DbLayer : IComparable<DbLayer>
    {
        public GisDb Db;
        public LayerDef LayerDef { set; get; }

        /// <summary>
        /// Attribute definitions filled as out parameters by the class or subclass query builders
        /// and passed to ListResultColumns together with the SQL. They stay empty on the historic
        /// and all-geo-objects paths.
        /// </summary>
        private List<Zentafen.Db.Common.Entities.AttributeDef> Attributes;
        private List<Zentafen.Db.Common.Entities.AttributeDef> SubClsAttributes;
        /// <summary>
        /// Cached column list, null until first loaded. UpdateSqlFromLayerDef does not clear it, so
        /// after the SQL changes only ListColumns(true) brings the cache back in line with the new
        /// query.
        /// </summary>
        private List<Column> m_columns;
        /// <summary>
        /// Set only by the public constructor; the internal constructor leaves it false, so
        /// geometry is then selected as geometry rather than bytea.
        /// </summary>
        private readonly bool _geomAsBytea;

        public string Name { set; get; }

        public string GeometryColumn { set; get; }

        public int Srid { set; get; }

        public GeometryType  GeometryType { set; get; }



        /// <summary>
        /// Leaves LayerDef null, so ReadLayer, ListColumns and GetExtents take their table paths
        /// based on Name. UpdateSqlFromLayerDef needs a LayerDef and cannot be used on such a
        /// layer.
        /// </summary>
        internal DbLayer(GisDb db)
        {
            Db = db;
        }

        /// <summary>
        /// Writes the geometry type back into the shared LayerDef before building SQL, so the
        /// LayerDef keeps the type this layer was built for. geomAsBytea selects the geometry as
        /// bytea (read by DbLayerReader) instead of as a geometry (read by OGR).
        /// </summary>
        public DbLayer(GisDb db, LayerDef layerDef, GeometryType geometryType, bool geomAsBytea)
        {
            this.Db = db;
            GeometryType = geometryType;
            _geomAsBytea = geomAsBytea;
            // Must be set before UpdateSqlFromLayerDef runs, because the geometry-type filters and
            // the all-geo-objects query embed this column name.
            GeometryColumn = "the_geom";

            LayerDef = layerDef;
            layerDef.GeometryType = geometryType;
            UpdateSqlFromLayerDef();
        }

        /// <summary>
        /// With a LayerDef, id and env are ignored and the reader runs LayerDef.Sql as it is.
        /// Without one, the reader builds a table query filtered by id and by the envelope; a null
        /// envelope converts to a null Extent and adds no spatial filter.
        /// </summary>
        public DbLayerReader ReadLayer(int? id = null, Envelope env = null)
        {
            DbLayerReader dbLayerReader = null;

            if (this.LayerDef != null)
            {
                // The reader keeps the SQL string it is given here, so a later
                // UpdateSqlFromLayerDef call does not change a reader that already exists.
                dbLayerReader = new DbLayerReader(LayerDef.Sql, this);
            }
            else
            {
                dbLayerReader = new DbLayerReader(this, id, Zentafen.Map.PgGis.Lib.Extent.ToExtent(env));
            }

            return dbLayerReader;
        }

        /// <summary>
        /// Rebuilds LayerDef.Sql and Name from the LayerDef.
        /// </summary>
        public void UpdateSqlFromLayerDef()
        {
            string sql = null;

            // Fresh empty lists on every call, so branches that don't fill them (historic,
            // all-geo-objects) leave no attributes behind from an earlier build.
            Attributes = new List<Zentafen.Db.Common.Entities.AttributeDef>();
            SubClsAttributes = new List<Zentafen.Db.Common.Entities.AttributeDef>();

            if (this.LayerDef.SpecialLayerQuery == SpecialLayerQuery.Default || this.LayerDef.SpecialLayerQuery == SpecialLayerQuery.LayerDefBased)
            {
                if (!this.LayerDef.HistoricGeoObjects)
                {
                    // A positive SubClassId selects the subclass query, which also fills
                    // SubClsAttributes. FilterByIdIsPublicId picks whether the id filter targets
                    // the PublicId or the ObjectId column.
                    if (this.LayerDef.SubClassId > 0)
                        sql = this.Db.BuildSubClassLayerQuerySql(this.LayerDef.ClassId, this.LayerDef.SubClassId, this.LayerDef.FilterById, this.LayerDef.FilterByIdIsPublicId ? "PublicId" : "ObjectId", true, _geomAsBytea, true, out Attributes,
                            out SubClsAttributes);
                    else
                        sql = this.Db.BuildClassLayerQuerySql(this.LayerDef.ClassId, this.LayerDef.FilterById, this.LayerDef.FilterByIdIsPublicId ? "PublicId" : "ObjectId", true, _geomAsBytea, true, true, out Attributes);
                }
                else
                {
                    sql = GisDb.BuildHistoricLayerQuerySql(this.LayerDef);
                }
            }
            else if (this.LayerDef.SpecialLayerQuery == SpecialLayerQuery.AllGeoObjectsInDb)
            {
                // Returns early, so none of the geometry-type filters, the OtherDbId rename or
                // WhereFilter below apply here; GetSqlForAllGeoObjectsInDb does its own rename and
                // filtering.
                string newName;
                this.LayerDef.Sql = GetSqlForAllGeoObjectsInDb(this.LayerDef, this.GeometryColumn, _geomAsBytea, out newName);
                Name = newName;
                return;
            }

            // Each branch appends a WHERE on the geometry type plus ORDER BY PublicId, and names
            // the layer BaseName plus a translated type label. For example, a LineString or
            // MultiLineString layer with BaseName "Roads" matches both LINESTRING and
            // MULTILINESTRING rows and is named "Roads (" + Strings.Polyline + ")".
            if (GeometryType == GeometryType.Point)
            {
                this.LayerDef.Sql = sql + " WHERE upper(geometrytype(\"" + GeometryColumn + "\")) IN ('POINT')"
                        + " ORDER BY o.\"PublicId\" ASC";
                Name = this.LayerDef.BaseName + " (" + Zentafen.Translations.Strings.Point + ")";
            }
            else if (GeometryType == GeometryType.MultiPoint)
            {
                this.LayerDef.Sql = sql + " WHERE upper(geometrytype(\"" + GeometryColumn + "\")) IN ('MULTIPOINT')"
                        + " ORDER BY o.\"PublicId\" ASC";
                Name = this.LayerDef.BaseName + " (" + Zentafen.Translations.Strings.Multipoint + ")";
            }
            else if (GeometryType == GeometryType.LineString || GeometryType == GeometryType.MultiLineString)
            {
                this.LayerDef.Sql = sql + " WHERE upper(geometrytype(\"" + GeometryColumn + "\")) IN ('LINESTRING','MULTILINESTRING')"
                        + " ORDER BY o.\"PublicId\" ASC";
                Name = this.LayerDef.BaseName + " (" + Zentafen.Translations.Strings.Polyline + ")";
            }
            else if (this.LayerDef.GeoObjectType == GeoObjectType.Polygon)
            {
                this.LayerDef.Sql = sql + " WHERE upper(geometrytype(\"" + GeometryColumn + "\")) IN ('POLYGON','MULTIPOLYGON')"
                        + " ORDER BY o.\"PublicId\" ASC";
                Name = this.LayerDef.BaseName + " (" + Zentafen.Translations.Strings.Polygon + ")";
            }
            else if (this.LayerDef.GeoObjectType == GeoObjectType.Square)
            {
                // Historic queries alias the geo object table as hgo, so the MetaId filter must
                // use that alias instead of go.
                if (!this.LayerDef.HistoricGeoObjects)
                {
                    this.LayerDef.Sql = sql + " WHERE go.\"MetaId\" = (SELECT \"MetaId\" FROM \"GeoObjectDef\" WHERE \"Code\" = '5') AND the_geom IS NOT NULL"
                            + " ORDER BY o.\"PublicId\" ASC";
                }
                else
                {
                    this.LayerDef.Sql = sql + " WHERE hgo.\"MetaId\" = (SELECT \"MetaId\" FROM \"GeoObjectDef\" WHERE \"Code\" = '5') AND the_geom IS NOT NULL"
                            + " ORDER BY o.\"PublicId\" ASC";
                }

                Name = this.LayerDef.BaseName + " (" + Zentafen.Translations.Strings.Square + ")";
            }
            else
            {
                // No filter and no type suffix: the base query and BaseName are used unchanged.
                this.LayerDef.Sql = sql;
                Name = this.LayerDef.BaseName;
            }

            // Text replacement on every occurrence of exactly DISTINCT o."PublicId"; if the built
            // SQL spells that column differently, nothing is renamed.
            if (LayerDef.AsOtherDbLayer)
                this.LayerDef.Sql = this.LayerDef.Sql.Replace("DISTINCT o.\"PublicId\"", "DISTINCT o.\"PublicId\" as \"OtherDbId\"");

            // WhereFilter is appended as-is to the end of the finished statement, after any ORDER
            // BY, with no separator added.
            if (!String.IsNullOrEmpty(LayerDef.WhereFilter))
                this.LayerDef.Sql += this.LayerDef.WhereFilter;
        }

        private string MakeFinalSql(string baseSql, string whereSql, string orderBySql)
        {
            int groupByIndex = baseSql.IndexOf("GROUP BY", StringComparison.Ordinal);

            if (groupByIndex == -1)
                return baseSql + whereSql + orderBySql;

            StringBuilder sb = new StringBuilder(baseSql);
            sb.Insert(groupByIndex, whereSql + " ");
            sb.AppendFormat(" {0}", orderBySql);

            return sb.ToString();
        }

        public List<Column> ListColumns()
        {
            return ListColumns(false);
        }

        /// <summary>
        /// With a LayerDef, the columns come from the result shape of LayerDef.Sql; otherwise they
        /// come from the table named Name. On failure it logs the SQL, or the missing LayerDef,
        /// through Kernel32.DebugLog and rethrows, leaving m_columns as it was.
        /// </summary>
        public List<Column> ListColumns(bool forceReload)
        {
            try
            {
                if (m_columns == null || forceReload)
                {
                    if (this.LayerDef != null)
                    {
                        m_columns = Db.ListResultColumns(LayerDef.Sql, Attributes, SubClsAttributes);
                    }
                    else
                    {
                        m_columns = Db.ListTableColumns(Name);
                    }
                }

                return m_columns;
            }
            catch (Exception ex)
            {
                if (this.LayerDef != null)
                    Kernel32.DebugLog("Exception in ListColumns() with Sql: {0}", LayerDef.Sql);
                else
                    Kernel32.DebugLog("Exception in ListColumns() LayerDef is null");
                Kernel32.DebugLog(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Same lazy load as ListColumns but without its logging. Returns the index of the first
        /// column typed Geometry, or -1 if there is none; for example, columns [id, name, geom]
        /// give 2.
        /// </summary>
        public int GetGeometryColumnIndex()
        {
            if (m_columns == null)
            {
                if (this.LayerDef != null)
                {
                    m_columns = Db.ListResultColumns(LayerDef.Sql, Attributes, SubClsAttributes);
                }
                else
                {
                    m_columns = Db.ListTableColumns(Name);
                }
            }

            for (var i = 0; i < m_columns.Count; i++)
            {
                if (m_columns[i].ColumnType == ColumnDataType.Geometry)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// With a LayerDef, the extent covers the whole GeoObject table rather than this layer's
        /// query. Any result that does not start with "BOX(", or any exception, gives null, and the
        /// exception is logged.
        /// </summary>
        public Extent GetExtents()
        {
            try
            {
                string sql = null;

                if (this.LayerDef != null)
                    sql = string.Format("SELECT ST_Extent({0}) FROM \"GeoObject\"", GeometryColumn);
                else
                    sql = string.Format("SELECT ST_Extent(\"{0}\") FROM \"{1}\"", GeometryColumn, Name);

                using (ReliableNpgsqlCommand cmd = Db.Connection.CreateDbCommand(sql))
                {
                    var ext = cmd.ExecuteScalar() as string;

                    if (ext.StartsWith("BOX("))
                    {
                        // ST_Extent text looks like BOX(1 2,3 4): the part between "BOX(" and ")"
                        // is split on comma and space into "1","2","3","4" and parsed in invariant
                        // culture as XMin 1, YMin 2, XMax 3, YMax 4.
                        var parts = ext.Substring(4, ext.IndexOf(")")-4).Split(new char[] { ',', ' ' });

                        return new Extent()
                        {
                            XMin = double.Parse(parts[0], CultureInfo.InvariantCulture),
                            YMin = double.Parse(parts[1], CultureInfo.InvariantCulture),
                            XMax = double.Parse(parts[2], CultureInfo.InvariantCulture),
                            YMax = double.Parse(parts[3], CultureInfo.InvariantCulture),
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                Logg.Log("Exception in DbLayer.GetExtents(): {0}", ex.ToString());
            }

            return null;
        }

        public int CompareTo(DbLayer other)
        {
            return String.Compare(Name, other.Name);
        }

        /// <summary>
        /// Starts from GisDb.BaseSelectGeometrySql and appends AND conditions, not WHERE, plus an
        /// ORDER BY on o and goo PublicId. The default case returns the base SQL unfiltered and
        /// leaves name null, which the caller then assigns to Name.
        /// </summary>
        public static string GetSqlForAllGeoObjectsInDb(LayerDef layerDef, string geometryColumn, bool geomAsBytea, out string name)
        {
            name = null;

            string sql = GisDb.BaseSelectGeometrySql;
            // Only takes effect if the base SQL contains exactly the text ", go.the_geom"; the
            // bytea form is what the geomAsBytea setting asks for.
            if (geomAsBytea)
                sql = sql.Replace(", go.the_geom", ", Cast(go.the_geom as bytea)");

            if (layerDef.AsOtherDbLayer)
                sql = sql.Replace("DISTINCT o.\"PublicId\"", "DISTINCT o.\"PublicId\" as \"OtherDbId\"");

            switch (layerDef.GeoObjectType)
            {
                case GeoObjectType.Point:
                    name = layerDef.BaseName + " (" + Zentafen.Translations.Strings.Point + ")";
                    return sql + " AND upper(geometrytype(\"" + geometryColumn + "\")) IN ('POINT')"
                            + " ORDER BY o.\"PublicId\" ASC, goo.\"PublicId\"";
                case GeoObjectType.Multipoint:
                    name = layerDef.BaseName + " (" + Zentafen.Translations.Strings.Multipoint + ")";
                    return sql + " AND upper(geometrytype(\"" + geometryColumn + "\")) IN ('MULTIPOINT')"
                            + " ORDER BY o.\"PublicId\" ASC, goo.\"PublicId\"";
                case GeoObjectType.Polyline:
                    name = layerDef.BaseName + " (" + Zentafen.Translations.Strings.Polyline + ")";
                    return sql + " AND upper(geometrytype(\"" + geometryColumn + "\")) IN ('LINESTRING','MULTILINESTRING')"
                            + " ORDER BY o.\"PublicId\" ASC, goo.\"PublicId\"";
                case GeoObjectType.Polygon:
                    name = layerDef.BaseName + " (" + Zentafen.Translations.Strings.Polygon + ")";
                    return sql + " AND upper(geometrytype(\"" + geometryColumn + "\")) IN ('POLYGON','MULTIPOLYGON')"
                            + " ORDER BY o.\"PublicId\" ASC, goo.\"PublicId\"";
                case GeoObjectType.Square:
                    name = layerDef.BaseName + " (" + Zentafen.Translations.Strings.Square + ")";
                    return sql + " AND go.\"MetaId\" = (SELECT \"MetaId\" FROM \"GeoObjectDef\" WHERE \"Code\" = '5') AND the_geom IS NOT NULL"
                            + " ORDER BY o.\"PublicId\" ASC, goo.\"PublicId\"";
                default:
                    return sql;
            }
        }
    }
}
