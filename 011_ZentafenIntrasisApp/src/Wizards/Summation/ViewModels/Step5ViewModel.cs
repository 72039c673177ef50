/*
 * Lets the user choose how summation results are presented and shows a matching preview image for
 * the choice. It reads the hit count and filter attribute from the shared SummationData once, in
 * the constructor, and the step is complete from the start.
 */
using System.Windows.Media.Imaging;
using Zentafen.Imaging;
using Zentafen.Project.Tables;
using Zentafen.UIBase.Components;
using Zentafen.Translations;

namespace Zentafen.IntrasisApp.Wizards.Summation.ViewModels
{
    // --- Step 5 -------------------------------------------------------------------------

    public class Step5ViewModel : WizardStepBaseViewModel
    {
        private readonly SummationData _summationData;
        private ValueHandlingType _valueHandlingType;

        public Step5ViewModel(SummationData summationData) : base(Strings.ValueHandling, Strings.SelectHowToDisplayTheResultOfTheSummation)
        {
            _summationData = summationData;

            // A null FilteredObjects counts as zero hits.
            NumberOfHits = _summationData.FilteredObjects?.Count ?? 0;
            // Single-layer tables need a filter attribute with at least one value. Without one,
            // the choice is forced to SingleField; otherwise the enum's default value stays in
            // place.
            SingleLayersTablesAllowed = _summationData.FilterAttribute != null && _summationData.FilterAttribute.Values.Count > 0;

            if (!SingleLayersTablesAllowed)
                ValueHandlingType = ValueHandlingType.SingleField;

            IsComplete = true;
            OverridingWindowHeight = 560;
            OverridingWindowWidth = 670;
            CanResize = false;
        }

        #region Properties

        public static string ImageSourceProperty => "ImageSource";

        public ValueHandlingType ValueHandlingType
        {
            get => _valueHandlingType;
            set
            {
                _valueHandlingType = value;
                // Raises ImageSource rather than its own name, so bound views refresh the preview
                // image when the handling type changes.
                OnPropertyChanged(ImageSourceProperty);
            }
        }

        public int NumberOfHits { get; set; }

        public bool SingleLayersTablesAllowed { get; }

        public BitmapImage ImageSource
        {
            get
            {
                // Each handling type maps to one cached image; any other value yields null.
                switch (ValueHandlingType)
                {
                    case ValueHandlingType.SingleLayersTables:
                        return ImageCacheMgr.GetImage("SummationSingleLayerTables");

                    case ValueHandlingType.SeveralFields:
                        return ImageCacheMgr.GetImage("SummationSeveralFields");

                    case ValueHandlingType.SingleField:
                        return ImageCacheMgr.GetImage("SummationSingleField");

                    default:
                        return null;
                }
            }
        }

        #endregion Properties
    }
}
