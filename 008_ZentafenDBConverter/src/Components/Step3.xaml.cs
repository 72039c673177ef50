using System.Windows;
using System.Windows.Controls;
using Zentafen.UIComponents;

namespace Zentafen.DBConverter.Components
{
    /// <summary>
    /// Interaction logic for Step3.xaml
    /// </summary>
    public partial class Step3 : UserControl
    {
        public Step3()
        {
            // InitializeComponent builds the Step3 page from its XAML.
            InitializeComponent();
        }

        // A PasswordBox does not bind, so its text is handed to the step here.
        private void Password_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is Zentafen.DBConverter.ViewModels.Step3ViewModel viewModel)
            {
                viewModel.Password = _password.Password;
            }
        }
    }
}
