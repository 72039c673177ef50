/*
 * NHibernate composite type that maps one Raster onto two binary columns, both named Raster.
 * Reading builds a Raster from the first column's bytes only. Writing converts the raster's bytes
 * to a string with DataDAO.ByteArrayToString and binds that same string to both parameters, after
 * adding a ::raster cast to the first parameter in the command text. The type is immutable:
 * setting a property throws, and the copy, cache and merge hooks return their input.
 */
using System;
using System.Data;
using System.Data.Common;
using Zentafen.Db.Common;
using NHibernate;
using NHibernate.Engine;
using NHibernate.SqlTypes;
using NHibernate.Type;
using NHibernate.UserTypes;
using Zentafen.DbModel.DAO;
using NHibernate.Dialect;
using Npgsql;
using NpgsqlTypes;

namespace Zentafen.DbModel
{
    public class RasterType2 : ICompositeUserType
    {
        #region ICompositeUserType Members

        /// <summary>
        /// GetPropertyValue ignores the index, so both property entries yield the whole Raster.
        /// </summary>
        public string[] PropertyNames
        {
            get { return new[] { "Raster", "Raster" }; }
        }

        public IType[] PropertyTypes
        {
            get { return new IType[] { NHibernateUtil.Binary, NHibernateUtil.Binary }; }
        }

        public object Assemble(object cached, ISessionImplementor session, object owner)
        {
            return cached;
        }

        public object DeepCopy(object value)
        {
            return value;
        }

        public object Disassemble(object value, ISessionImplementor session)
        {
            return value;
        }

        public bool Equals(object x, object y)
        {
            // Identical references, including two nulls, are equal at once; a single null is
            // unequal to anything else.
            if (x == y)
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }

            return x.Equals(y);
        }

        public int GetHashCode(object x)
        {
            return x.GetHashCode();
        }

        public object GetPropertyValue(object component, int property)
        {
            return component as Raster;

        }

        public bool IsMutable
        {
            get { return false; }
        }

        public object NullSafeGet(DbDataReader dr, string[] names, ISessionImplementor session, object owner)
        {
            if (dr == null)
            {
                return null;
            }

            // Only names[0] is read, so the second column is never consulted when loading.
            int columnIndex = dr.GetOrdinal(names[0]);

            var columnType = dr.GetFieldType(columnIndex);
            var columnValue = dr.GetValue(columnIndex);

            if (dr.IsDBNull(columnIndex))
            {
                return null;
            }

            // The cast expects the provider to return a byte array; any other value type throws
            // InvalidCastException.
            return new Raster((byte[])columnValue);
        }

        public void NullSafeSet(DbCommand cmd, object value, int index, bool[] settable, ISessionImplementor session)
        {
            Raster zentafenRaster = value as Raster;

            if (zentafenRaster != null)
            {
                string stringValue = DataDAO.ByteArrayToString(zentafenRaster.AsByteArray());
                
                NpgsqlParameter param = cmd.Parameters[index] as NpgsqlParameter;
                // The cast is added at most once per command: if "::raster" already appears
                // anywhere in the text, no parameter gets it. For example, with the parameter p3
                // in "VALUES (p3, p4)", the first match is extended and the text becomes "VALUES
                // (p3::raster, p4)".
                if(param != null && !cmd.CommandText.Contains("::raster"))
                {
                    int paramIndex = cmd.CommandText.IndexOf(param.ParameterName, StringComparison.Ordinal);
                    if(paramIndex != -1)
                    {
                        cmd.CommandText = cmd.CommandText.Insert(paramIndex + param.ParameterName.Length, "::raster");
                    }
                }
                NHibernateUtil.String.NullSafeSet(cmd, stringValue, index, session);
                // index + 1 is the second column's slot, so the composite always fills two
                // consecutive parameters with identical text.
                NHibernateUtil.String.NullSafeSet(cmd, stringValue, index + 1, session);
            }
            else
            {
                // A null value, or any value that is not a Raster, binds null blobs to both slots.
                NHibernateUtil.BinaryBlob.NullSafeSet(cmd, null, index, session);
                NHibernateUtil.BinaryBlob.NullSafeSet(cmd, null, index + 1, session);
            }
        }

        public object Replace(object original, object target, ISessionImplementor session, object owner)
        {
            return original;
        }

        public Type ReturnedClass
        {
            get { return typeof(Raster); }
        }

        public void SetPropertyValue(object component, int property, object value)
        {
            throw new InvalidOperationException("Immutable, SetPropertyValue is not allowed");
        }
        #endregion
    }
}
