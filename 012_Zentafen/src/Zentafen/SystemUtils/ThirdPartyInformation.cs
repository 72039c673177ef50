using System.Collections.Generic;
using System.Linq;

namespace Zentafen.SystemUtils
{
    /// <summary>
    /// The third-party components of the running program, gathered from the parts that register
    /// an <see cref="ISoftwareInfoSource"/> at start; listed once each, by name.
    /// </summary>
    public static class ThirdPartyInformation
    {
        private static readonly List<ISoftwareInfoSource> Sources = new List<ISoftwareInfoSource>();

        public static void AddUsedThirdPartyInfo(ISoftwareInfoSource source)
        {
            lock (Sources) Sources.Add(source);
        }

        public static IList<SoftwareInfo> Software
        {
            get
            {
                lock (Sources)
                {
                    return Sources.SelectMany(s => s.BuildSoftwareInfo()).GroupBy(s => s.Name)
                        .Select(g => g.First()).OrderBy(s => s.Name).ToList();
                }
            }
        }
    }
}
