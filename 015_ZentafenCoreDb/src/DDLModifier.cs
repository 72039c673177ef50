/*
 * Declares the public DDLModifier class, which has no members.
 */
using HistoricalCore.Lib;
using Zentafen.Core.Db;
using NHibernate;
using NHibernate.Mapping;
using System.Security.Cryptography;


namespace Zentafen.Core.Db
{
    public class DDLModifier
    {

    }
}
