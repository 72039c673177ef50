/*
 * Supplies the data template for each step of the add-data wizard, based on the runtime type of
 * the step object being shown. The templates are held in settable properties and assigned from
 * outside. SelectTemplate tests the types top to bottom and the first match wins, so a derived
 * type must appear before its base.
 */
using System.Windows;
using System.Windows.Controls;
using Zentafen.IntrasisApp.Wizards.AddData.ViewModels;

namespace Zentafen.IntrasisApp.Wizards.AddData;

public class AddDataTemplateSelector : DataTemplateSelector
{
    /// <summary>
    /// `null!` only silences nullable warnings; any template left unassigned is still null and is
    /// returned as null for its step.
    /// </summary>
    public DataTemplate Step1Template { get; set; } = null!;
    public DataTemplate Step2Template { get; set; } = null!;
    public DataTemplate Step3LayerTemplate { get; set; } = null!;
    public DataTemplate Step3TableTemplate { get; set; } = null!;
    public DataTemplate Step3GdbLayersTemplate { get; set; } = null!;
    public DataTemplate Step3GeoPackageLayersTemplate { get; set; } = null!;
    public DataTemplate Step3WmsLayersTemplate { get; set; } = null!;
    public DataTemplate Step3AccessTablesTemplate { get; set; } = null!;
    public DataTemplate Step4Template { get; set; } = null!;

    /// <summary>
    /// The item is the current step object; the container is used only when falling back to the
    /// base selector.
    /// </summary>
    public override DataTemplate? SelectTemplate(object? item, DependencyObject container)
    {
        // The GeoPackage step derives from the geodatabase step, so it is tested first. Any other
        // item falls back to the default selector, which returns null.
        return item switch
        {
            Step1ViewModel => Step1Template,
            Step2ViewModel => Step2Template,
            Step3aLayerViewModel => Step3LayerTemplate,
            Step3aTableViewModel => Step3TableTemplate,
            Step3GeoPackageLayersViewModel => Step3GeoPackageLayersTemplate,
            Step3GdbLayersViewModel => Step3GdbLayersTemplate,
            Step3WmsLayersViewModel => Step3WmsLayersTemplate,
            Step3AccessTablesViewModel => Step3AccessTablesTemplate,
            Step4ViewModel => Step4Template,
            _ => base.SelectTemplate(item, container)
        };
    }
}
