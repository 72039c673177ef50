/*
 * Lets a view model be told which element received focus.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.ObjectBrowser.ViewModels
{
    using Db = Zentafen.Db.Common;
    public interface IFocusButton
    {
        public void SignalFocusChanged(FrameworkElement frameworkElement);
    }
}
