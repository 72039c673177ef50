using System;
using System.Security.Cryptography;

namespace Zentafen.Core.Db
{
    /// <summary>
    /// Handles low-level database operations for storing and retrieving
    /// Body payload values (key/value metadata) associated with a given
    /// entity <see cref="Guid"/>.
    /// </summary>
    public partial class StandardABodStore(SqlServerEntityContext parent)
    {
       
    }
}
