/*
 * Maps file extensions to MIME types, using a fixed table for five image formats and the Windows
 * registry for any other extension, and tests whether an extension or MIME type is one of those
 * five image formats. IsSupportedImageExtension goes through GetMimeType, so an extension counts
 * as supported only if it resolves to one of the five constants.
 */
using System;
using Microsoft.Win32;

namespace Zentafen.Db.Common
{
	public class MimeTypes
	{
		public MimeTypes()
		{
		}

		#region Public constants for common mimetypes
		public static string BMPMimeType { get { return "image/bmp"; } }
		public static string GIFMimeType { get { return "image/gif"; } }
		public static string JPEGMimeType { get { return "image/jpeg"; } }
		public static string PNGMimeType { get { return "image/png"; } }
		public static string TIFFMimeType { get { return "image/tiff"; } }
		#endregion

		/// <summary>
		/// Finds a machine's mime type based on a file extension
		/// </summary>
		/// <param name="fileExtension"></param>
		/// <returns>Mimetype as a string</returns>
		public static string GetMimeType(string fileExtension)
		{
			// Normalises the input so "JPG", ".JPG" and "jpg" all become ".jpg"; null becomes "."
			// and falls through to the registry lookup.
			fileExtension = (fileExtension ?? string.Empty).ToLower();
			if (!fileExtension.StartsWith("."))
				fileExtension = "." + fileExtension;

			switch (fileExtension)
			{
				case ".bmp":
					return BMPMimeType;
				case ".gif":
					return GIFMimeType;
				case ".jpe":
				case ".jpg":
				case ".jpeg":
					return JPEGMimeType;
				case ".png":
					return PNGMimeType;
				case ".tif":
				case ".tiff":
					return TIFFMimeType;
				default:
					string foundMimeType = "application/unknown";
					// Any other extension is looked up as a subkey of HKEY_CLASSES_ROOT; its
					// "Content Type" value is used when present, otherwise "application/unknown".
					var regKey = Registry.ClassesRoot.OpenSubKey(fileExtension);
					if (regKey?.GetValue("Content Type") != null)
					{
						foundMimeType = regKey?.GetValue("Content Type")?.ToString();
					}
					return foundMimeType;
			}
		}

		public static bool IsSupportedImageExtension(string fileExtension)
		{
			string mimeType = GetMimeType(fileExtension);
			return IsSupportedImageMimeType(mimeType);
		}
		public static bool IsSupportedImageMimeType(string mimeType)
		{
			// Case is ignored, so "IMAGE/PNG" matches; a null mimeType matches none of the
			// constants.
			if (string.Compare(mimeType, BMPMimeType, true) == 0 ||
				string.Compare(mimeType, GIFMimeType, true) == 0 ||
				string.Compare(mimeType, JPEGMimeType, true) == 0 ||
				string.Compare(mimeType, PNGMimeType, true) == 0 ||
				string.Compare(mimeType, TIFFMimeType, true) == 0)
				return true;

			return false;
		}
	}
}
