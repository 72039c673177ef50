/*
 * Pairs one geometry type with the name of its target layer and gives a localized display name for
 * binding.
 */
using System;
using Zentafen.Db.Common;
using Zentafen.Translations;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.EditView.ViewModels;

public class GeoObjectTypeViewModel : BaseViewModel
{
    /// <summary>
    /// Internal, so only code in this assembly can create these wrappers.
    /// </summary>
    internal GeoObjectTypeViewModel( GeoObjectType geoObjectType, string targetLayerName )
    {
        GeoObjectType = geoObjectType;
        TargetLayerName = targetLayerName;
    }

    public GeoObjectType GeoObjectType { get; }
    public string TargetLayerName { get; }

    /// <summary>
    /// Only the five listed types have a name; any other value throws ApplicationException when
    /// Name is read, not when the wrapper is built.
    /// </summary>
    public string Name
    {
        get {
            string ret = GeoObjectType switch
                         {
                             GeoObjectType.Point      => Strings.Point,
                             GeoObjectType.Multipoint => Strings.Multipoint,
                             GeoObjectType.Polyline   => Strings.Polyline,
                             GeoObjectType.Polygon    => Strings.Polygon,
                             GeoObjectType.Square     => Strings.Square,
                             _                        => throw new ApplicationException( $"Unknown GeoObjectType: {GeoObjectType}" ),
                         };

            return ret;
        }
    }
}
