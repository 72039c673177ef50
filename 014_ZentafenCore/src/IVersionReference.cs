/*
 * A named, typed version marker listing the definitions assigned to it, compared through IsEqual.
 */
using System.Collections.Generic;

namespace Zentafen.Db.Common
{
    public interface IVersionReference
    {
        int VersionReferenceId { get; }
        string Name { get; }
        string Description { get; }
        string Type { get; }
        IList<IDefinition> Definitions { get; }

        bool IsEqual(IVersionReference versionReference);
    }
}
