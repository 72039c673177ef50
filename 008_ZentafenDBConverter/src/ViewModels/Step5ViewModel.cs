namespace Zentafen.DBConverter.ViewModels
{
    using Zentafen.Translations;
    using Zentafen.UIBase.Components;

    /// <summary>
    /// The last step: shows the source file, the site folder and the server before converting.
    /// </summary>
    public class Step5ViewModel : WizardStepBaseViewModel
    {
        public Step5ViewModel(string source, string siteDirectory, string server)
            : base(Strings.SummaryOfConversionSettings, string.Empty)
        {
            Source = source;
            SiteDirectory = siteDirectory;
            Server = server;
            IsComplete = true;
        }

        public string Source { get; set; }

        public string SiteDirectory { get; set; }

        public string Server { get; set; }
    }
}
