/*
 * Holds one georeferencing link between a source point and a target point, plus the source point's
 * map position, for binding in the map views. The three points are fixed at construction. IsActive
 * and IsSelected raise change notifications under the names that the static properties return, and
 * listeners compare against those names.
 */
using Zentafen.UIBase;
using NetTopologySuite.Geometries;

namespace Zentafen.IntrasisApp.Components.Map.ViewModels;

public class LinkViewModel : BaseViewModel
{
    private bool _isActive;
    private bool _isSelected;

    #region Bindings

    public static string IsActiveProperty
    {
        get { return "IsActive"; }
    }

    public static string IsSelectedProperty
    {
        get { return "IsSelected"; }
    }

    #endregion

    public LinkViewModel(int id, Point sourcePt, Point sourceMapPt, Point targetPt)
    {
        // Set through the property setter, so a new link starts active and raises an IsActive
        // notification.
        IsActive = true;
        Id = id;
        SourcePoint = sourcePt;
        SourceMapPoint = sourceMapPt;
        TargetPoint = targetPt;
    }

    public bool IsActive
    {
        get { return this._isActive; }
        set
        {
            this._isActive = value;
            this.OnPropertyChanged(IsActiveProperty);
        }
    }

    public bool IsSelected
    {
        get { return this._isSelected; }
        set
        {
            this._isSelected = value;
            this.OnPropertyChanged(IsSelectedProperty);
        }
    }
    
    public int Id { get; set; }

    public Point SourcePoint { get; }

    public Point SourceMapPoint { get; }

    public Point TargetPoint { get; }

    /// <summary>
    /// Flattened coordinates for binding, read from the point on each access. SourceMapPoint has no
    /// such accessors.
    /// </summary>
    public double SourcePointX => SourcePoint.X;

    public double SourcePointY => SourcePoint.Y;

    public double TargetPointX => TargetPoint.X;

    public double TargetPointY => TargetPoint.Y;
}
