using System.Collections.Generic;
using Zentafen.SystemUtils;

namespace Zentafen.Imaging
{
    /// <summary>The imaging part draws with WPF and System.Drawing only: it lists no third-party component.</summary>
    public class ImagingSoftwareInfoSource : ISoftwareInfoSource
    {
        public List<SoftwareInfo> BuildSoftwareInfo() => new List<SoftwareInfo>();
    }
}
