using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Dialogs.TablePropertiesTabs;

/// <summary>
/// The fields tab: the field tree with its visibility boxes; the selected field goes to the view model.
/// </summary>
public partial class TablePropertiesFieldsTab : UserControl
{
    public TablePropertiesFieldsTab() => InitializeComponent();

    private void FieldsTree_SelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
    {
        if (DataContext is ViewModels.TablePropertiesFieldsTabViewModel vm)
            vm.SelectedField = e.NewValue as ViewModels.TreeItemViewModel;
    }
}
