/*
 * Keeps one AxMap per map id in a static sorted cache, so repeated requests for the same id reuse
 * the same control. A cached control is replaced only when it has been disposed, and null is
 * returned when the map engine is switched off.
 */
using System;
using Zentafen.Map.Utils;
using System.Collections.Generic;
using AxMapWinGIS;
using Zentafen.SystemUtils;
using System.Windows.Forms.Integration;

namespace Zentafen.Map.Map
{
    public static class AxMapControlManager
    {
        private static readonly SortedList<Guid, AxMap> _mapControls = new SortedList<Guid, AxMap>();
        public static AxMap GetExistingMapControl(Guid mapId)
        {
            if (_mapControls.TryGetValue(mapId, out var axMap))
            {
                return axMap;
            }
            return null;
        }

        public static AxMap CreateMapControl(WindowsFormsHost hostControl, Guid mapId)
        {
            if (!MapEngine.UseMap) return null;
            // Creating and attaching happen on every call, so a host rebuilt for the same id
            // receives the cached control again.
            if (!_mapControls.TryGetValue(mapId, out var axMap) || axMap.IsDisposed)
            {
                axMap = new AxMap();
                _mapControls[mapId] = axMap;
            }
            hostControl.Child = axMap;
            return axMap;
        }
    }
}
