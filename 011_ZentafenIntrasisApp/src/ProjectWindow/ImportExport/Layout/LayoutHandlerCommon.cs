/*
 * Reads and writes layout element sets as XML through DataContractSerializer. Loading replaces the
 * view model's ImportedLayoutElements with whatever the file holds. Saving returns the same
 * elements object in every case, and writes it to disk only when asked to and when the user
 * confirms a save-template dialog.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project.Layout;
using Zentafen.UIBase.Dialogs.Service;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout
{
    public static class LayoutHandlerCommon
    {
        public static void LoadLayoutElementsFromFile(LayoutViewModel layoutVm, string templatePath)
        {
            using (var fileStream = new FileStream(templatePath, FileMode.Open, FileAccess.Read))
            {
                var serializer = new DataContractSerializer(typeof(LayoutElements));
                // ReadObject returns an object, so the cast is needed to store the result in
                // ImportedLayoutElements.
                layoutVm.ImportedLayoutElements = (LayoutElements)serializer.ReadObject(fileStream);
            }
        }

        public static LayoutElements SaveLayoutElements(LayoutViewModel layoutVm, LayoutElements layoutElements, bool writeToFile)
        {
            // No dialog is shown and no file is written here; the caller just gets its input back.
            if (!writeToFile)
                return layoutElements;

            SaveTemplateDialogViewModel templateFile = new();
            // Only a dialog result of true writes the file; false or null skips writing, and the
            // elements are still returned.
            if (DialogService.Instance.ShowDialog<Dialogs.SaveTemplateDialog>(layoutVm, templateFile) == true)
            {
                // FileMode.Create overwrites an existing file of the same name.
                using var fileStream = new FileStream(templateFile.FullFileName, FileMode.Create);
                using var xmlWriter = XmlWriter.Create(fileStream, new XmlWriterSettings()
                {
                    Indent = true,
                    IndentChars = ("\t"),
                });
                var serializer = new DataContractSerializer(typeof(LayoutElements));
                serializer.WriteObject(xmlWriter, layoutElements);
            }
            return layoutElements;
        }
    }
}
