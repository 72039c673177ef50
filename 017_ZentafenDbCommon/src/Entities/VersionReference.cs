using System.Collections.Generic;
using System.Linq;
using Zentafen.Db.Common.Data;

namespace Zentafen.Db.Common.Entities
{
    /// <summary>
    /// Db entity class for VersionReference in a metadata template: labels a set of definitions.
    /// </summary>
    public class VersionReference : IVersionReference
    {
        public int VersionReferenceId { get; set; }	//	no 	Column Name: VersionReferenceId
        public string Name { get; set; }		//	no 	Column Name: Name
        public string Description { get; set; }	//	no 	Column Name: Description
        public string Type { get; set; }		//	yes 	Column Name: Type

        public List<Definition> Definitions => DbCache.ListDefinitions().Values.Where(d => d.VersionReferenceId == VersionReferenceId).ToList();

        public bool IsEqual(IVersionReference versionReference)
        {
            if (versionReference == null)
                return false;
            return VersionReferenceId == versionReference.VersionReferenceId && Name == versionReference.Name &&
                   Description == versionReference.Description && Type == versionReference.Type;
        }

        IList<IDefinition> IVersionReference.Definitions => Definitions.Cast<IDefinition>().ToList();
    }
}
