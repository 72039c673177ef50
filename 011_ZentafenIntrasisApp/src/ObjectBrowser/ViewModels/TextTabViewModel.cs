/*
 * Tab view model for an object's text. It wraps an RTFBoxViewModel built for the current object,
 * editable unless the tab is read-only. It mirrors the box's HasContent into its own HasContent by
 * listening to the box's PropertyChanged, re-subscribing whenever Reload replaces the box.
 * Deactivating the tab asks the box to validate its modifications.
 */
using Zentafen.Db.Common;
using Zentafen.UIComponents.Components.RTFBox;
using System.ComponentModel;

using Strings = Zentafen.Translations.Strings;

namespace Zentafen.IntrasisApp.ObjectBrowser.ViewModels
{
    public class TextTabViewModel : ObjectBrowserTabItemViewModel
    {
        private readonly SessionBase _session;
        /// <summary>
        /// Kept so Reload builds the new box with the same editability as the constructor.
        /// </summary>
        private readonly bool _isReadOnly;
        private RTFBoxViewModel _rtfBoxViewModel;
        public static string RTFBoxViewModelProperty => "RTFBoxViewModel";

        public TextTabViewModel(SessionBase dbSession, IObject currentObject, bool isReadOnly) : base(Strings.Text)
        {
            _session = dbSession;
            _isReadOnly = isReadOnly;
            RTFBoxViewModel = new RTFBoxViewModel(dbSession, currentObject, !isReadOnly);
            RTFBoxViewModel.PropertyChanged += RTFBoxViewModel_PropertyChanged;
        }

        /// <summary>
        /// Only HasContent changes are copied; other box properties are ignored.
        /// </summary>
        private void RTFBoxViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == RTFBoxViewModel.HasContentProperty)
            {
                HasContent = RTFBoxViewModel.HasContent;
            }
        }

        protected override void DisposeAndCleanUp()
        {
            base.DisposeAndCleanUp();
            // The box reference is cleared after the base cleanup; Deactivate checks for null.
            _rtfBoxViewModel = null;
        }

        public RTFBoxViewModel RTFBoxViewModel
        {
            get => _rtfBoxViewModel;
            set
            {
                _rtfBoxViewModel = value;
                // HasContent is read from the new box straight away, so the setter must not be
                // given null.
                HasContent = _rtfBoxViewModel.HasContent;
                OnPropertyChanged(RTFBoxViewModelProperty);
            }
        }

        public override void Deactivate()
        {
            base.Deactivate();

            RTFBoxViewModel?.ValidateModifications(false, true);
        }

        public void Reload(IObject currentObject)
        {
            // Rebuilds the box honouring the read-only flag given to the constructor.
            if (_rtfBoxViewModel != null)
            {
                // Unsubscribing first stops the old box from updating HasContent after it is
                // replaced.
                _rtfBoxViewModel.PropertyChanged -= RTFBoxViewModel_PropertyChanged;
            }
            RTFBoxViewModel = new RTFBoxViewModel(_session, currentObject, !_isReadOnly);
            RTFBoxViewModel.PropertyChanged += RTFBoxViewModel_PropertyChanged;
        }

        internal void Refresh(IObject currentObject)
        {
            // The object is refreshed from the database before the box is rebuilt, whereas Reload
            // alone uses the object as given.
            _session.DbFacade.Refresh(currentObject);
            Reload(currentObject);
        }
    }
}
