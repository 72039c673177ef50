using System.Windows;

namespace Zentafen.UIComponents.Dialogs.License
{
   /// <summary>
   /// The licence activation window: step 1 takes the e-mail and licence key, step 2 shows the
   /// request key and loads the installation key (LicenseDialogViewModel).
   /// </summary>
   public partial class LicenseDialog : Window
   {
      public LicenseDialog()
      {
         InitializeComponent();
      }
   }
}
