/*
 * Converts between plain text and RTF through one lazily created RichTextBox held in a static
 * field. Decoding sets the control's Rtf and reads its Text; encoding sets Text and reads Rtf. The
 * control is reused across calls until a caller passes disposeConverter or calls
 * DisposeRTFDecoder, and the next call after that creates a new one. All callers share the field,
 * and nothing locks it.
 */
using System;
using Zentafen.Db.Common;
using NHibernate;
using NHibernate.Linq;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Zentafen.DbModel.Entities;
using Object = Zentafen.DbModel.Entities.Object;

namespace Zentafen.DbModel
{
    /// <summary>
    /// Collection of util methods.
    /// </summary>
    public static class DbModelUtils
    {
        /// <summary>
        /// A null free text gives an empty string; otherwise its Text goes through the string
        /// overload with the same flags.
        /// </summary>
        public static string DecodeRTF(IFreeText freeText, bool disposeConverter, bool removeLinebreaks)
        {
            return freeText == null ? string.Empty : DecodeRTF(freeText.Text, disposeConverter, removeLinebreaks);
        }
        private static RichTextBox _rtfDecoderControl;

        public static string DecodeRTF(string freeTextString, bool disposeConverter, bool removeLinebreaks)
        {
            if (string.IsNullOrWhiteSpace(freeTextString))
                return string.Empty;

            if (_rtfDecoderControl == null)
                _rtfDecoderControl = new RichTextBox();
            string result;
            try
            {
                // RichTextBox throws ArgumentException when the input is not valid RTF, so the
                // catch below returns the input unchanged and plain text passes through.
                _rtfDecoderControl.Rtf = freeTextString;
                result = _rtfDecoderControl.Text;
            }
            catch (ArgumentException)
            {
                // legacy cuccokkal nem teljesen kompatibilis a RTF de vissza
                 result = freeTextString;
            }
            
            // Disposal comes after the result has been read, so the returned text does not depend
            // on the control.
            if (disposeConverter)
                DisposeRTFDecoder();

            if (removeLinebreaks)
            {
                // Each of \n and \r becomes its own space, so a CRLF pair yields two spaces:
                // "a\r\nb" becomes "a  b".
                result = result.Replace("\n", " ");
                result = result.Replace("\r", " ");
            }

            return result;
        }

        public static string CodeRTF(string text, bool disposeConverter)
        {
            if (string.IsNullOrWhiteSpace(text))
                return string.Empty;

            if (_rtfDecoderControl == null)
                _rtfDecoderControl = new RichTextBox();
            _rtfDecoderControl.Text = text;
            string rtfString = _rtfDecoderControl.Rtf;
            if (disposeConverter)
                DisposeRTFDecoder();
            return rtfString;
        }

        /// <summary>
        /// Repeated calls do nothing once the field is null, and the next encode or decode builds a
        /// fresh control.
        /// </summary>
        public static void DisposeRTFDecoder()
        {
            if (_rtfDecoderControl == null)
                return;

            _rtfDecoderControl.Dispose();
            _rtfDecoderControl = null;
        }
    }
}
