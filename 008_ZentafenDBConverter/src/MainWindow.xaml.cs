using System.Windows;

namespace Zentafen.DBConverter
{
    /// <summary>
    /// The wizard window; its data context is the MainWindowViewModel.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
