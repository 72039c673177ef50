/*
 * Keeps process-wide static registries keyed by map Guid, chiefly of GIS view control managers.
 * Callers look a manager up by view content or by id, get one created and initialized on first
 * request through GetOrCreateGISViewManager, and drop it by id with RemoveExistingGISViewManager.
 * The dictionary is the only state these methods share, so a removed manager is rebuilt and
 * initialized again on the next GetOrCreate call.
 */
using CefSharp.Wpf;
using Zentafen.IntrasisApp.Engine3D;
using CefSharp;
using Zentafen.IntrasisApp.Map;
using Zentafen.Map.Map;
using Zentafen.Project;
using MapWinGIS;
using System;
using System.Collections.Generic;

namespace Zentafen.IntrasisApp.Components.Map
{
    

    public static class MapControlManager
    {
        private static readonly SortedList<Guid, WpfMapControl> _mapControls= new SortedList< Guid, WpfMapControl>();
       
        private static readonly Dictionary<Guid, GISViewControlManager> _gisViewManagers = new Dictionary<Guid, GISViewControlManager>();
        /// <summary>
        /// A null content yields null instead of throwing, so callers can pass an absent view
        /// directly.
        /// </summary>
        public static GISViewControlManager GetExistingGISViewManager(GisViewContent gisViewContent)
        {
            if (gisViewContent == null)
                return null;
            return GetExistingGISViewManager(gisViewContent.Id);
        }

        public static GISViewControlManager GetExistingGISViewManager(Guid mapId)
        {
            return _gisViewManagers.TryGetValue(mapId, out GISViewControlManager ret) ? ret : null;
        }

        /// <summary>
        /// extents is filled only when a new manager is created; for an already registered manager
        /// it stays null, which lets callers tell whether initialization just ran.
        /// </summary>
        public static GISViewControlManager GetOrCreateGISViewManager(GisViewContent gisViewContent, WpfMapControl mapControl, out Extents extents)
        {
            extents = null;
            var ret = GetExistingGISViewManager(gisViewContent.Id);
            if (ret != null)
                return ret;
            ret = new GISViewControlManager(gisViewContent);
            extents = ret.Initialize(mapControl, null);
            // Registered only after Initialize returns, so if Initialize throws nothing is stored
            // and a later call tries again.
            _gisViewManagers.Add(gisViewContent.Id,ret);
            return ret;
        }
        public static void RemoveExistingGISViewManager(Guid mapId)
        {
            _gisViewManagers.Remove(mapId);
        }
        private static readonly SortedList<Guid, ChromiumWebBrowser>  ChromiumWebBrowsers= new SortedList<Guid, ChromiumWebBrowser>();
        private static readonly SortedList<Guid, BoundApp>  BoundApps= new SortedList<Guid, BoundApp>();
        private static readonly HashSet<Guid>  _hsForceLayoutControlRecreationOn= new HashSet<Guid>();

    }
}
