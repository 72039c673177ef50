/*
 * Describes a raster stored as a TIFF file whose name encodes a public id and a geo object id. It
 * can also scan a directory to recover those id pairs from the files already there. MakeFileName
 * and ListExistingGeoObjectIdRasters share the pattern raster_{publicId}_{geoObjectId}_.tiff, so
 * names written by one are read back by the other.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Zentafen.Db.Common
{
    public class GeoTiff
    {
        public GeoTiff(int publicId, int geoObjectId, int srid, int byteCount)
        {
            PublicId = publicId;
            GeoObjectId = geoObjectId;
            Srid = srid;
            ByteCount = byteCount;
        }

        public int PublicId { get; set; } // must unique

        public int GeoObjectId { get; set; }    // a_objects.objectId of a Geo object. Used to calc total count for a raster object.

        public int Srid { get; set; }

        public int ByteCount { get; set; }

        public string MakeFileName(string directoryPath)
        {
            return MakeFileName(directoryPath, PublicId, GeoObjectId);
        }

        public static string MakeFileName(string directoryPath, int publicId, int geoObjectId)
        {
            // For example, publicId 12 and geoObjectId 345 give raster_12_345_.tiff inside
            // directoryPath.
            return Path.Combine(directoryPath, $"raster_{publicId}_{geoObjectId}_.tiff");
        }

        public static List<RasterId> ListExistingGeoObjectIdRasters(string directoryPath)
        {
            var rasterIds = new List<RasterId>();

            var dirInfo = new DirectoryInfo(directoryPath);
            // A missing directory yields an empty list rather than an exception.
            if (!dirInfo.Exists)
            {
                return rasterIds;
            }

            // Look only for .tiff raster files.
            FileInfo[] files = dirInfo.GetFiles("raster_*_.tiff");

            foreach (FileInfo file in files)
            {
                // Get the public id and the geo object id from the file name.
                int i = file.Name.IndexOf('_');
                if (i != -1)
                {
                    int j = file.Name.LastIndexOf('_');
                    if (j != -1)
                    {
                        // The text between the first and the last underscore is taken; for
                        // raster_12_345_.tiff that is 12_345, which splits into the two parts 12
                        // and 345.
                        i++;
                        var parts = file.Name.Substring(i, j - i).Split('_');
                        if (parts.Length == 2)
                        {
                            // Names whose middle section does not split into exactly two parseable
                            // integers are skipped without error.
                            if (int.TryParse(parts[0], out int intPartsInt) && int.TryParse(parts[1], out int intParts))
                            {
                                rasterIds.Add(new RasterId(intPartsInt, intParts));
                            }
                        }
                    }
                }
            }
            return rasterIds;
        }
    }
}
