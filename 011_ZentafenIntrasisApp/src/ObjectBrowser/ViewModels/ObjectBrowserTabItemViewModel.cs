/*
 * Base for object browser tabs. It gives DocumentViewModel the title, a command that does nothing
 * and can never execute, and null. It also tracks whether the tab has content.
 */
using Zentafen.IntrasisApp.Docking;
using Zentafen.UIBase.Commands;

namespace Zentafen.IntrasisApp.ObjectBrowser.ViewModels
{
    public class ObjectBrowserTabItemViewModel : DocumentViewModel
    {
        public static string HasContentProperty => nameof(HasContent);

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _hasContent;

        public ObjectBrowserTabItemViewModel(string title) : base(title, new RelayCommand(_ => { }, _ => false), null)
        {
        }

        public bool HasContent
        {
            get => _hasContent;
            protected set
            {
                // An equal value returns early, so no notification fires.
                if (_hasContent == value)
                    return;
                _hasContent = value;
                OnPropertyChanged(HasContentProperty);
            }
        }
    }
}
