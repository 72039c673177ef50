/*
 * Code-behind for a user control whose constructor only loads its XAML-defined layout.
 */
namespace Zentafen.DatabaseSearch.View {
    
    /// <summary>
    /// QueryForm
    /// </summary>
    public partial class QueryForm : System.Windows.Controls.UserControl {
        
        public QueryForm()
        {
            InitializeComponent();
        }
    }
}
