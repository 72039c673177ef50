/*
 * View model for a dockable side panel: a fixed title, a close command, and an IsActive flag set
 * from outside.
 */
using System.Windows.Input;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.Docking
{
    public class AnchorableViewModel : BaseViewModel
    {
        public AnchorableViewModel(string title, ICommand closeCommand)
        {
            Title = title;
            CloseCommand = closeCommand;
        }

        public string Title { get; private set; }

        public ICommand CloseCommand { get; private set; }

        public bool IsActive { get; set; }

        protected override void DisposeAndCleanUp()
        {
            base.DisposeAndCleanUp();

            // Once disposed, Title and CloseCommand read as null, so bindings must not expect them
            // afterwards.
            Title = null;
            CloseCommand = null;
        }
    }
}
