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
