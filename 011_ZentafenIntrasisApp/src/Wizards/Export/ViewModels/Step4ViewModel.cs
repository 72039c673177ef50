/*
 * Final export step. It shows where the export will be written and how many records it holds, and
 * passes the add-to-view choice into the shared ExportData. It never blocks finishing.
 */
using System.Linq;
using Zentafen.Translations;
using Zentafen.UIBase.Components;

namespace Zentafen.IntrasisApp.Wizards.Export.ViewModels
{
    internal class Step4ViewModel : WizardStepBaseViewModel
    {
        readonly ExportData _exportData;

        public Step4ViewModel(ExportData exportData) : base(Strings.CompletingExport, "")
        {
            _exportData = exportData;
            IsComplete = true;
        }

        public bool AddToActiveView
        {
            get
            {
                return _exportData.AddToActiveView;
            }
            set
            {
                _exportData.AddToActiveView = value;
            }
        }

        public string Remarks
        {
            get
            {
                // A geodatabase target is a folder, so only Directory is shown. Other targets show
                // Directory and TargetFileName joined with a backslash.
                if (_exportData.FileType == FileType.GDB)
                {
                    return string.Format(Strings.Remarks, _exportData.Directory);
                }
                else
                {
                    return string.Format(Strings.Remarks, _exportData.Directory + "\\" + _exportData.TargetFileName);
                }
            }
        }

        public string PostsInFile
        {
            get
            {

                return string.Format(Strings.ExportPostsInFile, NumObjects());
            }
        }

        /// <summary>
        /// Counts what will be exported. For graphics, it counts the items of the chosen
        /// GraphicsType. For a table with no layer set, it counts the table's rows, only the
        /// selected ones if OnlySelected is set. Otherwise it treats the layer as a feature layer
        /// and gives its selection count or its NumShapes.
        /// </summary>
        private string NumObjects()
        {
            string result;
            if (_exportData.ExportType == ExportType.Graphics)
            {
                result = _exportData.ExportGraphics.FirstOrDefault(kvp => kvp.Key == _exportData.GraphicsType).Value.Count.ToString();
            }
            else if (_exportData.ExportType == ExportType.Table && _exportData.ExportLayer == null)
            {
                result = _exportData.ExportTable.GetRowCount(_exportData.OnlySelected).ToString();
            }
            else
            {
                var layer = (Zentafen.Map.Interfaces.IFeatureLayer)_exportData.ExportLayer;
                result = _exportData.OnlySelected ? layer.SelectionCount.ToString() : layer.NumShapes.ToString();                          
            }

            return result;
        }
    }
}
