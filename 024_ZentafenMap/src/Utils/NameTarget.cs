namespace Zentafen.Map.Utils
{
    /// <summary>
    /// Specifies whether a name should be used to uniquely identify a target: The group names are then considered. 
    /// This is necessary for raster features where the DB feature id/row id/RecNo is not unique.
    /// Use NotSet if it is definitely known that target is not raster. Gml is used for feature of external format.
    /// Target is related to a provider, so one provider can only have on of the below at a time. NotSet can be used for both.
    /// </summary>
    public enum NameTarget { NotSet, Gml= 1 };
}
