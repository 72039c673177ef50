/*
 * Declares the public, non-partial ConnectServiceBulkOperations class, which has no fields,
 * properties or methods.
 */
using Zentafen.Core.Enums;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Mapping;
using NHibernate.Transform;
using Npgsql;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;

namespace Zentafen.Core.Db
{
    public class ConnectServiceBulkOperations
    {
    }
}
