using System.Globalization;
using System.Resources;

namespace Zentafen.IntrasisApp.Properties
{
    /// <summary>
    /// The program's resources, read by name. all_js is the bundled script of the 3D scene's web
    /// application, which is not part of the repository: asking for it fails until it is added.
    /// </summary>
    internal static class Resources
    {
        private static readonly ResourceManager ResourceManager = new ResourceManager("Zentafen.IntrasisApp.Properties.Resources", typeof(Resources).Assembly);

        internal static string all_js => ResourceManager.GetString("all_js", CultureInfo.CurrentUICulture);
    }
}
