using System.Windows;
using System.Windows.Controls;
using Db = Zentafen.Db.Common;

namespace Zentafen.IntrasisApp.ObjectBrowser.ViewModels
{
    /// <summary>
    /// Tells a view model which element received focus.
    /// </summary>
    public interface IFocusButton
    {
        public void SignalFocusChanged(FrameworkElement frameworkElement);
    }
}
