/*
 * Maps a file extension to a MIME type, answering the five image types from a fixed table and
 * anything else from the registry, and tests whether an extension or type is one of those five
 * images.
 */
using System;
using Microsoft.Win32;

namespace Zentafen.Db.Common;

public class MimeTypes
{
    public static string BMPMimeType => "image/bmp";
    public static string GIFMimeType => "image/gif";
    public static string JPEGMimeType => "image/jpeg";
    public static string PNGMimeType => "image/png";
    public static string TIFFMimeType => "image/tiff";

    public static string GetMimeType(string fileExtension)
    {
        // Null becomes empty and case is folded, then a leading dot is added, so JPG becomes .jpg
        // and null becomes a lone dot.
        fileExtension = (fileExtension != null) ? fileExtension.ToLower() : string.Empty;
        if (!fileExtension.StartsWith("."))
        {
            fileExtension = "." + fileExtension;
        }

        switch (fileExtension)
        {
            case ".bmp":
                return BMPMimeType;
            case ".gif":
                return GIFMimeType;
            case ".jpg":
            case ".jpeg":
            case ".jpe":
                return JPEGMimeType;
            case ".png":
                return PNGMimeType;
            case ".tif":
            case ".tiff":
                return TIFFMimeType;
            // Other extensions use the Content Type value under the extension key in
            // HKEY_CLASSES_ROOT, falling back to application/unknown when the key or value is
            // missing.
            default:
                string mime_type = "application/unknown";
                RegistryKey regKey =
                    Registry.ClassesRoot.OpenSubKey(fileExtension);
                if (regKey?.GetValue("Content Type") != null)
                {
                    mime_type = regKey?.GetValue("Content Type")?.ToString();
                }

                return mime_type;
        }
    }

    /// <summary>
    /// An extension outside the table still counts when its registry content type equals one of the
    /// five image types.
    /// </summary>
    public static bool IsSupportedImageExtension(string fileExtension)
    {
        return IsSupportedImageMimeType(GetMimeType(fileExtension));
    }

    public static bool IsSupportedImageMimeType(string mimeType)
    {
        // Comparisons ignore case, so IMAGE/PNG matches.
        if ((string.Compare(mimeType, BMPMimeType, true) == 0) ||
            (string.Compare(mimeType, GIFMimeType, true) == 0) ||
            (string.Compare(mimeType, JPEGMimeType, true) == 0) ||
            (string.Compare(mimeType, PNGMimeType, true) == 0) ||
            (string.Compare(mimeType, TIFFMimeType, true) == 0))
        {
            return true;
        }

        return false;
    }
}
