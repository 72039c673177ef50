namespace Zentafen.Map.Utils;
/// <summary>
/// Values are implicit: New is 0 and Update is 6, following declaration order.
/// </summary>
public enum CreateFeatureMethod
{
    New,
    NewGps,
    Merge,
    Cut,
    Clone,
    Divide,
    Update,
    DigitizeAttach,
    FreehandAttach,
    PolylineXYAttach,
    PolygonTraceXYAttach,
    EditWithoutHandler,
    ConvertMultipointToPoint,
    MoveToAnotherLayer,
    ModifyExistingMultipointShp,
    NoAreaFeature
}

public static class CreateFeatureMethodExtensions
{
    /// <summary>A method that makes a new feature of a new geo object (not an edit of one, nor a geometry attached to one).</summary>
    public static bool IsNew(this CreateFeatureMethod method) =>
        method is CreateFeatureMethod.New or CreateFeatureMethod.NewGps or CreateFeatureMethod.NoAreaFeature;
}
