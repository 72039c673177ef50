/*
 * A named group of class definitions, with visibility and a settable short InfoGroupOrder.
 */
using System.Collections.Generic;

namespace Zentafen.Db.Common
{
    public interface IInfoGroupDef
    {
        int MetaId { get; }
        short InfoGroupOrder { get; set; }
        bool IsVisible { get; }
        string Name { get; }

        IDefinition Definition { get; }
        IList<IClassDef> ClassDefs { get; }
    }
}
