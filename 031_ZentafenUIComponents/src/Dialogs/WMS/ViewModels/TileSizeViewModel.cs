/*
 * Pairs a square tile size with its display text, e.g. 512 gives "512 x 512".
 */
using Zentafen.UIBase;

namespace Zentafen.UIComponents.Dialogs.WMS.ViewModels
{
    public class TileSizeViewModel : BaseViewModel
    {
        public TileSizeViewModel(int size)
        {
            Text = $"{size} x {size}";
            Size = size;
        }

        public string Text { get; }

        public int Size { get; }
    }
}
