/*
 * Wraps a subclass definition for a selection list, showing its name, or a bracketed "none" text
 * when no definition is present.
 */
using Zentafen.Db.Common;
using Zentafen.Translations;

namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels
{
    public class SubClassSelectionItem
    {
        public SubClassSelectionItem(ISubClassDef subClassDef)
        {
            SubClassDef = subClassDef;
        }

        /// <summary>
        /// This is nullable even though the constructor takes a non-null argument; Name handles the
        /// null case.
        /// </summary>
        public ISubClassDef? SubClassDef { get; }

        public string Name
        {
            get
            {
                if (SubClassDef != null)
                    return SubClassDef.Name;
                return Strings.None_Bracketed;
            }
        }
    }
}
