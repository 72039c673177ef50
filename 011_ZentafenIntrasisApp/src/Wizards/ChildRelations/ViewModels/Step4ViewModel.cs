/*
 * Shows the wizard's final summary from the counts and names worked out when leaving step 3, and
 * is always complete.
 */
using Zentafen.Db.Common;
using Zentafen.Translations;
using Zentafen.UIBase.Components;

namespace Zentafen.IntrasisApp.Wizards.ChildRelations.ViewModels;

public class Step4ViewModel : WizardStepBaseViewModel
{
    private IDbSession _dbSession;

    public Step4ViewModel(IDbSession dbSession, int numObjects, int numLevels, string layerName, int numLayers, string tableName)
        : base(Strings.Result, Strings.DetailsRegardingResultingRelations)
    {
        _dbSession = dbSession;

        IsComplete = true;

        // With no objects, no layer text is shown. With objects but no geo object types, numLayers
        // is 0 and no layers are announced.
        if (numObjects == 0)
        {
            ResultInformation = Strings.NoObjectsFoundNoTablesOrLayersCreated;
            LayerInformation = string.Empty;
        }
        else
        {
            ResultInformation = string.Format(Strings._0_objectsFoundIn_1_levels, numObjects, numLevels);

            if (numLayers > 0)
            {
                LayerInformation = string.Format(Strings.AGroudedLayerNames_0_With_1_layersWillBeCreatedWithTableNamed_2, layerName, numLayers, tableName);
            }
            else
            {
                LayerInformation = Strings.NoLayersWillBeCreated;
            }
        }
    }

    public string ResultInformation { get; }

    public string LayerInformation { get; }

}
