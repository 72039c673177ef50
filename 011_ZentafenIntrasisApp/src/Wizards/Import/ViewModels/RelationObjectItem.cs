/*
 * Shows a database object as a checkable row for picking relation targets, raising change
 * notifications when the check state flips.
 */
using System.Text;
using Zentafen.Common;
using Zentafen.Db.Common;

namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels
{
    public class RelationObjectItem : NotifyPropertyChangedBase
    {
        private bool _isChecked;

        public static string IsCheckedProperty => nameof(IsChecked);

        public RelationObjectItem(IObject obj)
        {
            Object = obj;
        }

        public IObject Object { get; }

        public string Name
        {
            get
            {
                // Produces 'PublicId - Name [Class]', or 'PublicId - Name [Class - SubClass]' when
                // the object has a subclass; rebuilt on each read.
                var objectInfoBuilder = new StringBuilder($"{Object.PublicId} - {Object.Name} [{Object.Class.Name}");
                if (Object.SubClass != null)
                {
                    objectInfoBuilder.Append($" - {Object.SubClass.Name}");
                }

                objectInfoBuilder.Append(']');

                return objectInfoBuilder.ToString();
            }
        }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                // Setting the same value again raises no notification.
                if (_isChecked == value) { return; }

                _isChecked = value;
                OnPropertyChanged(IsCheckedProperty);
            }
        }
    }
}
