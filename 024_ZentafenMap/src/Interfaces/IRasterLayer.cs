/*
 * Extends ILayer for a raster file with transparency, image access and replacement, copying of
 * rendering and settings from another raster layer, attaching to a map, and extra style.
 */
using System.Collections.Generic;
using Zentafen.Map.Enums;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Entities;
using MapWinGIS;
using Zentafen.Map.Map;


namespace Zentafen.Map.Interfaces
{
    public interface IRasterLayer : ILayer, IDynamicVisibility
    {
        string Filename { get; }
        float Transparency { set; get; }
        internal bool ParentVisible { set; get; }

        bool ZentafenLayer { get; }
        IImage Image { get; }

        /// <summary>
        /// Hides ILayer.Position to add a setter; through an ILayer reference the position stays
        /// read-only.
        /// </summary>
        new int Position { get; set; }
        /// <summary>
        /// Separate member from ILayer.Clone; the static type of the reference picks which one
        /// runs.
        /// </summary>
        IRasterLayer Clone(WpfMapControl mapControl, bool dynamicLoading = false);
        bool AreEqual(IRasterLayer rasterLayer, bool allowClonedCopy = false);
        void AttachLayer(WpfMapControl mapControl, int layerHandle);
        void DisconnectLayer();
        void UpdateImage(IImage image);
        List<SymbolInfo> MakeSymbolInfos();
        void CloneRasterRendering(IRasterLayer rasterLayer);
        void CloneLayerSettings(IRasterLayer rasterLayer);
        bool MinMaxCalculated { set; get; }
        RasterExtraStyle GetRasterExtraStyle();
        void SetRasterExtraStyle(RasterExtraStyle rasterExtraStyle);



    }
}
