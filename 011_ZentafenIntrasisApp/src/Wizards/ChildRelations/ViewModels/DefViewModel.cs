/*
 * Pairs a definition with a display name. The name defaults to the definition's own name and can
 * be replaced later, while the definition stays fixed.
 */
using Zentafen.Db.Common;

namespace Zentafen.IntrasisApp.Wizards.ChildRelations.ViewModels
{
    public class DefViewModel
    {
        public DefViewModel(IDefinition def) : this(def, def.Name)
        { }

        public DefViewModel(IDefinition def, string name)
        {
            Name = name;
            Definition = def;
        }

        public string Name { get; set; }

        public IDefinition Definition { get; }

    }
}
