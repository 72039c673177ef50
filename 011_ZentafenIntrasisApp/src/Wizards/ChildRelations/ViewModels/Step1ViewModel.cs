/*
 * Handles the wizard's first step, where the input is either one object entered by public id or
 * the active table or layer. Setting InputDataType or PublicId reruns UpdateCompletionStatus,
 * which looks the object up and sets OutputObject, IsComplete and SelectedObjectInfo for the
 * wizard to read.
 */
using System.Globalization;
using Zentafen.Db.Common;
using Zentafen.Translations;
using Zentafen.UIBase.Components;

namespace Zentafen.IntrasisApp.Wizards.ChildRelations.ViewModels;

public class Step1ViewModel : WizardStepBaseViewModel
{
    private readonly IDbSession _dbSession;

    private InputDataType _inputDataType;
    private uint _publicId;

    public static string InputDataTypeProperty => nameof(InputDataType);
    public static string SelectedObjectInfoProperty => nameof(SelectedObjectInfo);

    public Step1ViewModel(IDbSession dbSession, InputDataType inputDataType, bool canSelectTableLayer, IObject preselectedObj, string inputTableName)
        : base(Strings.ChildRelationsWizard, Strings.ChildRelationsWizardDescription)
    {
        _dbSession = dbSession;
        // Set before the input type because the choice below reads it.
        CanSelectTableLayer = canSelectTableLayer;

        // The caller's input type is used when one is given and a table or layer can be selected;
        // otherwise single object input is used.
        if (inputDataType != InputDataType.Unselected && CanSelectTableLayer)
        {
            InputDataType = inputDataType;
        }
        else
        {
            InputDataType = InputDataType.Object;
        }

        if (preselectedObj != null)
        {
            // Setting PublicId here runs the lookup, so a preselected object that is found makes
            // the step complete at once.
            PublicId = preselectedObj.PublicId.ToString(CultureInfo.InvariantCulture);
        }
        ActiveTableName = Strings.ActiveTableLayer + " (" + inputTableName + ")";
    }

    public InputDataType InputDataType
    {
        get => _inputDataType;
        set
        {
            if (_inputDataType == value)
                return;
            _inputDataType = value;
            OnPropertyChanged(InputDataTypeProperty);

            UpdateCompletionStatus();
        }
    }

    public bool CanSelectTableLayer { get; }

    public string PublicId
    {
        // A _publicId of 0 means no id, and it reads back as "0".
        get => _publicId.ToString(CultureInfo.InvariantCulture);
        set
        {
            // The new text is compared with the formatted current id, so "07" after 7 still parses
            // and reruns the lookup. Null or empty clears the id to 0, and text that is not an
            // unsigned integer makes uint.Parse throw.
            if (string.CompareOrdinal(PublicId, value) == 0)
                return;
            _publicId = string.IsNullOrEmpty(value) ? 0 : uint.Parse(value);

            UpdateCompletionStatus();
        }
    }

    public string SelectedObjectInfo { get; private set; }
    public IObject OutputObject { get; private set; }

    public string ActiveTableName { get; }

    private void UpdateCompletionStatus()
    {
        OutputObject = null;
        // Object input is complete only with a nonzero id that resolves to an object; other input
        // types are complete at once with no object info.
        if (_inputDataType == InputDataType.Object)
        {
            if (_publicId != 0)
            {
                OutputObject = _dbSession.DbFacade.GetObjectByPublicId((int)_publicId);
                IsComplete = OutputObject != null;
            }
            else
            {
                IsComplete = false;
            }
            SelectedObjectInfo = (OutputObject != null) ? OutputObject.DisplayName() : Strings.UnknownObject;
        }
        else
        {
            IsComplete = true;
            SelectedObjectInfo = string.Empty;
        }
        // Raised on every call, since SelectedObjectInfo has a private setter that raises no
        // notification of its own.
        OnPropertyChanged(SelectedObjectInfoProperty);
    }
}
