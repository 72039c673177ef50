/*
 * Maps a user type to its translated display name; any value other than Admin, Guest or User
 * yields an empty string.
 */
using System;
using Zentafen.Translations;

namespace Zentafen.Db.Common
{
  public static class IntrasisUserTypeExtension
  {
    public static String GetName(this ZentafenUserType userType)
    {
      switch (userType)
      {
        case ZentafenUserType.Admin:
          return Strings.Administrator;

        case ZentafenUserType.Guest:
          return Strings.Guest;

        case ZentafenUserType.User:
          return Strings.User;
      }
      return String.Empty;
    }
  }
}
