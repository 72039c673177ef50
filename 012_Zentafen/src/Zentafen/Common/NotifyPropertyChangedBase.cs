/*
 * Serializable base class that raises PropertyChanged so observers learn when a named property
 * changes.
 */
namespace Zentafen.Common
{
    [System.Runtime.Serialization.DataContract(Name = "NotifyPropertyChangedBase", Namespace = "http://www.heritage.example/Intrasis")]
    public class NotifyPropertyChangedBase : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            // When nothing is subscribed, the null-conditional call raises nothing. The event is
            // read once, so a concurrent unsubscribe cannot cause a null dereference.
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
