/*
 * Decides, for a docking-manager active-content binding, what value crosses the binding. A
 * document view model passes through unchanged. A GIS-view panel is instead marked active, with
 * the other panels of its GIS view marked inactive, and the binding is told to keep its current
 * value. Convert and ConvertBack behave identically, so the same rule applies in both directions.
 * Any exception is written to the debug log and turns into a null result.
 */
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.IntrasisApp.ObjectBrowser.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.TableWindow.ViewModels;
using Zentafen.SystemUtils;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Zentafen.IntrasisApp.Docking
{
    public class ActiveContentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A document is handed back as the value; any other input, anchorable or not, ends
                // in Binding.DoNothing.
                if (value is DocumentViewModel)
                    return value;
                else if (value is AnchorableViewModel)
                    SetActiveAnchorable(value);         
                // Binding.DoNothing makes WPF skip the transfer, so selecting a panel never
                // replaces the bound active document.
                return Binding.DoNothing;
            }
            catch (Exception ex)
            {
                // Errors are logged instead of thrown, so a failure in SetActiveAnchorable yields
                // null rather than breaking the binding.
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// This mirrors Convert exactly.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value is DocumentViewModel)
                    return value;
                else if (value is AnchorableViewModel)
                    SetActiveAnchorable(value);
                return Binding.DoNothing;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// Only three anchorable types are handled; any other anchorable is left untouched. The
        /// parent GIS view model's Anchorables list must be non-null.
        /// </summary>
        void SetActiveAnchorable(object value)
        {
            if(value is GISViewTocViewModel)
            {
                (value as GISViewTocViewModel).IsActive = true;
                // Skipping is by type, not by instance, so another panel of the same type keeps
                // whatever IsActive it had.
                foreach (AnchorableViewModel anchorable in (value as GISViewTocViewModel).GISViewViewModel.Anchorables)
                    if (!(anchorable is GISViewTocViewModel))
                        anchorable.IsActive = false;
            }
            if(value is GISViewTablesViewModel)
            {
                (value as GISViewTablesViewModel).IsActive = true;
                foreach (AnchorableViewModel anchorable in (value as GISViewTablesViewModel).GisViewViewModel.Anchorables)
                    if (!(anchorable is GISViewTablesViewModel))
                        anchorable.IsActive = false;
            }
            if(value is GisViewSelectableLayersViewModel)
            {
                (value as GisViewSelectableLayersViewModel).IsActive = true;
                foreach (AnchorableViewModel anchorable in (value as GisViewSelectableLayersViewModel).GisViewViewModel.Anchorables)
                    if (!(anchorable is GisViewSelectableLayersViewModel))
                        anchorable.IsActive = false;
            }
        }
	}
}
