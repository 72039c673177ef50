/*
 * Keeps one progress dialog at a time in the static _vm field. ShowProgress creates and shows it,
 * SetProgressMessage and UpdateProgress change its text and value, and CloseProgress closes it and
 * clears the field. WaitForCloseEvent is reset while a dialog is open and set after it closes, so
 * other code can wait for that. Busy state is a single flag mirrored in the mouse cursor;
 * ShowProgress, BusySection and SetAutoBusyState set it, and CloseProgress, Dispose or an idle
 * timer clear it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Zentafen.SystemUtils;
using Zentafen.UIBase;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;

namespace Zentafen.UIComponents.Dialogs
{
    public static class ProgressDialogManager
    {
        /// <summary>
        /// Non-null while a dialog is shown; this field is what limits the manager to one dialog at
        /// a time.
        /// </summary>
        private static ProgressDialogViewModel _vm;

        public static bool ShowProgress(BaseViewModel parent, string title, string message, ProgressType type)
        {
            // A second call while a dialog is open returns false and shows nothing.
            if (_vm != null){return false;}

            // Reset before showing, so waiters block until CloseProgress sets it again.
            WaitForCloseEvent.Reset();

            string imageUriString = null;

            // Any other ProgressType leaves the image URI null.
            if (type == ProgressType.Digger)
            {
                imageUriString = @"pack://application:,,,/Zentafen.SharedResources;component/Images/digger.gif";
            }
            else if (type == ProgressType.Crates)
            {
                imageUriString = @"pack://application:,,,/Zentafen.SharedResources;component/Images/crates.gif";
            }

            _vm = new ProgressDialogViewModel(title, message, imageUriString);
            DialogService.Instance.Show<ProgressDialogWindow>(parent, _vm);

            //Let main thread get trough message stack, so that progress dialog is shown     
            Application.Current.Dispatcher.Invoke(
            System.Windows.Threading.DispatcherPriority.Background,
            new ThreadStart(delegate { }));

            // The wait cursor is turned on only after the dialog has had a chance to render.
            SetBusyState(true);

            return true;
        }

        public static void SetProgressMessage(string format, params object[] args)
        {
            if (_vm == null){return;}

            _vm.Message = string.Format(format, args);

            //Let main thread get trough message stack, so that progress dialog is shown     
            Application.Current.Dispatcher.Invoke(
            System.Windows.Threading.DispatcherPriority.Background,
            new ThreadStart(delegate { }));
        }

        public static void UpdateProgress(double value, string messageFormat, params object[] args)
        {
            // The call is logged with the value to two decimals, even when the update is skipped
            // below.
            Kernel32.LogThreadInfo($"UpdateProgress({value:0.00}, \"{string.Format(messageFormat, args)}\")");

            var vm = _vm;
            if (vm != null)
            {
                // Updates are ignored once the dialog has a result, which happens when it has been
                // closed.
                if (!vm.DialogResult.HasValue)  // E.g it hasn't been closed
                {
                    // Changes smaller than 0.001 return early and skip the message change too; for
                    // example, 0.5 to 0.5004 is dropped.
                    if (Math.Abs(_vm.ProgressValue - value) < 0.001)
                    {
                        return;  
                    }
                    var message = string.Format(messageFormat, args);
                    // Posted to the UI thread at Send priority; _vm is re-read inside because
                    // CloseProgress may clear it before this runs.
                    Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                        var tempVm = _vm;
                        if (tempVm != null)
                            tempVm.Message = message;
                        tempVm = _vm;
                        if (tempVm == null)
                            return;
                        tempVm.ProgressValue = value;
                    }, System.Windows.Threading.DispatcherPriority.Send);
                }
            }
        }

        public static void CloseProgress()
        {
            var vm = _vm;
            if (vm == null){return;}

            // Cancels any registered token source first, then resets the value and closes the
            // dialog before the field is cleared.
            _vm.CancellationTokenSource?.Cancel();
            _vm.ProgressValue = 0;
            _vm.DialogResult = true;
            _vm.StopThread();
            _vm = null;

            // Signalled only after _vm is null, so a waiter that wakes can open a new dialog.
            WaitForCloseEvent.Set();

            SetBusyState(false);
        }

        /// <summary>
        /// Starts signalled, so waiting on it returns immediately while no dialog has been shown.
        /// </summary>
        public static ManualResetEventSlim WaitForCloseEvent { get; } = new ManualResetEventSlim(true);


        public static string IsBusyProperty => nameof(IsBusy);
        /// <summary>
        /// True only while a dialog exists that has not been given a result.
        /// </summary>
        public static bool IsOpen
        {
            get { var vm = _vm; return vm != null && vm.DialogResult == null; }
        }

        public static bool IsBusy { get; private set; }

        /// <summary>
        /// There is no nesting count: one call with false clears the busy state, whatever set it.
        /// </summary>
        public static void SetBusyState(bool busy)
        {
            if (busy == IsBusy){return;}
            IsBusy = busy;
            Mouse.OverrideCursor = busy ? Cursors.Wait : null;
        }

        /// <summary>
        /// Sets the busy state until next dispatch event
        /// </summary>
        public static void SetAutoBusyState()
        {
            // If already busy, it does nothing, so it never clears a busy state that something
            // else set.
            if (IsBusy){return;}
            SetBusyState(true);
            // This DispatcherTimer constructor starts the timer; at ApplicationIdle priority its
            // tick runs once the dispatcher has no higher-priority work left.
            var dt = new System.Windows.Threading.DispatcherTimer(TimeSpan.FromSeconds(0), System.Windows.Threading.DispatcherPriority.ApplicationIdle, DispatcherTimer_Tick, Application.Current.Dispatcher);
        }

        /// <summary>
        /// Clears the busy state and stops the timer, so the tick handler runs only once per
        /// SetAutoBusyState call.
        /// </summary>
        static void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            if (!(sender is System.Windows.Threading.DispatcherTimer timer))
                return;
            SetBusyState(false);
            timer.Stop();
        }
    }

    /// <summary>
    /// Bound model for the progress window, holding the title, message, image URI and progress
    /// value, plus hooks for cancellation and the window's thread.
    /// </summary>
    internal class ProgressDialogViewModel : BaseDialogViewModel
    {
        public static string MessageProperty => nameof(Message);
        public static string ProgressValueProperty => nameof(ProgressValue);

        public ProgressDialogViewModel(string title, string message, string imageUriString)
        {
            Title = title;
            Message = message;
            ImageUriString = imageUriString;
            ProgressValue = 0;
        }

        public string ImageUriString { get; }

        public string Title { get; }

        private string _message;
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                // An ordinal comparison avoids change notifications when the same text is set
                // again, for example on repeated progress messages.
                if (string.CompareOrdinal(_message, value) == 0)
                {
                    return;
                }
                _message = value;
                OnPropertyChanged(MessageProperty);
            }
        }

        private double _progressValue;
        public double ProgressValue
        {
            get { return _progressValue; }
            // Unlike Message, the setter always raises a notification, even for an unchanged
            // value.
            set
            {
                _progressValue = value;
                OnPropertyChanged(ProgressValueProperty);
            }
        }

        public CancellationTokenSource CancellationTokenSource { get; private set; }

        public Task MediaTask { get; private set; }

        internal void SetMediaTask(Task mediaTask)
        {
            MediaTask = mediaTask;
        }

        internal void SetCancellationTokenSource(CancellationTokenSource tokenSource)
        {
            CancellationTokenSource = tokenSource;
        }

        private ProgressDialogWindow _progressDialogWindow;
        /// <summary>
        /// Links the window, so StopThread can forward to it; StopThread does nothing if no window
        /// was set.
        /// </summary>
        public void SetProgressDialogWindow(ProgressDialogWindow progressDialogWindow)
        {
            _progressDialogWindow = progressDialogWindow;
        }

        public void StopThread() => _progressDialogWindow?.StopThread();
    }

    /// <summary>
    /// Turns the busy cursor on when constructed and off when disposed; a using block scopes it
    /// around work.
    /// </summary>
    public class BusySection : IDisposable
    {
        public BusySection()
        {
            ProgressDialogManager.SetBusyState(true);
        }

        public void Dispose()
        {
            ProgressDialogManager.SetBusyState(false);
        }
    }
}
