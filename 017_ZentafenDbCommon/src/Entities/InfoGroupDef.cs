using System.Collections.Generic;
using System.Linq;
using Zentafen.Db.Common.Data;

namespace Zentafen.Db.Common.Entities
{
    /// <summary>
    /// Db entity class for InfoGroupDef in a metadata template: a named group of classes.
    /// </summary>
    public class InfoGroupDef : IInfoGroupDef
    {
        public int MetaId { get; set; }		//	no 	Column Name: MetaId
        public bool IsVisible { get; set; }		//	no 	Column Name: IsVisible
        public short InfoGroupOrder { get; set; }	//	no 	Column Name: InfoGroupOrder

        public string Name => Definition.Name;
        public Definition Definition => DbCache.GetDefinition(MetaId);
        public List<ClassDef> ClassDefs => DbCache.ListClassDefs(MetaId);

        IDefinition IInfoGroupDef.Definition => Definition;
        IList<IClassDef> IInfoGroupDef.ClassDefs => ClassDefs.Cast<IClassDef>().ToList();
    }
}
