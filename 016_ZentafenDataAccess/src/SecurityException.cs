/*
 * Exception carrying a security error type and the failed object, with its message taken from the
 * error type.
 */
using System;

namespace Zentafen.DataAccess;

public class SecurityException : ApplicationException
{
    public SecurityException(SecurityErrorType errorType, object failedObject)
        : base(ErrorTypeToString(errorType))
    {
        ErrorType = errorType;
        FailedObject = failedObject;
    }

    public SecurityErrorType ErrorType { get; set; }

    public object FailedObject { get; set; }

    /// <summary>
    /// Maps each error type to a fixed English message. Unknown and any unlisted value share one
    /// text, so a new enum member without a case gets the generic message.
    /// </summary>
    public static string ErrorTypeToString(SecurityErrorType errorType)
    {
        switch (errorType)
        {
            case SecurityErrorType.Unknown:
                return "Unknown security exception";

            case SecurityErrorType.GuestAccount:
                return "Guest account don't have the right to save!";

            case SecurityErrorType.NotAdmin:
                return "Admin required to save this object!";

            default:
                return "Unknown security exception";
        }
    }
}
