/*
 * Drives the conversion wizard. It owns one view model per page and, as the user moves forward,
 * hands values gathered on earlier pages to later ones. The first page exists from construction;
 * pages two to five and the progress page are created on first visit and reused afterwards. Their
 * inputs are refreshed on each forward move, so edits made after going back carry through. The
 * base wizard asks this class for the next, previous and progress steps, whether more steps
 * follow, and which help section to show.
 */
namespace Zentafen.DBConverter.ViewModels
{
    using System;
    using Zentafen.Imaging;
    using Zentafen.Translations;
    using Zentafen.UIBase.Components;

    public class MainWindowViewModel : WizardBaseViewModel
    {
        #region Constructor

        public MainWindowViewModel()
            : base(Strings.DBConverterWizard, ImageCacheMgr.GetImage("Wizard"))
        {
            LastActionName = Strings.Convert;
            CancelConfirmationQuestion = Strings.DoYouReallyWantToEndConversion;
            _step1ViewModel = new Step1ViewModel();
            // The wizard starts on the first page, which is the only page created in the
            // constructor.
            CurrentStep = _step1ViewModel;
        }

        #endregion Constructor

        #region Methods

        // Whether the current step has any following step or it is the last one.
        protected override bool GetHasMoreSteps() => CurrentStep != null && CurrentStep != _step5ViewModel && !(CurrentStep is ProgressViewModel);

        // Returns the help section in accordance with the current step.
        protected override int GetCurrentHelpSection()
        {
            // Compares by reference against the held page instances. Each page maps to its own
            // help id, from 1200 for the first page to 1205 for the progress page, and 0 is
            // returned when no held page matches.
            if (CurrentStep == _step1ViewModel)
            {
                return 1200;
            }

            if (CurrentStep == _step2ViewModel)
            {
                return 1201;
            }

            if (CurrentStep == _step3ViewModel)
            {
                return 1202;
            }

            if (CurrentStep == _step4ViewModel)
            {
                return 1203;
            }

            if (CurrentStep == _step5ViewModel)
            {
                return 1204;
            }

            if (CurrentStep == _progressViewModel)
            {
                return 1205;
            }

            return 0;
        }

        // The next step in the wizard
        protected override WizardStepBaseViewModel GetNextStep()
        {
            // Each branch tests the current page by type, builds or updates the following page,
            // and returns it. From the last page or the progress page, null is returned, in line
            // with GetHasMoreSteps.
            if (CurrentStep is Step1ViewModel)
            {
                if (_step2ViewModel == null)
                {
                    // The file chosen on page one is passed in so page two can check whether a
                    // site folder with the file's database name already exists.
                    _step2ViewModel = new Step2ViewModel(_step1ViewModel.IsfFile);
                }
                else
                {
                    _step2ViewModel.IsfFile = _step1ViewModel.IsfFile;
                }

                return _step2ViewModel;
            }

            if (CurrentStep is Step2ViewModel)
            {
                if (_step3ViewModel == null)
                {
                    // Page three receives the source database name so its connection test can
                    // report that a database of that name already exists on the server.
                    _step3ViewModel = new Step3ViewModel(_step1ViewModel.IsfFile.Database);
                }
                else
                {
                    _step3ViewModel.SourceDatabase = _step1ViewModel.IsfFile.Database;
                }

                return _step3ViewModel;
            }

            if (CurrentStep is Step3ViewModel)
            {
                if (_step4ViewModel == null)
                {
                    // Page three's ConnectionStringBuilder is non-null only while that page is
                    // complete, so this step uses the settings of its passed connection test.
                    _step4ViewModel = new Step4ViewModel(
                        _step1ViewModel.IsfFile,
                        _step3ViewModel.ConnectionStringBuilder.ConnectionString);
                }
                else
                {
                    _step4ViewModel.IsfFile = _step1ViewModel.IsfFile;
                    _step4ViewModel.ConnectionString = _step3ViewModel.ConnectionStringBuilder.ConnectionString;
                }

                return _step4ViewModel;
            }

            if (CurrentStep is Step4ViewModel)
            {
                if (_step5ViewModel == null)
                {
                    // Page five is given the source file name, the target folder and the host
                    // typed on page three.
                    _step5ViewModel = new Step5ViewModel(
                        _step1ViewModel.IsfFile.FileName,
                        _step2ViewModel.Folder,
                        _step3ViewModel.Host);
                }
                else
                {
                    _step5ViewModel.Source = _step1ViewModel.IsfFile.FileName;
                    _step5ViewModel.SiteDirectory = _step2ViewModel.Folder;
                    _step5ViewModel.Server = _step3ViewModel.Host;
                }

                return _step5ViewModel;
            }

            return null;
        }

        // The previous step in the wizard.
        protected override WizardStepBaseViewModel GetPreviousStep(bool isBacking = false)
        {
            // Each page steps back to the one before it. Page one and the progress page get null.
            if (CurrentStep is Step1ViewModel)
            {
                return null;
            }

            if (CurrentStep is Step2ViewModel)
            {
                return _step1ViewModel;
            }

            if (CurrentStep is Step3ViewModel)
            {
                return _step2ViewModel;
            }

            if (CurrentStep is Step4ViewModel)
            {
                return _step3ViewModel;
            }

            if (CurrentStep is Step5ViewModel)
            {
                return _step4ViewModel;
            }

            return null;
        }

        // The progress step in the wizard.
        protected override WizardProgressStepBaseViewModel GetProgressStep()
        {
            // The progress page is created once and refilled from every page that exists at the
            // time of the call, so the conversion uses the latest values.
            if (_progressViewModel == null)
            {
                _progressViewModel = new ProgressViewModel();
            }

            if (_step1ViewModel != null)
            {
                _progressViewModel.IsfFile = _step1ViewModel.IsfFile;
            }

            if (_step2ViewModel != null)
            {
                _progressViewModel.TargetDirectory = _step2ViewModel.Folder;
            }

            if (_step3ViewModel != null)
            {
                _progressViewModel.ConnectionStringBuilder =
                _step3ViewModel.ConnectionStringBuilder;
            }

            if (_step4ViewModel != null)
            {
                // The SRIDs are copied only when a system is selected. Otherwise the progress page
                // keeps its earlier value, which is 0 on first creation.
                if (_step4ViewModel.SelectedSpatialSystem != null)
                {
                    _progressViewModel.HorizontalSrid = _step4ViewModel.SelectedSpatialSystem.Srid;
                }

                if (_step4ViewModel.SelectedHeightSystem != null)
                {
                    _progressViewModel.VerticalSrid = _step4ViewModel.SelectedHeightSystem.Srid;
                }
            }

            return _progressViewModel;
        }

        #endregion Methods

        #region PrivateMembers

        /// <summary>
        /// Page one is readonly because the constructor creates it. The other fields stay null
        /// until their page is first reached.
        /// </summary>
        private readonly Step1ViewModel _step1ViewModel;
        private Step2ViewModel _step2ViewModel;
        private Step3ViewModel _step3ViewModel;
        private Step4ViewModel _step4ViewModel;
        private Step5ViewModel _step5ViewModel;
        private ProgressViewModel _progressViewModel;

        #endregion PrivateMembers
    }
}
