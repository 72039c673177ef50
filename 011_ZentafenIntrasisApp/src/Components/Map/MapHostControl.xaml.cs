/*
 * Hosts an AxMap inside the _hostControl element; Initialize creates or reuses the map, attaches
 * it as the host's child, hooks wheel events and hands the map back to the caller.
 */
using AxMapWinGIS;
using Zentafen.SystemUtils;
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zentafen.IntrasisApp.Components.Map
{
    /// <summary>
    /// MapHostControl.xaml の相互作用ロジック
    /// </summary>
    public partial class MapHostControl : UserControl
    {
        /// <summary>
        /// Stays null until Initialize assigns it.
        /// </summary>
        public AxMap? AxMap { get; private set; } // マップホストコントロールのマップオブジェクト

        public MapHostControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reuses a map that exists and isn't disposed; on any exception the text is sent to the
        /// debug log and null is returned.
        /// </summary>
        public AxMap? Initialize()
        {
            try
            {
                // マップ初期化
                if (AxMap == null || AxMap.IsDisposed)
                {
                    AxMap = new AxMap();
                }
                // The map appears in the control only once it is set as the host's child.
                _hostControl.Child = AxMap;
                _hostControl.MouseWheel += _hostControl_MouseWheel;
                return AxMap;
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
                return null;
            }
        }

        private void _hostControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
        }
    }
}
