/*
 * An abstract wizard step that requires subclasses to implement Finish, forwarding its title and
 * description to the base step.
 */
namespace Zentafen.UIBase.Components
{
	public abstract class WizardProgressStepBaseViewModel:WizardStepBaseViewModel
	{
		public abstract void Finish ();

		protected WizardProgressStepBaseViewModel (string title, string description):base (title, description)
		{

		}
	}
}
