/*
 * Finds, per EPSG code, whether WMS bounding boxes give easting before northing or the reverse.
 * GetWmsBoundingBoxOrder first tries a SQLite cache in the user's Documents folder. It then tries
 * a WKT file from the newest EPSG zip in the install Data folder, and finally an online OGC-WKT
 * lookup. Both WKT sources go through ParseOgcWkt, which compares where the two axis declarations
 * appear. A result found locally or online is written to the cache, so later calls for that code
 * are answered from the database.
 */
using Zentafen.Db.Common.Data;
using Zentafen.SystemUtils;
using ICSharpCode.SharpZipLib.Zip;
using MapWinGIS;
using System.IO;
using System.Net;
using System.Text;
using Zentafen.Common;
using Zentafen.Map.Utils;
using System.Net.Http;

namespace Zentafen.Map.Utils
{
   public static class WmsBoundingBoxOrderMgr
   {
      /// <summary>
      /// DefaultOrder is the fallback for unrecognised axes and for any failure in the lookup.
      /// </summary>
      private const tkWmsBoundingBoxOrder DefaultOrder = 0;
      private const tkWmsBoundingBoxOrder EastingNorthingOrder = (tkWmsBoundingBoxOrder)1;
      private const tkWmsBoundingBoxOrder NorthingEastingOrder = (tkWmsBoundingBoxOrder)2;

      public static tkWmsBoundingBoxOrder GetWmsBoundingBoxOrder(int epsg)
      {
         // Any exception from the database, the zip lookup or the fetch ends here with
         // DefaultOrder, and that value is not cached.
         try
         {
            // Attempt to retrieve the bounding box order from the local database
            using (var da = new SQLiteDataAccess(Path.Combine(
               Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
               "Zentafen 4",
               "ZentafenWmsBoundingBoxOrder.db"), false))
            {
               // Initialize database if necessary
               CreateTables(da);
               // Query the database to see if the EPSG has already been retrieved or fetched previously
               var order = SelectEpsgOrder(da, epsg);
               if (order.HasValue)
               {
                  return (tkWmsBoundingBoxOrder)order.Value;
               }
               // Find order through local OGC-WKT definitions
               tkWmsBoundingBoxOrder? localFindOrder = FindWmsBoundingBoxOrder(epsg);
               // A local WKT lacking either axis name still gives DefaultOrder, which is non-null,
               // so it is cached and the network is skipped.
               if (localFindOrder.HasValue)
               {
                  InsertEpsgOrder(da, epsg, localFindOrder.Value);
                  return localFindOrder.Value;
               }
               // Retrieve the bounding box order from network and store
               var fetchedOrder = FetchWmsBoundingBoxOrder(epsg);
               // A failed fetch throws, so nothing is inserted here and a later call can retry the
               // lookup.
               InsertEpsgOrder(da, epsg, fetchedOrder);
               return fetchedOrder;
            }
         }
         catch (Exception ex)
         {
            Kernel32.DebugLog(ex.ToString());
            // On failure, use the default order
            return DefaultOrder;
         }
      }

      /// <summary>
      /// Returns null when the zip has no entry for the code or anything throws, such as a
      /// malformed version in a zip name, letting the caller fall through to the network.
      /// </summary>
      public static tkWmsBoundingBoxOrder? FindWmsBoundingBoxOrder(int epsg)
      {
         try
         {
            using (ZipFile zip = new ZipFile(GetLatestEpsgZipFile()))
            {
               string entryName = $"EPSG-CRS-{epsg}.wkt";
               ZipEntry? entry = zip.GetEntry(entryName);
               if (entry == null)
               {
                  return null;
               }
               using (var stream = zip.GetInputStream(entry))
               using (var reader = new StreamReader(stream,Encoding.Default))
               {
                  return ParseOgcWkt(reader.ReadToEnd());
               }
            }
         }
         catch (Exception ex)
         {
            Kernel32.DebugLog(ex.ToString());
            return null;
         }
      }


      /// <summary>
      /// Takes the text between "-v" and "-WKT" and turns underscores into dots. For example,
      /// EPSG-v9_8_12-WKT.zip gives 9.8.12, and a v10_1 file beats it because Version compares
      /// component by component. Names without both markers are skipped, and with no match the
      /// result is null.
      /// </summary>
      private static string GetLatestEpsgZipFile()
      {
         var dataDir = Path.Combine(ZentafenOptions.ZentafenInstallPath, "Data");
         var dirInfo = new DirectoryInfo(dataDir);
         var files = dirInfo.GetFiles("EPSG-*-WKT.zip");
         System.Version? maxVersion = null;
         string? maxFile = null;

         foreach (var f in files)
         {
            int start = f.Name.IndexOf("-v", StringComparison.Ordinal);
            int end = f.Name.IndexOf("-WKT", StringComparison.Ordinal);
            if (start == -1 || end == -1)
            {
               continue;
            }

            start += 2;
            string versionPart = f.Name.Substring(start, end - start)
                .Replace('_', '.');

            var version = new System.Version(versionPart);
            if (maxVersion == null || version > maxVersion)
            {
               maxVersion = version;
               maxFile = f.FullName;
            }
         }

         return maxFile!;
      }

      /// <summary>
      /// Errors are logged and rethrown, so the caller returns DefaultOrder without caching it.
      /// </summary>
      private static tkWmsBoundingBoxOrder FetchWmsBoundingBoxOrder(int epsg)
      {
         try
         {
            // Describe Coordinate Reference System with WKT, for expected output details see...
            // - https://spatialreference.org/ref/epsg/31468/ogcwkt/
            // - https://spatialreference.org/ref/epsg/3857/ogcwkt/
            HttpClient httpClient = new System.Net.Http.HttpClient(new HttpClientHandler() { AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate });
            string url = $"https://spatialreference.org/ref/epsg/{epsg}/ogcwkt/";
            var wkt = httpClient.GetStringAsync(url).GetAwaiter().GetResult();
            return ParseOgcWkt(wkt);
         }
         catch (Exception ex)
         {
            Kernel32.DebugLog(ex.ToString());
            throw;
         }
      }

      #region Database
      /// <summary>
      /// The existence check looks the table up by its upper-cased name; srid as primary key allows
      /// one cached order per code.
      /// </summary>
      private static void CreateTables(SQLiteDataAccess da)
      {
         if (!da.ListTables().ContainsKey("WmsBoundingBoxOrder".ToUpper()))
         {
            string sql =
@"CREATE TABLE WmsBoundingBoxOrder(srid INTEGER PRIMARY KEY NOT NULL, bbox_order INTEGER NOT NULL
)";
            da.ExecuteSql(sql);
         }
      }

      /// <summary>
      /// A missing row, a non-long value or a failed query all give null; the stored integer is the
      /// enum value written by InsertEpsgOrder.
      /// </summary>
      private static int? SelectEpsgOrder(SQLiteDataAccess da, int epsg)
      {
         try
         {
            var value = da.ExecuteScalar($"SELECT bbox_order FROM WmsBoundingBoxOrder WHERE srid = {epsg};");
            if (value is not long order)
            {
               return null;
            }
            return (int)order;
         }
         catch (Exception ex)
         {
            Kernel32.DebugLog(ex.ToString());
            return null;
         }
      }

      private static void InsertEpsgOrder(SQLiteDataAccess da, int epsg, tkWmsBoundingBoxOrder order)
      {
         da.ExecuteSql($"INSERT INTO WmsBoundingBoxOrder(srid, bbox_order) VALUES({epsg}, {(int)order});");
      }
      #endregion

      /// <summary>
      /// Matches case-insensitively and picks whichever axis is declared first.
      /// AXIS["Easting",EAST],AXIS["Northing",NORTH] gives EastingNorthingOrder, and the reverse
      /// gives NorthingEastingOrder. Axes with other names, such as latitude and longitude, miss
      /// one of the searches and give DefaultOrder.
      /// </summary>
      private static tkWmsBoundingBoxOrder ParseOgcWkt(string ogcWkt)
      {
         int eastingIndex = ogcWkt.IndexOf("AXIS[\"Easting", StringComparison.CurrentCultureIgnoreCase);
         int northingIndex = ogcWkt.IndexOf("AXIS[\"Northing", StringComparison.CurrentCultureIgnoreCase);
         if (eastingIndex == -1 || northingIndex == -1)
         {
            return DefaultOrder;
         }
         return eastingIndex < northingIndex ? EastingNorthingOrder : NorthingEastingOrder;
      }
   }
}
