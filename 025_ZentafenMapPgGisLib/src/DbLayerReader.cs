/*
 * Runs a layer query on the layer's GisDb connection and exposes the rows through typed getters.
 * It either takes ready SQL from DbLayer or builds a SELECT over the table Name with the geometry
 * as WKB. Callers run ExecuteSql, then loop Read and the getters, and finish with Close;
 * ResetReader reruns the same Sql. When built for a single id, the first row is copied into a
 * cache, and the getters read from that cache instead of the live reader.
 */
using System;
using System.Text;
using System.Collections.Generic;

using Npgsql;
using NetTopologySuite.Geometries;

using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.Db.Common.Entities;
using Zentafen.Map.PgGis.Lib;

namespace Zentafen.Map.Entities
{
    public class DbLayerReader
    {
        private readonly bool _quoteName;
        private readonly DbLayer _dbLayer;
        private ReliableNpgsqlConnection _connection;
        private ReliableNpgsqlCommand _cmd;
        private NpgsqlDataReader _reader;
        private int _readCount = 0;
        /// <summary>
        /// Row cache used only in single-id mode, when m_id is set; filled by the first successful
        /// Read and cleared by ResetReader.
        /// </summary>
        private object[] _values = null;
        /// <summary>
        /// Ordinal of the geometry column, looked up by name in ExecuteSql; it stays 0 when the
        /// result has no rows.
        /// </summary>
        private int _idxGeom = 0;
        /// <summary>
        /// Set only in CreateSql; the constructor that takes an SQL string leaves it null, so that
        /// reader always reads live rows.
        /// </summary>
        private int? m_id;

        public DbLayerReader(DbLayer layer, int? id, Extent extent)
        {
            _dbLayer = layer;
            Sql = CreateSql(id, extent);
        }

        public DbLayerReader(string sql, DbLayer layer)
        {
            _dbLayer = layer;
            Sql = sql;
        }

        public string LayerName
        {
            get { return _dbLayer == null ? "null" : _dbLayer.Name; }
        }

        public string Sql { get; set; }

        /// <summary>
        /// Lists each column by name, wrapping the geometry column in ST_asBinary so it arrives as
        /// WKB bytes under its own name. A comma goes only before columns whose DbColumnIndex is
        /// above 0, so the column with index 0 must come first. An id filters on gid = id + 1 (id 0
        /// selects gid 1). An extent adds ST_Intersects against a polygon in the layer's SRID,
        /// joined with AND after an id filter and with WHERE otherwise.
        /// </summary>
        public string CreateSql(int? id, Extent extent)
        {
            if (_quoteName)
            {
                return $"SELECT \"{_dbLayer.GeometryColumn}\" FROM \"{_dbLayer.Name}\"";
            }
            else
            {
                var query = new StringBuilder();
                query.Append("SELECT ");

                foreach (var column in _dbLayer.ListColumns())
                {
                    string comma = column.DbColumnIndex > 0 ? ", " : string.Empty;

                    if (column.ColumnType != ColumnDataType.Geometry)
                    {
                        query.Append($"{comma}\"{column.Name}\"");
                    }
                    else
                    {
                        query.Append($"{comma}ST_asBinary(\"{_dbLayer.GeometryColumn}\") as \"{_dbLayer.GeometryColumn}\"");
                    }
                }

                query.Append($" FROM \"{_dbLayer.Name}\"");

                if (id.HasValue)
                {
                    query.Append($" WHERE gid = {id.Value + 1}");
                }

                if (extent != null)
                {
                    query.Append($" {(id.HasValue ? "AND" : "WHERE")} ST_Intersects(\"{_dbLayer.GeometryColumn}\", {extent.ToSTGeometry(_dbLayer.Srid)})");
                }

                query.Append(" ORDER BY gid");
                // Recording the id switches Read and the getters into single-row cached mode.
                m_id = id;
                return query.ToString();
            }
        }

        /// <summary>
        /// Opens the GisDb connection if it was never opened or is closed, then runs Sql and keeps
        /// the data reader open. Errors are logged and swallowed; if no reader was created, Read
        /// then returns false.
        /// </summary>
        public void ExecuteSql()
        {
            try
            {
                if (_dbLayer.Db.Connection == null)
                {
                    _dbLayer.Db.Open();
                }

                if (_dbLayer.Db.Connection.State == System.Data.ConnectionState.Closed)
                {
                    _dbLayer.Db.Connection.Open();
                }

                _cmd = _dbLayer.Db.Connection.CreateDbCommand(Sql);
                _reader = _cmd.ExecuteReader();

                // The ordinal is only looked up when rows exist.
                if (_reader.HasRows)
                {
                    _idxGeom = _reader.GetOrdinal(_dbLayer.GeometryColumn);
                }
            }
            catch (Exception ex)
            {
                Logg.Log("Exception in ExecuteSql(\"{0}\"): {1}", Sql, ex.ToString());
            }
        }

        public List<Column> ListColumns()
        {
            return _dbLayer.ListColumns();
        }

        /// <summary>
        /// Call 1 advances the live reader and, with an id set, fills _values. Call 2 then finds
        /// _values set and _readCount at 2, so it returns false. ResetReader sets both back so the
        /// sequence can start again.
        /// </summary>
        public bool Read()
        {
            _readCount++;

            // In single-id mode with cached values, exactly one row is reported. The values are
            // cached when the first row is read.
            if (m_id != null && _values != null)
            {
                return (_readCount == 1);
            }
            else
            {
                bool ok = _reader != null ? _reader.Read() : false;
                if (ok && m_id != null)
                {
                    _values = new object[_reader.FieldCount];
                    _reader.GetValues(_values);
                }
                return ok;
            }
        }

        /// <summary>
        /// Needs ExecuteSql to have run first, because it reads _cmd. It disposes the reader and
        /// command but keeps the connection open, resets the counter and cache, and runs Sql again.
        /// </summary>
        public void ResetReader()
        {
            var existingQuery = _cmd.CommandText;
            Close();
            _readCount = 0;
            _values = null;
            ExecuteSql();
        }

        /// <summary>
        /// Disposes the reader and the command. Only when closeConnection is true does it also
        /// close the connection of the layer's GisDb, which this reader does not create.
        /// </summary>
        public void Close(bool closeConnection = false)
        {
            if (_reader != null)
            {
                _reader.Close();
                _reader.Dispose();
                _reader = null;
            }

            if (_connection != null && closeConnection)
            {
                _connection.Close();
                _connection.Dispose();
                _connection = null;
            }

            if (_cmd != null)
            {
                _cmd.Dispose();
                _cmd = null;
            }

            if (_dbLayer.Db.Connection != null && closeConnection)
            {
                _dbLayer.Db.Connection.Close();
            }
        }

        /// <summary>
        /// Returns WKB bytes from the geometry column, or null when the value is not a byte array,
        /// for example DBNull. In single-id mode it reads from the cached row.
        /// </summary>
        public byte[] GetBinaryGeom()
        {
            if (m_id != null)
            {
                return _values[_idxGeom] as byte[];
            }
            else
            {
                return _reader.GetValue(_idxGeom) as byte[];
            }
        }

        /// <summary>
        /// Copies the current live row into values and returns how many fields were copied.
        /// </summary>
        public int GetValues(object[] values)
        {
            return _reader.GetValues(values);
        }

        /// <summary>
        /// In cached mode, Convert turns the boxed value into the requested type; in live mode, the
        /// reader's typed getter is used. The same pattern holds for GetInt32, GetDouble and
        /// GetString.
        /// </summary>
        public short GetInt16(int index)
        {
            if (m_id != null)
            {
                return Convert.ToInt16(_values[index]);
            }
            else
            {
                return _reader.GetInt16(index);
            }
        }

        public int GetInt32(int index)
        {
            if (m_id != null)
            {
                return Convert.ToInt32(_values[index]);
            }
            else
            {
                return _reader.GetInt32(index);
            }
        }

        public double GetDouble(int index)
        {
            if (m_id != null)
            {
                return Convert.ToDouble(_values[index]);
            }
            else
            {
                return _reader.GetDouble(index);
            }
        }

        public string GetString(int index)
        {
            if (m_id != null)
            {
                return Convert.ToString(_values[index]);
            }
            else
            {
                return _reader.GetString(index);
            }
        }

        /// <summary>
        /// Reads from the live reader whatever the column type; DBNull converts to an empty string.
        /// </summary>
        public string ReadAsString(int index)
        {
            return Convert.ToString(_reader.GetValue(index));
        }

        /// <summary>
        /// Reads from the live reader and converts to double; a DBNull value throws on conversion.
        /// </summary>
        public double ReadAsDouble(int index)
        {
            return Convert.ToDouble(_reader.GetValue(index));
        }

        private static Byte[] ConvertHexStringToByteArray(string hexString)
        {
            if (hexString.Length % 2 != 0)
            {
                throw new ArgumentException("Hex string must be made of even number of chars.");
            }

            int numBytes = hexString.Length / 2;
            byte[] byteArray = new byte[numBytes];

            for (int i = 0; i < numBytes; ++i)
            {
                byteArray[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            }

            return byteArray;
        }

        public int GetOrdinal(string columnName)
        {
            return _reader.GetOrdinal(columnName);
        }
        public bool HasRows
        {
            get { return _reader.HasRows; }
        }
    }
}
