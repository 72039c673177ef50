/*
 * Records, for the wizard's opening step, which kind of input data the user is adding; the step
 * counts as complete from construction, so the user can move on without making a choice.
 */
using Zentafen.Translations;
using Zentafen.UIBase.Components;

namespace Zentafen.IntrasisApp.Wizards.AddData.ViewModels;

public class Step1ViewModel : WizardStepBaseViewModel
{
    private AddDataInputDataType _inputDataType;

    public Step1ViewModel(AddDataInputDataType inputData) :
        base(Strings.WelcomeToTheAddDataWizard,
            Strings.ThisWizardEnablesYouToAddDataFromVariousSourcesToYourProject)
    {
        InputDataType = inputData;
        IsComplete = true;
    }

    public static string InputDataTypeProperty => "InputDataType";

    public AddDataInputDataType InputDataType
    {
        get => _inputDataType;
        set
        {
            // Setting the value already held returns early, so no change notification is raised.
            if (_inputDataType == value)
            {
                return;
            }

            _inputDataType = value;
            OnPropertyChanged(InputDataTypeProperty);
        }
    }
}
