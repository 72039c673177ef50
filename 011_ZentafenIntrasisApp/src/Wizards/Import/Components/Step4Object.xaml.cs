/*
 * Code-behind for a wizard step user control that only loads its markup.
 */
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.Import.Components
{
    public partial class Step4Object : UserControl
    {
        public Step4Object()
        {
            InitializeComponent();
        }
    }
}
