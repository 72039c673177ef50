/*
 * Lets the user pick one of the supplied GIS views, or a new one, from a list. The constructor
 * builds GISViews with a null-content entry first that stands for a new view, followed by one
 * entry per supplied view in order. It then preselects the first supplied view, or the new-view
 * entry when none are given. OK and Cancel only set DialogResult. SelectedGisView holds the
 * choice, and its GISViewContent is null when a new view is chosen.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public class AddToGISViewDialogViewModel : BaseDialogViewModel
    {
        private readonly List<Project.GisViewContent> _gisViewContents;

        public AddToGISViewDialogViewModel(List<Project.GisViewContent> gisViewContents)
        {
            _gisViewContents = gisViewContents;
            CancelCommand = new RelayCommand(p => DialogResult = false);
            OkCommand = new RelayCommand(OkAction);

            PopulateComboBox();
        }

        /// <summary>
        /// Property-name string for change notification; assignments to it are ignored.
        /// </summary>
        public static string GISViewsProperty
        {
            get => "GISViews";
            set { }
        }

        public static string SelectedGisViewProperty
        {
            get => "SelectedGisView";
            set { }
        }

        public ICommand CancelCommand { get; }

        public ICommand OkCommand { get; }

        public List<GisViewItemViewModel> GISViews { get; private set; }

        public GisViewItemViewModel SelectedGisView { get; set; }

        private void PopulateComboBox()
        {
            GISViews = new List<GisViewItemViewModel>();
            // The null-content entry goes first, so the new-view option always sits at index 0.
            GISViews.Add(new GisViewItemViewModel(null));
            foreach (var gisView in _gisViewContents)
            {
                GISViews.Add(new GisViewItemViewModel(gisView));
            }

            OnPropertyChanged(GISViewsProperty);
            // For example, two supplied views give three entries and index 1, the first supplied
            // view, is selected; an empty list leaves only index 0 to select.
            SelectedGisView = _gisViewContents.Count > 0 ? GISViews[1] : GISViews[0];
        }

        private void OkAction(object param)
        {
            DialogResult = true;
        }

    }

    public class GisViewItemViewModel : BaseViewModel
    {
        public Project.GisViewContent GISViewContent { get; }
        public GisViewItemViewModel(Project.GisViewContent gisViewContent)
        {
            GISViewContent = gisViewContent;
        }

        /// <summary>
        /// Text for each entry: the view's name, or the translated new-view label in angle brackets
        /// for the null entry.
        /// </summary>
        public override string ToString()
        {
            return GISViewContent != null ? GISViewContent.Name : $"<{Translations.Strings.NewGISView}>";
        }
    }
}
