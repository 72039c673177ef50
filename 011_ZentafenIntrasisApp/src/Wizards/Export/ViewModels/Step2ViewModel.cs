/*
 * One step of the export wizard, where the user picks which kind of graphics to export. It reads
 * and writes the ExportData object shared with the other steps, and it never blocks moving on.
 */
using System;
using Zentafen.Translations;
using Zentafen.UIBase.Components;

namespace Zentafen.IntrasisApp.Wizards.Export.ViewModels
{
    using System.Linq;

    public class Step2ViewModel : WizardStepBaseViewModel
    {
        readonly ExportData _exportData;

        public Step2ViewModel(ExportData exportData) : base(Strings.GraphicsType, Strings.SpecifiesGraphicsToExport)
        {
            _exportData = exportData;
            IsComplete = true;
        }

        /// <summary>
        /// Each of the three Enabled flags is true when the ExportGraphics entry for its graphics
        /// type holds at least one item.
        /// </summary>
        public bool PointEnabled
        {
            get
            {
                return _exportData.ExportGraphics.FirstOrDefault(kvp => kvp.Key == GraphicsType.Point).Value.Any();
            }
        }

        public bool LineEnabled
        {
            get
            {
                return _exportData.ExportGraphics.FirstOrDefault(kvp => kvp.Key == GraphicsType.Line).Value.Any();
            }
        }

        public bool BoundaryEnabled
        {
            get
            {
                return _exportData.ExportGraphics.FirstOrDefault(kvp => kvp.Key == GraphicsType.Boundary).Value.Any();
            }
        }

        public GraphicsType GraphicsType
        {
            get
            {
                return _exportData.GraphicsType;
            }

            set
            {
                // Changing the type also renames the target, so Point becomes "Point_" followed by
                // an eight-digit date and a four-digit time. Setting the same value again keeps a
                // name the user has already typed.
                if (_exportData.GraphicsType == value) return;
                _exportData.GraphicsType = value;
                _exportData.TargetName = $"{_exportData.GraphicsType}_{DateTime.Now:yyyyMMdd}_{DateTime.Now:HHmm}";
            }
        }
    }
}
