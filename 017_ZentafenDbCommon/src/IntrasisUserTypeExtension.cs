using System;
using Zentafen.Translations;

namespace Zentafen.Db.Common
{
  public static class IntrasisUserTypeExtension
  {
    /// <summary>
    /// Unknown values give an empty string instead of an exception.
    /// </summary>
    public static String GetName(this IntrasisUserType userType)
    {
      switch (userType)
      {
        case IntrasisUserType.Admin:
          return Strings.Administrator;

        case IntrasisUserType.Guest:
          return Strings.Guest;

        case IntrasisUserType.User:
          return Strings.User;
      }
      return String.Empty;
    }
  }
}
