/*
 * Turns a ClassBreakMethod value into its translated display text, read from the Strings
 * resources.
 */
using System;
using System.ComponentModel;
using Zentafen.Translations;

namespace Zentafen.Common.Utils
{
  public static class ClassBreakMethodExtension
  {
    /// <summary>
    /// Declared on Enum, so it shows up on every enum type. Only ClassBreakMethod values get text:
    /// any other enum throws InvalidEnumArgumentException, a value outside the four named members
    /// throws ApplicationException, and a null value fails at GetType.
    /// </summary>
    public static string GetDescription(this Enum value)
    {
      if (!value.GetType().IsEnum)
      {
        throw new InvalidOperationException();
      }

      if (!(value is ClassBreakMethod))
      {
        throw new InvalidEnumArgumentException("Type is not ClassBreakMethod!");
      }

      var type = (ClassBreakMethod)value;
      switch (type)
      {
        case ClassBreakMethod.EqualInterval:
          return Strings.EqualInterval;

        case ClassBreakMethod.NaturalBreaks_Jenks:
          return Strings.NaturalBreaks_Jenks;

        case ClassBreakMethod.StandardDeviation:
          return Strings.StandardDeviation;

        case ClassBreakMethod.Manual:
          return Strings.Manual;

        default:
          throw new ApplicationException("Invalid ClassBreakMethod: " + type.ToString());
      }
    }
  }
}
