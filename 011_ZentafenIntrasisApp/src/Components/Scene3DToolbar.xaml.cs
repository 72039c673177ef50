using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Collections.Generic;

namespace Zentafen.IntrasisApp.Components
{
    public partial class Scene3DToolbar
    {
        private ToolBarOverflowPanel _toolBarOverflowPanel;
        private bool _suppressOverflowCorrections;
        /// <summary>
        /// Keeps the Width each overflowed control should have, recorded when it is first seen
        /// and updated when it is widened, and reapplied in MeasureOverride.
        /// </summary>
        private readonly Dictionary<Control, double> _overflowedControlsList = new Dictionary<Control, double>();
        private bool _overflowedControlWidthChanged;

        /// <summary>
        /// The owner type is ToolBar, not Scene3DToolbar.
        /// </summary>
        public static readonly DependencyProperty OverflowPanelBackgroundProperty =
            DependencyProperty.Register(
                nameof(OverflowPanelBackground),
                typeof(Brush),
                typeof(System.Windows.Controls.ToolBar),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public Scene3DToolbar()
        {
            InitializeComponent();
        }

        public Brush OverflowPanelBackground
        {
            get => (Brush)GetValue(OverflowPanelBackgroundProperty);
            set => SetValue(OverflowPanelBackgroundProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Without an explicit value, the overflow panel takes the toolbar's own background.
            if (OverflowPanelBackground == null)
                OverflowPanelBackground = Background;

            // The Loaded handler is attached only once, even if the template is applied again.
            if (_toolBarOverflowPanel == null)
            {
                _toolBarOverflowPanel = GetToolBarOverflowPanel();
                if (_toolBarOverflowPanel == null)
                    return;
                _toolBarOverflowPanel.Loaded += ToolBarOverflowPanelOnLoadedHandler;
            }

            // When the panel sits inside a Border, the Border is painted; otherwise the panel
            // itself is painted and its margin cleared so no unpainted gap is left.
            if (_toolBarOverflowPanel.Parent is Border border)
                border.Background = OverflowPanelBackground;
            else
            {
                _toolBarOverflowPanel.Background = OverflowPanelBackground;
                _toolBarOverflowPanel.Margin = new Thickness();
            }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // If overflowed controls need their width changed then we we need to open the
            // overflow panel again so we can measure the overflow panel with the new width
            // of controls. Once we have new measurement of overflow panel we close overflow
            // panel immediately so user doesn't perceive the overflow panel has opened. But
            // critically the toolbar API sees the overflow panel as having opened.
            if (_overflowedControlWidthChanged)
            {
                // The flag is set before opening so the Loaded handler does not start another
                // round of width corrections while the panel is reopened.
                IsOverflowOpen = _suppressOverflowCorrections = true;
                foreach (var kvp in _overflowedControlsList)
                {
                    var control = kvp.Key;
                    var widthToBe = kvp.Value;
                    control.Width = widthToBe;
                }
                IsOverflowOpen = _suppressOverflowCorrections = false;
                // Reset so the open-and-close cycle runs only once for each round of width
                // changes.
                _overflowedControlWidthChanged = false;
            }
            return base.MeasureOverride(constraint);
        }
        
        protected ToolBarOverflowPanel GetToolBarOverflowPanel()
        {
            return GetTemplateChild("PART_ToolBarOverflowPanel") as ToolBarOverflowPanel;
        }
        
        protected ToolBarPanel GetToolBarPanel()
        {
            return GetTemplateChild("PART_ToolBarPanel") as ToolBarPanel;
        }
        
        private void ToolBarOverflowPanelOnLoadedHandler(object sender, RoutedEventArgs e)
        {
            // This method gets called when the overflow panel has been opened *and* it
            // has been measured to make space for its Width, so we can make sure all the
            // controls in overflow panel have been measured to have the max width of all
            // controls in overflow panel, so the buttons have uniform background highlights
            // on mouse-over.
            if (_suppressOverflowCorrections)
                return;

            var childMaxWidth = GetMaxChildWidth(_toolBarOverflowPanel);
            // A zero maximum means nothing has been measured yet, so widths are left alone.
            if (!(childMaxWidth > 0))
                return;

            foreach (var child in _toolBarOverflowPanel.Children)
            {
                if (!(child is Control control))
                    continue;
                if (!_overflowedControlsList.ContainsKey(control))
                    _overflowedControlsList[control] = control.Width;
                // A tolerance of 0.001 avoids flagging a remeasure for rounding noise in
                // ActualWidth.
                if (Math.Abs(control.ActualWidth - childMaxWidth) > 0.001)
                {
                    control.Width = childMaxWidth;
                    _overflowedControlsList[control] = childMaxWidth;
                    _overflowedControlWidthChanged = true;
                }
            }
        }
        
        /// <summary>
        /// Returns 0 for an empty panel or one without Control children.
        /// </summary>
        private static double GetMaxChildWidth(Panel panel)
        {
            double width = 0;
            foreach (var child in panel.Children)
            {
                var control = child as Control;
                if (control != null && control.ActualWidth > width)
                    width = control.ActualWidth;
            }
            return width;
        }
    }
}
