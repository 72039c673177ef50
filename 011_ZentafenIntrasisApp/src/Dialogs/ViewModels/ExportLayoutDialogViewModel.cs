/*
 * Collects a file name, a DPI and a font option, then passes the layout to one of three export
 * handlers chosen by the file's extension. Browse fills FileName from a save-file dialog. OK
 * refuses a name without an extension, exports, and then closes the dialog with a true result. The
 * static Export does not depend on the dialog's state, so it can also be called without the
 * dialog.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Translations;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.SaveFile;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    /// <summary>
    /// Exports a layout to a file whose extension chooses the format: SVG, PDF or an image.
    /// </summary>
    public class ExportLayoutDialogViewModel : BaseDialogViewModel
    {
        /// <summary>
        /// Label and pattern pairs are separated by '|'. Each extension offered here leads to a
        /// branch of Export or a case of GetImageFormat.
        /// </summary>
        private const string FileFilter = "SVG (*.svg)|*.svg|PDF (*.pdf)|*.pdf|PNG (*.png)|*.png|JPEG (*.jpg)|*.jpg|" +
                                          "BMP (*.bmp)|*.bmp|TIFF (*.tif)|*.tif|GIF (*.gif)|*.gif";

        private readonly LayoutViewModel _layoutVm;
        private string _fileName;

        public ExportLayoutDialogViewModel(IDbSession dbSession, string title, LayoutViewModel layoutVm)
        {
            Title = title;
            _layoutVm = layoutVm;
            BrowseCommand = new RelayCommand(OnBrowse);
            OkCommand = new RelayCommand(OnOk);
            CancelCommand = new RelayCommand(_ => DialogResult = false);
        }

        public string Title { get; }
        public List<int> Resolutions { get; } = new() { 72, 96, 150, 200, 300, 600 };
        /// <summary>
        /// The default of 300 is one of the Resolutions values, so the list starts with a valid
        /// choice.
        /// </summary>
        public int Dpi { get; set; } = 300;
        public bool EmbedAllFonts { get; set; }

        public string FileName
        {
            get => _fileName;
            // Raising the change lets the bound text box show a name picked through Browse.
            set { _fileName = value; OnPropertyChanged(nameof(FileName)); }
        }

        public ICommand BrowseCommand { get; }
        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        private void OnBrowse(object p)
        {
            // The current name, or an empty one when none is set, is shown first in the save
            // dialog.
            var fileDialog = new SaveFileDialogViewModel { Filter = FileFilter, FileName = FileName ?? string.Empty, Title = Strings.ExportLayout };
            if (DialogService.Instance.ShowSaveFileDialog(this, fileDialog) == true)
                FileName = fileDialog.FileName;
        }

        private void OnOk(object p)
        {
            // Without this check, a name such as "plan" would reach the default branch of Export
            // and be written as PNG with no extension.
            if (string.IsNullOrWhiteSpace(FileName) || string.IsNullOrEmpty(Path.GetExtension(FileName)))
            {
                DialogService.Instance.ShowMessageBox(this, Strings.ExportLayoutDialogFileNotGiven, Strings.ExportLayout,
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // The export runs before the result is set, so an exception from a handler leaves
            // DialogResult unset.
            Export(_layoutVm, FileName, Dpi, EmbedAllFonts);
            DialogResult = true;
        }

        /// <summary>Writes the layout to fileName in the format its extension names.</summary>
        public static void Export(LayoutViewModel layout, string fileName, int dpi, bool embedAllFonts)
        {
            // The extension is compared lower-cased, so "Plan.PDF" takes the PDF branch. Any
            // extension other than .svg and .pdf, known or not, goes to the image handler.
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".svg":
                    ProjectWindow.ImportExport.Svg.ExportHandler.ToFile(layout, fileName, dpi, embedAllFonts);
                    break;
                case ".pdf":
                    // The PDF handler always gets ImageFormat.Png, whatever the file name says.
                    ProjectWindow.ImportExport.Pdf.ExportHandler.ToFile(layout, ImageFormat.Png, fileName, dpi, embedAllFonts);
                    break;
                default:
                    ProjectWindow.ImportExport.Image.ExportHandler.ToFile(layout, GetImageFormat(fileName), fileName, dpi, embedAllFonts);
                    break;
            }
        }

        /// <summary>
        /// Both spellings of JPEG and TIFF are accepted. Unlisted extensions, and an empty one,
        /// fall back to PNG.
        /// </summary>
        private static ImageFormat GetImageFormat(string fileName) => Path.GetExtension(fileName).ToLowerInvariant() switch
        {
            ".jpg" or ".jpeg" => ImageFormat.Jpeg,
            ".bmp" => ImageFormat.Bmp,
            ".tif" or ".tiff" => ImageFormat.Tiff,
            ".gif" => ImageFormat.Gif,
            _ => ImageFormat.Png
        };
    }
}
