/*
 * Computes summary statistics for a list of integers or doubles once, in the constructor, and
 * exposes them as ready-formatted strings for display; nothing is recomputed later. Both
 * constructors follow the same path: they wire the close command, clear the figures for a null or
 * empty list, and otherwise compute count, sum, minimum, maximum, mean and standard deviation.
 * Count, mean and deviation are formatted with the current culture, while sum, minimum and maximum
 * use the invariant culture.
 */
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Zentafen.UIBase;


namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public class ColumnStatisticsDialogViewModel : BaseDialogViewModel
    {

        public ColumnStatisticsDialogViewModel(List<int> values)
        {
            CloseCommand = new RelayCommand(dummy =>
            {
                DialogResult = false;
            });

            // Null and empty input are treated alike: HasValues turns false, Count shows "0" and
            // the other figures become empty strings rather than zero.
            if (values == null || values.Count == 0)
            {
                HasValues = false;
                Count = "0";
                Sum = Minimum = Maximum = Mean = StandardDeviation = string.Empty;
                return;
            }

            HasValues = true;

            Count = values.Count().ToString("N0");
            // Enumerable.Sum over ints is checked, so a total beyond the int range throws
            // OverflowException here.
            int sum = values.Sum();
            Sum = sum.ToString(System.Globalization.CultureInfo.InvariantCulture);
            Minimum = values.Min().ToString(System.Globalization.CultureInfo.InvariantCulture);
            Maximum = values.Max().ToString(System.Globalization.CultureInfo.InvariantCulture);

            // Count is held as a double so the division below is floating-point; with int
            // operands, {1, 2, 4} would give a mean of 2 instead of 2.33.
            double count = values.Count();
            double avg = sum / count;
            Mean = avg.ToString("N2");

            // This is the population standard deviation, dividing by n: for {1, 2, 4} the squared
            // deviations from 2.333 average 1.556, whose root gives "1.25".
            StandardDeviation = Math.Sqrt(values.Average(v => Math.Pow(v - avg, 2))).ToString("N2");

        }

        public ColumnStatisticsDialogViewModel(List<double> values)
        {
            CloseCommand = new RelayCommand(dummy =>
            {
                DialogResult = false;
            });

            if (values == null || values.Count == 0)
            {
                HasValues = false;
                Count = "0";
                Sum = Minimum = Maximum = Mean = StandardDeviation = string.Empty; 
                return;
            }

            HasValues = true;

            Count = values.Count().ToString("N0");
            double sum = values.Sum();
            Sum = sum.ToString(System.Globalization.CultureInfo.InvariantCulture);
            Minimum = values.Min().ToString(System.Globalization.CultureInfo.InvariantCulture);
            Maximum = values.Max().ToString(System.Globalization.CultureInfo.InvariantCulture);

            int count = values.Count();
            double avg = sum / count;
            Mean = avg.ToString("N2");

            StandardDeviation = Math.Sqrt(values.Average( v => Math.Pow(v - avg, 2))).ToString("N2");

        }

        /// <summary>
        /// Gets the command to invoke when this dialog should be closed.
        /// </summary>
        public ICommand CloseCommand { get; private set; }

        public bool HasValues { get; private set; }

        public string Sum { get; private set; }
        public string Count { get; private set; }
        public string Mean { get; private set; }
        public string Minimum { get; private set; }
        public string Maximum { get; private set; }
        public string StandardDeviation { get; private set; }
    }

}
