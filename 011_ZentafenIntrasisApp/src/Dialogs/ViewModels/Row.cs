/*
 * Wraps an IObject as a dialog row, keeping Name and SubClass as stored copies that change only
 * when UpdateName or UpdateSubClass runs, while Id and Class read the object on every access.
 */
using System.Collections.Generic;
using Zentafen.Db.Common;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public class Row : BaseViewModel
    {
        public Row(IObject obj)
        {
            Object = obj;
            Values = new Dictionary<string, string>();
            // Fill the stored copies once here so a new row shows current values.
            UpdateName();
            UpdateSubClass();
        }
        public IObject Object { get; }
        public Dictionary<string, string> Values { get; }

        public int Id => Object.PublicId;
        public string Name { get; private set; }
        public string Class => Object.Class == null ? string.Empty : Object.Class.Name;
        public string SubClass { get; private set; }

        public void UpdateName()
        {
            Name = Object.Name;
        }

        public void UpdateSubClass()
        {
            // A missing subclass becomes an empty string.
            SubClass = Object.SubClass == null ? string.Empty : Object.SubClass.Name;
        }
    }
}
