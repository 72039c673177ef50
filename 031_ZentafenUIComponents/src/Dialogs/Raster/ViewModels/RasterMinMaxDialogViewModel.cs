/*
 * Works out a display minimum and maximum for a raster band in one of three ways: the exact range,
 * percentile cut-offs read from a 512-bucket histogram, or the mean plus or minus a multiple of
 * the standard deviation. The OK command runs the chosen mode on the band given at construction
 * and stores the pair in MinResult and MaxResult for the caller to read after the dialog closes.
 * The static Calculate runs the same math with explicit settings, so callers can skip the dialog.
 * The instance Calculate passes the dialog's current settings to it.
 */
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using System;
using System.Windows.Input;

namespace Zentafen.UIComponents.Dialogs.Raster.ViewModels;

public class RasterMinMaxDialogViewModel : BaseDialogViewModel
{
    /// <summary>
    /// The band may be null. In that case OK only closes the dialog, and MinResult and MaxResult
    /// keep their default of 0.
    /// </summary>
    private BandViewModel? Band { get; }

    #region Static

    /// <summary>
    /// Property name raised in change notifications, so bindings can refer to it without a string
    /// literal.
    /// </summary>
    public static string SelectedMinMaxCalculationProperty => nameof(SelectedMinMaxCalculation);

    #endregion


    #region Constructor

    /// <summary>
    /// The defaults drop 2% of samples at each end in percent mode and use two standard deviations
    /// in StdDev mode.
    /// </summary>
    public RasterMinMaxDialogViewModel(BandViewModel? band = null)
    {
        Band = band;
        RangeLowPercent = 2;
        RangeHightPercent = 98;
        StdDevRange = 2;
        OkCommand = new RelayCommand(OkAction);
        CancelCommand = new RelayCommand(CancelAction);
    }

    #endregion

    #region Properties

    private MinMaxCalculation _selectedMinMaxCalculation;
    public MinMaxCalculation SelectedMinMaxCalculation
    {
        get { return _selectedMinMaxCalculation; }
        set { _selectedMinMaxCalculation = value; OnPropertyChanged(SelectedMinMaxCalculationProperty); }
    }

    public double MinResult { get; private set; }

    public double MaxResult { get; private set; }

    public double RangeLowPercent { get; set; }

    public double RangeHightPercent { get; set; }

    public double StdDevRange { get; set; }

    #endregion

    #region Commands

    public ICommand OkCommand { get; }

    /// <summary>
    /// When Precise or PercentRange cannot compute the band's range, the results keep their earlier
    /// values, but the dialog still closes with true.
    /// </summary>
    private void OkAction(object param)
    {
        if (Band != null)
        {
            double min;
            double max;
            switch (SelectedMinMaxCalculation)
            {
                case MinMaxCalculation.Precise:
                    if (Band.Band.ComputeMinMax(false, out min, out max))
                    {
                        MinResult = min;
                        MaxResult = max;
                    }
                    break;
                case MinMaxCalculation.PercentRange:
                    if (Band.Band.ComputeMinMax(false, out min, out max))
                    {
                        // The bucket count of 512 here must match the bounds of both loops below
                        // (0 to 511).
                        MapWinGIS.Histogram histogram = Band.Band.GetHistogram(min, max, 512, false, true);
                        int count = 0;
                        // Sample threshold for the low cut-off. With TotalCount 10000 and
                        // RangeLowPercent 2, this is 200. The forward scan stops at the first
                        // bucket where the running count passes 200, and that bucket's value
                        // becomes the low end. Convert.ToInt32 rounds to the nearest integer.
                        int percent = Convert.ToInt32((RangeLowPercent / 100) * histogram.TotalCount);
                        double maxValue = Band.Band.Maximum;
                        for (int i = 0; i < 512; i++)
                        {
                            count += histogram.get_Count(i);
                            if (count > percent)
                            {
                                maxValue = histogram.get_Value(i);
                                break;
                            }
                        }
                        count = 0;
                        // Threshold for the high cut-off, counted from the top bucket downward.
                        // With RangeHightPercent 98 and 10000 samples, (1 - 0.98) * 10000 = 200.
                        // If no bucket passes the threshold, the value read from the band before
                        // the loop is kept.
                        percent = Convert.ToInt32((1 - (RangeHightPercent / 100)) * histogram.TotalCount);
                        double minValue = Band.Band.Minimum;
                        for (int i = 511; i >= 0; i--)
                        {
                            count += histogram.get_Count(i);
                            if (count > percent)
                            {
                                minValue = histogram.get_Value(i);
                                break;
                            }
                        }
                        // maxValue holds the value found by the forward (low) scan and minValue
                        // the value found by the backward (high) scan, so here they are written to
                        // MinResult and MaxResult in that order.
                        MinResult = maxValue;
                        MaxResult = minValue;
                    }
                    break;
                case MinMaxCalculation.StdDev:
                    // If the statistics cannot be computed, a message is shown and the method
                    // returns before DialogResult is set. The dialog is therefore not closed with
                    // a result.
                    if (!Band.Band.GetStatistics(false, true, out min, out max, out double mean, out double stdDev))
                    {
                        DialogService.Instance.ShowMessage("Failed to calculate statistics for the band.", "Statistics calculation failed");
                        return;
                    }
                    // Example: mean 100, stdDev 15 and StdDevRange 2 give a range of 70 to 130.
                    MinResult = mean - StdDevRange * stdDev;
                    MaxResult = mean + StdDevRange * stdDev;
                    break;
                default:
                    break;
            }
        }
        DialogResult = true;
    }

    public ICommand CancelCommand { get; }

    private void CancelAction(object param)
    {
        DialogResult = false;
    }

    #endregion


    #region Methods

    /// <summary>
    /// Both outputs are 0 whenever the static overload returns null.
    /// </summary>
    public bool Calculate(BandViewModel band, out double min, out double max)
    {
        min = 0;
        max = 0;
        double[]? results = Calculate(SelectedMinMaxCalculation, RangeLowPercent, RangeHightPercent, StdDevRange, band);
        if (results == null)
        {
            return false;
        }
        else
        {
            min = results[0];
            max = results[1];
            return true;
        }
    }

    /// <summary>
    /// Returns a two-element array holding min then max. It returns null when the band's range or
    /// statistics cannot be computed, or when the mode matches no case. In StdDev mode it also
    /// shows a message box on failure, so this static helper has a UI side effect.
    /// </summary>
    public static double[]? Calculate(MinMaxCalculation calculationMode, double rangeLowPercent, double rangeHighPercent, double stdDevRange, BandViewModel band)
    {
        double min;
        double max;
        switch (calculationMode)
        {
            case MinMaxCalculation.Precise:
                if (band.Band.ComputeMinMax(false, out min, out max))
                {
                    return new double[] { min, max };
                }
                else
                {
                    return null;                
                }
            case MinMaxCalculation.PercentRange:
                if (band.Band.ComputeMinMax(false, out min, out max))
                {
                    MapWinGIS.Histogram histogram = band.Band.GetHistogram(min, max, 512, false, true);
                    int count = 0;
                    int percent = Convert.ToInt32((rangeLowPercent / 100) * histogram.TotalCount);
                    double maxValue = band.Band.Maximum;
                    for (int i = 0; i < 512; i++)
                    {
                        count += histogram.get_Count(i);
                        if (count > percent)
                        {
                            maxValue = histogram.get_Value(i);
                            break;
                        }
                    }
                    count = 0;
                    percent = Convert.ToInt32((1 - (rangeHighPercent / 100)) * histogram.TotalCount);
                    double minValue = band.Band.Minimum;
                    for (int i = 511; i >= 0; i--)
                    {
                        count += histogram.get_Count(i);
                        if (count > percent)
                        {
                            minValue = histogram.get_Value(i);
                            break;
                        }
                    }
                    // The low cut-off goes first and the high cut-off second, giving the same
                    // order as the Precise and StdDev results.
                    return new double[] { maxValue, minValue };
                }
                else
                {
                    return null;
                }
            case MinMaxCalculation.StdDev:
                if (!band.Band.GetStatistics(false, true, out min, out max, out double mean, out double stdDev))
                {
                    DialogService.Instance.ShowMessage("Failed to calculate statistics for the band.", "Statistics calculation failed");
                    return null;
                }
                return new double[] { mean - stdDevRange * stdDev, mean + stdDevRange * stdDev };
            default:
                break;
        }
        return null;
    }

    #endregion
}
