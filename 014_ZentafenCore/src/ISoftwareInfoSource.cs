/*
 * Anything that can produce a list of SoftwareInfo entries.
 */
using System.Collections.Generic;

namespace Zentafen.SystemUtils
{
    public interface ISoftwareInfoSource
    {
        List<SoftwareInfo> BuildSoftwareInfo();
    }
}
