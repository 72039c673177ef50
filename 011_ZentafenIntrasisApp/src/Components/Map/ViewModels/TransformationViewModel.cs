/*
 * Exposes one bindable text that only this class can set.
 */
using Zentafen.UIBase;
namespace Zentafen.IntrasisApp.Components.Map.ViewModels;

public class TransformationViewModel : BaseViewModel
{
    public string Text { get; private set; }
}
