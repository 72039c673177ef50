namespace Zentafen.Common.Utils
{
  /// <summary>
  /// How the breaks of a classified symbol are worked out. The cbm names are the ones the symbol
  /// dialog uses for its list index (0 to 3); they stand for the same methods.
  /// </summary>
  public enum ClassBreakMethod
  {
    EqualInterval = 0,
    NaturalBreaks_Jenks = 1,
    Quantile = 2,
    Manual = 3,
    StandardDeviation = 4,

    cbmEqualSize = EqualInterval,
    cbmNaturalBreaks = NaturalBreaks_Jenks,
    cbmQuantile = Quantile,
    cbmLeaveEmpty = Manual,
  }
}
