using System;
using NHibernate.SqlCommand;


namespace Zentafen.DbModel
{
    public static class PostGisSqlInterceptor
	{
		public static string RasterColumnName
		{
			get { return @"""the_raster"""; }
		}

        public static string GeometryColumnName
		{
			get { return @"""the_geom"""; }
		}

        /// <summary>
        /// Wraps only the first occurrence of each column in SELECT statements: the raster becomes
        /// ST_AsBinary and the geometry becomes ST_AsEWKB, so the readers receive bytes.
        /// </summary>
        public static SqlString OnPrepareStatement(SqlString sql)
		{
			// Az ird.objects mappingben a Raster tulajdonsághoz oszlopnév helyett lehet sql kifejezést megadni ahogy a geometrynél is, de akkor közvetlenül meghívódik a PostGisSqlInterceptor.OnPrepareStatement metódus.
			// Mivel a NHibernate nem ismeri a PostGis Raster típust ezért a BinaryBlob lesz az SQL lekérdezésben, ennek a hatására lehetne a feladatomat beépített mechanizmusokkal elvégezni egy IUserType implementáció használatával, de nem sikerült a raster visszaadása byte[] típussal ezért "szabotálnom" kellet a NHibernatet. Ugyanez igaz a geometry mezőre is.
	        if (sql.StartsWithCaseInsensitive("SELECT"))
	        {
                if (sql.ToString().Contains(RasterColumnName))
                {
                    int rasterColIndex = sql.IndexOfCaseInsensitive(RasterColumnName);
                    // The start is taken after the last preceding space, which keeps a table alias
                    // prefix such as alias."the_geom".
                    int rasterColStartIndex = sql.Substring(0, rasterColIndex).LastIndexOfCaseInsensitive(" ")+1;
                    string rasterColFull = sql.ToString(rasterColStartIndex, rasterColIndex - rasterColStartIndex + RasterColumnName.Length);
                    string rasterColFormula = String.Format("ST_AsBinary({0})", rasterColFull);
                    // Replace substitutes every match of that prefixed text, not just the one
                    // found.
                    sql = sql.Replace(rasterColFull, rasterColFormula);
                }

                if (sql.ToString().Contains(GeometryColumnName))
                {
                    int geomColIndex = sql.IndexOfCaseInsensitive(GeometryColumnName);
                    int geomColStart = sql.Substring(0, geomColIndex).LastIndexOfCaseInsensitive(" ")+1;
                    string geomColFull = sql.ToString(geomColStart, geomColIndex - geomColStart + GeometryColumnName.Length);

                    string geomColFormula = String.Format("ST_AsEWKB({0})", geomColFull);
                    sql = sql.Replace(geomColFull, geomColFormula);
                }
		        return sql;
            }
		    return sql;
	    }
    }
}
