/*
 * An immutable record of a software name, version text and Uri, filled only by its internal
 * constructor and read through getters.
 */
using System;

namespace Zentafen.Common
{
    public class SoftwareInformation
    {
        internal SoftwareInformation(string name, string version, Uri url)
        {
            Name = name;
            Version = version;
            Url = url;
        }

        public string Name { get; private set; }

        public string Version { get; private set; }

        public Uri Url { get; private set; }
    }
}
