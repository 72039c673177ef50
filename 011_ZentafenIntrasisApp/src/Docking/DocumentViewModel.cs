/*
 * Base view model for a docked document window. It holds a title, an optional map state string, an
 * icon, a close command and floating-window settings. Title and MapState raise change
 * notifications only when their value actually changes. WindowIsFloating notifies on every
 * assignment. Subclasses can hook Activate and Deactivate, override SupportPrint, and replace
 * CloseCommand. Disposal clears the references after the base cleanup runs.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;
using System.Windows.Media;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.Docking
{
    public class DocumentViewModel : BaseViewModel
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _title;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _mapState;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool _windowIsFloating = false;


        /// <summary>
        /// These property names are passed to OnPropertyChanged, so they must match the property
        /// names exactly for bindings to refresh.
        /// </summary>
        public static string TitleProperty
        {
            get { return "Title"; }
        }
        public static string MapStateProperty
        {
            get { return "MapState"; }
        }
        public static string WindowIsFloatingProperty
        {
            get { return "WindowIsFloating"; }
        }

        public DocumentViewModel(string title, ICommand closeCommand, ImageSource imageSource)
        {
            this.Title = title;
            this.CloseCommand = closeCommand;
            this.IconSource = imageSource;

            // Floating size defaults to 800 by 600, which makes IsFloating true until either
            // dimension is set to zero or below.
            FloatingWidth = 800;
            FloatingHeight = 600;
        }

        /// <summary>
        /// Activate and Deactivate do nothing here; they exist for subclasses to override.
        /// </summary>
        public virtual void Activate()
        {

        }
        public virtual void Deactivate()
        {

        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                // String.Compare treats two nulls as equal and orders null below any string, so
                // null to null is ignored, while null to "" counts as a change.
                if (String.Compare(_title, value) == 0)
                    return;
                _title = value;
                OnPropertyChanged(TitleProperty);
            }
        }

        public string MapState
        {
            get
            {
                return _mapState;
            }
            set
            {
                if (String.Compare(_mapState, value) == 0)
                    return;

                _mapState = value;
                OnPropertyChanged(MapStateProperty);
            }
        }

        public bool IsFloating
        {
            get
            {
                // For example, 800 by 600 gives true, and 0 by 600 gives false. This checks size
                // only, not WindowIsFloating.
                if (FloatingHeight > 0 && FloatingWidth > 0)
                    return true;

                return false;
            }
        }
        public double FloatingWidth { get; set; }
        public double FloatingHeight { get; set; }

        public virtual bool SupportPrint
        {
            get { return true; }
        }

        public ICommand CloseCommand
        {
            get;
            protected set;
        }

        public ImageSource IconSource { get; private set; }

        public bool WindowIsFloating
        {
            get { return _windowIsFloating; }
            // No equality check here, so listeners are notified even when the same value is
            // assigned again.
            set { _windowIsFloating = value; OnPropertyChanged(WindowIsFloatingProperty); }
        }

        protected override void DisposeAndCleanUp()
        {
            base.DisposeAndCleanUp();
            // Clearing through the setters raises Title and MapState change notifications when
            // they held a non-null value.
            this.Title = null;
            this.MapState = null;
            this.CloseCommand = null;
            this.IconSource = null;
        }
    }
}
