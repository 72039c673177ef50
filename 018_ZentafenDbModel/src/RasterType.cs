/*
 * NHibernate custom type that maps Raster values onto a binary blob column. Reads take the column
 * as bytes when the provider reports a byte array, and otherwise as a string converted with
 * DataDAO.StringToByteArray; either way the bytes are wrapped in a new Raster. Writes bind
 * Raster.AsByteArray as a blob and rewrite the command text so the parameter is wrapped in a
 * make_raster call. Values are treated as immutable, so the copy, cache and merge hooks return
 * what they are given.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Zentafen.Db.Common;
using NHibernate;
using NHibernate.SqlTypes;
using NHibernate.UserTypes;
using Zentafen.DbModel.DAO;
using NHibernate.Dialect;
using NHibernate.Engine;
using Npgsql;
using NpgsqlTypes;
using Zentafen.SystemUtils;

namespace Zentafen.DbModel
{
    public class RasterType : IUserType
    {
        #region IUserType Members

        public object Assemble(object cached, object owner)
        {
            return cached;
        }

        public object DeepCopy(object value)
        {
            return value;
        }

        public object Disassemble(object value)
        {
            return value;
        }

        public bool Equals(object x, object y)
        {
            return x == null ? y == null : x.Equals(y);
        }

        public int GetHashCode(object x)
        {
            return x.GetHashCode();
        }

        public bool IsMutable
        {
            get { return false; }
        }

        public object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor session, object owner)
        {
            int row = rs.GetOrdinal(names[0]);
            var type = rs.GetFieldType(row);
            var value = rs.GetValue(row);
            if(rs.IsDBNull(row)) return null;
            // The provider's reported type picks the path: a byte array is wrapped directly, and
            // anything else is read as text first.
            if(type != null && type.Name == "Byte[]")
            {
                byte[] valueBytes = (byte[])value;
                return new Raster(valueBytes);
            }

            object obj = NHibernateUtil.String.NullSafeGet(rs, names[0], session);
            if(obj != null)
            {
                byte[] valueBytes = DataDAO.StringToByteArray(obj.ToString());
                return new Raster(valueBytes);
            }

            return null;
        }

        public void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor session)
        {
            Raster zentafenRaster = value as Raster;
            NpgsqlParameter param = cmd.Parameters[index] as NpgsqlParameter;
            // The rewrite happens only when the parameter name occurs in the command text and
            // make_raster does not yet appear anywhere in it. Once one parameter has been wrapped,
            // no later parameter in the same command is.
            if (param != null && !cmd.CommandText.Contains("make_raster") && cmd.CommandText.IndexOf(param.ParameterName, StringComparison.Ordinal) != -1)
            {
                // The negative lookahead keeps a name from matching the start of a longer one: for
                // the parameter p1, the text "p1" becomes "make_raster(p1)" while "p10" is left
                // alone.
                cmd.CommandText = Regex.Replace(cmd.CommandText, Regex.Escape(param.ParameterName) + @"(?!\w)", m => "make_raster(" + m.Value + ")");
            }

            if (zentafenRaster != null)
            {
                Kernel32.DebugLog("Raster.ByteSize: {0}", zentafenRaster.ByteSize);
                NHibernateUtil.BinaryBlob.NullSafeSet(cmd, zentafenRaster.AsByteArray(), index, session);
            }
            else
            {
                // A null value, or any value that is not a Raster, binds a null string parameter.
                NHibernateUtil.String.NullSafeSet(cmd, null, index, session);
            }
        }

        public object Replace(object original, object target, object owner)
        {
            return original;
        }

        public Type ReturnedType
        {
            get { return typeof (Raster); }
        }

        public SqlType[] SqlTypes
        {
            get { return new[] { NHibernateUtil.BinaryBlob.SqlType }; }
        }

        #endregion IUserType Members
    }
}
