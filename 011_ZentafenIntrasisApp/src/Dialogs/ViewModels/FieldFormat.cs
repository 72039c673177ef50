/*
 * Field formats: external, internal attribute, or internal coordinate-system format.
 */
namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public enum FieldFormat
    {
        ExternalFormat,
        InternalAttrFormat,
        InternalCsFormat
    }
}
