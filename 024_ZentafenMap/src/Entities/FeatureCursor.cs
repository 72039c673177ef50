/*
 * Walks the features of a shapefile, either every shape in index order when no expression is
 * given, or only the rows a table query matches. NextFeature is called repeatedly until it returns
 * null, and FeatureDeleted lets a feature deletion keep a scan from skipping a shape.
 */
using System.Collections.Generic;
using Zentafen.Map.Interfaces;
using MapWinGIS;
using Zentafen.SystemUtils;

namespace Zentafen.Map.Entities;

public class FeatureCursor : IFeatureCursor
{
    Queue<int>? _ids = null; // for result of query
    int _nextShpIdx = 0;
    Feature? _feature = null;


    public FeatureCursor(IShapefile shp, string? expression)
    {
        Shapefile = shp;
        Expression = expression;
        if (expression != null)
        {
            object vOut = new();
            string error = string.Empty;
            if (shp.Table.Query(expression, ref vOut, ref error))
                _ids = (vOut as int[])!.ToQueue(true);
            else
                _ids = null;
            // A negative index switches NextFeature to query mode, so a failed query yields no
            // features instead of falling back to a full scan.
            _nextShpIdx = -1;
        }
    }

    public FeatureCursor(IFeatureLayer featureLayer, IShapefile shp, string? expression)
    {
        FeatureLayer = featureLayer;
        Shapefile = shp;
        Expression = expression;
        if (expression != null)
        {
            object vOut = new();
            string error = string.Empty;
            if (shp.Table.Query(expression, ref vOut, ref error))
                _ids = (vOut as int[])!.ToQueue(true);
            else
                _ids = null;
            _nextShpIdx = -1;
        }
    }

    /// <summary>
    /// Stays null when the cursor is built without a layer.
    /// </summary>
    IFeatureLayer FeatureLayer { get; } = null!;
    IShapefile Shapefile { get; }
    public string? Expression { get; }


    public int FindField(string name)
    {
        return TableExtensions.FindField(Shapefile.Table, name);
    }

    public IFeature? NextFeature()
    {
        if (_nextShpIdx >= 0)
        {
            // Scan mode: shapes run from 0 to NumShapes - 1, each returned as a new Feature.
            if (Shapefile.NumShapes <= _nextShpIdx)
                return null;
            return new Feature(FeatureLayer, Shapefile, this, _nextShpIdx++);
        }

        if (_ids == null || _ids.Count == 0)
        {
            _feature = null;
            return null;
        }

        // In query mode one Feature instance is reused and moved to each matched index, so a
        // caller holding the previous result sees it change.
        if (_feature == null)
            _feature = new Feature(FeatureLayer, Shapefile, this, _ids.Dequeue());
        else
            _feature.SetShapeIndex(_ids.Dequeue());

        return _feature;
    }

    internal void FeatureDeleted(int shpIdx)
    {
        // After shape 3 is returned, the index is 4; deleting shape 3 sets it back to 3, so the
        // next call asks for index 3 again.
        if (_nextShpIdx - 1 == shpIdx)
            _nextShpIdx--;
    }
}
