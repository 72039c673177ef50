/*
 * Declares a selection flag on an item that also exposes PropertyChanged through
 * INotifyPropertyChanged.
 */
using System.ComponentModel;

namespace Zentafen.Db.Common.DynamicCollection
{
    public interface IDynamicSelectable: INotifyPropertyChanged
    {
        bool IsSelected { get; set; }

    }
}
