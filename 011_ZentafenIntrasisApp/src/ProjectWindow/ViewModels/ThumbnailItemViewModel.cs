/*
 * Wraps one thumbnail for display: its caption, image, object public id, whether its document is
 * stored in the database, and a context menu from a caller-supplied builder. A public id of -1
 * marks the placeholder shown when there are no thumbnails, and its caption becomes
 * Strings.NoThumbnails. Dispose releases the bitmap's stream and raises a change for Image so
 * bound views drop it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Media.Imaging;
using Zentafen.Db.Common;
using Zentafen.UIBase;
using Zentafen.UIBase.Menus;
using Strings = Zentafen.Translations.Strings;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    public class ThumbnailItemViewModel : UIBase.BaseViewModel, IDisposable
    {
        /// <summary>
        /// The constructor invokes this last, after every other property is set, so the builder can
        /// already read ObjectPublicId.
        /// </summary>
        public delegate List<MenuItem> ContextMenuBuilder(ThumbnailItemViewModel sender);

        public ThumbnailItemViewModel(SessionBase dbSession, BitmapImage image, int objectPublicId, bool? imageInDb, bool isMainItem, ContextMenuBuilder contextMenuBuilder)
        {
            ItemText = objectPublicId == -1 ? Strings.NoThumbnails : objectPublicId.ToString(CultureInfo.InvariantCulture);
            Image = image;
            ObjectPublicId = objectPublicId;

            IsRelatedItem = !isMainItem;
            // A true imageInDb skips the database lookup; false or null falls back to asking
            // DocumentUtils about the public id.
            if (imageInDb != null && imageInDb.Value)
            {
                InDatabase = true;
            }
            else
            {
                InDatabase = Common.Utils.DocumentUtils.HasDocumentInDatabase(dbSession, objectPublicId);
            }

            if (contextMenuBuilder != null)
            {
                ContextMenu = contextMenuBuilder.Invoke(this);
            }
        }

        public static string ImageProperty => "Image";

        public string ItemText { get; }

        public BitmapImage Image 
        { 
            get; private set; 
        }

        public int ObjectPublicId { get; }
        public List<MenuItem> ContextMenu { get; }
        public bool InDatabase { get; internal set; }

        public bool IsRelatedItem { get; }

        public virtual void Dispose()
        {
            //Free the underlying stream from the BitmapImage
            //to release the underlying file.
            Image?.StreamSource?.Dispose();
            // A frozen BitmapImage is read-only, so StreamSource can be cleared only on an
            // unfrozen one; frozen images are simply dropped below.
            if (Image != null && !Image.IsFrozen)
            {
                Image.StreamSource = null;
            }
            Image = null;
            OnPropertyChanged(ImageProperty);

            base.Dispose();
        }
    }
}
