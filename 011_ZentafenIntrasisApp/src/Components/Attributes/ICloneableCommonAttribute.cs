/*
 * CloneItem copies from an original attribute item; Clone is a settable flag.
 */
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.Components.Attributes
{
    public interface ICloneableCommonAttribute
    {
        public bool Clone { get; set; }
        public void CloneItem(AttributeBaseItemViewModel originalItem);
    }
}
