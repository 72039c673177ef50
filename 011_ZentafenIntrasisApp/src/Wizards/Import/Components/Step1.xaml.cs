/*
 * Code-behind for a wizard step control that only loads its markup.
 */
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.Import.Components
{
    public partial class Step1 : UserControl
    {
        public Step1()
        {
            InitializeComponent();
        }
    }
}
