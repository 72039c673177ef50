/*
 * Application exception for failed save permissions. It carries the kind of failure and the object
 * concerned, and its message comes from ErrorTypeToString.
 */
using System;
using System.Security;

namespace Zentafen.DbModel
{
    public class SecurityException : ApplicationException
    {
        /// <summary>
        /// Az exception típusa
        /// </summary>
        public SecurityErrorType ErrorType { get; set; }
        /// <summary>
        /// A sikertelen objektum
        /// </summary>
        public object FailedObject { get; set; }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="errorType">Az exception típusa</param>
        /// <param name="failedObject">A sikertelen objektum</param>
        public SecurityException(SecurityErrorType errorType, object failedObject)
            : base(ErrorTypeToString(errorType))
        {
            ErrorType = errorType;
            FailedObject = failedObject;
        }

        /// <summary>
        /// Maps each kind to a fixed English message. Unknown, and any value without its own case
        /// including undefined enum numbers, share the generic text. Because the method is static,
        /// it can run before the base constructor and is usable without an instance.
        /// </summary>
        public static string ErrorTypeToString(SecurityErrorType errorType)
        {
            switch(errorType)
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
}
