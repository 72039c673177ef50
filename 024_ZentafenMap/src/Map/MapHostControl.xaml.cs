/*
 * A WPF user control that hosts the WinForms AxMap inside _hostControl. Initialize fetches the map
 * control from AxMapControlManager on the first call, or again after that control has been
 * disposed, and returns it.
 */
using System.Windows.Controls;
using AxMapWinGIS;
using Zentafen.Map.Utils;
using System.Windows;
using System;
using Zentafen.SystemUtils;
using MapWinGIS;
using Application = System.Windows.Forms.Application;

namespace Zentafen.Map.Map
{
    /// <summary>
    /// Interaction logic for MapHostControl.xaml
    /// </summary>
    public partial class MapHostControl : UserControl
    {
        private bool _initialized;
        
        public MapHostControl()
        {
            InitializeComponent();
            _initialized = false;
        }

        public AxMap AxMap { get; private set; }

        public AxMap Initialize(Guid mapId)
        {
            try
            {
                if (AxMap == null || AxMap.IsDisposed)
                {
                    AxMap = AxMapControlManager.CreateMapControl(_hostControl, mapId);
                }
                
                // Once initialized, the child is not re-attached here, because CreateMapControl
                // has already attached any control it returned.
                if (_initialized) return AxMap;
                _hostControl.Child = AxMap;
                _initialized = true;
                return AxMap;
            }
            catch (Exception e)
            {
                // Any failure is logged and null is returned, so callers must handle null, just as
                // when the map engine is disabled.
                Kernel32.DebugLog(e.ToString());
                return null;
            }
        }

        private void MapHostControl_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
    }
}
