using System;
using MapWinGIS;

namespace Zentafen.Map.Map
{
    /// <summary>
    /// Whether the map engine (the MapWinGIS control) can be used in this process: it is when its
    /// COM class can be made. Read once, on first use.
    /// </summary>
    public static class MapEngine
    {
        private static readonly Lazy<bool> _useMap = new Lazy<bool>(() =>
        {
            try
            {
                return new GlobalSettings() != null;
            }
            catch (Exception)
            {
                return false;
            }
        });

        public static bool UseMap => _useMap.Value;
    }
}
