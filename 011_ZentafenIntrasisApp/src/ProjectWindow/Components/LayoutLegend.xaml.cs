/*
 * Reports the measured sizes of a legend's title, symbol list and background grid to
 * LayoutLegendViewModel. On the first Loaded it hooks the title's SizeChanged, adjusts the inner
 * content and hands both child controls to the view model. The size handlers can run before
 * Loaded, so they take _vm from DataContext themselves while it is still unset.
 */
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using Zentafen.SystemUtils;
using Zentafen.IntrasisApp.ProjectWindow.Components.Utilities;

namespace Zentafen.IntrasisApp.ProjectWindow.Components
{
    public partial class LayoutLegend : UserControl
    {
        private LayoutLegendViewModel _vm;
        /// <summary>
        /// Keeps the one-time setup in LayoutLegend_Loaded from running on later loads.
        /// </summary>
        private bool _initialized;

        public LayoutLegend()
        {
            InitializeComponent();
            Loaded += LayoutLegend_Loaded;
        }

        private void LayoutLegend_Loaded(object sender, RoutedEventArgs e)
        {
            // Re-read on every load, so a DataContext that is not a LayoutLegendViewModel throws
            // even after setup has run.
            _vm = DataContext as LayoutLegendViewModel;
            if (_vm == null)
            {
                throw new ApplicationException("Failed to cast DataContext to LayoutLegendViewModel!");
            }

            if (_initialized)
            {
                return;
            }
            
            TitleControl.SizeChanged += TitleControl_SizeChanged;
            
            ResizeChildControlsUtilities<LayoutLegend>.UpdateInnerContent(sender);

            _vm.SetControls(TitleControl, SymbolsControl);
            _initialized = true;
        }

        private void TitleControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateSize();
        }

        private void UpdateSize()
        {
            //We don't want the height of the symbol control to be updated while the thumb is being 
            // dragged. Because this can cause the height boundaries to be determined based on the wrong symbology height.
            if (!_vm.ThumbIsNotMoving)
            {
                return;
            }
            Kernel32.DebugLog($"UpdateSize() _vm.ChildControlActualHeight Current: {_vm.ChildControlActualHeight} SymbolsControl.ActualHeight: {SymbolsControl.ActualHeight}");
            // The combined height covers both children; for example, symbols 120 and title 30 give
            // 150.
            _vm.ChildControlActualHeight = SymbolsControl.ActualHeight + TitleControl.ActualHeight;
        }

        private void BackgroundGrid_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var vm = DataContext as LayoutLegendViewModel;
            if (vm == null)
            {
                return;
            }

            // The exact type-name check means a Grid subclass sending this event is ignored.
            if (sender.GetType().Name != nameof(Grid))
            {
                return;
            }
            
            if (_vm == null)
            {
                _vm = vm;
            }
            
            var grid = sender as Grid;
            _vm.LegendBackgroundWidth = grid.ActualWidth;
            _vm.LegendBackgroundHeight = grid.ActualHeight;
        }

        private void SymbolsControl_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var vm = DataContext as LayoutLegendViewModel;
            if (vm == null)
            {
                return;
            }

            if (sender.GetType().Name != nameof(ListView))
            {
                return;
            }
            
            if (_vm == null)
            {
                _vm = vm;
            }
            
            var listView = sender as ListView;
            // For example, ListView 200, IconMaxWidth 40 and HalfThumbSize 5 give 155. A result of
            // zero or less keeps the previous LegendTotalWidth.
            var legendTotalWidth = listView.ActualWidth - _vm.IconMaxWidth - _vm.HalfThumbSize;
            if (legendTotalWidth > 0)
            {
                _vm.LegendTotalWidth = legendTotalWidth;
            }

            // A change in the symbol list's size also changes the combined height, so it is
            // recomputed here.
            UpdateSize();
        }
    }
}
