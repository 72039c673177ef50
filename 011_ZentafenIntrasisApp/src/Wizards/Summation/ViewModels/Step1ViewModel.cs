/*
 * The welcome step of the summation wizard shows its title and intro text, and marks itself
 * complete and not resizable as soon as it is built.
 */
using Zentafen.Translations;
using Zentafen.UIBase.Components;

namespace Zentafen.IntrasisApp.Wizards.Summation.ViewModels
{
    public class Step1ViewModel : WizardStepBaseViewModel
    {
        public Step1ViewModel() : base(
            Strings.WelcomeToTheSummationWizard,
            Strings.SummationWizardIntroText)
        {
            IsComplete = true;
            CanResize = false;
        }
    }
}
