/*
 * NHibernate custom type that maps NetTopologySuite geometries onto a string column. Reads accept
 * either raw bytes, which the shared PostGIS reader parses directly, or text, which
 * DataDAO.StringToByteArray first turns into bytes. Writes go the other way, through PostGisWriter
 * and DataDAO.ByteArrayToString. Geometries are handled as immutable values, so the copy, cache
 * and merge hooks return the instance they are given.
 */
using System;
using System.Data;
using System.Data.Common;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Implementation;
using NetTopologySuite.IO;
using NHibernate;
using NHibernate.Engine;
using NHibernate.SqlTypes;
using NHibernate.UserTypes;
using NpgsqlTypes;

namespace Zentafen.DbModel
{
    using Geometry = NetTopologySuite.Geometries.Geometry;
    internal class GeometryType : IUserType
    {
        /// <summary>
        /// One reader is shared by every instance and every read. It builds coordinates as packed
        /// double sequences in a floating precision model.
        /// </summary>
        private static readonly PostGisReader PgReader = new PostGisReader(PackedCoordinateSequenceFactory.DoubleFactory, new PrecisionModel(PrecisionModels.Floating));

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
            // Two nulls are equal, and a null against a non-null value is not.
            return x == null ? y == null : x.Equals(y);
        }

        public int GetHashCode(object x)
        {
            return x.GetHashCode();
        }

        public object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor session, object owner)
        {
            int row = rs.GetOrdinal(names[0]);
            var type = rs.GetFieldType(row);
            var value = rs.GetValue(row);
            if (rs.IsDBNull(row)) return null;

            // The provider's reported field type chooses the path: a byte array column is parsed
            // as it is, and any other column is read as a string.
            if (type != null && type.Name == "Byte[]")
            {
                byte[] valueBytes = (byte[])value;
                return PgReader.Read(valueBytes);
            }

            object obj = NHibernateUtil.String.NullSafeGet(rs, names[0], session, owner);
            // A null string result yields a null geometry.
            if (obj != null)
            {
                byte[] valueBytes = DAO.DataDAO.StringToByteArray(obj.ToString());
                return PgReader.Read(valueBytes);
            }

            return null;
        }

        public bool IsMutable
        {
            get { return false; }
        }

        /// <summary>
        /// A geometry is written as hex EWKB text, which PostGIS casts to geometry.
        /// </summary>
        public void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor session)
        {
            if (value == null)
                NHibernateUtil.String.NullSafeSet(cmd, null, index, session);
            else
                NHibernateUtil.String.NullSafeSet(cmd, DAO.DataDAO.ByteArrayToString(new PostGisWriter().Write((Geometry)value)), index, session);
        }

        public object Replace(object original, object target, object owner)
        {
            return original;
        }

        public Type ReturnedType
        {
            get { return typeof(Geometry); }
        }

        public SqlType[] SqlTypes
        {
            // There is one string parameter per geometry, matching the text that NullSafeSet
            // binds.
            get { return new[] { new SqlType(DbType.String) }; }
        }

        #endregion IUserType Members
    }
}
