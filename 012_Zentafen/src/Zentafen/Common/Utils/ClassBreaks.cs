/*
 * Computes class breaks, the boundaries that split a set of numbers into a chosen count of ranges.
 * A constructor stores the class count and either a min and max or the raw values, from which
 * CalculateMinMax derives the range. CalculateBreaks then dispatches on the method and reads
 * Classes, MinValue, MaxValue, Values and MaximumCount. Equal intervals need only the range, while
 * the Jenks method sorts the values, or a random sample of them, and runs a dynamic program that
 * minimises the summed squared deviation inside each class. GetJenksBreaks runs a static variant
 * of that program over a list the caller passes in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zentafen.SystemUtils;

namespace Zentafen.Common.Utils
{
  public class ClassBreaks
  {
    public int Classes { get; set; }

    public double MinValue { get; set; }

    public double MaxValue { get; set; }

    public double[] Values { get; set; }

    /// <summary>
    /// Caps how many values the Jenks run uses before it switches to sampling. The parameterless
    /// constructor leaves this at 0 unless it is set, and Jenks then draws no random values, only
    /// MinValue and MaxValue.
    /// </summary>
    public int MaximumCount { get; set; }

    public ClassBreaks()
    {
    }

    /// <summary>
    /// Values stays null here, so only EqualInterval can work from this instance. Jenks with more
    /// than one class fails on Values.Length and returns null through its catch.
    /// </summary>
    public ClassBreaks(int nClasses, double minValue, double maxValue)
    {
      this.Classes = nClasses;
      this.MinValue = minValue;
      this.MaxValue = maxValue;
      MaximumCount = DefaultMaximumCount;
    }

    /// <summary>
    /// With useStd set, MaxValue ends up holding the sample standard deviation, not the largest
    /// value.
    /// </summary>
    public ClassBreaks(int nClasses, List<double> values, bool useStd = false)
    {
      this.Classes = nClasses;
      Values = values.ToArray();

      CalculateMinMax(useStd);

      MaximumCount = DefaultMaximumCount;
    }

    public ClassBreaks(int nClasses, double[] values)
    {
      this.Classes = nClasses;
      Values = values;

      CalculateMinMax();

      MaximumCount = DefaultMaximumCount;
    }

    /// <summary>
    /// On an empty Values, the plain branch never enters its loop and leaves MinValue at
    /// double.MaxValue and MaxValue at double.MinValue. In the useStd branch, Min() throws on an
    /// empty array instead.
    /// </summary>
    public void CalculateMinMax(bool useStd = false)
    {
      if (useStd)
      {
        MinValue = Values.Min();
        MaxValue = CalculateStandardDeviation(Values);
      }
      else
      {
        var tempMin = double.MaxValue;
        var tempMax = double.MinValue;
        foreach (var val in Values)
        {
          if (tempMin > val)
            tempMin = val;
          if (tempMax < val)
            tempMax = val;
        }

        MinValue = tempMin;
        MaxValue = tempMax;
      }
    }

    /// <summary>
    /// Computes the sample standard deviation, dividing by n − 1. For {2, 4, 6} the mean is 4, the
    /// squared deviations sum to 8, 8 / 2 = 4, and the result is 2. An empty array returns 0, and a
    /// single value gives 0 / 0, which is NaN.
    /// </summary>
    public static double CalculateStandardDeviation(double[] values)
    {
      if (!values.Any())
      {
        return 0;
      }

      var avg = values.Average();
      return Math.Sqrt(values.Sum(d => Math.Pow(d - avg, 2)) / (values.Count() - 1));
    }

    public List<double> CalculateBreaks(ClassBreakMethod method)
    {
      switch (method)
      {
        case ClassBreakMethod.EqualInterval:
          return Calculate_EqualInterval();
        case ClassBreakMethod.NaturalBreaks_Jenks:
          return Calculate_Jenks();
        case ClassBreakMethod.StandardDeviation:
          return Calculate_StandardDeviation();
        case ClassBreakMethod.Manual:
          return new List<double>();
        default:
          throw new ApplicationException("Unsupported ClassBreakMethod: " + method.ToString());
      }
    }

    /// <summary>
    /// Returns Classes + 1 breaks from MinValue to MaxValue in equal steps. For example, min 0, max
    /// 10 and Classes 4 give a delta of 2.5 and breaks 0, 2.5, 5, 7.5, 10. MaxValue is appended
    /// directly rather than computed, so rounding cannot leave the top break short.
    /// </summary>
    private List<double> Calculate_EqualInterval()
    {
      var breaks = new List<double>();
      var delta = (MaxValue - MinValue) / Classes;
      breaks.Add(MinValue);
      for (var i = 1; i < Classes; i++)
      {
        breaks.Add(MinValue + delta * i);
      }

      breaks.Add(MaxValue);

      return breaks;
    }

    private List<double> Calculate_Jenks()
    {
      try
      {
        // One class yields only MaxValue, with no MinValue in front, unlike the general path.
        if (Classes <= 1)
        {
          return new List<double>() { MaxValue };
        }

        // With at least as many classes as values, every value becomes its own break. The values
        // come back in stored order, unsorted, with no MinValue prepended.
        if (Classes >= Values.Length)
        {
          return Values.ToList();
        }

        var sListDouble = new List<double>();
        // Above MaximumCount, the run draws at most MaximumCount values and at most a tenth of
        // them, plus MinValue and MaxValue to keep the ends. For example, 50,000 values with the
        // default 10,000 give min(10,000, 5,000) = 5,000 draws and 5,002 points. Draws repeat
        // freely and the seed comes from the clock, so repeated calls can give different breaks.
        if (MaximumCount < this.Values.Length)
        {
          var sampleCount = Math.Min(MaximumCount, Values.Length / 10);

          sListDouble.Add(MinValue);
          sListDouble.Add(MaxValue);

          var myRandom = new Random(DateTime.Now.Millisecond);
          for (var i = 0; i < sampleCount; i++)
          {
            var idx = myRandom.Next(0, Values.Length - 1);

            sListDouble.Add(Values[idx]);
          }
        }
        else
        {
          sListDouble = Values.ToList();
        }

        sListDouble.Sort();
        var count = sListDouble.Count;

        // Both tables are 1-based over sorted positions and class counts. mat2[i, j] holds the
        // least total within-class squared deviation for the first i values split into j classes,
        // and mat1[i, j] holds the 1-based position where the last of those classes starts.
        var mat1 = new int[count + 1, Classes + 1];
        var mat2 = new double[count + 1, Classes + 1];

        for (var y = 1; y <= Classes; y += 1)
        {
          mat1[0, y] = 1;
          mat1[1, y] = 1;
          mat2[1, y] = 0;
          for (var i = 2; i <= count; i += 1)
          {
            mat2[i, y] = double.MaxValue;
          }
        }

        double val3 = 0;
        for (var i = 2; i <= count; i += 1)
        {
          double s1 = 0;
          double s2 = 0;
          var w = 0;
          // Grows a candidate last class backwards from position i to i4, keeping a running sum
          // and sum of squares. val3 = Σx² − (Σx)²/w is that class's squared deviation; for values
          // 1 and 3 it is 10 − 16/2 = 2.
          for (var i3 = 1; i3 <= i; i3 += 1)
          {
            var i4 = i - i3 + 1;
            var val2 = sListDouble[i4 - 1];
            s2 += val2;
            s1 += val2 * val2;
            w += 1;
            val3 = s1 - s2 * s2 / w;
            var i5 = i4 - 1;
            // A last class that starts at position 1 leaves nothing for earlier classes, so only
            // the one-class entry below uses it.
            if (i5 == 0)
            {
              continue;
            }

            for (var j = 2; j <= Classes; j += 1)
            {
              // On a tie the later candidate wins, which is the one whose last class starts
              // earlier.
              if (mat2[i, j] >= val3 + mat2[i5, j - 1])
              {
                mat1[i, j] = i4;
                mat2[i, j] = val3 + mat2[i5, j - 1];
              }
            }
          }

          // After the inner loop, val3 covers positions 1 to i, which is exactly the one-class
          // cost.
          mat1[i, 1] = 1;
          mat2[i, 1] = val3;
        }

        // Backtracks from the full set. The start position of class k minus 2 is the 0-based index
        // of the last value in class k − 1, and that value becomes the upper break of class k − 1.
        // The top break is the largest sorted value, and a start of 1 would give −1, so it is
        // clamped to the first value.
        var res = new double[Classes];
        res[Classes - 1] = sListDouble[count - 1];
        var l = count;
        for (var k = Classes; k >= 2; k--)
        {
          var id = mat1[l, k] - 2;
          if (id == -1)
          {
            id = 0;
          }

          res[k - 2] = sListDouble[id];
          l = mat1[l, k] - 1;
        }

        var l2 = res.ToList();
        // Puts MinValue in front, so the result has Classes + 1 entries, the same as the
        // equal-interval result.
        l2.Insert(0, MinValue);

        return l2;
      }
      catch (Exception ex)
      {
        // Any failure, including a null Values array, is logged and turned into null, so callers
        // must check the result for null.
        Kernel32.DebugLog(ex.ToString());
        return null;
      }
    }

    private List<double> Calculate_StandardDeviation()
    {
      return new List<double>();
    }

    /// <summary>
    /// Runs the same dynamic program without sampling or a catch. It sorts the caller's list in
    /// place and returns classCount upper breaks with no leading minimum.
    /// </summary>
    public static List<double> GetJenksBreaks(List<double> sListDouble, int classCount)
    {
      var res = new List<double>();
      for (var n = 0; n < classCount; n++)
      {
        res.Add(0);
      }

      var count = sListDouble.Count;

      sListDouble.Sort();
      var mat1 = new double[count + 1, classCount + 1];
      var mat2 = new double[count + 1, classCount + 1];

      for (var y = 1; y <= classCount; y += 1)
      {
        mat1[1, y] = 1;
        mat2[1, y] = 0;
        for (var i = 2; i <= count; i += 1)
        {
          // Stands in for infinity until a real total squared deviation replaces it.
          mat2[i, y] = double.MaxValue;
        }
      }

      double val3 = 0;
      for (var i = 2; i <= count; i += 1)
      {
        double s1 = 0;
        double s2 = 0;
        double w = 0;
        for (var m = 1; m <= i; m += 1)
        {
          var i3 = i - m + 1;
          var val2 = sListDouble[i3 - 1];
          s2 += val2;
          s1 += val2 * val2;
          w += 1;
          val3 = s1 - s2 * s2 / w;
          for (var j = 2; j <= classCount; j += 1)
          {
            if (mat2[i, j] < val3 + mat2[i3 - 1, j - 1])
            {
              continue;
            }

            mat1[i, j] = i3;
            mat2[i, j] = val3 + mat2[i3 - 1, j - 1];
          }
        }

        mat1[i, 1] = 1;
        mat2[i, 1] = val3;
      }

      res[classCount - 1] = sListDouble[count - 1];
      var k = count;
      for (var l = classCount; l >= 2; l--)
      {
        var id = (int)(mat1[k, l]) - 2;

        res[l - 2] = sListDouble[id];

        k = (int)(mat1[k, l]) - 1;
      }

      return res;
    }

    /// <summary>
    /// Shared and writable. Constructors other than the parameterless one copy it into
    /// MaximumCount, so a change affects only instances created afterwards.
    /// </summary>
    public static int DefaultMaximumCount = 10000;
  }
}
