/*
 * Wraps a class definition for a selection list, where a null definition shows the bracketed none
 * text.
 */
using Zentafen.Db.Common;
using Zentafen.Translations;

namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels
{
    public class ClassSelectionItem
    {
        public IClassDef ClassDef { get; }

        public string Name => ClassDef != null ? ClassDef.Name : Strings.None_Bracketed;

        public ClassSelectionItem(IClassDef classDef)
        {
            ClassDef = classDef;
        }
    }
}
