/*
 * Rebuilds a color ramp from its stored text form by checking the text's prefix.
 */
using System.Collections.Generic;
using System.Linq;
using Zentafen.Common.Entities;
using Zentafen.Common.Interfaces;

namespace Zentafen.Common.Utils
{
  public static class ColorRampUtils
  {
    public static List<IColorRamp> StaticColorRamps { get; set; }

    /// <summary>
    /// "MultiPart@" strips its 10 prefix characters and passes the rest on. "Alg" passes the whole
    /// text on. "Static|" looks up StaticColorRamps by name and yields null when none matches. Any
    /// other prefix returns null.
    /// </summary>
    public static IColorRamp CreateColorRamp(string store)
    {
      if (store.StartsWith("MultiPart@"))
      {
        var multipart = store;
        return new MultiPartColorRamp(multipart.Substring(10, multipart.Length - 10));
      }

      if (store.StartsWith("Alg"))
      {
        return new AlgorithmicColorRamp(store);
      }

      if (store.StartsWith("Static|"))
      {
        return StaticColorRamps.FirstOrDefault(cr => cr.Name == store.Substring(7, store.Length - 7));
      }

      return null;
    }
  }
}
