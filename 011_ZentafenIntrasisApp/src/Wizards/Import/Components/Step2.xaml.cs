/*
 * Code-behind for a wizard step control that only loads its markup.
 */
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.Import.Components
{
    public partial class Step2 : UserControl
    {
        public Step2()
        {
            InitializeComponent();
        }
    }
}
