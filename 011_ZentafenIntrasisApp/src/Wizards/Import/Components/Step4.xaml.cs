/*
 * Code-behind for a wizard step control that only loads its markup.
 */
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.Import.Components
{
    public partial class Step4 : UserControl
    {
        public Step4()
        {
            InitializeComponent();
        }
    }
}
