/*
 * Declares a labels layer: an ILayer that is also a child layer with dynamic visibility, carrying
 * label drawing settings, the shapefiles behind its labels and symbol info for display.
 */
using System.Collections.Generic;
using System.Drawing.Text;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.LibSymbol.Symbol;
using MapWinGIS;
namespace Zentafen.Map.Interfaces;

public interface ILabelsLayer : ILayer, IChildLayer, IDynamicVisibility
{
    bool Empty { get; }
    /// <summary>
    /// Internal interface member, so only code in the same assembly can read or set it, and
    /// implementers must implement it explicitly.
    /// </summary>
    internal bool ParentVisible { set; get; }
    int Count { get; }

    bool AvoidCollisions { get; set; }

    public string AttributeField { get; set; }
    public string FloatNumberFormat { get; set; }
    public bool RemoveDuplicates { get; set; }

    public TextRenderingHint TextRenderingHint { get; set; }

    public int MinDrawingSize { get; set; }

    public bool LogScaleForSize { get; set; }
    public bool UseVariableSize { get; set; }

    GeoObjectType GeoObjectType { get; }

    void SetHideFromToc(bool hideFromToc);

    GeometryType GeometryType { get; }

    List<int> LayerHandles { get; }

    ILabelProperties[] LabelProperties { get; }

    List<SymbolInfo> MakeSymbolInfos();

    string GetDataSource();

    IShapefile Shapefile { get; }

    List<IShapefile> GetLabelShapefiles();
}
