/*
 * Fetches documents and thumbnails stored for database objects and shows them to the user. Lookups
 * go through the session's DbFacade, which finds an object's blobs by type and returns their
 * bytes. The file name comes from the blob's reference or the object's file-name attribute.
 * ViewDocumentFromObject writes those bytes to a temporary file, or falls back to a file path held
 * in attributes, then starts a program through TryExecute or ExeUtils. GetThumbnailFromObject
 * prefers a stored thumbnail, then a scaled image blob, then a file-type icon, and blobs are
 * evicted from the session once read.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.SystemUtils;
using Zentafen.Translations;

namespace Zentafen.Common.Utils
{
  public class DocumentUtils
  {
    /// <summary>
    /// Returns true only when the object exists and its first Document blob has a first binary
    /// value marked HasValue. No bytes are read.
    /// </summary>
    public static bool HasDocumentInDatabase(SessionBase dbSession, int publicId)
    {
      var obj = dbSession.DbFacade.GetObjectByPublicId(publicId);
      if (obj == null)
      {
        return false;
      }

      var doc = dbSession.DbFacade.GetExistingBlobs(obj, BLOBType.Document).FirstOrDefault();

      return doc != null && doc.BinaryAttributeValues.Any() && doc.BinaryAttributeValues[0].HasValue;
    }

    /// <summary>
    /// Tries three sources in turn: a Document blob, then a NonThumbnail blob, then the path and
    /// file-name attributes. Returns true once an existing file is found and a launch was
    /// attempted, even if that launch failed. Returns false when no file exists or an exception is
    /// caught.
    /// </summary>
    public static bool ViewDocumentFromObject(IObject obj, SessionBase dbSession, IMessageService msgService = null)
    {
      try
      {
        string docPath = null;
        string fileName;
        var documentAttrb = dbSession.DbFacade.GetExistingBlobs(obj, BLOBType.Document).FirstOrDefault();
        if (documentAttrb != null && documentAttrb.BinaryAttributeValues.Any() && documentAttrb.BinaryAttributeValues[0].HasValue)
        {
          fileName = documentAttrb.BinaryAttributeValues[0].Reference;

          if (string.IsNullOrWhiteSpace(fileName))
          {
            fileName = obj.GetStringAttributeValue(dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeFileNameMetaId), true);
          }

          // GetFileName drops any folders in the stored name, so the copy lands directly in the
          // temp folder. WriteAllBytes overwrites a file of the same name already there.
          fileName = Path.GetFileName(fileName);

          if (string.IsNullOrWhiteSpace(fileName))
          {
            // With no usable name, GetTempFileName creates an empty, uniquely named .tmp file,
            // which the bytes then fill.
            docPath = Path.GetTempFileName();
          }
          else
          {
            docPath = Path.Combine(Path.GetTempPath(), fileName);
          }

          var fileBytes = dbSession.DbFacade.GetBinaryValue(documentAttrb.AttributeId);
          File.WriteAllBytes(docPath, fileBytes);
          fileBytes = null;

          // Evicting after the write drops the blob from the session once its bytes are on disk.
          dbSession.DbFacade.Evict(documentAttrb);
        }
        else
        {
          var excludedBlobsList = dbSession.DbFacade.GetExistingBlobs(obj, BLOBType.NonThumbnail).FirstOrDefault();
          if (excludedBlobsList != null && excludedBlobsList.BinaryAttributeValues.Any() && excludedBlobsList.BinaryAttributeValues[0].HasValue)
          {
            fileName = excludedBlobsList.BinaryAttributeValues[0].Reference;

            if (string.IsNullOrWhiteSpace(fileName))
            {
              fileName = obj.GetStringAttributeValue(dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeFileNameMetaId), true);
            }

            fileName = Path.GetFileName(fileName);

            if (string.IsNullOrWhiteSpace(fileName))
            {
              docPath = Path.GetTempFileName();
            }
            else
            {
              docPath = Path.Combine(Path.GetTempPath(), fileName);
            }

            var fileBytes = dbSession.DbFacade.GetBinaryValue(excludedBlobsList.AttributeId);
            File.WriteAllBytes(docPath, fileBytes);
            fileBytes = null;

            // Both the value collection and the blob holder are evicted here.
            dbSession.DbFacade.Evict(excludedBlobsList.BinaryAttributeValues);
            dbSession.DbFacade.Evict(excludedBlobsList);
          }
          else
          {
            var path = obj.GetStringAttributeValue(dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributePathMetaId), true);
            fileName = obj.GetStringAttributeValue(dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeFileNameMetaId), true);
            if (!string.IsNullOrWhiteSpace(fileName))
            {
              // An empty or "." path means the file lives under FileDataPath, in a Document folder
              // subfolder named after the object's class, for example Document\ClassName\plan.pdf.
              if (string.IsNullOrWhiteSpace(path) || path == ".")
              {
                docPath = Path.Combine(dbSession.IdfFile.FileDataPath, "Document\\", obj.Class.Name, fileName);
              }
              else
              {
                docPath = Path.Combine(path, fileName);
              }
            }
          }
        }

        if (docPath != null && File.Exists(docPath))
        {
          bool success;
          string error;

          // With a command template, the program runs with the document's own folder as its
          // working directory. Without one, the file itself is opened, and that branch always
          // counts as success.
          if (ExeUtils.GetCommandTemplate(docPath, out string exePath, out string fileParams, out string workingDir))
          {
            success = TryExecute(exePath, fileParams, Path.GetDirectoryName(docPath), out error);
          }
          else
          {
            Kernel32.DebugLog("Using fallback method to open document by doing Process.Start() on the document");
            ExeUtils.OpenFile(docPath);
            success = true;
            error = string.Empty;
          }

          // Launch errors reach the user only when a message service was passed in. Otherwise
          // TryExecute only logs them.
          if (!success && msgService != null)
          {
            msgService.ShowMessage(string.Format(Strings.AnErrorOccuredWhenViewingDocument_0, error), Strings.View);
          }

          return true;
        }
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
      }

      return false;
    }

    /// <summary>
    /// UseShellExecute lets the shell resolve exe. Any start failure is caught, and its message
    /// comes back through errorMsg with a false result.
    /// </summary>
    private static bool TryExecute(string exe, string args, string workingDir, out string errorMsg)
    {
      errorMsg = string.Empty;
      try
      {
        ProcessStartInfo startInfo = new ProcessStartInfo();
        startInfo.FileName = exe;
        startInfo.Arguments = args;
        startInfo.WorkingDirectory = workingDir;

        startInfo.UseShellExecute = true;
        Process.Start(startInfo);
      }
      catch (Exception ex)
      {
        errorMsg = ex.Message;

        Kernel32.DebugLog("Error when viewing document: " + errorMsg);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Chooses in this order: the stored thumbnail attribute, then the first Image blob scaled to
    /// 128, then an icon for the file name. Each falls back to the default file image when
    /// conversion yields null. Returns null for a null object, or when no thumbnail, image or file
    /// name exists.
    /// </summary>
    public static BitmapImage GetThumbnailFromObject(IObject obj, SessionBase dbSession)
    {
      BitmapImage bmp = null;

      if (obj == null)
      {
        return null;
      }

      var thumbnailMetaId = dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeThumbnailMetaId);

      var attribute = obj.GetAttribute(thumbnailMetaId, AttributeHandling.ScalarValuesOnly);
      if (attribute == null)
      {
        var image = dbSession.DbFacade.GetExistingBlobs(obj, BLOBType.Image).FirstOrDefault();
        if (image != null)
        {
          bmp = ImgUtils.ToBitmapImage((System.Drawing.Bitmap)ImgUtils.CreateThumbnailImage(dbSession.DbFacade.GetBinaryValue(image.AttributeId), 128)) ?? ImgUtils.GetDefaultFileBitmapImage();

          dbSession.DbFacade.Evict(image);
        }
        else
        {
          string fileName = null;
          var document = dbSession.DbFacade.GetExistingBlobs(obj, BLOBType.Document).FirstOrDefault();
          if (document != null && document.BinaryAttributeValues.Any())
          {
            fileName = document.BinaryAttributeValues[0].Reference;
          }

          if (string.IsNullOrWhiteSpace(fileName))
          {
            fileName = obj.GetStringAttributeValue(dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeFileNameMetaId), true);
          }

          if (fileName != null)
          {
            bmp = ImgUtils.ToBitmapImage(FileToIcon.GetImage(fileName, 128)) ?? ImgUtils.GetDefaultFileBitmapImage();
          }
        }
      }
      else
      {
        bmp = ImgUtils.ImageFromByteArray(dbSession.DbFacade.GetBinaryValue(attribute.AttributeId));

        if (bmp == null)
        {
          bmp = ImgUtils.GetDefaultFileBitmapImage();
        }
      }

      // Freezing makes the bitmap read-only, so threads other than the creating one can use it.
      bmp?.Freeze();

      return bmp;
    }

    /// <summary>
    /// Only out-of-memory and unsupported-format errors count as invalid. Other exceptions, such as
    /// the UriFormatException from a relative path, propagate to the caller.
    /// </summary>
    public static bool IsValidImage(string filename)
    {
      try
      {
        new BitmapImage(new Uri(filename));
      }
      catch (OutOfMemoryException)
      {
        return false;
      }
      catch (NotSupportedException)
      {
        // This file type is not supported
        return false;
      }

      return true;
    }

    #region Layout handling for spatial window

    /// <summary>
    /// Copies the shipped default layout into the settings folder only when no copy exists there,
    /// so an edited user layout is never replaced. A missing source returns quietly, and any error
    /// is logged, not thrown.
    /// </summary>
    public static void CopyLayoutTemplateToUserFolder() // NOSONAR
    {
      try
      {
        var userLayoutFile = Path.Combine(ZentafenOptions.SettingsFolder, "DefaultLayoutTemplate.xml");
        if (File.Exists(userLayoutFile))
        {
          return;
        }

        var sourceFile = Path.Combine(ZentafenOptions.ZentafenInstallPath, "Data", "DefaultLayoutTemplate.xml");
        if (!File.Exists(sourceFile))
        {
          return; // should never happen
        }

        File.Copy(sourceFile, userLayoutFile);
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog($"CopyLayoutTemplateToUserFolder() {ex}");
      }
    }
    #endregion
  }
}
