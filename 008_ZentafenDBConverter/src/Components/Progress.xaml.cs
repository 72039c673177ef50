using System.Windows.Controls;
using Zentafen.UIComponents;

namespace Zentafen.DBConverter.Components
{
    /// <summary>
    /// Interaction logic for Progress.xaml
    /// </summary>
    public partial class Progress : UserControl
    {
        public Progress()
        {
            // InitializeComponent loads Progress.xaml: the log of the conversion.
            InitializeComponent();
        }
    }
}
