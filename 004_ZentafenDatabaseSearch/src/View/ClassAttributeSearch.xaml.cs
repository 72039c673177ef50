/*
 * Code-behind for a user control with no logic beyond loading its markup-defined layout.
 */
namespace Zentafen.DatabaseSearch.View {
    
    /// <summary>
    /// ClassAttributeSearch
    /// </summary>
    public partial class ClassAttributeSearch : System.Windows.Controls.UserControl {
        
        public ClassAttributeSearch()
        {
            InitializeComponent();
        }
    }
}
