/*
 * Backs the first activation step: it holds the e-mail and license key, seeds them from the stored
 * values, and recomputes validity whenever either changes. The dialog listens for IsKeyValid
 * notifications to re-query its Next command, and the view shows a tick or cross through
 * ValidationImage.
 */
using System.Windows.Media;
using Zentafen.Imaging;
using Zentafen.LicenseEngine;
using Zentafen.UIBase;

namespace Zentafen.UIComponents.Dialogs.License.ViewModels
{
   public class LicenseStep1ViewModel : BaseViewModel
   {
      #region Fields
      private readonly LicenseClientServices _licenseClientServices;
      private string _email;
      private string _key;
      #endregion

      #region Constructors and Destructor

      /// <summary>
      /// Creates a new instance of the <see cref="LicenseStep1ViewModel"/> class.
      /// </summary>
      public LicenseStep1ViewModel(LicenseClientServices services)
      {
         _licenseClientServices = services;
         // Both assignments go through the setters, so validity is computed from the stored values
         // at once; the first call still sees a null key and yields false.
         UserEmail = _licenseClientServices.GetEmail();
         LicenseKey = _licenseClientServices.GetLicenseKey();
      }
      #endregion

      #region Public Properties

      public static string UserEmailProperty => "UserEmail";

      /// <summary>
      /// Gets or sets the users email.
      /// </summary>
      public string UserEmail
      {
         get => _email;
         set
         {
            // Equal values return early, so assigning the same text runs no validation and raises
            // nothing.
            if (_email == value)
            {
               return;
            }

            _email = value;
            OnPropertyChanged(UserEmailProperty);
            Reevaluate();
         }
      }

      public static string LicenseKeyProperty => "LicenseKey";

      /// <summary>
      /// Gets or sets the license key.
      /// </summary>
      public string LicenseKey
      {
         get => _key;
         set
         {
            if (_key == value)
            {
               return;
            }

            _key = value;
            OnPropertyChanged(LicenseKeyProperty);
            Reevaluate();
         }
      }

      public static string ValidationImageProperty => "ValidationImage";

      /// <summary>
      /// Gets the validation image.
      /// </summary>
      public ImageSource ValidationImage
      {
         get
         {
            if (!IsKeyValid)
            {
               return ImageCacheMgr.GetImage("Cross");
            }
            
            return ImageCacheMgr.GetImage("Tick");
         }
      }

      public static string IsKeyValidProperty => "IsKeyValid";

      /// <summary>
      /// Gets whether the key is valid.
      /// </summary>
      public bool IsKeyValid { get; private set; }

      #endregion

      #region Private Methods

      private void Reevaluate()
      {
         // An empty key or e-mail short-circuits to false without calling ValidateLicenseKey.
         // ValidationImage is raised too because it derives from IsKeyValid.
         IsKeyValid = !string.IsNullOrEmpty(_key) && !string.IsNullOrEmpty(_email) && _licenseClientServices.ValidateLicenseKey(_email, _key);
         OnPropertyChanged(IsKeyValidProperty);
         OnPropertyChanged(ValidationImageProperty);
      }

      #endregion
   }
}
