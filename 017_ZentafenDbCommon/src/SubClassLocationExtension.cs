/*
 * Converts SubClassLocation values to and from their translated display strings; the two methods
 * reverse each other as long as the four translated strings differ.
 */
using Zentafen.Translations;
using System;

namespace Zentafen.Db.Common
{
  public static class SubClassLocationExtension
  {
    public static String ToTranslatedName(this SubClassLocation subClassLocation)
    {
      switch (subClassLocation) {
        case SubClassLocation.BeforeName:
          return Strings.BeforeName;

        case SubClassLocation.AfterName:
          return Strings.AfterName;

        case SubClassLocation.AfterClass:
          return Strings.AfterClass;

        case SubClassLocation.AfterClassAttributes:
          return Strings.AfterClassAttributes;

        default:
          // Any other value, such as one cast from an undefined integer, throws.
          throw new ApplicationException("Unsupported SubClassLocation: " + subClassLocation);
      }
    }

    public static SubClassLocation FromString(this String subClassLocation)
    {
      // Matching uses ordinal, case-sensitive equality; a null or unmatched string throws
      // ApplicationException.
      if (Strings.BeforeName == subClassLocation)
        return SubClassLocation.BeforeName;
      if (Strings.AfterName == subClassLocation)
        return SubClassLocation.AfterName;
      if (Strings.AfterClass == subClassLocation)
        return SubClassLocation.AfterClass;
      if (Strings.AfterClassAttributes == subClassLocation)
        return SubClassLocation.AfterClassAttributes;

      throw new ApplicationException("Unsupported SubClassLocation: " + subClassLocation);
    }
  }
}
