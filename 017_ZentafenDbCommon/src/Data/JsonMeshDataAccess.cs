using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

using Zentafen.Db.Common.Entities;
using Zentafen.Db.Common.Properties;
using Zentafen.SystemUtils;

namespace Zentafen.Db.Common.Data
{
	public class JsonMeshDataAccess : SQLiteDataAccess, ILayerDataAccess
	{
		#region Fields

		private SQLiteCommand _insertCmd;
		private SQLiteCommand _insertVertPosCmd;
		private SQLiteCommand _insertVertColorCmd;
		private SQLiteCommand _insertVertNormCmd;
		private SQLiteCommand _insertVertIndexCmd;
		private SQLiteCommand _insertVertTextCmd;
		private SQLiteCommand _insertBlockSizesCmd;
		private SQLiteCommand _insertLabelCmd;
		private SQLiteParameter _prmObjId;
		private SQLiteParameter _prmStreamId;
		private SQLiteParameter _prmObjIndex;
		private SQLiteParameter _prmVertexPositions;
		private SQLiteParameter _prmVertexNormals;
		private SQLiteParameter _prmVertexIndex;
		private SQLiteParameter _prmVertexTextureCoords;
		private SQLiteParameter _prmVertexColors;
		private SQLiteParameter _prmLabels;

		private string _vertexPositionsValue;
		private string _vertexColorsValue;
		private string _vertexNormalsValue;
		private string _vertexTextureCoordsValue;
		private string _vertexIndexValue;

		private long _vertexPositionBlockSize;
		private long _vertexColorBlockSize;
		private long _vertexNormalBlockSize;
		private long _vertexTextureCoordBlockSize;
		private long _vertexIndexBlockSize;

		private long _objIndexBlockSize;

		private JsonDataAccessMode _jsonDataAccessMode;
		
		// Holds the vertex buffer values as read from the Stream object.
		private readonly List<float> _vertexPositions;
		private readonly List<float> _vertexNormals;
		private readonly List<float> _vertexTextureCoords;
		private readonly List<int> _vertexIndex;
		private List<float> _vertexColors;
		private readonly StringBuilder _sbLabels;
		private int _labelCount;
		private readonly bool _created;
		// Position when writing to Store.
		private int _pos;
		private ArrayParameter _currArrayParameter;
		private Encoding _encoding;
		#endregion

		#region Constructors

		/// <summary>
		/// StreamCount starts at 1, which matches the default streamId of the Execute*Reader
		/// methods.
		/// </summary>
		public JsonMeshDataAccess(string fileName, bool readOnly=false)
			: base(fileName, readOnly)
		{
			StreamCount = 1;

			_jsonDataAccessMode = JsonDataAccessMode.NotSet;
			_currArrayParameter = ArrayParameter.NotSet;

			// Only use this if the table creation should be supported.
			_created = CreateTable();

			_vertexPositions = new List<float>();
			_vertexNormals = new List<float>();
			_vertexTextureCoords = new List<float>();
			_vertexColors = new List<float>();
			_vertexIndex = new List<int>();
			_sbLabels = new StringBuilder();
			_labelCount = 0;
			
			// A new file opens a transaction for the bulk inserts, and Close commits it. An
			// existing file instead restores Mode and StreamCount from Config.
			if (_created)
			{
				BeginTransaction();
			}
			else
			{
				LoadConfig();
			}
			
			// These are set after LoadConfig. Running totals always start at zero, even when
			// reopening a file.
			VertexIndexOffset = 0;

			_vertexPositionBlockSize = 0;
			_vertexColorBlockSize = 0;
			_vertexNormalBlockSize = 0;
			_vertexTextureCoordBlockSize = 0;
			_vertexIndexBlockSize = 0;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Creates whichever tables in the CreateJsonTables resource are not yet present. Returns
		/// true only if at least one table was created, and returns false on any error.
		/// </summary>
		internal bool CreateTable()
		{
			bool newTableCreated = false;

			try
			{
				// List all existing tables.
				var tables = ListTables();
				// Ten is taken as the full set, so the resource parse is skipped when the file
				// already has all of them.
				if (tables.Count == 10)
					// If all table exist skip this table creation.
					return false;

				// Split the file into individual "CreateSqliteTable" statements. The tables should be defined in order, not needed probably.
				var tableDefs = new SortedList<string, string>();
				string? firstLine = null;
				var sb = new StringBuilder();
				using (var sr = new StringReader(Resources.CreateJsonTables))
				{
					string? line;
					while ((line = sr.ReadLine()) != null)
					{
						// A definition is one run of lines ending in a blank line. Its table name
						// comes from the first non-blank line of the run.
						if (firstLine == null && !string.IsNullOrWhiteSpace(line)) firstLine = line;

						sb.AppendLine(line);
						// Blank lines before any text are kept in sb but do not end a definition,
						// because firstLine is still null.
						if (line == "" && firstLine != null)
						{
							// Extract the table name.
							string tableName = ExtractTableName(firstLine);

							// Add throws on a duplicate table name, and the catch then returns
							// false without creating the remaining tables.
							tableDefs.Add(tableName, sb.ToString());
							sb.Clear();
							firstLine = null;
						}
					}

					// Need to store the final table in the file.
					if (!string.IsNullOrWhiteSpace(firstLine))
						tableDefs.Add(ExtractTableName(firstLine), sb.ToString());
				}

				// Create each table now that we parsed the file.
				foreach (var tableDef in tableDefs)
				{
					// Compares in upper case, so the keys from ListTables are expected to be upper
					// case.
					if (!tables.ContainsKey(tableDef.Key.ToUpper()))
					{
						ExecuteSql(tableDef.Value);
						newTableCreated = true;
					}
				}

				return newTableCreated;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return false;
			}
		}

		/// <summary>
		/// Get or sets the current storage Mode, used to determine saving data to database.
		/// </summary>
		/// <remarks>It is recommended to set the access mode to either Block or Object before adding any data.</remarks>
		public JsonDataAccessMode Mode
		{
			get => _jsonDataAccessMode;
			set
			{
				// Config is written only when this instance created tables, so a reopened file
				// never gets its stored mode overwritten.
				if (_jsonDataAccessMode == value) return; // Value has not changed, do nothing.
				
				_jsonDataAccessMode = value;
				if (_created)
					SaveConfigValue("Mode", _jsonDataAccessMode.ToString());
			}
		}

		public int layerId { get; set; }
		
		public bool visible { get; set; }

		public string? culling { get; set; }

		public string? font { get; set; }

		public float fontSize { get; set; }

		public byte[]? fontColor { get; set; }

		public bool fontBold { get; set; }

		public bool fontUnderline { get; set; }

		public bool fontItalic { get; set; }

		public string? TextureFileName { get; set; }

		/// <summary>
		/// Gets the current stream id.
		/// </summary>
		public int StreamCount { get; private set; }

		/// <summary>
		/// Provides the number of vertexPositions used in JsonMeshDataAccess.
		/// </summary>
		public int VertexPositions => _vertexPositions.Count;

		///<summary>
		/// Provides the number of vertexNormals values used in JsonMeshDataAccess.
		/// </summary>
		public int VertexNormals => _vertexNormals.Count;

		public int VertexIndexOffset { get; private set; }

		#region Add Data

		///<summary>
		/// Pass Vertex Buffer values once for each GeometryPoint identified on the tessellation vertex buffer.
		/// New values <see href="added" />.
		///</summary>
		///<param name="value">Corresponding to the Vertex Buffer value at that position.</param>
		public void AddVertexPosition(float value)
		{
			_vertexPositions.Add(value);
		}

		/// <summary>
		/// Pass Vertex Buffer values once for each GeometryPoint identified on the tessellation vertex buffer.
		/// New values <see href="added"/>.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="z"></param>
		public void AddVertexPosition(float x, float y, float z)
		{
			_vertexPositions.AddRange(new[] { x, y, z });
		}

		/// <summary>
		/// Pass Vertex Buffer values once for each GeometryPoint identified on the tessellation vertex buffer.
		/// New values <see href="added"/>.
		/// </summary>
		/// <param name="pt"></param>
		public void AddVertexPosition(Point3Df pt)
		{
			_vertexPositions.AddRange(new[] { pt.X, pt.Y, pt.Z });
		}

		/// <summary>
		/// Pass Vertex Buffer values to add to the current number of values.
		/// New values <see href="added"/>.
		/// </summary>
		/// <param name="newVertexPositions"></param>
		public void AddVertexPositions(IEnumerable<float> newVertexPositions)
		{
			_vertexPositions.AddRange(newVertexPositions);
		}

		public void AddPoint(Point3Df pt)
		{
			_vertexPositions.AddRange(new[] { pt.X, pt.Y, pt.Z });
		}

		public void AddVertexNormal(float value)
		{
			_vertexNormals.Add(value);
		}

		public void AddVertexNormal(List<float> newVertexNormals)
		{
			_vertexNormals.AddRange(newVertexNormals);
		}

		public void AddVertexNormal(float x, float y, float z)
		{
			_vertexNormals.AddRange(new[] { x, y, z });
		}

		public void AddVertexNormal(Vector3Df normal)
		{
			_vertexNormals.AddRange(new[] { normal.X, normal.Y, normal.Z });
		}

		public void AddRangeVertexNormal(IEnumerable<float> values)
		{
			_vertexNormals.AddRange(values);
		}

		///<summary>
		/// Pass Texture Coordinate values once for every GeometryPoint. Texture Coordinate values have a range of 0.0 to 1.0 in both dimensions.
		/// New values <see href="added"/>.
		///</summary>
		public void AddVertexTextureCoord(float value)
		{
			_vertexTextureCoords.Add(value);
		}

		///<summary>
		/// Pass Texture Coordinate values once for every GeometryPoint. Texture Coordinate values have a range of 0.0 to 1.0 in both dimensions.
		/// New values <see href="added"/>.
		///</summary>
		public void AddVertexTextureCoord(float x, float y)
		{
			_vertexTextureCoords.AddRange(new[] { x, y });
		}

		///<summary>
		/// Pass Texture Coordinate values once for every GeometryPoint. Texture Coordinate values have a range of 0.0 to 1.0 in both dimensions.
		/// New values <see href="added"/>.
		///</summary>
		public void AddVertexTextureCoord(TextureCoordinate textCoord)
		{
			_vertexTextureCoords.AddRange(new[] { textCoord.X, textCoord.Y });
		}

		///<summary>
		/// Pass triangle information if polygon geometry is being added. Index values should identify the location in vertextBuffer array for each triangle vertex.
		/// New values <see href="added"/>.
		///<param name="value"></param>
		///</summary>
		public void AddVertexIndex(int value)
		{
			_vertexIndex.Add(value);
		}

		///<summary>
		/// Pass triangle information if polygon geometry is being added. Index values should identify the location in vertextBuffer array for each triangle vertex.
		/// New values <see href="added"/>.
		///<param name="newVertexIndex"></param>
		///<param name="vertextIndexOffset">Used to increment the vertex buffer index values to increase number of indexes. Pass this index in the WriteVertex methods.</param>
		///</summary>
		public void AddVertexIndex(List<int> newVertexIndex, int vertextIndexOffset)
		{
			// Each index is shifted by the offset, e.g. [0,1,2] with offset 300 becomes
			// [300,301,302].
			foreach (int value in newVertexIndex)
				_vertexIndex.Add(value + vertextIndexOffset);
		}

		/// <summary>
		/// Pass color information for each vertex added as 4 float array. RGBA each having a range of 0.0 to 1.0 in both dimensions.
		/// New values <see href="added"/>.
		/// </summary>
		/// <param name="clrValues">4 float array containing RGBA values with a range of 0.0 to 1.0</param>
		public void AddVertexColors(float[] clrValues)
		{
			_vertexColors.AddRange(clrValues);
		}

		public void SetColor(Color color, int geomPointCount)
		{
			// Prepare the color buffer.
			if (_vertexColors == null)
				_vertexColors = new List<float>();

			// Set point colors.
			var vertexColors = new[] { (float)(color.R / 255.0), (float)(color.G / 255.0), (float)(color.B / 255.0), (float)(color.A / 255.0) };
			for (int i = 0; i < geomPointCount; i++)
				_vertexColors.AddRange(vertexColors);
		}

		public void SetColor(Color color, float transparency, int geomPointCount)
		{
			// Prepare the color buffer.
			if (_vertexColors == null)
				_vertexColors = new List<float>();

			// Set point colors.
			var vertexColors = new[] { (float)(color.R / 255.0), (float)(color.G / 255.0), (float)(color.B / 255.0), 1 - transparency };
			for (int i = 0; i < geomPointCount; i++)
				_vertexColors.AddRange(vertexColors);
		}

		public void ClearVertexTextureCoord()
		{
			_vertexTextureCoords.Clear();
		}

		public int AddObject(int objectId, int start, int end)
		{
			if (start < 0)
			{
				Kernel32.DebugLog("AddObject() Error start: {0} and end: {1}", start, end);
			}
			return SaveObject(objectId, start, end);
		}

		#endregion

		#region Save JsonObjects

		/// <summary>
		/// Writes the buffered lists as one block row per kind under the current StreamCount,
		/// records the block sizes, and then clears the buffers. It does nothing when no positions
		/// are buffered.
		/// </summary>
		public void SaveBlock(bool finalSave = false)
		{
			if (Mode != JsonDataAccessMode.Block)
				Mode = JsonDataAccessMode.Block;

			// We have nothing to write.
			if (!_vertexPositions.Any()) return;

			// Sizes are the character lengths of the serialized text. Each Get*Value caches its
			// string, so the inserts below reuse the same text instead of joining again.
			_vertexPositionBlockSize += GetVertexPositionsValue().Length;
			_vertexColorBlockSize += GetVertexColorsValue().Length;
			_vertexNormalBlockSize += GetVertexNormalsValue().Length;
			_vertexTextureCoordBlockSize += GetVertexTextureCoordsValue().Length;
			_vertexIndexBlockSize += GetVertexIndexValue().Length;

			InsertVertextPositionBlock();
			InsertVertexColorBlock();
			InsertVertexNormalBlock();
			InsertVertexTextureCoordBlock();
			InsertVertexIndexBlock();

			// Record the max index value.
			int vMax = _vertexIndex.Any() ? _vertexIndex.Max() : 0;
			SaveBlockSizes();
			if (vMax > 0)
			{
				int vMin = _vertexIndex.Min();
				Kernel32.DebugLog("StreamId: {0} Min: {1} Max: {2}", StreamCount, vMin, vMax);
				// The next block's indices are offset past this block's highest index, e.g. if the
				// max was 299, the offset grows by 300.
				VertexIndexOffset += vMax + 1;
			}

			// The final save keeps StreamCount at the last written stream, so the value saved on
			// Close names a stream that holds data.
			if (!finalSave)
				StreamCount++; // Only increment stream count when segment is full.

			// Clear for new segment.
			_vertexPositionsValue = null;
			_vertexColorsValue = null;
			_vertexNormalsValue = null;
			_vertexTextureCoordsValue = null;
			_vertexIndexValue = null;

			_vertexPositions.Clear();
			_vertexColors.Clear();
			_vertexNormals.Clear();
			_vertexTextureCoords.Clear();
			_vertexIndex.Clear();
		}

		/// <summary>
		/// Save the block sizes for the specified stream.
		/// </summary>
		private void SaveBlockSizes()
		{
			try
			{
				if (_insertBlockSizesCmd == null)
				{
					_insertBlockSizesCmd = new SQLiteCommand("INSERT INTO BlockSizes (StreamId, VertexPositionBlock, VertexColorBlock, VertexNormalBlock, VertexTextureCoordBlock, VertexIndexBlock, ObjIndexBlock) VALUES(?, ?, ?, ?, ?, ?, ?)", Connection);
					_insertBlockSizesCmd.Parameters.Add("@StreamId", DbType.Int64);
					_insertBlockSizesCmd.Parameters.Add("VertexPositionBlock", DbType.Int64);
					_insertBlockSizesCmd.Parameters.Add("VertexColorBlock", DbType.Int64);
					_insertBlockSizesCmd.Parameters.Add("VertexNormalBlock", DbType.Int64);
					_insertBlockSizesCmd.Parameters.Add("VertexTextureCoordBlock", DbType.Int64);
					_insertBlockSizesCmd.Parameters.Add("VertexIndexBlock", DbType.Int64);
					_insertBlockSizesCmd.Parameters.Add("ObjIndexBlock", DbType.Int64);
				}
				
				_insertBlockSizesCmd.Parameters[0].Value = StreamCount;
				_insertBlockSizesCmd.Parameters[1].Value = _vertexPositionBlockSize;
				_insertBlockSizesCmd.Parameters[2].Value = _vertexColorBlockSize;
				_insertBlockSizesCmd.Parameters[3].Value = _vertexNormalBlockSize;
				_insertBlockSizesCmd.Parameters[4].Value = _vertexTextureCoordBlockSize;
				_insertBlockSizesCmd.Parameters[5].Value = _vertexIndexBlockSize;
				_insertBlockSizesCmd.Parameters[6].Value = _objIndexBlockSize;

				_insertBlockSizesCmd.ExecuteNonQuery();

				// Clear for next stream.
				_vertexPositionBlockSize = 0;
				_vertexColorBlockSize = 0;
				_vertexNormalBlockSize = 0;
				_vertexTextureCoordBlockSize = 0;
				_vertexIndexBlockSize = 0;
				_objIndexBlockSize = 0;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}
		
		public void AddLabel(Point3Df pt, string text)
		{
			if (_insertLabelCmd == null)
			{
				_insertLabelCmd = new SQLiteCommand("INSERT INTO Labels (StreamId, LabelBlock) VALUES(?, ?);", Connection);
				_prmStreamId = _insertLabelCmd.Parameters.Add("@StreamId", DbType.Int64);
				_prmStreamId.Value = StreamCount;
				_prmLabels = _insertLabelCmd.Parameters.Add("@LabelBlock", DbType.String);
			}

			AddPoint(pt);
			// Labels build up as a JSON-style list of quoted strings, e.g. "a","b". Backslashes and
			// double quotes in the text are escaped.
			_sbLabels.Append((_sbLabels.Length > 0 ? ",\"" : "\"") + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"");
			_labelCount++;
			// Every 50 labels, the buffered positions and label text are flushed as one block
			// pair.
			if (_labelCount >= 50)
			{
				FlushLabels();
			}
		}

		private void InsertVertextPositionBlock()
		{
			try
			{
				if (_insertVertPosCmd == null)
				{
					_insertVertPosCmd = new SQLiteCommand("INSERT INTO VertextPositionBlock (ValueBlock, StreamId) VALUES(?, ?)", Connection);
					_insertVertPosCmd.Parameters.Add("ValueBlock", DbType.String);
					_insertVertPosCmd.Parameters.Add("@StreamId", DbType.Int32);
				}

				// We have nothing to write then we are done here.
				if (!_vertexPositions.Any()) return;

				_insertVertPosCmd.Parameters[0].Value = GetVertexPositionsValue();
				_insertVertPosCmd.Parameters[1].Value = StreamCount;
				_insertVertPosCmd.ExecuteNonQuery();

				_vertexPositionsValue = null;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		private void InsertVertexColorBlock()
		{
			try
			{
				if (_insertVertColorCmd == null)
				{
					_insertVertColorCmd = new SQLiteCommand("INSERT INTO VertexColorBlock (ValueBlock, StreamId) VALUES(?, ?)", Connection);
					_insertVertColorCmd.Parameters.Add("ValueBlock", DbType.String);
					_insertVertColorCmd.Parameters.Add("@StreamId", DbType.Int32);
				}

				// We have nothing to write then we are done here.
				if (!_vertexColors.Any()) return;

				_insertVertColorCmd.Parameters[0].Value = GetVertexColorsValue();
				_insertVertColorCmd.Parameters[1].Value = StreamCount;
				_insertVertColorCmd.ExecuteNonQuery();

				_vertexColorsValue = null;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		private void InsertVertexNormalBlock()
		{
			try
			{
				if (_insertVertNormCmd == null)
				{
					_insertVertNormCmd = new SQLiteCommand("INSERT INTO VertexNormalBlock (ValueBlock, StreamId) VALUES(?, ?)", Connection);
					_insertVertNormCmd.Parameters.Add("ValueBlock", DbType.String);
					_insertVertNormCmd.Parameters.Add("@StreamId", DbType.Int32);
				}

				// We have nothing to write then we are done here.
				if (!_vertexNormals.Any()) return;
				
				_insertVertNormCmd.Parameters[0].Value = GetVertexNormalsValue();
				_insertVertNormCmd.Parameters[1].Value = StreamCount;
				_insertVertNormCmd.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		private void InsertVertexTextureCoordBlock()
		{
			try
			{
				if (_insertVertTextCmd == null)
				{
					_insertVertTextCmd = new SQLiteCommand("INSERT INTO VertexTextureCoordBlock (ValueBlock, StreamId) VALUES(?, ?)", Connection);
					_insertVertTextCmd.Parameters.Add("ValueBlock", DbType.String);
					_insertVertTextCmd.Parameters.Add("@StreamId", DbType.Int32);
				}

				// We have nothing to write then we are done here.
				if (!_vertexTextureCoords.Any()) return;

				_insertVertTextCmd.Parameters[0].Value = GetVertexTextureCoordsValue();
				_insertVertTextCmd.Parameters[1].Value = StreamCount;
				_insertVertTextCmd.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		private void InsertVertexIndexBlock()
		{
			try
			{
				if (_insertVertIndexCmd == null)
				{
					_insertVertIndexCmd = new SQLiteCommand("INSERT INTO VertexIndexBlock (ValueBlock, StreamId) VALUES(?, ?)", Connection);
					_insertVertIndexCmd.Parameters.Add("ValueBlock", DbType.String);
					_insertVertIndexCmd.Parameters.Add("@StreamId", DbType.Int32);
				}

				// We have nothing to write then we are done here.
				if (!_vertexIndex.Any()) return;

				_insertVertIndexCmd.Parameters[0].Value = GetVertexIndexValue();
				_insertVertIndexCmd.Parameters[1].Value = StreamCount;
				_insertVertIndexCmd.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		private string GetVertexPositionsValue()
		{
			return _vertexPositionsValue ??= JoinList(_vertexPositions, "R");
		}

		private string GetVertexColorsValue()
		{
			return _vertexColorsValue ??= JoinList(_vertexColors, "R");
		}

		private string GetVertexNormalsValue()
		{
			return _vertexNormalsValue ??= JoinList(_vertexNormals, "R");
		}

		private string GetVertexTextureCoordsValue()
		{
			return _vertexTextureCoordsValue ??= JoinList(_vertexTextureCoords, "R");
		}

		private string GetVertexIndexValue()
		{
			return _vertexIndexValue ??= string.Join(",", _vertexIndex);
		}

		private int SaveObject(int objectId, int start, int end)
		{
			int newEnd = -1;

			try
			{
				if (_insertCmd == null)
				{
					_insertCmd = new SQLiteCommand("INSERT INTO JsonObjects VALUES(?, ?, ?, ?, ?, ?, ?, ?)", Connection);
					_prmObjId = _insertCmd.Parameters.Add("@ObjId", DbType.Int32);
					_prmStreamId = _insertCmd.Parameters.Add("@StreamId", DbType.Int32);
					_prmObjIndex = _insertCmd.Parameters.Add("@ObjIndex", DbType.String);
					_prmVertexPositions = _insertCmd.Parameters.Add("@VertexPositions", DbType.String);
					_prmVertexNormals = _insertCmd.Parameters.Add("@VertexNormals", DbType.String);
					_prmVertexIndex = _insertCmd.Parameters.Add("@VertexIndex", DbType.String);
					_prmVertexTextureCoords = _insertCmd.Parameters.Add("@VertexTextureCoords", DbType.String);
					_prmVertexColors = _insertCmd.Parameters.Add("@VertexColors", DbType.String);
				}

				// Always assigned here, but Mode's setter returns early when the value is
				// unchanged, so the config row is written only once.
				Mode = JsonDataAccessMode.Object; // Set mode to Object if not already. This forces the configuration to be saved.

				// Increment Stream Id if the numeric value is greater then can be read with UInt16.
				if (_vertexIndex.Any() && _vertexIndex.Max() > UInt16.MaxValue)
				{
					// Save the block sizes of the current stream before starting a new one.
					SaveBlockSizes();
					// Rebase the index values on the smallest index.
					var min = _vertexIndex.Min();
					for (int i = 0; i < _vertexIndex.Count; i++)
					{
						_vertexIndex[i] -= min;
					}

					StreamCount++;
					newEnd = _vertexIndex.Max();
					start = 0;
					end = newEnd;
					// Returned to the caller as one past the highest rebased index. On the normal
					// path the method returns -1, and it also returns -1 on failure.
					newEnd += 1;
				}

				_prmObjId.Value = objectId;

				_prmStreamId.Value = StreamCount;
				// One JSON object-range entry, e.g. {"start":0,"end":2,"id":7}. Its length adds to
				// the ObjIndex block size.
				string json = $"{{\"start\":{start},\"end\":{end},\"id\":{objectId}}}";
				_objIndexBlockSize += json.Length;
				_prmObjIndex.Value = json;

				// Convert to string first to write to JSON.
				json = JoinList(_vertexPositions, "R");
				_vertexPositionBlockSize += json.Length;
				_prmVertexPositions.Value = json;

				json = JoinList(_vertexNormals, "R");
				_vertexNormalBlockSize += json.Length;
				_prmVertexNormals.Value = json;
				
				json = string.Join(",", _vertexIndex);
				_vertexIndexBlockSize += json.Length;
				// Joins the same list a second time. The value stored matches the json string
				// already built above.
				_prmVertexIndex.Value = string.Join(",", _vertexIndex);

				json = JoinList(_vertexTextureCoords, "R");
				_vertexTextureCoordBlockSize += json.Length;
				_prmVertexTextureCoords.Value = JoinList(_vertexTextureCoords, "R");

				json = JoinList(_vertexColors, "R");
				_vertexColorBlockSize += json.Length;
				_prmVertexColors.Value = json;

				_insertCmd.ExecuteNonQuery();
				
				// Clear for new object.
				_vertexPositions.Clear();
				_vertexNormals.Clear();
				_vertexIndex.Clear();
				_vertexTextureCoords.Clear();
				_vertexColors.Clear();
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				newEnd = -1;
			}

			return newEnd;
		}

		#endregion

		#region Save Configuration

		private SortedList<string, string> ReadConfig()
		{
			var keys = new SortedList<string, string>();
			try
			{
				var reader = ExecuteReader("SELECT * FROM Config;");
				while (reader.Read())
				{
					string key = reader.GetString(0);
					string value = reader.GetString(1);

					keys.Add(key, value);
				}
				return keys;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return null;
			}
		}

		private void SaveConfigValue(string name, string value)
		{
			try
			{
				// Normalize name to lower case.
				name = name.ToLower();

				var cmd = ConfigValueExist(name)
					? new SQLiteCommand("UPDATE Config Set Value = ? WHERE Name = ?;", Connection)
					: new SQLiteCommand("INSERT INTO Config (Value, Name) VALUES(?, ?);", Connection);

				CreateParameter(cmd, "@Value", DbType.String, value);
				CreateParameter(cmd, "@Name", DbType.String, name);
				cmd.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		private bool ConfigValueExist(string name)
		{
			try
			{
				var cmd = new SQLiteCommand("SELECT COUNT(*) FROM Config WHERE Name = ?;", Connection);
				CreateParameter(cmd, "@Name", DbType.String, name);
				object value = cmd.ExecuteScalar();
				cmd.Dispose();

				// COUNT(*) comes back as a long, so the cast matches SQLite's integer result.
				return value != DBNull.Value && (long)value > 0;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return false;
			}
		}

		private void LoadConfig()
		{
			try
			{
				var keys = ReadConfig();

				// ReadConfig returns null on error. The resulting exception is caught below,
				// leaving Mode and StreamCount as they were.
				if (keys.ContainsKey("Mode"))
					Mode = keys["Mode"].ToJsonDataAccessMode();
				else
					Mode = JsonDataAccessMode.NotSet;

				if (keys.ContainsKey("streamcount"))
					StreamCount = Convert.ToInt32(keys["streamcount"]);
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		#endregion

		/// <summary>
		/// Finished processing and save this IDataAccess layer.
		/// </summary>
		/// <param name="saveStreamCount"></param>
		public void Close(bool saveStreamCount=false)
		{
			// Save the final StreamCount;
			if (saveStreamCount)
				SaveConfigValue("StreamCount", StreamCount.ToString());

			// We may have Labels that haven't been flushed.
			if (_labelCount>0)
			{
				FlushLabels();
			}

			// Transaction is cleared after the commit, so a second Close does not commit again.
			Transaction?.Commit();
			Transaction = null;

			base.Close();
		}

		private void FlushLabels()
		{
			InsertVertextPositionBlock();
			_prmLabels.Value = _sbLabels.ToString();
			_insertLabelCmd.ExecuteNonQuery();
			_vertexPositions.Clear();
			_sbLabels.Clear();
			_labelCount = 0;
		}
		
		///<summary>
		/// Add a triangle to the specified container.
		///</summary>
		public Vector3Df AddTriangle(Point3Df p1, Point3Df p2, Point3Df p3, Color color)
		{
			AddPoint(p1);
			AddPoint(p2);
			AddPoint(p3);

			Vector3Df a = p2 - p1;
			Vector3Df b = p3 - p2;

			// The normal is not checked for NaN, unlike the ref overloads, so a degenerate
			// triangle stores NaN normals.
			Vector3Df normal = Vector3Df.Cross(a, b);
			normal.Normalize();
			float[] normalArray = { normal.X, normal.Y, normal.Z };
			_vertexNormals.AddRange(normalArray);
			_vertexNormals.AddRange(normalArray);
			_vertexNormals.AddRange(normalArray);

			// Continues after the highest buffered index, or starts at 0 when the buffer is empty.
			// This costs a full scan of the list on every triangle.
			int index = _vertexIndex.Any() ? _vertexIndex.Max() + 1 : 0;
			for (int i = 0; i < 3; i++)
				_vertexIndex.Add(index + i);

			// Add color for point.
			SetColor(color, 3);

			return normal;
		}

		public Vector3Df AddTriangle(Point3Df p1, Point3Df p2, Point3Df p3, Color color, ref int nextVertexIndex)
		{
			Vector3Df a = p2 - p1;
			Vector3Df b = p3 - p2;

			Vector3Df normal = Vector3Df.Cross(a, b);
			normal.Normalize();
			// A degenerate triangle (collinear or repeated points) gives a zero cross product that
			// normalizes to NaN. The triangle is then dropped and nextVertexIndex stays unchanged.
			if (normal.HasNaN()) return normal;
			float[] normalArray = { normal.X, normal.Y, normal.Z };
			_vertexNormals.AddRange(normalArray);
			_vertexNormals.AddRange(normalArray);
			_vertexNormals.AddRange(normalArray);
			
			AddPoint(p1);
			AddPoint(p2);
			AddPoint(p3);
			for (int i = 0; i < 3; i++)
				_vertexIndex.Add(nextVertexIndex++);

			SetColor(color, 3);

			return normal;
		}

		public Vector3Df AddTriangle(Point3Df p1, Point3Df p2, Point3Df p3, Color color, ref int nextVertexIndex, float sign)
		{
			Vector3Df a = p2 - p1;
			Vector3Df b = p3 - p2;

			// A negative sign flips the edge vector and so reverses the normal, e.g. sign -1 turns
			// (0,0,1) into (0,0,-1).
			Vector3Df normal = Vector3Df.Cross(sign * a, b);
			normal.Normalize();
			if (normal.HasNaN()) return normal;
			float[] normalArray = { normal.X, normal.Y, normal.Z };
			_vertexNormals.AddRange(normalArray);
			_vertexNormals.AddRange(normalArray);
			_vertexNormals.AddRange(normalArray);

			AddPoint(p1);
			AddPoint(p2);
			AddPoint(p3);
			for (int i = 0; i < 3; i++)
				_vertexIndex.Add(nextVertexIndex++);

			SetColor(color, 3);

			return normal;
		}

		///<summary>
		/// Add a triangle to the specified container.
		///</summary>
		public Vector3Df AddTriangle(Point3Df p1, Point3Df p2, Point3Df p3, Color color, float transparency, ref int nextVertexIndex)
		{
			Vector3Df a = p2 - p1;
			Vector3Df b = p3 - p2;

			Vector3Df normal = Vector3Df.Cross(a, b);
			normal.Normalize();
			if (normal.HasNaN()) return normal;
			float[] normalArray = { normal.X, normal.Y, normal.Z };
			_vertexNormals.AddRange(normalArray);
			_vertexNormals.AddRange(normalArray);
			_vertexNormals.AddRange(normalArray);

			AddPoint(p1);
			AddPoint(p2);
			AddPoint(p3);
			for (int i = 0; i < 3; i++)
				_vertexIndex.Add(nextVertexIndex++);

			SetColor(color, transparency, 3);

			return normal;
		}

		public Vector3Df AddTriangle(Point3Df p1, Point3Df p2, Point3Df p3, Color color, float transparency, ref int nextVertexIndex, float sign)
		{
			Vector3Df a = p2 - p1;
			Vector3Df b = p3 - p2;

			Vector3Df normal = Vector3Df.Cross(sign * a, b);
			normal.Normalize();
			if (normal.HasNaN()) return normal;
			float[] normalArray = { normal.X, normal.Y, normal.Z };
			_vertexNormals.AddRange(normalArray);
			_vertexNormals.AddRange(normalArray);
			_vertexNormals.AddRange(normalArray);

			AddPoint(p1);
			AddPoint(p2);
			AddPoint(p3);
			for (int i = 0; i < 3; i++)
				_vertexIndex.Add(nextVertexIndex++);

			SetColor(color, transparency, 3);

			return normal;
		}

		public Stream[]? ToStreams(Stream? existingStream = null, string stackType="meshColor", string eventType="sendToStack")
		{
			// With no mode set, nothing was saved, so no stream is produced and the file stays
			// open.
			if (Mode == JsonDataAccessMode.NotSet)
				return null;

			string name = Connection!.FileName!;
			if (Mode == JsonDataAccessMode.Object)
			{
				// Object mode writes block sizes for the last stream here, since SaveObject writes
				// them only when a stream overflows.
				SaveBlockSizes();
				// Runs on every call without IF NOT EXISTS, so a second call on the same file
				// fails to create the index.
				ExecuteSql("CREATE INDEX idxJObjStreamId ON JsonObjects (StreamId);");
			}
			// Closes and commits before the streams are built, so readers see committed data.
			Close(true);

			if (Mode == JsonDataAccessMode.Label)
			{
				if (existingStream == null)
					return new Stream[] { new JsonMeshDataStream(name, layerId, visible, "label", "sendToLabelStack",
						font, fontSize, fontColor, fontBold, fontUnderline, fontItalic) };

				return new Stream[] {
					new JsonMeshDataStream(name, layerId, visible, "label", "sendToLabelStack", font, fontSize, fontColor, fontBold, fontUnderline, fontItalic),
					existingStream
				};
			}

			if (!string.IsNullOrWhiteSpace(TextureFileName))
			{
				if (existingStream == null)
					return new Stream[] { new JsonMeshDataStream(name, layerId, visible, TextureFileName, "mesh", "sendToTextureStack", 1, culling) };

				return new Stream[] {
					new JsonMeshDataStream(name, layerId, visible, TextureFileName, "mesh", "sendToTextureStack", 1, culling),
					existingStream
			};
			}

			if (existingStream == null)
				return new Stream[] { new JsonMeshDataStream(name, layerId, visible, stackType, eventType, 1) };

			return new Stream[] {
				new JsonMeshDataStream(name, layerId, visible, stackType, eventType, 1),
				existingStream
			};
		}

		#region Internal

		/// <summary>
		/// Streams one list out as comma-separated ASCII text. _pos survives between calls so a
		/// caller can read in chunks, and it goes back to 0 only when the array parameter changes.
		/// Reading the same parameter twice in a row carries on from where the last read stopped.
		/// </summary>
		internal int Read(ArrayParameter arrayParameter, byte[] buffer, int offset, int count)
		{
			// Initialize the reader.
			_encoding ??= Encoding.ASCII;
			if (_currArrayParameter != arrayParameter)
			{
				_pos = 0;
			}
			_currArrayParameter = arrayParameter;
			switch (arrayParameter)
			{
				case ArrayParameter.VertexPositions:
					return ReadFloatList(_vertexPositions, buffer, count);
				case ArrayParameter.VertexNormals:
					return ReadFloatList(_vertexNormals, buffer, count);
				case ArrayParameter.VertexIndex:
					return ReadIntList(_vertexIndex, buffer, count);
				case ArrayParameter.VertexColors:
					return ReadFloatList(_vertexColors, buffer, count);
			}
			return 0;
		}

		internal SQLiteDataReader? ExecuteVertexPositionsReader(int streamId=1)
		{
			if (Mode == JsonDataAccessMode.Object)
			{
				// Object rows are ordered by ObjId, which keeps the position, colour and index
				// columns aligned per object.
				return ExecuteReader("SELECT VertexPositions, ObjId FROM JsonObjects WHERE StreamId = {0} ORDER BY ObjId;", streamId);
			}

			// Label mode stores positions as blocks too, so it shares the block table here.
			if (Mode == JsonDataAccessMode.Block || Mode == JsonDataAccessMode.Label)
			{
				// There could be multiple arrays with the same stream id.
				return ExecuteReader("SELECT ValueBlock FROM VertextPositionBlock WHERE StreamId = {0} ORDER BY Id;", streamId);
			}

			return null;
		}

		internal SQLiteDataReader? ExecuteLabelsReader(int streamId=1)
		{
			return Mode == JsonDataAccessMode.Label ? 
				ExecuteReader("SELECT LabelBlock FROM Labels WHERE StreamId = {0} ORDER BY Id;", streamId) : null;
		}

		internal SQLiteDataReader? ExecuteVertexColorsReader(int streamId=1)
		{
			if (Mode == JsonDataAccessMode.Object)
			{
				return ExecuteReader("SELECT VertexColors, ObjId FROM JsonObjects WHERE StreamId = {0} ORDER BY ObjId;", streamId);
			}

			if (Mode == JsonDataAccessMode.Block)
			{
				return ExecuteReader("SELECT ValueBlock FROM VertexColorBlock WHERE StreamId = {0} ORDER BY Id;", streamId);
			}

			return null;
		}

		internal SQLiteDataReader? ExecuteVertexNormalsReader(int streamId=1)
		{
			if (Mode == JsonDataAccessMode.Object)
			{
				return ExecuteReader("SELECT VertexNormals, ObjId FROM JsonObjects WHERE StreamId = {0} ORDER BY ObjId;", streamId);
			}

			if (Mode == JsonDataAccessMode.Block)
			{
				return ExecuteReader("SELECT ValueBlock FROM VertexNormalBlock WHERE StreamId = {0} ORDER BY Id;", streamId);
			}

			return null;
		}

		internal SQLiteDataReader? ExecuteVertexTextureCoordsReader(int streamId=1)
		{
			if (Mode == JsonDataAccessMode.Object)
			{
				return ExecuteReader("SELECT VertexTextureCoords FROM JsonObjects WHERE StreamId = {0} ORDER BY ObjId;", streamId);
			}

			if (Mode == JsonDataAccessMode.Block)
			{
				return ExecuteReader("SELECT ValueBlock FROM VertexTextureCoordBlock WHERE StreamId = {0} ORDER BY Id;", streamId);
			}

			return null;
		}

		internal SQLiteDataReader? ExecuteVertexIndexReader(int streamId=1)
		{
			if (Mode == JsonDataAccessMode.Object)
			{
				return ExecuteReader("SELECT VertexIndex FROM JsonObjects WHERE StreamId = {0} ORDER BY ObjId;", streamId);
			}

			if (Mode == JsonDataAccessMode.Block)
			{
				return ExecuteReader("SELECT ValueBlock FROM VertexIndexBlock WHERE StreamId = {0} ORDER BY Id;", streamId);
			}

			return null;
		}
		
		///<summary>
		/// Provides the associated objectId column, should be greater then zero when applied to SendToObjectStack layer.
		///</summary>
		internal SQLiteDataReader? ExecuteObjectIndexReader(int streamId=1)
		{
			if (Mode == JsonDataAccessMode.Object)
			{
				return ExecuteReader("SELECT ObjIndex FROM JsonObjects WHERE StreamId = {0} ORDER BY ObjId;", streamId);
			}

			if (Mode == JsonDataAccessMode.Block)
			{
				return ExecuteReader("SELECT ValueBlock FROM ObjIndexBlock WHERE StreamId = {0} ORDER BY Id;", streamId);
			}

			return null;
		}

		#endregion

		#region Utility Functions

		/// <summary>
		/// Join values into a comma delimited string. This does not return a null value, but may a string.Empty (MethodName="")
		/// </summary>
		private string JoinList(List<float> floatList, string format = "R")
		{
			// An empty list gives "", not null, so a stored column is an empty string when nothing
			// was buffered.
			if (floatList.Count == 0) return "";
				
			var sb = new StringBuilder();
			// "R" with the invariant culture gives text that parses back to the same float with a
			// '.' decimal separator.
			sb.Append(floatList[0].ToString(format, CultureInfo.InvariantCulture));

			for (int i = 1; i < floatList.Count; i++)
			{
				sb.Append(',');
				sb.Append(floatList[i].ToString(format, CultureInfo.InvariantCulture));
			}
			return sb.ToString();
		}

		private int ReadFloatList(IList<float> floatList, byte[] buffer, int count)
		{
			int totalByteCount = 0;
			int bytesRead = 0;
			// Loop stops when the next value and its delimiter would not fit in count, or when the
			// list runs out. Each value is written right after the bytes already written in this
			// call.
			while (totalByteCount < count && _pos < floatList.Count)
			{
				// Uses at most six decimals and always at least one, e.g. 2f becomes "2.0" and
				// 0.1234567f becomes "0.123457". This is coarser than the "R" format used when
				// saving.
				string str = floatList[_pos].ToString("0.0#####", CultureInfo.InvariantCulture);
				if (totalByteCount + _encoding.GetByteCount(str) + (_pos > 0 ? 1 : 0) > count)
					break;
				// Write the delimiter first.
				if (_pos > 0)
					buffer[totalByteCount++] = (byte)(',');
			
				// Write the data serialized.
				bytesRead = _encoding.GetBytes(str, 0, str.Length, buffer, totalByteCount);
				totalByteCount += bytesRead;
				_pos++;
			}

			return totalByteCount;
		}

		/// <summary>
		/// Returns the text between the first and last double quote, e.g. CREATE TABLE "Labels" (
		/// gives Labels. It returns null if there is no quote.
		/// </summary>
		private static string? ExtractTableName(string firstLine)
		{
			int start = firstLine.IndexOf('\"');
			int end = firstLine.LastIndexOf('\"');

			if (start == -1 || end == -1) return null;

			return firstLine.Substring(start + 1, end - start - 1);
		}

		private int ReadIntList(IList<int> intList, byte[] buffer, int count)
		{
			int totalByteCount = 0;
			int bytesRead = 0;
			while (totalByteCount < count && _pos < intList.Count)
			{
				// Formats with the current culture, unlike the float path, which uses the
				// invariant culture.
				string str = intList[_pos].ToString();
				if (totalByteCount + _encoding.GetByteCount(str) + (_pos > 0 ? 1 : 0) > count)
					break;
				// Write the delimiter first.
				if (_pos > 0)
					buffer[totalByteCount++] = (byte)(',');
			
				// Write the data serialized.
				bytesRead = _encoding.GetBytes(str, 0, str.Length, buffer, totalByteCount);
				totalByteCount += bytesRead;
				_pos++;
			}

			return totalByteCount;
		}

		#endregion

		#endregion
	}
}
