/*
 * Declares a serializable exception type whose three constructors pass nothing, a message, or a
 * message with its inner cause straight to Exception.
 */
using System;

namespace Zentafen.Map.GeoPackage.Entities
{
    [Serializable()]
    public class GeoPackageException : Exception
    {
        public GeoPackageException()
            : base()
        {
        }

        public GeoPackageException(string message)
            : base(message)
        {
        }

        public GeoPackageException(string message, System.Exception inner)
            : base(message, inner)
        {
        }

    }


}
