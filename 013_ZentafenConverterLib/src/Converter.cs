/*
 * Converts one Intrasis site, read from SQL Server through SqlDbManger, into a new PostgreSQL
 * database and a new site folder under TargetDirectory. ConvertDb runs the job in a fixed order:
 * verify the source, create folder, tablespace, database, sequences and tables, load lookup maps
 * into fields, copy tables with ValueFunction supplying converted column values, then build
 * symbols, import shapefile geometry, add keys and functions, copy files and finish system
 * definitions through a DbSession. UpdateTableSchemas and the lookup maps must be ready before the
 * copy, since ValueFunction reads both for each row. Close releases managers and keeps the log
 * text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Media;
using Zentafen.Common;
using Zentafen.Converter.Lib.Properties;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.DbModel.DAO;
using Zentafen.DbModel.Entities;
using Zentafen.Db.Common.Interfaces;
using AttributeExtensions = Zentafen.Db.Common.AttributeExtensions;
using Zentafen.Geometry;
using Zentafen.IntrasisApp.Map;
using Zentafen.Imaging;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Microsoft.Data.SqlClient;
using Npgsql;
using NpgsqlTypes;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using IsolationLevel = System.Data.IsolationLevel;

namespace Zentafen.Converter.Lib
{
    /// <summary>
    /// One instance holds the state of one conversion run: the two database managers, the log file
    /// and many lookup maps read from the source, which ConvertDb fills and which ValueFunction and
    /// the symbol and geometry steps then read. The finally block of ConvertDb calls Close, so the
    /// managers and logger are released after a run whatever its outcome; CleanupFailedConversion
    /// is a separate call that drops the created database, tablespace and folder.
    /// </summary>
    public class Converter
	{
		#region Constructors and destructor

		/// <summary>
		/// DatabaseName is derived from the site's Database value before the logger is made,
		/// because the log file lives in TargetDirectory\DatabaseName\Conversion.log. The Intrasis
		/// table list is loaded here from a resource so IsIntrasisTable can filter tables during
		/// the copy. MaxMValueDetailedErrors defaults to 20 and can be changed before ConvertDb
		/// runs.
		/// </summary>
		public Converter(IsfFile isfFile, string targetDirectory, NpgsqlConnectionStringBuilder connectionStringBuilder)
		{
			IsfFile = isfFile;
			TargetDirectory = targetDirectory;
			ConnectionStringBuilder = connectionStringBuilder;
			MaxMValueDetailedErrors = 20;

			DatabaseName = DbManagerBase.FilterSiteDirectoryName(IsfFile.Database);
			_logger = new FileLogger(Path.Combine(targetDirectory, DatabaseName, "Conversion.log"));
			_logger.Log("Starting conversion of Intrasis site database for IsfFile: {0}", isfFile.FileName);
			_logger.Log("TargetDirectory: {0}", targetDirectory);

			_slIntrasisTables = LoadIntrasisTables();

			slTablesWithIsVisible = new SortedList<string, string>();
			slTablesWithIsVisible.Add("ObjectDef", "MetaId");
			slTablesWithIsVisible.Add("AlternativeMember", null);
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Returns true only after every step succeeds. Each known failure logs a FatalError,
		/// usually sets ErrorMessage and returns false at once; any other exception reaches the
		/// outer catch, which also returns false. Nothing created in PostgreSQL or on disk is
		/// removed here, so a caller that gets false should call CleanupFailedConversion.
		/// </summary>
		public bool ConvertDb()
		{
			ErrorMessage = null;
			try
			{
				_sqlDbMgr = new SqlDbManger(IsfFile);

				// The source is checked before anything exists in PostgreSQL, so a rejected site
				// leaves no database or tablespace behind; the folder tree is only made after this
				// returns true.
				if (!VerifySourceDatabase(_sqlDbMgr))
				{
					return false;
				}

				_dbMgr = new PgDbManager(ConnectionStringBuilder.ConnectionString);

				// CreateFolderTree builds the site folder under TargetDirectory\DatabaseName and
				// also hands back _dbDirInfo, the folder reported once the database is created.
				DirectoryInfo di = _dbMgr.CreateFolderTree(Path.Combine(TargetDirectory, DatabaseName), out _dbDirInfo);
				ProgressLog(ProgressEventType.BlockIsDone, "Created Site directory: {0}", di.FullName);

				// A mapped drive letter is turned into its UNC share path when that is possible;
				// otherwise the local path is kept as it is.
				var siteRootPath = UtilFunctions.MountedDrivePathToUnc(di.FullName) ?? di.FullName;

				var siteRootPathLocal = siteRootPath;
				// A tablespace path must be a folder on the PostgreSQL server's own disk, so a UNC
				// site path is translated into the server's local path first. An empty translation
				// or an exception ends the run, as the tablespace could not be placed.
				if (siteRootPath.StartsWith(@"\\") && Functions.UseUserTablespaces())
				{
					try
					{
						string uncPath = _dbMgr.GetLocalDatabaseDirectoryFromUnc(siteRootPath);
						if (String.IsNullOrEmpty(uncPath))
						{
							ProgressLog(ProgressEventType.FatalError, "Could not translate directory '{0}' into a local path. Databases can only be stored on physical disks on the actual server.", siteRootPath);
							return false;
						}

						siteRootPathLocal = uncPath;
					}
					catch (Exception ex)
					{
						ProgressLog(ProgressEventType.FatalError, "Could not translate directory '{0}' into a local path with error: ", siteRootPath, ex.Message);
						return false;
					}
				}
				// With user tablespaces the tablespace takes the database's name and lives in
				// System\Database under the server-local site root; without them the name is null
				// so CreateDatabase gets no tablespace.
				var tableSpaceName = DatabaseName;
				if (Functions.UseUserTablespaces())
				{
					_dbMgr.CreateTableSpace(DatabaseName, Path.Combine(siteRootPathLocal, @"System\Database"));
				}
				else
				{
					tableSpaceName = null;
				}

				ProgressLog(ProgressEventType.StartingBlock, "Creating database \"{0}\"", DatabaseName);
				_dbMgr.CreateDatabase(DatabaseName, tableSpaceName, true);
				ProgressLog(ProgressEventType.BlockIsDone, "Database \"{0}\" created in folder: {1}", DatabaseName, _dbDirInfo.FullName);

				// The builder passed in by the caller is changed here, so every later connection,
				// the IdfFile and the DbSession all point at the new database.
				// CleanupFailedConversion later switches the same builder back to the postgres
				// database before dropping.
				ConnectionStringBuilder.Add("Database", DatabaseName);
				try
				{
					_dbMgr.SetConnectionString(ConnectionStringBuilder.ConnectionString);
					// The new sequence starts one above the highest source VersionReferenceId, so
					// if the source's largest id is 7 the sequence starts at 8 and ids made in
					// PostgreSQL follow the copied ones.
					_nVersionReferenceId = 1 + (int)_sqlDbMgr.ExecuteScalar("SELECT MAX(VersionReferenceId) FROM VersionReference;");
					_dbMgr.ExecuteNonQuery("CREATE SEQUENCE versionreference_id_seq START {0};", _nVersionReferenceId);
					// The counters read from the source are joined by four sequences that start at
					// 1; SortedList.Add throws if the source already has a counter with one of
					// these names, which would end in the outer catch.
					_slCounterStartValues = _sqlDbMgr.ReadCounterStartValues();
					_slCounterStartValues.Add("graduatesymboldef_id_seq", 1);
					_slCounterStartValues.Add("symbolid_seq", 1);
					_slCounterStartValues.Add("attributevalue_attributevalueid_seq", 1);
					_slCounterStartValues.Add("historicgeoobject_id_seq", 1);
					
					_dbMgr.AddCounters(_slCounterStartValues);
					_dbMgr.CreateTables();
					ProgressLog(ProgressEventType.BlockIsDone, "Tables created!");
				}
				catch (NpgsqlException postgreErr)
				{
					ErrorMessage = string.Format(Strings.ErrorCreatingTheDatabase_0_1, DatabaseName, postgreErr.Message);
					Kernel32.DebugLog("Exception while creating  tables: {0}", postgreErr.ToString());
					ProgressLog(ProgressEventType.FatalError, "Exception while creating  tables: {0}", postgreErr.ToString());
					return false;
				}
				// The source schemas are reshaped before any row is copied, since the copy relies
				// on the removal flags, new names, new columns, filters and value sources that
				// UpdateTableSchemas sets.
				var tables = _sqlDbMgr.ReadSqlServerSchema();
				UpdateTableSchemas(ref tables);

				// The distinct relation type strings are written to RelationTypeDef, and
				// _slRelationTypes maps each raw string to the id it got; ValueFunction uses that
				// map for RelationDef.RelationTypeDefId and CreateRelationTypeDefDefinitions later
				// renumbers those ids.
				var relationTypeReader = _sqlDbMgr.ExecuteReader("SELECT DISTINCT RelationType FROM [RelationDef] ORDER BY 1");
				_dbMgr.FillRelationTypeDefTable(out _slRelationTypes, relationTypeReader);
				// All lookup maps are read before the table copy starts, because ValueFunction
				// reads them for each row and would fail or return null for any map still unset.
				_slTableRowsToSkip = _sqlDbMgr.ReadTableRowsToSkip(tables);
				_slDefinitions = _sqlDbMgr.ReadDefinitions();
				_slAttributeDefCtrlAttrId = _sqlDbMgr.ReadAttributeDefCtrlAttrIds();
				_slAttributeDefDefaultvalue = _sqlDbMgr.ReadAttributeDefDefaultvalues();
				_lsMetaIdToColors = _sqlDbMgr.ReadMetaIdToColors();
				_lsObjDefToGeoObjDef = _sqlDbMgr.ReadObjDefToGeoObjDefMapping();
				_slInfoGroupOrderNo = _sqlDbMgr.ReadInfoGroupOrders();
				_slObjectIdToOrigin = _sqlDbMgr.ReadObjectIdToOrigin();
				_slGeoObjectTypeCodeMapping = _sqlDbMgr.ReadGeoObjectTypeCodeMapping();
				_slGeoObjectMetaIdMapping = _sqlDbMgr.ReadGeoObjectMetaIdMapping();
				_slGeoObjectIdSymbolType = _sqlDbMgr.ReadGeoObjectIdToSymbolType();
				_slClassDefClassOrder = _sqlDbMgr.ReadClassDefClassOrders();
				_slIsNotUserEditableClassDefs = _sqlDbMgr.ReadIsNotUserEditableClassDefs();
				_slInfoGroupDefNames = _sqlDbMgr.ReadInfoGroupDefNames();
				_slGeoObjectDefNames = _sqlDbMgr.ReadGeoObjectDefNames();
				_hsGetHighIdIsTrue = _sqlDbMgr.ReadGetHighIdIsTrue();
				_hsDateAttributeIds = _sqlDbMgr.ReadDateAttributeIds();
				_hsLogDeleteAttributes = _sqlDbMgr.ReadLogDeleteAttributes();
				_hsMultipleAllowedMetaIds = _sqlDbMgr.ReadMultipleAllowedMetaIds();
				_slClassIdToSubClassDesignator = _sqlDbMgr.ReadClassIdToSubClassDesignators();
				_slSymbolIdToType = _sqlDbMgr.ReadSymbolIdToTypes();
				_eventTimes = _sqlDbMgr.ReadEventTimes();
				_slMissingCounters = _sqlDbMgr.ReadMissingCounters(); //Catches counters with no Events.

				// Rebuilt from the map just read; VerifySourceDatabase already rejected two
				// classes sharing one designator MetaId, so Add should meet no duplicate key here.
				_slMetaIdToSubClassDesignator = new SortedList<int, SubClassDesignatorAttrDef>();
				foreach (var sd in _slClassIdToSubClassDesignator.Values)
				{
					_slMetaIdToSubClassDesignator.Add(sd.MetaId, sd);
				}

				// The earliest Event supplies the year for dates written without a year. A site
				// with no Events uses the current date.
				object oMinEventTime = _sqlDbMgr.ExecuteScalar("SELECT Min(Time) FROM Event");
				DateTime siteCreationDate = oMinEventTime == null || oMinEventTime is DBNull ? DateTime.Now : Convert.ToDateTime(oMinEventTime);
				_siteCreationYear = siteCreationDate.Year;

				//Converting
				tables.Sort(CompareTableSchemas);
				// All table copies share one transaction, committed only after the last table; an
				// exception inside the loop skips the commit and ends in the outer catch.
				var transaction = _dbMgr.BeginTransaction();
				foreach (var ts in tables)
				{
					// A table is copied only when UpdateTableSchemas did not drop it, its source
					// or new name appears in the Intrasis table list, and it is not Symbol.
					if (!ts.ToBeRemoved
						&& IsIntrasisTable(ts)
						&& ts.TableName != "Symbol")
					{
						if (ts.TableName == "Object")
						{
							Kernel32.DebugLog("Object");
						}
						ProgressLog(ProgressEventType.StartingBlock, "Transfering table \"{0}\"", ts.TableName);
						var osql = ts.BuildSqlServerTableQuery();
						var reader = _sqlDbMgr.ExecuteReader(osql);
						// ValueFunction is passed as the per-column callback and ProgressLog as
						// the progress sink; _slTableRowsToSkip tells the writer which source rows
						// to leave out. The returned count is reported once any extra rows below
						// are added.
						int rowsWritten = _dbMgr.WriteTableWithValueCallback(ts, reader, ValueFunction, ProgressLog, _slTableRowsToSkip);

						// Counters with no Events are missing from the source Counter rows, so
						// each is inserted here with its read value and counted in the table's
						// total.
						if (ts.TableName == "Counter")
						{
							//Missing Counters
							foreach (var counterMetaId in _slMissingCounters.Keys)
							{
								int counterValue = _slMissingCounters[counterMetaId];
								_dbMgr.ExecuteNonQuery("INSERT INTO \"Counter\" VALUES({0}, {1})", counterMetaId, counterValue);
								rowsWritten++;
							}
						}
						else if (ts.TableName == "AttributeValue")
						{
							//Convert multiplied Attributes
							reader.Close();
							reader = _sqlDbMgr.ExecuteReader("SELECT a.*, av.Unit, av.Value FROM Attribute a JOIN AttributeValue av ON a.AttributeId = av.AttributeId WHERE MetaId IN (SELECT MetaId FROM AttributeDef WHERE MultipleAllowed = -1) ORDER BY a.MetaId, a.ObjectId, a.AttributeId");
							int nNoOfAttributes;
							int nNoOfAttributeValues;
							_dbMgr.BuildMultipleAttributes(reader, out nNoOfAttributes, out nNoOfAttributeValues);
							ProgressLog(ProgressEventType.Info, "Mulitple Attributes converted, Now {0} Attributes and {1} AttributeValues", nNoOfAttributes, nNoOfAttributeValues);
						}

						ProgressLog(ProgressEventType.BlockIsDone, "Table \"{0}\" transfered with {1} rows.", ts.TableName, rowsWritten);
						reader.Close();
					}
				}
				transaction.Commit();
				transaction = null;

				// Two version references are inserted and each id is read back with MAX right
				// after its insert: the first becomes the default for new symbol and system
				// definitions, the second is mapped later to -10 for administrator metadata.
				_dbMgr.ExecuteNonQuery("INSERT INTO \"VersionReference\" (\"Name\", \"Description\", \"Type\") VALUES('Intrasis 3.0', 'Intrasis 3.0', null);");
				int defVersionRefId = Convert.ToInt32(_dbMgr.ExecuteScalar("SELECT MAX(\"VersionReferenceId\") FROM \"VersionReference\";"));
				_dbMgr.ExecuteNonQuery("INSERT INTO \"VersionReference\" (\"Name\", \"Description\", \"Type\") VALUES('Metadata created by administrator', 'Metadata created by administrator', null);");
				int nAdministratorMetadataVersionRefId = Convert.ToInt32(_dbMgr.ExecuteScalar("SELECT MAX(\"VersionReferenceId\") FROM \"VersionReference\";"));
				// Returns the default symbol's MetaId, -1 when a GeoObjectDef has no source
				// definition, or -2 on an exception; both negative values stop the run.
				int nDefSymMetaId = BuilSymbolDefinitions(_dbMgr, _sqlDbMgr, defVersionRefId);
				if (nDefSymMetaId < 0)
					return false;
				// The geometries take the coordinate system chosen (the height system is only stored
				// on the site). With none given, one is searched for by the site's coordinate system
				// name. A site with no name falls back to 3021. The site stores the one found as its
				// coordinate system.
				int verticalSrid = HorizontalSrid;
				// A caller-set HorizontalSrid is used as it is. Otherwise the site's coordinate
				// system text is read, commas become dots and quotes are doubled before a PostGIS
				// spatial_ref_sys prefix search; for example "RT90 2,5 gon V" becomes a search for
				// PROJCS["RT90 2.5 gon V%.
				if (verticalSrid == 0)
				{
					//In early versions of Intrasis many sites had the Geodetic coordinatesystem set, even if they had Planmetic(Flatt), which RT90 is.
					//When those sites are converted we guess based on the srid name of the geosystem given in the old site.
					object geoSysValue = _sqlDbMgr.ExecuteScalar("select av.Value from AttributeValue av JOIN Attribute a ON av.AttributeId = a.AttributeId join Object o ON a.ObjectId = o.ObjectId where a.AttributeId IN (select AttributeId from Attribute where Label IN('Koordinatsystem', 'Coordinate System')) AND o.ClassId = 4;");

					string gsv = geoSysValue != null ? geoSysValue.ToString() : "RT90 2.5 gon V";
					gsv = gsv.Replace(",", ".");
					object oVerticalSrid = _dbMgr.ExecuteScalar("select srid from spatial_ref_sys where srtext like 'PROJCS[\"{0}%';", gsv.Replace("'", "''"));
					verticalSrid = geoSysValue != null ? Convert.ToInt32(oVerticalSrid) : 3021;
					HorizontalSrid = verticalSrid;
				}

				// Read now because both the system shapefile import and ShapeIdToObjectId look
				// shapes up in it.
				_slShapeId2GeoObjectId = _sqlDbMgr.ReadShapeId2GeoObjectId();

				//Importing spatial data
				int nClassGeoObjectMetaId = FindGeoObjectClassMetaId();
				if (nClassGeoObjectMetaId < 0)
					return false;
				//Setting a correct MetaId for the classGeoObject found as there may be an GeoObject with a generated MetaId
				_dbMgr.ExecuteNonQuery("UPDATE \"Definition\" SET \"IsSystemDefinition\" = 't' WHERE \"MetaId\" = {0}", nClassGeoObjectMetaId);
				SysDefs.AddNewMapping(SystemDefinitions.ClassGeoObjectMetaId, nClassGeoObjectMetaId);

				// The shapefiles are read from the geodata folder beside the .isf file;
				// DirectoryInfo.GetFiles throws if that folder is missing, which ends in the outer
				// catch.
				string sitePath = Path.GetDirectoryName(IsfFile.FileName);
				if (sitePath == null)
				{
					ProgressLog(ProgressEventType.FatalError, "Failed to get sitePath from isf filename: {0}", IsfFile.FileName);
					return false;
				}


				DirectoryInfo geoDataDir = new DirectoryInfo(Path.Combine(sitePath, "geodata"));
				GeometryFactory geomFactory = new GeometryFactory();
				var writer = new PostGisWriter();
				// XYZM keeps Z and M ordinates in the written geometry, which is what
				// CheckGeometriesInDb later validates.
				writer.HandleOrdinates = Ordinates.XYZM;
				// Only the file name decides how a shapefile is handled. Only SystemShapefile
				// and HistoricShapefile files get past this check, so the invalid branch below
				// is not reached.
				foreach (FileInfo fi in geoDataDir.GetFiles("*.shp"))
				{
					int nrOfGeoObjects = 0;
					ShapefileType shapeFileType;
					var geoObjType = DecodeShapefileName(fi.Name, out shapeFileType);
					if (shapeFileType == ShapefileType.SystemShapefile || shapeFileType == ShapefileType.HistoricShapefile)
					{
						ProgressLog(ProgressEventType.StartingBlock, "Importing shapefile: {0}", fi.Name);
						using (var shpReader = new ShapefileDataReader(fi.FullName, geomFactory))
						{
							// Every shapefile must have a ShapeId column; only historic files are
							// read for MetaId and Date, so their ordinals stay -1 for system
							// files.
							int nShapeIdOrdinal = shpReader.GetOrdinal("ShapeId");
							int nMetaIdOrdinal = -1;
							int nDateOrdinal = -1;
							if (shapeFileType == ShapefileType.HistoricShapefile)
							{
								nMetaIdOrdinal = shpReader.GetOrdinal("MetaId");
								nDateOrdinal = shpReader.GetOrdinal("Date");
							}

							ShapeTypeToGeoObjectType(shpReader.ShapeHeader.ShapeType);
							while (shpReader.Read())
							{
								int shapeId = shpReader.GetInt32(nShapeIdOrdinal);
								switch (shapeFileType)
								{
									case ShapefileType.SystemShapefile:
										// A system shape updates the GeoObject that the source
										// maps its ShapeId to, stored with the chosen SRID; a
										// ShapeId with no GeoObject is noted only in the debug log
										// and the shape is skipped.
										if (_slShapeId2GeoObjectId.ContainsKey(shapeId))
										{
											int nGeoObjectId = _slShapeId2GeoObjectId[shapeId];
											try
											{
												byte[] geomBytes = writer.Write(shpReader.Geometry);
												_dbMgr.SetGeoObjectGeometry(nGeoObjectId, verticalSrid, geomBytes);
												nrOfGeoObjects++;
											}
											catch (PostgresException ex)
											{
												// PostgreSQL internal errors (SQLSTATE XX000) are
												// logged per shape and the import goes on; any other
												// PostgreSQL error is rethrown and stops the run.
												if (ex.SqlState == PostgresErrorCodes.InternalError)
												{
													ProgressLog(ProgressEventType.Error, "Error with ShapeId: {0} ErrorMessage: {1}", shapeId , ex.Message);
												}
												else
												{
													throw;
												}
											}
										}
										else
										{
											Kernel32.DebugLog("ShapeId: {0} not found in GeoObject!", shapeId);
										}
										break;
									case ShapefileType.HistoricShapefile:
										{
											// A historic shape becomes a HistoricGeoObject row:
											// its date picks the nearest Event, its ShapeId and
											// that Event pick the owning object, and the row keeps
											// the file's MetaId. The GeoObjectDef lookup for the
											// file's geometry type only decides whether the row is
											// written, as it throws or returns a positive id.
											int metaId = shpReader.GetInt32(nMetaIdOrdinal);
											string date = shpReader.GetString(nDateOrdinal);
											int nGeoMetaId = GetGeoObjectMetaId(geoObjType, metaId);
											try
											{
												if (nGeoMetaId > 0)
												{
													byte[] geomBytes = writer.Write(shpReader.Geometry);
													int eventId;
													int objectId;
													GetHistoricGeoObjectInfo(date, shapeId, out eventId, out objectId);
													// -1 means no Event exists or the shape could not be
													// tied to an object, so the shape is reported and
													// left out.
													if(objectId != -1)
													{
														_dbMgr.InsertHistoricGeoObject(objectId, eventId, metaId, 0, verticalSrid, geomBytes);
														nrOfGeoObjects++;
													}
													else
													{
														ProgressLog(ProgressEventType.Info, "Historic GeoObjects with ShapeId# {0} not imported because it can't be mapped to an object.", shapeId);
													}
												}
											}
											catch (PostgresException ex)
											{
												if (ex.SqlState == PostgresErrorCodes.InternalError)
												{
													ProgressLog(ProgressEventType.Error, "Error with ShapeId: {0} ErrorMessage: {1}", shapeId , ex.Message);
												}
												else
												{
													throw;
												}
											}
										}
										break;
									case ShapefileType.InvalidMeasurementShapefile:
										ProgressLog(ProgressEventType.Info, "Invalid Measurement Object with ShapeId# {0} not imported because they are deprecated.", shapeId);
									break;
								}

							}
						}
						// An empty file is reported with the word No instead of 0.
						ProgressLog(ProgressEventType.BlockIsDone, "{0} geometry objects imported from Shapefile {1}", nrOfGeoObjects > 0 ? nrOfGeoObjects.ToString() : "No", fi.Name);
					}
				}

				//In early Intrasis versions there seems to be objects with PublicId set to 1. They seems to be objects having measurements
				//but has no matching shapeId or shapeId 0. They are moved to public id 0
				_dbMgr.ExecuteNonQuery("UPDATE \"Object\" SET \"PublicId\" = 0 WHERE \"PublicId\" = 1");
				// Symbol ids are assigned only after all geometries are in place, followed by the
				// historic MetaId update script.
				SetSymbolIdForGeoObjects(nDefSymMetaId);
				UpdateMetaIdForHistoricGeoObjects();

				// Run after the Definition table exists, so each relation type can get its own
				// Definition and its placeholder id can be swapped for that MetaId.
				CreateRelationTypeDefDefinitions(_dbMgr);

				_dbMgr.MakeSystemDefinitions();

				_dbMgr.ExecuteNonQuery(Resources.Remove_Duplicate_GeoObjectRules);

				// Primary keys, indexes, foreign keys, surrogate keys and functions are added one
				// step at a time after all data is loaded. Each step reports only PostgreSQL
				// errors with its own message and returns false; other exceptions reach the outer
				// catch.
				try
				{
					_dbMgr.AddPrimaryKeys();
					ProgressLog(ProgressEventType.BlockIsDone, "Primary Keys constraints created.");
				}
				catch (NpgsqlException ex)
				{
					ErrorMessage = string.Format(Strings.ExceptionWhileCreatingPrimaryKeys_0, ex.Message);
					Kernel32.DebugLog(ErrorMessage);
					ProgressLog(ProgressEventType.FatalError, ErrorMessage);
					return false;
				}
			
				try
				{
					_dbMgr.AddIndexes();
					ProgressLog(ProgressEventType.BlockIsDone, "Indexes created.");
				}
				catch (NpgsqlException ex)
				{
					ErrorMessage = string.Format(Strings.ExceptionWhileCreatingIndexes_0, ex.Message);
					Kernel32.DebugLog(ErrorMessage);
					ProgressLog(ProgressEventType.FatalError, ErrorMessage);
					return false; 
				}

				try
				{
					_dbMgr.AddForeignKeyConstraints();
					ProgressLog(ProgressEventType.BlockIsDone, "Foreign Key constraints created.");
				}
				catch (NpgsqlException ex)
				{
					ErrorMessage = string.Format(Strings.ExceptionWhileCreatingForeignKeyConstraints_0, ex.Message);
					Kernel32.DebugLog(ErrorMessage);
					ProgressLog(ProgressEventType.FatalError, ErrorMessage);
					return false;
				}

				try
				{
					_dbMgr.SurrogateKeyAsPrimary();
					// The member rows came with their ids: the sequences SurrogateKeyAsPrimary made
					// go on after them, as for a new database.
					_dbMgr.UpdateCounters(new SortedList<string, int> {
						{ "attributememberid_seq", _dbMgr.GetCounterStartValue("AttributeMember", "AttributeMemberId") },
						{ "alternativememberid_seq", _dbMgr.GetCounterStartValue("AlternativeMember", "AlternativeMemberId") } });
				}
				catch (NpgsqlException ex)
				{
					ErrorMessage = string.Format(Strings.ExceptionWhileCreatingSurrogateKeyAsPrimary_0, ex.Message);
					Kernel32.DebugLog(ErrorMessage);
					ProgressLog(ProgressEventType.FatalError, ErrorMessage);
					return false;
				}

				try
				{
					
					_dbMgr.CreatePublicIdFunctions();
					ProgressLog(ProgressEventType.BlockIsDone, "PL/pgSQL functions created.");
				}
				catch (NpgsqlException ex)
				{
					ErrorMessage = string.Format(Strings.ExceptionWhileCreatingPL_pgSQL_Functions_0, ex.Message);
					Kernel32.DebugLog(ErrorMessage);
					ProgressLog(ProgressEventType.FatalError, ErrorMessage);
					return false;
				}

				try
				{
					_dbMgr.CreateConvertRtfFunctions();
					ProgressLog(ProgressEventType.BlockIsDone, string.Format(Strings.Function_0_Created, "convert_rtf"));
				}
				catch (NpgsqlException ex)
				{
					ErrorMessage = string.Format(Strings.ExceptionWhileCreatingPostgreSQL_Functions_0_Error_1, "convert_rtf", ex.Message);
					Kernel32.DebugLog(ErrorMessage);
					ProgressLog(ProgressEventType.FatalError, ErrorMessage);
					return false;
				}

				try
				{
					_dbMgr.CreateMakeRasterFunction();
					ProgressLog(ProgressEventType.BlockIsDone, string.Format(Strings.Function_0_Created, "make_raster"));
				}
				catch (NpgsqlException ex)
				{
					ErrorMessage = string.Format(Strings.ExceptionWhileCreatingPostgreSQL_Functions_0_Error_1, "make_raster", ex.Message);
					Kernel32.DebugLog(ErrorMessage);
					ProgressLog(ProgressEventType.FatalError, ErrorMessage);
					return false;
				}

				// Returns false only when checking throws; geometries with invalid M values are
				// reported but do not stop the run.
				if (!CheckGeometriesInDb(_dbMgr))
				{
					return false;
				}

				ProgressLog(ProgressEventType.StartingBlock, "Beginning to copy files to: \"{0}\"", Path.Combine(TargetDirectory, DatabaseName));
				// Files are copied from the folder holding the .isf file into the new site folder;
				// CopyFiles rethrows copy errors, which end the run in the outer catch.
				int nNoOfFilesCopied = CopyFiles(Path.GetDirectoryName(IsfFile.FileName));
				ProgressLog(ProgressEventType.BlockIsDone, "{0} files copied to directory \"{1}\"", nNoOfFilesCopied, Path.Combine(TargetDirectory, DatabaseName));

				_dbMgr.CreateConvertRtfFunctions();

				// The database user and grants are set before the IdfFile is written and saved, so
				// the session opened from that file can connect to the new database.
				_dbMgr.CreateUserAndGrantDatabaseAccess(DatabaseName);

				IdfFile idfFile = IdfFile.CreateAndSave(TargetDirectory, IsfFile.Name, DatabaseName, IsfFile.Id, ConnectionStringBuilder, _dbMgr.GetPostgreSQLVersion());

				var session = DbSession.OpenIdfFileForDbInitialization(idfFile);
				// The default version reference from above becomes the version of any system
				// attributes added here.
				session.AddMissingAttributesToSystem(defVersionRefId);

				// SUBSTRING from position 2 drops the first character of each InfoGroupDef name
				// before UpdateSystDefs uses the names.
				var sqlDrSystDefs = _sqlDbMgr.ExecuteReader("SELECT d.MetaId, SUBSTRING(d.Name, 2, (datalength(d.Name) - 1)) as 'Name' FROM InfoGroupDef igd JOIN Definition d ON igd.MetaId = d.MetaId;");
				session.UpdateSystDefs(sqlDrSystDefs);

				//Add the mapping for the  metadata mallvRef Id
				SysDefs.AddNewMapping(-10, nAdministratorMetadataVersionRefId);

				// Definitions whose MetaId clashes with a built-in system MetaId but whose name
				// does not match are moved to new MetaIds before the session is reopened.
				MoveConflictingMetaIds(session);

				//Make sure new client gets a new DataContext Cache
				session.DbFacade.ClearCache();
				session.Close(true);
				session = DbSession.OpenIdfFileForDbInitialization(idfFile);
				// The new session reads the system definitions UpdateSystDefs stored.
				session.DbFacade.SysDefs.Load();

				// The order matters: the import file class takes the InfoGroupDef of the GeoObject
				// class mapped earlier, images can only be pointed at the thumbnail attribute once
				// it exists and is mapped, and the coordinate systems are written last onto the
				// system object.
				AddImportFileClass(session, defVersionRefId);
				AddThumbnailAttribute(session, defVersionRefId);
				MakeAllImagesThumbnails(session.DbFacade.SysDefs, _dbMgr);
				SetCoordSystems(session);
				RememberedDatabases.AddAndSave(idfFile);
				ConvertIntrasisMapFile(idfFile);

				ProgressLog(ProgressEventType.StartingBlock, "Running Analyze on every table in the PostgreSQL database.");
				// A null argument here goes with the log text that says every table is analyzed.
				_dbMgr.AnalyzeDatabase(null);
				ProgressLog(ProgressEventType.BlockIsDone, "Analyze on PostgreSQL database is done!");

				ProgressLog(ProgressEventType.Done, "Conversion of database \"{0}\" is complete!", DatabaseName);
				return true;
			}
			catch (Exception ex)
			{
				// The full exception text goes to the log and the progress event, while
				// ErrorMessage gets only the message for display.
				_logger.Log("Unknown error in conversion: {0}", ex.ToString());
				ProgressLog(ProgressEventType.FatalError, ex.ToString());
				ErrorMessage = string.Format("Unknown error in conversion: {0}", ex.Message);
				return false;
			}
			finally
			{
				//logger is created after properties is set.
				if(_logger != null)
				{
					_logger.Flush();
					_logger.Close(false);
				}
				Close();
			}
		}

		/// <summary>
		/// Scans the session's definitions in MetaId order, skipping the fixed ids in hsFixedIds. A
		/// definition whose MetaId is a built-in system MetaId is moved when neither its name nor
		/// its name without underscores, such as Coordinate_System read as CoordinateSystem, is
		/// among that MetaId's names. The DbManager is only created once a move is needed. Any
		/// exception ends the scan and is only written to the debug log.
		/// </summary>
		public void MoveConflictingMetaIds(DbSession session)
		{
			try
			{
				DbManager dbMgr = null;
				// Shared by every move in this scan, so an AlternativeDef moved later still finds
				// the new MetaId of an AttributeDef moved earlier.
				SortedList<string, SortedList<int, int>> newKeyMappings = new SortedList<string, SortedList<int, int>>();
				//Move system definitions that comes from old versions of Intrasis that are conflicting with the new built in system definitions.

				HashSet<int> hsFixedIds = new HashSet<int>()
					{
						1, 3, 4, 23, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 59, 60, 61, 62, 63, 64, 96, 148, 1614
					};

				var sysMetaIds = SystemDefinitions.StaticMetaIdToNames();

				foreach (var staticDef in session.DbFacade.ListDefinitions().Where(def => !hsFixedIds.Contains(def.MetaId)).OrderBy(def => def.MetaId))
				{
					if (sysMetaIds.ContainsKey(staticDef.MetaId))
					{
						var n = staticDef.Name.Replace("_", string.Empty);
						if (!sysMetaIds[staticDef.MetaId].Contains(staticDef.Name)
							 && !sysMetaIds[staticDef.MetaId].Contains(n))
						{
							if (dbMgr == null)
							{
								dbMgr = new DbManager(session.ConnectionString);
							}

							Kernel32.DebugLog("Definition #{0} need to be moved", staticDef.MetaId);

							int newId = MoveDefinition(ref newKeyMappings, dbMgr, staticDef);

							if (newId > 0)
							{
								ProgressLog(ProgressEventType.Done, "Moved conflicting MetaId: {0} to #{1}", staticDef.MetaId, newId);
							}
							else
							{
								ProgressLog(ProgressEventType.Error, "Failed to moved conflicting MetaId: {0}", staticDef.MetaId);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		/// <summary>
		/// Moves one definition to the next definition_metaid_seq value. Each part follows the same
		/// order: insert the clone under the new id, point referencing rows at it, then delete the
		/// old row, with the Definition row deleted last; so every reference points at an existing
		/// row at each step, which matters because foreign keys were created earlier. There is no
		/// transaction, so steps done before an exception stay; the exception gives -1.
		/// </summary>
		private int MoveDefinition(ref SortedList<string, SortedList<int, int>> slNewKeyMappings, DbManager dbMgr, IDefinition def)
		{
			try
			{
				int newMetaId = Convert.ToInt32(dbMgr.ExecuteScalar("SELECT nextval('definition_metaid_seq'::regclass);"));
				CloneDefinition(dbMgr, def, newMetaId);

				if (def.AttributeDef != null)
				{
					CloneAttributeDef(dbMgr, def.AttributeDef, newMetaId);
					dbMgr.ExecuteNonQuery("UPDATE \"Attribute\" SET \"MetaId\" = {0} WHERE \"MetaId\" = {1};", newMetaId, def.MetaId);
					dbMgr.ExecuteNonQuery("UPDATE \"AttributeMember\" SET \"AttributeDefId\" = {0} WHERE \"AttributeDefId\" = {1};", newMetaId, def.MetaId);
					dbMgr.ExecuteNonQuery("UPDATE \"AlternativeDef\" SET \"AttributeDefId\" = {0} WHERE \"AttributeDefId\" = {1};", newMetaId, def.MetaId);
					dbMgr.ExecuteNonQuery("DELETE FROM \"AttributeDef\" WHERE \"MetaId\" = {0};", def.MetaId);
					if (!slNewKeyMappings.ContainsKey("AttributeDef"))
						slNewKeyMappings.Add("AttributeDef", new SortedList<int, int>());
					slNewKeyMappings["AttributeDef"].Add(def.MetaId, newMetaId);
				}

				if (def.AlternativeDef != null)
				{
					// If the AlternativeDef's AttributeDef was moved, in this call or an earlier
					// one, the new AlternativeDef must refer to its new id: for example attribute
					// 55 moved to 2001 gives a clone that refers to 2001.
					int nAttributeDefId = slNewKeyMappings.ContainsKey("AttributeDef") && slNewKeyMappings["AttributeDef"].ContainsKey(def.AlternativeDef.AttributeDef.MetaId)
											  ? slNewKeyMappings["AttributeDef"][def.AlternativeDef.AttributeDef.MetaId]
											  : def.AlternativeDef.AttributeDef.MetaId;

					CloneAlternativeDef(dbMgr, def.AlternativeDef, nAttributeDefId, newMetaId);
					dbMgr.ExecuteNonQuery("UPDATE \"AlternativeMember\" SET \"AlternativeDefId\" = {0} WHERE \"AlternativeDefId\" = {1};", newMetaId, def.AlternativeDef.MetaId);
					dbMgr.ExecuteNonQuery("DELETE FROM \"AlternativeDef\" WHERE \"MetaId\" = {0};", def.AlternativeDef.MetaId);

					if (!slNewKeyMappings.ContainsKey("AlternativeDef"))
						slNewKeyMappings.Add("AlternativeDef", new SortedList<int, int>());
					slNewKeyMappings["AlternativeDef"].Add(def.AlternativeDef.MetaId, newMetaId);
				}

				if (def.ObjectDef != null)
				{
					CloneObjectDef(dbMgr, def.ObjectDef, newMetaId);
					if (def.ObjectDef.ClassDef != null)
					{
						// A class definition is also parent and child in relation rules, so both
						// sides are repointed after subclasses and objects.
						CloneClassDef(dbMgr, def.ObjectDef.ClassDef, newMetaId);
						dbMgr.ExecuteNonQuery("UPDATE \"SubClassDef\" SET \"ClassId\" = {0} WHERE \"ClassId\" = {1};", newMetaId, def.MetaId);
						dbMgr.ExecuteNonQuery("UPDATE \"Object\" SET \"ClassId\" = {0} WHERE \"ClassId\" = {1};", newMetaId, def.MetaId);
						dbMgr.ExecuteNonQuery("DELETE FROM \"ClassDef\" WHERE \"MetaId\" = {0};", def.MetaId);
						if (!slNewKeyMappings.ContainsKey("ClassDef"))
							slNewKeyMappings.Add("ClassDef", new SortedList<int, int>());
						slNewKeyMappings["ClassDef"].Add(def.MetaId, newMetaId);

						dbMgr.ExecuteNonQuery("UPDATE \"RelationRule\" SET \"ParentId\" = {0} WHERE \"ParentId\" = {1};", newMetaId, def.MetaId);
						dbMgr.ExecuteNonQuery("UPDATE \"RelationRule\" SET \"ChildId\" = {0} WHERE \"ChildId\" = {1};", newMetaId, def.MetaId);
					}

					if (def.ObjectDef.SubClassDef != null)
					{
						CloneSubClassDef(dbMgr, def.ObjectDef.SubClassDef, newMetaId);
						dbMgr.ExecuteNonQuery("UPDATE \"Object\" SET \"SubClassId\" = {0} WHERE \"SubClassId\" = {1};", newMetaId, def.MetaId);
						dbMgr.ExecuteNonQuery("DELETE FROM \"SubClassDef\" WHERE \"MetaId\" = {0};", def.MetaId);
						if (!slNewKeyMappings.ContainsKey("SubClassDef"))
							slNewKeyMappings.Add("SubClassDef", new SortedList<int, int>());
						slNewKeyMappings["SubClassDef"].Add(def.MetaId, newMetaId);
					}

					dbMgr.ExecuteNonQuery("UPDATE \"AttributeMember\" SET \"ObjectDefId\" = {0} WHERE \"ObjectDefId\" = {1};", newMetaId, def.MetaId);
					dbMgr.ExecuteNonQuery("UPDATE \"GeoObjectRule\" SET \"ObjectDefId\" = {0} WHERE \"ObjectDefId\" = {1};", newMetaId, def.MetaId);
					dbMgr.ExecuteNonQuery("DELETE FROM \"ObjectDef\" WHERE \"MetaId\" = {0};", def.MetaId);
				}

				if (def.RelationDef != null)
				{
					CloneRelationDef(dbMgr, def.RelationDef, newMetaId);
					dbMgr.ExecuteNonQuery("UPDATE \"RelationRule\" SET \"MetaId\" = {0} WHERE \"MetaId\" = {1};", newMetaId, def.MetaId);
					dbMgr.ExecuteNonQuery("UPDATE \"ObjectRel\" SET \"MetaId\" = {0} WHERE \"MetaId\" = {1};", newMetaId, def.MetaId);
					dbMgr.ExecuteNonQuery("DELETE FROM \"RelationDef\" WHERE \"MetaId\" = {0};", def.MetaId);
					if (!slNewKeyMappings.ContainsKey("RelationDef"))
						slNewKeyMappings.Add("RelationDef", new SortedList<int, int>());
					slNewKeyMappings["RelationDef"].Add(def.MetaId, newMetaId);
				}

				if (def.RelationTypeDef != null)
				{
					CloneRelationTypeDef(dbMgr, def.RelationTypeDef, newMetaId);
					dbMgr.ExecuteNonQuery("UPDATE \"RelationDef\" SET \"RelationTypeDefId\" = {0} WHERE \"RelationTypeDefId\" = {1};", newMetaId, def.MetaId);
					dbMgr.ExecuteNonQuery("DELETE FROM \"RelationTypeDef\" WHERE \"MetaId\" = {0};", def.MetaId);
					if (!slNewKeyMappings.ContainsKey("RelationTypeDef"))
						slNewKeyMappings.Add("RelationTypeDef", new SortedList<int, int>());
					slNewKeyMappings["RelationTypeDef"].Add(def.MetaId, newMetaId);
				}

				dbMgr.ExecuteNonQuery("DELETE FROM \"Definition\" WHERE \"MetaId\" = {0}", def.MetaId);

				return newMetaId;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				return -1;
			}
		}

		/// <summary>
		/// Builds a single-quoted SQL literal with embedded quotes doubled, so it's becomes
		/// 'it''s'; a null string gives '' (an empty string), not SQL NULL.
		/// </summary>
		private static string StrConv(string value)
		{
			return "'" + value?.Replace("'", "''") + "'";
		}

		/// <summary>
		/// Each Clone method inserts one row by column position, so its values must stay in the
		/// target table's column order. Errors are written to the debug log and swallowed, so
		/// MoveDefinition goes on to update and delete even when the insert failed.
		/// </summary>
		private static void CloneDefinition(DbManager dbMgr, IDefinition def, int newMetaId)
		{
			try
			{
				dbMgr.ExecuteNonQuery("INSERT INTO \"Definition\" VALUES({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7});",
					newMetaId, def.VersionReference.VersionReferenceId,
					StrConv(def.Name),
					StrConv(def.Description),
					StrConv(def.ToolTip),
					StrConv(def.Help),
					def.ExternalId.HasValue ? def.ExternalId.ToString() : "null",
					def.IsSystemDefinition ? "TRUE" : "FALSE");
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		private static void CloneObjectDef(DbManager dbMgr, IObjectDef objectDef, int newMetaId)
		{
			try
			{
				dbMgr.ExecuteNonQuery("INSERT INTO \"ObjectDef\" VALUES({0}, {1}, {2}, {3}, {4}, {5});",
					newMetaId,
					StrConv(objectDef.Code),
					objectDef.PublicId,
					objectDef.Color,
					objectDef.CanAddAttribute ? "TRUE" : "FALSE",
					objectDef.IsVisible ? "TRUE" : "FALSE");
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		private static void CloneAttributeDef(DbManager dbMgr, IAttributeDef attributeDef, int newMetaId)
		{

			try
			{
				dbMgr.ExecuteNonQuery("INSERT INTO \"AttributeDef\" VALUES({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7});",
					newMetaId,
					StrConv(attributeDef.Label),
					attributeDef.MultipleAllowed ? "TRUE" : "FALSE",
					attributeDef.FreeValueAllowed ? "TRUE" : "FALSE",
					attributeDef.NotNull ? "TRUE" : "FALSE",
					StrConv(attributeDef.DataType),
					StrConv(attributeDef.Unit),
					attributeDef.Length);
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		private static void CloneAlternativeDef(DbManager dbMgr, IAlternativeDef alternativeDef, int attributeDefId, int newId)
		{
			try
			{
				dbMgr.ExecuteNonQuery("INSERT INTO \"AlternativeDef\" VALUES({0}, {1}, {2});",
					newId,
					attributeDefId,
					StrConv(alternativeDef.Value));
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		private static void CloneAlternativeMember(DbManager dbMgr, IAlternativeMember alternativeMember, int newId)
		{
			try
			{
				dbMgr.ExecuteNonQuery("INSERT INTO \"AlternativeMember\" VALUES({0}, {1}, {2}, {3}, {4});",
						alternativeMember.AlternativeDef.MetaId,
						alternativeMember.Selection != null ? alternativeMember.Selection.MetaId.ToString() : "null",//MetaId
						alternativeMember.IsVisible ? "TRUE" : "FALSE",
						newId, //AlternativeMemberId
						alternativeMember.AttributeMember.AttributeMemberId);
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		private static void CloneClassDef(DbManager dbMgr, IClassDef classDef, int newMetaId)
		{
			try
			{
				dbMgr.ExecuteNonQuery("INSERT INTO \"ClassDef\" VALUES({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8});",
					newMetaId,
					classDef.CanAddSubclass ? "TRUE" : "FALSE",
					classDef.SpecialRegIsActive ? "TRUE" : "FALSE",
					classDef.InfoGroupDef.MetaId,
					classDef.IsUserEditable ? "TRUE" : "FALSE",
					classDef.GetHighId ? "TRUE" : "FALSE",
					classDef.ShowAsObjectInfo.MetaId,
					classDef.SubClassDesignator,
					classDef.ClassOrder);
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		private static void CloneSubClassDef(DbManager dbMgr, ISubClassDef subClassDef, int newMetaId)
		{
			try
			{
				dbMgr.ExecuteNonQuery("INSERT INTO \"SubClassDef\" VALUES({0}, {1});",
					newMetaId, subClassDef.Class.MetaId);
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		private static void CloneRelationDef(DbManager dbMgr, IRelationDef relationDef, int newId)
		{
			try
			{
				dbMgr.ExecuteNonQuery("INSERT INTO \"RelationDef\" VALUES({0}, {1}, {2}, {3}, {4});",
					newId,
					StrConv(relationDef.ParentText),
					StrConv(relationDef.ChildText),
					relationDef.Equal ? "TRUE" : "FALSE",
					relationDef.RelationTypeDef.MetaId);
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		private static void CloneRelationTypeDef(DbManager dbMgr, IRelationTypeDef relationTypeDef, int newMetaId)
		{
			try
			{
				dbMgr.ExecuteNonQuery("INSERT INTO \"RelationTypeDef\" VALUES({0}, {1});",
						newMetaId, StrConv(relationTypeDef.Label));
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// The Event is found first because the object lookup falls back on that Event's object.
		/// </summary>
		private void GetHistoricGeoObjectInfo(string date, int shapeId, out int eventId, out int objectId)
		{
			eventId = GetEventIdByDate(date);
			objectId = ShapeIdToObjectId(shapeId, eventId);
		}

		/// <summary>
		/// Returns -1 when no Event was matched, when the shape is not in the ShapeId map, or when
		/// neither query finds an object. The GeoRel link of the shape's GeoObject is tried first,
		/// then the first object tied to the matched Event; query errors only go to the debug log.
		/// </summary>
		private int ShapeIdToObjectId(int shapeId, int eventId)
		{
			if (eventId == -1)
			{
				//No events are present in the database so we can't map the historic geoobject to an object.
				return -1;
			}

			int nObjectId = -1;
			if (_slShapeId2GeoObjectId.ContainsKey(shapeId))
			{
				try
				{
					object o = _sqlDbMgr.ExecuteScalar(
						"SELECT gr.ObjectId FROM GeoObject _go JOIN GeoRel gr ON _go.ObjectId = gr.GeoObjectId WHERE _go.ShapeId = {0};", shapeId);
					if (o != null)
					{
						nObjectId = Convert.ToInt32(o);
					}
				}
				catch (Exception ex)
				{
					Kernel32.DebugLog(ex.ToString());
				}

				//If the geored to the geoobject is missing we try to use the ObjectEventRel
				if (nObjectId == -1)
				{
					try
					{
						object o = _sqlDbMgr.ExecuteScalar(
							"SELECT oer.ObjectId FROM Event ev JOIN ObjectEventRel oer on ev.EventId = oer.EventId where ev.EventId = {0};", eventId);
						if (o != null)
						{
							nObjectId = Convert.ToInt32(o);

						}
					}
					catch (Exception ex)
					{
						Kernel32.DebugLog(ex.ToString());
					}
				}
			}
			return nObjectId;
		}
		/// <summary>
		/// Finds the first event at or after the date and compares it with the event before it,
		/// choosing the nearer one and the later one on a tie. Example: events at 10:00 (id 5) and
		/// 12:00 (id 6) with a shape dated 11:30 gives 30 against 90 minutes, so id 6. A date
		/// before all events takes the first event; a date after all events gives -1. The result is
		/// only the nearest when _eventTimes is in ascending time order.
		/// </summary>
		private int GetEventIdByDate(string date)
		{
			int nEventId = -1;
			// DateTime.Parse uses the current culture and throws on text it cannot read, which no
			// handler in the shapefile loop catches, so the run ends.
			DateTime objectDate = DateTime.Parse(date);
			for (int n = 0; n < _eventTimes.Count; n++)
			{
				EventTime et = _eventTimes[n];
				if (et.DateTime.CompareTo(objectDate) >= 0)
				{
					// n now contains the index of the object in eventTimes that first has a DateTime greater than or equal to
					// the object date. So it is a candidate for the correct EventId.
					// But the event before it is also a candidate. So we must compare the object date to the date of these two Events.
					TimeSpan ts1 = objectDate - et.DateTime;
					EventTime et2 = n > 0 ? _eventTimes[n - 1] : et;
					TimeSpan ts2 = objectDate - et2.DateTime;
					//We choose the event that are closest to the object mesurement
					if (Math.Abs(ts1.TotalMinutes) <= Math.Abs(ts2.TotalMinutes))
					{
						nEventId = et.EventId;
					}
					else
					{
						nEventId = et2.EventId;
					}
					break;
				}
			}
			return nEventId;
		}

		/// <summary>
		/// When any copied object has a GeoObject, the smallest ClassId among those objects is
		/// taken as the GeoObject class; otherwise the Definition named GeoObject or GeoObjekt is
		/// used. Any exception sets ErrorMessage, logs a FatalError and gives -1, which stops
		/// ConvertDb.
		/// </summary>
		private int FindGeoObjectClassMetaId()
		{
			try
			{
				int nMetaId = 0;
				//The object table needs to have been converted before we can determine
				//the MetaId of the ClassDef for Class("GeoObject"),
				//so we will do some general migration-check first or ExecuteScalar() 
				//will crash if the source db is a version of ISF with no valid data.
				if (Convert.ToInt32(_dbMgr.ExecuteScalar("SELECT COUNT(o.\"ObjectId\") FROM \"Object\" o JOIN \"GeoObject\" go ON o.\"ObjectId\" = go.\"ObjectId\";")) > 0)
				{
					nMetaId = Convert.ToInt32(_dbMgr.ExecuteScalar("SELECT Min(o.\"ClassId\") FROM \"Object\" o JOIN \"GeoObject\" go ON o.\"ObjectId\" = go.\"ObjectId\";"));
				}
				else
				{
					nMetaId = Convert.ToInt32(_dbMgr.ExecuteScalar("SELECT DISTINCT \"MetaId\" FROM \"Definition\" WHERE \"Name\" IN ('GeoObject', 'GeoObjekt');"));
				}
				return nMetaId;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				ErrorMessage = "Could not detect MetaId for GeoObject Class";
				ProgressLog(ProgressEventType.FatalError, ErrorMessage);
				return -1;
			}
		}

		/// <summary>
		/// On first use the map from geometry type to GeoObjectDef MetaId is read from the new
		/// database and kept. A type that is not in it throws an ApplicationException, which the
		/// PostgreSQL handler in the shapefile loop does not catch, so the run ends.
		/// </summary>
		private int GetGeoObjectMetaId(GeoObjectType geoObjType, int classId)
		{
			if (_slGeoObjectDefToMetaId == null)
				_slGeoObjectDefToMetaId = _dbMgr.ListGeoObjectDefToMetaId();

			if (!_slGeoObjectDefToMetaId.ContainsKey(geoObjType))
				throw new ApplicationException(string.Format("Could not find GeoObjectDef for GeoObjectType: {0}", geoObjType));

			return _slGeoObjectDefToMetaId[geoObjType];
		}

		/// <summary>
		/// The part of the file name before .shp, lowercased, decides both results: no prefix is a
		/// system file, prefix i an invalid measurement file and prefix l a historic file. For
		/// example LLine.shp gives lline, so Polyline and Historic. Any other name logs a warning
		/// and gives Unknown with NotSet.
		/// </summary>
		private GeoObjectType DecodeShapefileName(string shapefileName, out ShapefileType shpFileType)
		{
			shpFileType = ShapefileType.SystemShapefile;
			switch (shapefileName.Substring(0, shapefileName.IndexOf(".shp", StringComparison.OrdinalIgnoreCase)).ToLower())
			{
				case "point":
					return GeoObjectType.Point;
				case "ipoint":
					shpFileType = ShapefileType.InvalidMeasurementShapefile;
					return GeoObjectType.Point;
				case "lpoint":
					shpFileType = ShapefileType.HistoricShapefile;
					return GeoObjectType.Point;
				case "multip":
					return GeoObjectType.Multipoint;
				case "imultip":
					shpFileType = ShapefileType.InvalidMeasurementShapefile;
					return GeoObjectType.Multipoint;
				case "lmultip":
					shpFileType = ShapefileType.HistoricShapefile;
					return GeoObjectType.Multipoint;
				case "line":
					return GeoObjectType.Polyline;
				case "iline":
					shpFileType = ShapefileType.InvalidMeasurementShapefile;
					return GeoObjectType.Polyline;
				case "lline":
					shpFileType = ShapefileType.HistoricShapefile;
					return GeoObjectType.Polyline;
				case "polygon":
					return GeoObjectType.Polygon;
				case "ipolygon":
					shpFileType = ShapefileType.InvalidMeasurementShapefile;
					return GeoObjectType.Polygon;
				case "lpolygon":
					shpFileType = ShapefileType.HistoricShapefile;
					return GeoObjectType.Polygon;
				default:
					ProgressLog(ProgressEventType.Warning, "Invalid shapefileName: {0}", shapefileName);
					shpFileType = ShapefileType.Unknown;
					return GeoObjectType.NotSet;
			}
		}

		/// <summary>
		/// First builds a map from GeoObjectDef and class, keyed like 38_12, to an existing
		/// SymbolDef id; the first row for a key wins, and since false sorts before true, a row
		/// whose Code is null is taken before one that has a Code. Then each source GeoObject, with
		/// its MetaId remapped, gets the mapped symbol. For four fixed GeoObjectDef MetaIds a
		/// missing symbol is created once in the class's colour and added to the map, so later
		/// objects of the same key reuse it. Exceptions are logged and rethrown.
		/// </summary>
		private void SetSymbolIdForGeoObjects(int defSymMetaId)
		{
			string target = null;
			var targetSymbolMap = new SortedList<string, int>();
			try
			{
				ProgressLog(ProgressEventType.StartingBlock, "Setting SymbolId for GeoObjects");

				var topSymCommand = _dbMgr.ExecuteReader("SELECT god.\"MetaId\" as \"GeoDefId\", sd.\"ClassId\" as \"ClassId\", sd.\"SymbolId\" from \"GeoObjectDef\" god join \"SymbolDef\" sd on god.\"MetaId\" = sd.\"GeoDefId\" ORDER BY sd.\"ClassId\", god.\"MetaId\" desc, sd.\"Code\" is NOT NULL;");
				while (topSymCommand.Read())
				{
					int nGeoDefId = Convert.ToInt32(topSymCommand["GeoDefId"]);
					int nClassDefId = Convert.ToInt32(topSymCommand["ClassId"]);
					int nSymbolDefId = Convert.ToInt32(topSymCommand["SymbolId"]);
					target = $"{nGeoDefId}_{nClassDefId}";
					if (!targetSymbolMap.ContainsKey(target))
					{
						targetSymbolMap.Add(target, nSymbolDefId);
					}
				}
				topSymCommand.Close();
				topSymCommand.Dispose();

				//Join objects with SymbolIds from GeoRel, clases in .isf files does NOT have symbol IDs
				var reader = _sqlDbMgr.ExecuteReader("SELECT geo.ObjectId, geo.MetaId, geo.ShapeId, o.ClassId, god.Type, god.Code, od.Color "  +
														"FROM Object o JOIN GeoRel gr ON o.ObjectId = gr.ObjectId " +
														"JOIN GeoObject geo ON gr.GeoObjectId = geo.ObjectId " +
														"JOIN GeoObjectDef god ON geo.MetaId = god.MetaId " +
														"JOIN ObjectDef od ON o.ClassId = od.MetaId;");
				if (reader.HasRows)
				{
					int nObjectId = reader.GetOrdinal("ObjectId");
					int nGeoMetaId = reader.GetOrdinal("MetaId");
					int nShapeId = reader.GetOrdinal("ShapeId");
					int nClassId = reader.GetOrdinal("ClassId");
					int nGeoObjType = reader.GetOrdinal("Type");
					int nGeoObjCode = reader.GetOrdinal("Code");
					int nColor = reader.GetOrdinal("Color");
					while (reader.Read())
					{
						int objectId = reader.GetInt32(nObjectId);
						int geoMetaId = reader.GetInt32(nGeoMetaId);
						int shapeId = reader.GetInt32(nShapeId);
						int classId = reader.GetInt32(nClassId);
						string geoObjType = reader.GetString(nGeoObjType).TrimEnd();
						int code = Convert.ToInt32(reader.GetString(nGeoObjCode));
						//The different GeoObjectsDefs are different for smaller site versions.
						//Set and Filter out if GeoObjectDef's is different.
						if (_slGeoObjectMetaIdMapping.ContainsKey(geoMetaId))
						{
							geoMetaId = _slGeoObjectMetaIdMapping[geoMetaId];
						}

						target = $"{geoMetaId}_{classId}";
						
						int newSymbolId = -1;
						if (targetSymbolMap.ContainsKey(target))
						{
							newSymbolId = targetSymbolMap[target];
						}
						else
						{
							int color = reader.GetInt32(nColor);
							SymbolType symType = DefaultGeoObjectDef.GeoObjectTypeToSymbolType(geoObjType);
							if (geoMetaId == 38) /* FillBoundary */
							{
								newSymbolId = _dbMgr.CreateSymbolDef(defSymMetaId, classId, geoMetaId, null, null, 4, 1, color, null, null, symType.ToString());
								targetSymbolMap.Add(target, newSymbolId);
							}
							else if (geoMetaId == 39) /* FillFigure */
							{
								newSymbolId = _dbMgr.CreateSymbolDef(defSymMetaId, classId, geoMetaId, null, null, 4, 1, color, null, null, symType.ToString());
								targetSymbolMap.Add(target, newSymbolId);
							}
							else if (geoMetaId == 76) /* SimpleLineSymbol */
							{
								newSymbolId = _dbMgr.CreateSymbolDef(defSymMetaId, classId, geoMetaId, null, null, 1, 0, color, null, null, symType.ToString());
								targetSymbolMap.Add(target, newSymbolId);
							}
							else if (geoMetaId == 80) /* Boundary */
							{
								newSymbolId = _dbMgr.CreateSymbolDef(defSymMetaId, classId, geoMetaId, null, null, 1, 0, color, 0, 1, symType.ToString());
								targetSymbolMap.Add(target, newSymbolId);
							}
							else
							{
								ProgressLog(ProgressEventType.Warning, "Could not find symbol for MetaId: {0} and ClassId: {1}", geoMetaId, classId);
							}
						}
						if (newSymbolId != -1)
						{
							_dbMgr.SetGeoObjectSymbolId(objectId, newSymbolId);
						}
						else
						{
							ProgressLog(ProgressEventType.Warning, "Could not find symbol for MetaId: {0} and ClassId: {1}", geoMetaId, classId);
						}

					}
				}
				reader.Close();
				ProgressLog(ProgressEventType.BlockIsDone, "Setting SymbolId for GeoObjects is complete!");
			}
			catch (Exception e)
			{
				ProgressLog(ProgressEventType.FatalError, e.ToString());
				ErrorMessage = string.Format("Unknown error in conversion: {0}", e.Message);
				throw;
			}
		}

		/// <summary>
		/// Failures here are logged and set ErrorMessage but are not rethrown, so ConvertDb goes on
		/// to the next step.
		/// </summary>
		private void UpdateMetaIdForHistoricGeoObjects()
		{
			try
			{
				_dbMgr.ExecuteNonQuery(Resources.UpdateMetaIdForHistoricGeoObjects);
			}
			catch (Exception ex)
			{
				ProgressLog(ProgressEventType.FatalError, ex.ToString());
				ErrorMessage = string.Format("Unknown error in conversion: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Drops what a failed ConvertDb created: the database, the tablespace and the site folder.
		/// It connects to the postgres database because PostgreSQL will not drop the database a
		/// session is connected to, and ends other sessions first because DROP DATABASE fails while
		/// any are open. The database is dropped before the tablespace, which must be empty to be
		/// dropped. PostgreSQL errors still let the folder be deleted; any other error ends the
		/// cleanup and only goes to the debug log.
		/// </summary>
		public void CleanupFailedConversion()
		{
			try
			{
				try
				{
					Close();
					ConnectionStringBuilder.Database = "postgres";
					var pgDbMgr = new PgDbManager(ConnectionStringBuilder.ConnectionString);

					if (_logger != null)
					{
						_logger.Close(false);
					}

					var databases = pgDbMgr.ListDatabases();
					var tablespaces = pgDbMgr.ListTablespaces();
					pgDbMgr.TerminateAllBackendConnectionsToDatabase(DatabaseName);
					if (databases.ContainsKey(DatabaseName) || tablespaces.ContainsKey(DatabaseName))
					{
						using (var connection = new NpgsqlConnection(ConnectionStringBuilder.ConnectionString))
						{
							connection.Open();
							NpgsqlCommand command = null;
							// Double quotes in the name are doubled so it can sit inside a quoted
							// identifier.
							string quotedDatabaseName = DatabaseName.Replace("\"", "\"\"");
							if (databases.ContainsKey(DatabaseName))
							{
								command = new NpgsqlCommand(string.Format("DROP DATABASE \"{0}\"", quotedDatabaseName), connection);
								command.ExecuteNonQuery();
							}
							if (tablespaces.ContainsKey(DatabaseName))
							{
								command = new NpgsqlCommand(string.Format("DROP TABLESPACE \"{0}\"", quotedDatabaseName), connection);
								command.ExecuteNonQuery();
							}
							if (command != null)
							{
								command.Dispose();
							}
						}
					}
				}
				catch (NpgsqlException ex)
				{
					Kernel32.DebugLog(ex.ToString());
				}

				DirectoryInfo dirInfo = new DirectoryInfo(Path.Combine(TargetDirectory, DatabaseName));
				if (dirInfo.Exists)
				{
					dirInfo.Delete(recursive: true);
				}
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}

		}

		/// <summary>
		/// Used by List.Sort before the table copy. Symbol sorts after every other table and the
		/// others sort by ordinal name, so Attribute comes before AttributeDef.
		/// </summary>
		private static int CompareTableSchemas(TableSchema x, TableSchema y)
		{
			// If both are null, they are equal.
			if (x == null)
			{
				// If x is null and y is null, they're
				// equal.
				if (y == null)
					return 0;

				// If x is null and y is not null, y
				// is greater.
				return -1;
			}
			if (y == null)
				return 0;

			if (x.TableName == "Symbol")
				return 1;
			if (y.TableName == "Symbol")
				return -1;
			return string.Compare(x.TableName, y.TableName, StringComparison.Ordinal);
		}

		/// <summary>
		/// Checks the source in order: every AttributeDef has a Definition, definitions named
		/// _reservedid and _reservedmeasureid exist (any case), the attribute values stored for
		/// both parse as integers, and no two classes share one subclass designator attribute. The
		/// first failed check logs a FatalError, sets ErrorMessage and returns false. The
		/// designator maps are left filled as a side effect. Exceptions are logged and rethrown.
		/// </summary>
		private bool VerifySourceDatabase(SqlDbManger sqlDbMgr)
		{
			SqlDataReader reader = null;
			try
			{
				reader = sqlDbMgr.ExecuteReader("SELECT * FROM AttributeDef WHERE MetaId NOT IN (SELECT MetaId FROM Definition);");
				if (reader.HasRows) //If true, there exists one or more rows that do not match a Definition, which is a critical error
				{
					// Every orphaned AttributeDef is reported before the run stops, so the whole
					// set can be repaired in the source at once.
					while (reader.Read())
					{
						int metaId = Convert.ToInt32(reader["MetaId"]);
						string label = Convert.ToString(reader["Label"]);
						string dataType = Convert.ToString(reader["DataType"]);
						ProgressLog(ProgressEventType.Error, "AttributeDef with MetaId: {0}, Label: \"{1}\" and DataType: \"{2}\" has no matching row in Definition.", metaId, label.TrimEnd(), dataType.TrimEnd());
					}
					ErrorMessage = Strings.ThereAreAttributeDefRowsWithNoMatchingDefinitionRow;
					ProgressLog(ProgressEventType.FatalError, ErrorMessage);
					return false;
				}
				else
				{
					reader.Close();
					reader.Dispose();
					reader = null;
					object res = sqlDbMgr.ExecuteScalar("SELECT MetaId FROM Definition WHERE LOWER(Name) = '_reservedid';");
					if (res == null)
					{
						ErrorMessage = Strings.CouldNotFindDefinitionWithName__ReservedId;
						ProgressLog(ProgressEventType.FatalError, ErrorMessage);
						return false;
					}
					else
					{
						int nReservedIdMetaId = Convert.ToInt32(res);
						res = sqlDbMgr.ExecuteScalar("SELECT MetaId FROM Definition WHERE LOWER(Name) = '_reservedmeasureid';");
						if (res == null)
						{
							ErrorMessage = Strings.CouldNotFindDefinitionWithName__ReservedMeasureId;
							ProgressLog(ProgressEventType.FatalError, ErrorMessage);
							return false;
						}
						else
						{
							int nReservedMeasureIdMetaId = Convert.ToInt32(res);

							object o = sqlDbMgr.ExecuteScalar("SELECT av.\"Value\" FROM \"Attribute\" a " +
														"INNER JOIN \"AttributeValue\" av ON a.\"AttributeId\" = av.\"AttributeId\" AND a.\"MetaId\" = {0}", nReservedIdMetaId);
							int val;
							// A missing value becomes an empty string, which fails TryParse and is
							// shown as <null> in the message.
							if (!Int32.TryParse(o != null ? o.ToString() : string.Empty, out val))
							{
								ErrorMessage = string.Format(Strings.ReservedIdHasInvalidValueInDatabase_0, o != null ? o.ToString() : "<null>");
								ProgressLog(ProgressEventType.FatalError, ErrorMessage);
								return false;
							}
							else
							{
								o = sqlDbMgr.ExecuteScalar("SELECT av.\"Value\" FROM \"Attribute\" a " +
														"INNER JOIN \"AttributeValue\" av ON a.\"AttributeId\" = av.\"AttributeId\" AND a.\"MetaId\" = {0}", nReservedMeasureIdMetaId);
								if (!Int32.TryParse(o != null ? o.ToString() : string.Empty, out val))
								{
									ErrorMessage = string.Format(Strings.ReservedMeasureIdHasInvalidValueInDatabase_0, o != null ? o.ToString() : "<null>");
									ProgressLog(ProgressEventType.FatalError, ErrorMessage);
									return false;
								}
							}
						}
					}

					_slClassIdToSubClassDesignator = sqlDbMgr.ReadClassIdToSubClassDesignators();
					 _slMetaIdToSubClassDesignator = new SortedList<int, SubClassDesignatorAttrDef>();
					foreach (var sd in _slClassIdToSubClassDesignator.Values)
					{
						if (!_slMetaIdToSubClassDesignator.ContainsKey(sd.MetaId))
						{
							_slMetaIdToSubClassDesignator.Add(sd.MetaId, sd);
						}
						else
						{
							int metaId = sd.MetaId;
							// Collects every class that uses the clashing designator so the
							// message can list them, for example 12, 15.
							var list = (from csd in _slClassIdToSubClassDesignator where csd.Value.MetaId == metaId select csd.Key).ToList();
							StringBuilder sb = new StringBuilder();
							foreach (int val in list)
							{
								sb.AppendFormat(sb.Length == 0 ? "{0}" : ", {0}", val);
							}
							ErrorMessage = String.Format(Strings.InvalidDatabase_0_ClassWithMetaId_1_ShareTheSameSubClassDesignatorAttributeWithMetaId_2, list.Count, sb, metaId);
							ProgressLog(ProgressEventType.FatalError, ErrorMessage);
							return false;
						}
					}
					return true;
				}
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				throw;
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
					reader.Dispose();
				}
				reader = null;
			}
		}

		/// <summary>
		/// Multipoint geometries are adjusted first, then each stored geometry is read as EWKB and
		/// its M values validated. With at most MaxMValueDetailedErrors bad geometries each one is
		/// sent as an Error event; with more, for example 25 against the default 20, only the count
		/// is sent and the details go to the log file. Returns false only when something throws.
		/// </summary>
		private bool CheckGeometriesInDb(PgDbManager dbMgr)
		{
			NpgsqlDataReader reader = null;
			try
			{
				dbMgr.FixMultipointGeoObjects();

				ProgressLog(ProgressEventType.StartingBlock, "Checking M-values in geometries imported to the database");
				reader = dbMgr.ExecuteReader("SELECT \"ObjectId\", ST_AsEWKB(the_geom) as the_geom FROM \"GeoObject\" WHERE the_geom IS NOT NULL");


				GeometryMValidator validator = new GeometryMValidator();
				int objectIdOrdinal = reader.GetOrdinal("ObjectId");
				int geomOrdinal = reader.GetOrdinal("the_geom");
				var res = validator.ValidateGeometries(objectIdOrdinal, geomOrdinal, reader);
				if (res.Count > 0)
				{
					if (res.Count <= MaxMValueDetailedErrors)
					{
						ProgressLog(ProgressEventType.BlockIsDone, "Found {0} geometries with invalid M-values", res.Count);
						foreach (int objId in res.Keys)
						{
							ProgressLog(ProgressEventType.Error, "ObjectId: {0} error: {1}", objId, res[objId]);
						}
					}
					else
					{
						ProgressLog(ProgressEventType.BlockIsDone, "Found {0} geometries with invalid M-values", res.Count);
						foreach (int objId in res.Keys)
						{
							_logger.Log("ObjectId: {0} error: {1}", objId, res[objId]);
						}
					}
				}
				else
				{
					ProgressLog(ProgressEventType.BlockIsDone, "M-values in geometries imported to the database checked, All OK.");
				}
				return true;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog("Exception in CheckGeometriesInDb(): {0}", ex.ToString());
				ProgressLog(ProgressEventType.FatalError, "Exception in CheckGeometriesInDb(): {0}", ex.ToString());
				return false;
			}
			finally
			{
				if (reader != null)
				{
					try
					{
						reader.Close();
						reader.Dispose();
					}
					catch (Exception ex)
					{
						Kernel32.DebugLog(ex.ToString());
					}

				}
			}
		}

		/// <summary>
		/// Builds the SymbolDef rows from the source. First a default symbol Definition is created
		/// and mapped, after SysDefs gets the connection string so the mapping can be stored. Rows
		/// from the first resource query all hang under that default definition, each with a symbol
		/// translated by MapObjectsSymbolToAoSymbol and fixed sizes when there is no symbol index.
		/// Rows from the second query each get a Definition copied from their GeoObjectDef's source
		/// definition. Square and Raster GeoObjectDefs are added last.
		/// </summary>
		int BuilSymbolDefinitions(PgDbManager dbMgr, SqlDbManger sqlDbMgr, int verRefId)
		{
			//Symbol ids used in .isf files are added to a "SymbolDef" table
			int nSymbolDefMetaId = -1;
			try
			{
				ProgressLog(ProgressEventType.StartingBlock, "Building SymbolDef table");
				nSymbolDefMetaId = dbMgr.CreateDefinition(Strings.DefaultSymbol, Strings.DefaultSymbol, Strings.DefaultSymbol, null, verRefId, true);
				SysDefs.SetConnectionString(_dbMgr.GetConnectionString());
				SysDefs.AddNewMapping(SystemDefinitions.DefaultSymbolMetaId, nSymbolDefMetaId);
				SqlDataReader reader = sqlDbMgr.ExecuteReader(Resources.SelectForDefaultSymbolCopy);
				//Symbols for graduateGeoObjectDef
				  
				if (reader.HasRows)
				{
					int nSymbolIndex = reader.GetOrdinal("SymbolIndex");
					int nSymbolSize = reader.GetOrdinal("SymbolSize");
					while (reader.Read())
					{
						int? symbIndx = reader.IsDBNull(nSymbolIndex) ? null : Convert.ToInt32(reader["SymbolIndex"]);
						int? symbSize = reader.IsDBNull(nSymbolSize) ? null : Convert.ToInt32(reader["SymbolSize"]);
						int classId = Convert.ToInt32(reader["ClassId"]);
						int color = Convert.ToInt32(reader["Color"]);
						int metaId = Convert.ToInt32(reader["MetaId"]);
						int code = Convert.ToInt32(reader["Code"].ToString().TrimEnd());
						string type = reader["Type"].ToString().TrimEnd();
						// Code and MetaId are remapped the same way as in ValueFunction, so the
						// symbol rows match the GeoObjectDefs already copied.
						if (_slGeoObjectTypeCodeMapping.ContainsKey(code))
						{
							code = _slGeoObjectTypeCodeMapping[code];
						}
						if (_slGeoObjectMetaIdMapping.ContainsKey(metaId))
						{
							metaId = _slGeoObjectMetaIdMapping[metaId];
						}
						SymbolType smbType = DefaultGeoObjectDef.GeoObjectTypeToSymbolType(type);


						int symbolIndex = 0;
						int? nColor = color;
						int? nBorderColor = null;
						int? nBorderWidth = null;
						SymbolDef symbolDef = null;
						if (symbIndx != null)
						{
							symbolIndex = MapObjectsSymbolToAoSymbol(symbIndx.Value, symbSize, type, ref nColor, out nBorderColor, out nBorderWidth, ref symbolDef);
						}

						// A null colour from the symbol mapping is stored as -1.
						if (nColor != null)
						{
							color = nColor.Value;
						}
						else
						{
							color = -1;
						}

						// Only point, line and boundary types are known here; any other type
						// throws, which the catch turns into -2.
						switch (type.ToLower())
						{
							case "point":
								if (symbIndx != null)
								{
									if (symbolDef == null)
									{
										dbMgr.CreateSymbolDef(nSymbolDefMetaId, classId, metaId, null, null, symbSize.Value, symbolIndex, color, nBorderColor, nBorderWidth, smbType.ToString());
									}
									else
									{
										dbMgr.CreateSymbolDef(nSymbolDefMetaId, classId, metaId, null, symbolDef.Font, symbolDef.SymbolSize, symbolDef.SymbolIndex, symbolDef.Color, null, null, symbolDef.Type);
									}
								}
								else
								{
									dbMgr.CreateSymbolDef(nSymbolDefMetaId, classId, metaId, null, null,  4, 1, color, null, null, smbType.ToString());
								}
								break;
							case "line":
								if (symbIndx != null)
								{
									dbMgr.CreateSymbolDef(nSymbolDefMetaId, classId, metaId, null, null, symbSize.Value, symbolIndex, color, nBorderColor, nBorderWidth, smbType.ToString());
								}
								else
								{
									dbMgr.CreateSymbolDef(nSymbolDefMetaId, classId, metaId, null, null, 1, 0, color, null, null, smbType.ToString());
								}
								break;
							case "boundary":
								if (symbIndx != null)
								{
									dbMgr.CreateSymbolDef(nSymbolDefMetaId, classId, metaId, null, null, symbSize.Value, symbolIndex, color, nBorderColor, nBorderWidth, smbType.ToString());
								}
								else
								{
									dbMgr.CreateSymbolDef(nSymbolDefMetaId, classId, metaId, null, null, 1, 0, color, 0, 1, smbType.ToString());
								}
								break;
							default:
								throw new ApplicationException("Unsupported GeoObject.Type: " + type);
						}
					}
				}
				reader.Close();
				reader.Dispose();

				reader = sqlDbMgr.ExecuteReader(Resources.SelectForSymbolCopy);
				if (reader.HasRows)
				{
					while (reader.Read())
					{
						int classId = Convert.ToInt32(reader["ClassId"]);
						// Held as a nullable int so MapObjectsSymbolToAoSymbol can clear or
						// replace it by reference.
						int? color = Convert.ToInt32(reader["Color"]);
						int symbolSize = Convert.ToInt32(reader["SymbolSize"]);
						int symbolIndex = Convert.ToInt32(reader["SymbolIndex"]);
						int metaId = Convert.ToInt32(reader["MetaId"]);
						int code = Convert.ToInt32(reader["Code"].ToString().TrimEnd());
						string type = reader["Type"].ToString().TrimEnd();
						SymbolType smbType = DefaultGeoObjectDef.GeoObjectTypeToSymbolType(type);
						// The symbol's Code is the first digit of the GeoObjectDef code, so code
						// 12 gives the character 1.
						string strLabel = code.ToString();

						// A symbol whose GeoObjectDef has no source definition stops the build
						// with -1.
						if (!_slDefinitions.ContainsKey(metaId))
						{
							ProgressLog(ProgressEventType.FatalError, "No definition for GeoObjectDef# {0}", metaId);
							return -1;
						}
						
						Definition def = _slDefinitions[metaId];
						int nSymbolDefId = dbMgr.CreateDefinition(def.Name, def.Description, def.ToolTip, def.Help, verRefId, true);
						
						//The different GeoObjectsDefs are different for smaller site versions
						if (_slGeoObjectMetaIdMapping.ContainsKey(metaId))
						{
							metaId = _slGeoObjectMetaIdMapping[metaId];
						}
						int symbolIndexAoSymbol = 0;
						SymbolDef symbolDef = null;
						int? nBorderColor;
						int? nBorderWidth;
						symbolIndexAoSymbol = MapObjectsSymbolToAoSymbol(symbolIndex, symbolSize, type, ref color, out nBorderColor, out nBorderWidth, ref symbolDef);

						// Character markers use the ready SymbolDef when the mapping built one;
						// other symbol types get no SymbolDef row, though their Definition was
						// already created.
						switch (smbType)
						{
							case SymbolType.CharacterMarker:
								if (symbolDef == null)
								{
									dbMgr.CreateSymbolDef(nSymbolDefId, classId, metaId, strLabel[0], null, symbolSize, symbolIndexAoSymbol, color, nBorderColor, nBorderWidth, smbType.ToString());
								}
								else
								{
									dbMgr.CreateSymbolDef(nSymbolDefId, classId, metaId, strLabel[0], symbolDef.Font, symbolDef.SymbolSize, symbolDef.SymbolIndex, symbolDef.Color, null, null, symbolDef.Type);
								}
								break;
							case SymbolType.PictureMarker:
								dbMgr.CreateSymbolDef(nSymbolDefId, classId, metaId, strLabel[0], null, symbolSize, symbolIndexAoSymbol, color, nBorderColor, nBorderWidth, smbType.ToString());
								break;
							case SymbolType.SimpleFillSymbol:
								dbMgr.CreateSymbolDef(nSymbolDefId, classId, metaId, strLabel[0], null, symbolSize, symbolIndexAoSymbol, color, nBorderColor, nBorderWidth, smbType.ToString());
								break;
						}
					}
				}
				reader.Close();
				reader.Dispose();

				int squareMetaId = dbMgr.CreateDefinition("Square", "4", "Square GeoObjectDef", null, verRefId, true);
				dbMgr.CreateGeoObjectDef(squareMetaId, "4", true, GeoObjectType.Square);
				int rasterMetaId = dbMgr.CreateDefinition("Raster", "5", "Raster GeoObjectDef", null, verRefId, true);
				dbMgr.CreateGeoObjectDef(rasterMetaId, "5", true, GeoObjectType.Raster);

				ProgressLog(ProgressEventType.BlockIsDone, "Generation of SymbolDef table finished");
				return nSymbolDefMetaId;
			}
			catch (Exception ex)
			{
				ErrorMessage = string.Format("Unknown error in conversion: {0}", ex.Message);
				ProgressLog(ProgressEventType.FatalError, "Exception: {0}", ex.ToString());
				Kernel32.DebugLog(ex.ToString());
				return -2;
			}
		}

		/// <summary>
		/// Gives each source symbol its own Definition and maps SymbolId to that Definition's
		/// MetaId. currval reads the value the insert just drew from definition_metaid_seq in this
		/// session.
		/// </summary>
		private void BuildSymbolDefinitions(PgDbManager dbMgr, SqlDataReader reader)
		{
			_lsSymbolDef2DefinitionMetaId = new SortedList<int, int>();
			int nSymbolId = reader.GetOrdinal("SymbolId");
			int nMetaId = reader.GetOrdinal("MetaId");
			while (reader.Read())
			{
				int symbolId = reader.GetInt32(nSymbolId);
				reader.GetInt32(nMetaId);
				dbMgr.ExecuteNonQuery("INSERT INTO \"Definition\" (\"Name\", \"Description\", \"IsSystemDefinition\", \"VersionReferenceId\") VALUES('{0}', '{1}', false, {2})", Strings.Symbol, Strings.AutogeneratedDefinitionForSymbolDef, _nVersionReferenceId);
				int nDefMetaId = Convert.ToInt32(dbMgr.ExecuteScalar("select currval('definition_metaid_seq'::regclass);"));
				_lsSymbolDef2DefinitionMetaId.Add(symbolId, nDefMetaId);
			}
			reader.Close();
		}

		/// <summary>
		/// Each relation type gets a new Definition named after it with trailing spaces trimmed,
		/// then the placeholder id it got during the copy is swapped for that MetaId in
		/// RelationTypeDef and RelationDef. It runs before keys and foreign keys are added.
		/// </summary>
		private void CreateRelationTypeDefDefinitions(PgDbManager dbMgr)
		{
			foreach (string relationType in _slRelationTypes.Keys)
			{
				var nMetaId = dbMgr.CreateDefinition(relationType.TrimEnd(), Strings.AutogeneratedDefinitionForRelationTypeDef, null, null, _nVersionReferenceId, true);
				dbMgr.ExecuteNonQuery("UPDATE \"RelationTypeDef\" SET \"MetaId\" = {0} WHERE \"MetaId\" = {1};", nMetaId, _slRelationTypes[relationType]);
				dbMgr.ExecuteNonQuery("UPDATE \"RelationDef\" SET \"RelationTypeDefId\" = {0} WHERE \"RelationTypeDefId\" = {1};", nMetaId, _slRelationTypes[relationType]);
			}
		}

		/// <summary>
		/// Returns the target value of one column for the current source row. ValueFunction columns
		/// are converted from the row's own data; LockupTable columns are taken from the maps
		/// ConvertDb loaded before the copy. A column with no matching case gets null.
		/// </summary>
		private object ValueFunction(TableSchema ts, SqlDataReader reader, ColumnSchema col)
		{
			switch (col.ColumnValueSource)
			{
				case ColumnValueSource.ValueFunction:
					{
						if (ts.TableName == "AttributeValue")
						{
							if (col.ColumnName == "Value")
							{
								int nAttributeId = Convert.ToInt32(reader["AttributeId"]);
								// Date attributes are found by AttributeId. Blank text and N/A
								// become an empty string. The formats are tried in order and the
								// first match wins, so 2003-5-7 matches the first, 030507 matches
								// yyMMdd, and 20030507 fails yyMMdd for length and matches
								// yyyyMMdd. A day and month alone, such as 7/5, take the site
								// creation year. Text matching no format is logged and becomes an
								// empty string.
								if (_hsDateAttributeIds.Contains(nAttributeId))
								{
									string sValue = Convert.ToString(reader["Value"]);
									if (string.IsNullOrWhiteSpace(sValue) || String.Compare(sValue.Trim(), "N/A", StringComparison.OrdinalIgnoreCase) == 0)
									{
										return string.Empty;
									}
									else
									{
										DateTime dt;
										if (DateTime.TryParseExact(sValue, "yyyy-M-d", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dt))
											return AttributeExtensions.DateToString(dt);
										else if (DateTime.TryParseExact(sValue, "yyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dt))
											return AttributeExtensions.DateToString(dt);
										else if (DateTime.TryParseExact(sValue, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dt))
											return AttributeExtensions.DateToString(dt);
										else if (DateTime.TryParseExact(sValue, "d/M/yy", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dt))
											return AttributeExtensions.DateToString(dt);
										else if (DateTime.TryParseExact(sValue, "d/M/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dt))
											return AttributeExtensions.DateToString(dt);
										else if (DateTime.TryParseExact(sValue, "d/M", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dt))
											return AttributeExtensions.DateToString(new DateTime(_siteCreationYear, dt.Month, dt.Day));
										else if (DateTime.TryParseExact(sValue, "d.M.yy", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dt))
											return AttributeExtensions.DateToString(dt);
										else if (DateTime.TryParseExact(sValue, "d.M.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dt))
											return AttributeExtensions.DateToString(dt);
										ProgressLog(ProgressEventType.Error, "Invalid Date format value: \"{0}\" replacing with empty string.", sValue);
										return string.Empty;
									}
								}
								return reader["Value"];
							}
						}
						else if (ts.TableName == "AttributeDef")
						{
							if (col.ColumnName == "DataType")
							{
								int metaId = Convert.ToInt32(reader["MetaId"]);
								// These three system attributes are always given the Integer data
								// type; any other attribute with a blank DataType gets NotSet.
								if (metaId == SystemDefinitions.AttributeCoordinateSystemMetaId
									 || metaId == SystemDefinitions.AttributeHeightSystemMetaId
									 || metaId == SystemDefinitions.AttributeReservedMeasureIdMetaId)
								{
									return "Integer";
								} 
								else
								{
									object d = reader["DataType"];
									if (d == null || string.IsNullOrWhiteSpace(d.ToString()))
									{
										return "NotSet";
									}
									return d.ToString();
								}
							}
							else if (col.ColumnName == "MultipleAllowed")
							{
								//Convert.ToBoolean caused issues with String was not recognized as a valid Boolean
								return Convert.ToInt16(reader["MultipleAllowed"]) == -1;
							}
							else if (col.ColumnName == "FreeValueAllowed")
							{
								//Convert.ToBoolean caused issues with String was not recognized as a valid Boolean
								return Convert.ToInt16(reader["FreeValueAllowed"]) == -1;
							}
							else if (col.ColumnName == "NotNull")
							{
								//Convert.ToBoolean caused issues with String was not recognized as a valid Boolean
								return Convert.ToInt16(reader["NotNull"]) == -1;
							}
							return reader[col.ColumnName];
						}
						else if (ts.TableName == "Definition")
						{
							// IsSystemDefinition is true for a name starting with an underscore or
							// equal to metadatamall in any case. Name is chosen in priority order:
							// a subclass designator's label, an InfoGroupDef name, a GeoObjectDef
							// name, and otherwise the name with one leading underscore removed, so
							// _Foo becomes Foo.
							var defName = reader["Name"].ToString();
							if (col.ColumnName == "IsSystemDefinition")
							{
								if (defName.ToLower() == "metadatamall")
								{
									return true;
								}
								return defName[0] == '_';
							}
							else if (col.ColumnName == "Name")
							{
								int nMetaId = Convert.ToInt32(reader["MetaId"]);
								if (_slMetaIdToSubClassDesignator.ContainsKey(nMetaId))
								{
									return _slMetaIdToSubClassDesignator[nMetaId].Label;
								}

								if (_slInfoGroupDefNames.ContainsKey(nMetaId))
								{
									return _slInfoGroupDefNames[nMetaId];
								}

								if (_slGeoObjectDefNames.ContainsKey(nMetaId))
								{
									return _slGeoObjectDefNames[nMetaId];
								}
								if (defName[0] != '_')
									return defName;
								else
									return defName.Substring(1);
							}
							return null;
						}
						else if (ts.TableName == "AlternativeMember")
						{
							// The value comes from the column's DefaultValue, which
							// UpdateTableSchemas sets to true.
							if (col.ColumnName == "IsVisible")
							{
								return Convert.ToBoolean(col.DefaultValue);
							}
						}
						else if (ts.TableName == "GeoObjectDef")
						{
							if (col.ColumnName == "Type")
							{
								// The code is remapped first; a Point whose code is then 0 is
								// stored as a Multipoint, so Point with code 0 gives Multipoint. A
								// type name that cannot be read throws and ends the run.
								string defType = Convert.ToString(reader["Type"]);
								int defCode = Convert.ToInt32(reader["Code"]);
								if (_slGeoObjectTypeCodeMapping.ContainsKey(defCode))
								{
									defCode = _slGeoObjectTypeCodeMapping[defCode];
								}
								// Unknown type names fall back to NotSet and stop the conversion with
								// an exception.
								GeoObjectType geoType = GeoObjectTypeExtensions.NameToGeoObjectType(defType, GeoObjectType.NotSet);
								if (geoType == GeoObjectType.NotSet)
								{
									throw new ApplicationException("Could not convert GeoType: " + defType + " to GeoObjectType");
								}
								if (geoType == GeoObjectType.Point && defCode == 0)
								{
									geoType = GeoObjectType.Multipoint;
								}
								return geoType.ToString();
							}
							else if (col.ColumnName == "IsVisible")
							{
								return Convert.ToInt16(reader["IsVisible"]) == -1;
							}
						}
						else if (ts.TableName == "ClassDef")
						{
							if (col.ColumnName == "CanAddSubclass")
							{
								return Convert.ToInt16(reader["CanAddSubclass"]) == -1;
							}
							else if (col.ColumnName == "SpecialRegIsActive")
							{
								return Convert.ToInt16(reader["SpecialRegIsActive"]) == -1;
							}
						}
						else if (ts.TableName == "ObjectDef")
						{
							int metaId = Convert.ToInt32(reader["MetaId"]);
							// Every ObjectDef row must have a source Definition; a missing one
							// throws and ends the copy.
							if (!_slDefinitions.ContainsKey(metaId))
							{
								throw new ApplicationException($"Missing Definition for ObjectDef#{metaId}");
							}
							//IsVisible in old version is allways true, but often objects or classdefs are set invisible in the definition.
							if (col.ColumnName == "IsVisible")
							{
								return _slDefinitions[metaId].IsVisible == -1;
							}
							else if (col.ColumnName == "CanAddAttribute")
							{
								return Convert.ToInt16(reader["CanAddAttribute"]) == -1;
							}
						}
						else if (ts.TableName == "RelationDef")
						{
							if (col.ColumnName == "Equal")
							{
								return Convert.ToBoolean(col.DefaultValue);
							}
						}
					}
					break;
				case ColumnValueSource.LockupTable:
					// ControlAttributeId and DefaultValue come from the AttributeDef maps by
					// AttributeDefId, giving null when the map has no entry. IsVisible follows the
					// attribute definition's visibility and uses the column default, true, when
					// there is no Definition.
					if (ts.TableName == "AttributeMember")
					{
						int nAttributeDefId = Convert.ToInt32(reader["AttributeDefId"]);
						if (col.ColumnName == "ControlAttributeId")
						{
							return _slAttributeDefCtrlAttrId.ContainsKey(nAttributeDefId) ? (int?)_slAttributeDefCtrlAttrId[nAttributeDefId] : null;
						}
						else if (col.ColumnName == "DefaultValue")
						{
							if (!_slAttributeDefDefaultvalue.ContainsKey(nAttributeDefId))
							{
								return null;
							}
							else
							{
								return _slAttributeDefDefaultvalue[nAttributeDefId];
							}
						}
						else if (col.ColumnName == "IsVisible")
						{
							if (_slDefinitions.ContainsKey(nAttributeDefId))
							{
								return _slDefinitions[nAttributeDefId].IsVisible == -1;
							}
							else
							{
								return Convert.ToBoolean(col.DefaultValue);
							}
						}
					}
					else if (ts.TableName == "ClassDef")
					{
						// ClassOrder is read with the indexer, so a class missing from that map
						// throws. IsUserEditable is false only for listed classes.
						// SubClassDesignatorId with no designator falls through to null, and
						// GetHighId is true only for classes in the set.
						int metaId = Convert.ToInt32(reader["MetaId"]);
						if (col.ColumnName == "ClassOrder")
						{
							return _slClassDefClassOrder[metaId];
						}

						if (col.ColumnName == "IsUserEditable")
						{
							if (_slIsNotUserEditableClassDefs.ContainsKey(metaId))
							{
								return false;
							}
							else
							{
								return true;
							}
						}
						else if (col.ColumnName == "SubClassDesignatorId")
						{
							if (_slClassIdToSubClassDesignator.ContainsKey(metaId))
							{
								return _slClassIdToSubClassDesignator[metaId].MetaId;
							}
						}
						else if (col.ColumnName == "GetHighId")
						{
							return _hsGetHighIdIsTrue.Contains(metaId);
						}
					}
					else if (ts.TableName == "RelationDef")
					{
						if (col.ColumnName == "RelationTypeDefId")
						{
							// The raw RelationType text, untrimmed, is the key
							// FillRelationTypeDefTable returned in ConvertDb; an unknown type
							// throws.
							string relationType = reader["RelationType"].ToString();
							return _slRelationTypes[relationType];
						}
					}
					else if (ts.TableName == "RelationRule")
					{
						if (col.ColumnName == "IsVisible")
						{
							int metaId = Convert.ToInt32(reader["MetaId"]);
							if (_slDefinitions.ContainsKey(metaId))
							{
								return _slDefinitions[metaId].IsVisible == -1;
							}
							else
							{
								return false;
							}
						}
					}
					else if (ts.TableName == "Symbol")
					{
						if (col.ColumnName == "MetaId")
						{
							int nSymbolId = Convert.ToInt32(reader["SymbolId"]);
							return _lsSymbolDef2DefinitionMetaId[nSymbolId];
						}
						else if (col.ColumnName == "Color")
						{
							int nMetaId = Convert.ToInt32(reader["MetaId"]);
							return _lsMetaIdToColors[nMetaId];
						}
						else if (col.ColumnName == "ClassId")
						{
							return Convert.ToInt32(reader["MetaId"]);
						}
						else if (col.ColumnName == "GeoDefId")
						{
							int nMetaId = Convert.ToInt32(reader["MetaId"]);
							return _lsObjDefToGeoObjDef[nMetaId];
						}
						else if (col.ColumnName == "Type")
						{
							int nSymbolId = Convert.ToInt32(reader["SymbolId"]);
							if (_slSymbolIdToType.ContainsKey(nSymbolId))
							{
								return _slSymbolIdToType[nSymbolId].ToString();
							}
							else
							{
								return "SimpleMarkerSymbol";
							}
						}
					}
					else if (ts.TableName == "InfoGroupDef")
					{
						// InfoGroupOrder is read with the indexer, so a group missing from that
						// map throws; IsVisible is false when there is no Definition.
						if (col.ColumnName == "InfoGroupOrder")
						{
							int metaId = Convert.ToInt32(reader["MetaId"]);
							return _slInfoGroupOrderNo[metaId];
						}
						else if (col.ColumnName == "IsVisible")
						{
							int metaId = Convert.ToInt32(reader["MetaId"]);
							if (_slDefinitions.ContainsKey(metaId))
							{
								return _slDefinitions[metaId].IsVisible == -1;
							}
							else
							{
								return false;
							}
						}

					}
					else if (ts.TableName == "Object")
					{
						if (col.ColumnName == "Origin")
						{
							// The ObjectId is the key; an object with no recorded origin gets
							// null.
							int metaId = Convert.ToInt32(reader["ObjectId"]);
							if (_slObjectIdToOrigin.ContainsKey(metaId))
							{

								return _slObjectIdToOrigin[metaId];
							}
							return null;
						}
					}
					else if (ts.TableName == "GeoObject")
					{
						//The different GeoObjectsDefs are different for smaller site versions
						//We need to mapp GeoObjects that has GeoObjectDef which is not included in these site versions .isf files
						//Missing GeoObjectDefs exist in existing locations 
						//The MetaId for those located in different locations are used 
						//The older missing def are missing backgroundsymbols
						if (col.ColumnName == "MetaId")
						{
							int metaId = Convert.ToInt32(reader["MetaId"]);
							if (_slGeoObjectMetaIdMapping.ContainsKey(metaId))
							{
								return _slGeoObjectMetaIdMapping[metaId];
							}
							return metaId;
						}
					}
					else if (ts.TableName == "GeoObjectDef")
					{
						if (col.ColumnName == "IsVisible")
						{
							int metaId = Convert.ToInt32(reader["MetaId"]);
							if (_slDefinitions.ContainsKey(metaId))
							{
								return _slDefinitions[metaId].IsVisible == -1;
							}
							else
							{
								return 0;
							}
						}
						//The different GeoObjectsDefs are different for smaller site versions
						if (col.ColumnName == "Code")
						{
							// Codes are remapped the same way as in the ValueFunction Type case
							// and in BuilSymbolDefinitions, so a mapping of 7 to 3 turns a stored
							// 7 into 3 everywhere.
							int code = Convert.ToInt32(reader["Code"]);
							if (_slGeoObjectTypeCodeMapping.ContainsKey(code))
							{
								return _slGeoObjectTypeCodeMapping[code];
							}
							else
							{
								return code;
							}
						}
					}
					else if (ts.TableName == "GeoObjectRule")
					{
						if (col.ColumnName == "GeoObjDefId")
						{
							// Rules are remapped with the same MetaId map as GeoObject.MetaId, so
							// they point at the same GeoObjectDefs as the objects.
							int geoObjDefId = Convert.ToInt32(reader["GeoObjDefId"]);
							if (_slGeoObjectMetaIdMapping.ContainsKey(geoObjDefId))
							{
								return _slGeoObjectMetaIdMapping[geoObjDefId];
							}
							else
							{
								return geoObjDefId;
							}
						}
					}
					break;
			}
			return null;
		}

		/// <summary>
		/// Reshapes each source table schema for the target: drops columns, adds columns with their
		/// value source, turns flag columns into booleans, renames Id to PublicId and Symbol to
		/// SymbolDef, adds row filters, and marks some tables to be left out. An expected source
		/// column that is missing throws an ApplicationException, which ends ConvertDb in its outer
		/// catch.
		/// </summary>
		private void UpdateTableSchemas(ref List<TableSchema> tables)
		{
			ColumnSchema col;
			foreach (var ts in tables)
			{
				if (ts.TableName == "Attribute")
				{
					// MetaId IS NULL is tested separately because NULL NOT IN (...) is not true in
					// SQL, so attributes without a definition would otherwise be dropped.
					ts.FilterSql = "MetaId IS NULL OR MetaId NOT IN (select MetaId from AttributeDef where MultipleAllowed = -1)";
				}
				else if (ts.TableName == "AttributeValue")
				{
					col = FindColumn(ts, "Value");
					if (col == null)
						throw new ApplicationException("Could not find column \"Value\" in the \"AttributeValue\" table.");
					col.ColumnValueSource = ColumnValueSource.ValueFunction;
					// Values of multiple-allowed attributes are filtered out here, like their
					// Attribute rows, and are rebuilt after the copy by BuildMultipleAttributes.
					ts.FilterSql = "AttributeId NOT IN (select AttributeId from Attribute where MetaId IN (select MetaId from AttributeDef where MultipleAllowed = -1))";
				}
				else if (ts.TableName == "AttributeDef")
				{
					// ControlAttributeId and DefaultValue leave AttributeDef; they reappear on
					// AttributeMember, filled from maps keyed by AttributeDefId.
					MarkColumnForRemoval("ControlAttributeId", ts);
					MarkColumnForRemoval("DefaultValue", ts);
					col = FindColumn(ts, "NotNull");
					if (col == null)
						throw new ApplicationException("Could not find column \"NotNull\" in the \"AttributeDef\" table.");
					col.ColumnType = "boolean";
					col.ColumnValueSource = ColumnValueSource.ValueFunction;
					col.DefaultValue = "true";

					col = FindColumn(ts, "DataType");
					if (col == null)
						throw new ApplicationException("Could not find column \"DataType\" in the \"AttributeDef\" table.");
					col.ColumnValueSource = ColumnValueSource.ValueFunction;

					col = FindColumn(ts, "MultipleAllowed");
					if (col == null)
						throw new ApplicationException("Could not find column \"MultipleAllowed\" in the \"AttributeDef\" table.");
					col.ColumnType = "boolean";
					col.ColumnValueSource = ColumnValueSource.ValueFunction;

					col = FindColumn(ts, "FreeValueAllowed");
					if (col == null)
						throw new ApplicationException("Could not find column \"FreeValueAllowed\" in the \"AttributeDef\" table.");
					col.ColumnType = "boolean";
					col.ColumnValueSource = ColumnValueSource.ValueFunction;
				}
				else if (ts.TableName == "AttributeMember")
				{
					MarkColumnForRemoval("TriggersIsRegistered", ts);
					col = new ColumnSchema(ts, true, "IsVisible", "boolean");
					col.ColumnValueSource = ColumnValueSource.LockupTable;
					col.DefaultValue = "true";
					ts.Columns.Add(col);
					col = new ColumnSchema(ts, true, "ControlAttributeId", "int");
					col.ColumnValueSource = ColumnValueSource.LockupTable;
					ts.Columns.Add(col);
					col = new ColumnSchema(ts, true, "DefaultValue", "varchar");
					col.ColumnValueSource = ColumnValueSource.LockupTable;
					ts.Columns.Add(col);
				}
				else if (ts.TableName == "AlternativeMember")
				{
					col = new ColumnSchema(ts, true, "IsVisible", "boolean");
					col.DefaultValue = "true";
					ts.Columns.Add(col);
				}
				else if (ts.TableName == "Counter")
				{
					MarkColumnForRemoval("CounterId", ts);
				}
				else if (ts.TableName == "InfoGroupDef")
				{
					MarkColumnForRemoval("Label", ts);
					col = new ColumnSchema(ts, true, "IsVisible", "boolean");
					col.ColumnValueSource = ColumnValueSource.LockupTable;
					ts.Columns.Add(col);
					col = new ColumnSchema(ts, true, "InfoGroupOrder", "smallint");
					col.ColumnValueSource = ColumnValueSource.LockupTable;
					ts.Columns.Add(col);
				}
				else if (ts.TableName == "ObjectDef")
				{
					col = FindColumn(ts, "Id");
					if (col == null)
						throw new ApplicationException("Could not find column \"Id\" in the \"ObjectDef\" table.");
					col.NewColumnName = "PublicId";

					col = new ColumnSchema(ts, true, "IsVisible", "smallint");
					col.DefaultValue = "true";
					ts.Columns.Add(col);

					col = FindColumn(ts, "IsVisible");
					if (col == null)
						throw new ApplicationException("Could not find column \"IsVisible\" in the \"ObjectDef\" table.");
					col.ColumnType = "boolean";
					col.ColumnValueSource = ColumnValueSource.ValueFunction;

					col = FindColumn(ts, "IsVisible");
					if (col == null)
						throw new ApplicationException("Could not find column \"IsVisible\" in the \"ObjectDef\" table.");
					col.ColumnType = "boolean";
					col.ColumnValueSource = ColumnValueSource.ValueFunction;

					col = FindColumn(ts, "CanAddAttribute");
					if (col == null)
						throw new ApplicationException("Could not find column \"CanAddAttribute\" in the \"ObjectDef\" table.");
					col.ColumnType = "boolean";
					col.ColumnValueSource = ColumnValueSource.ValueFunction;
				}
				else if (ts.TableName == "RelationDef")
				{
					// The relation type text leaves RelationDef; RelationTypeDefId takes its
					// place, looked up from the type string in each source row.
					MarkColumnForRemoval("RelationType", ts);
					col = new ColumnSchema(ts, true, "Equal", "boolean");
					col.ColumnValueSource = ColumnValueSource.DefaultValue;
					col.IsNullable = false;
					col.DefaultValue = "false";
					ts.Columns.Add(col);

					col = new ColumnSchema(ts, true, "RelationTypeDefId", "int");
					col.ColumnValueSource = ColumnValueSource.LockupTable;
					ts.Columns.Add(col);
				}
				else if (ts.TableName == "RelationRule")
				{
					MarkColumnForRemoval("ParentOrder", ts);
					MarkColumnForRemoval("ChildOrder", ts);
					col = new ColumnSchema(ts, true, "RelCode", "varchar");
					col.ColumnValueSource = ColumnValueSource.ValueFunction;
					ts.Columns.Add(col);
					col = new ColumnSchema(ts, true, "IsVisible", "boolean");
					col.ColumnValueSource = ColumnValueSource.LockupTable;
					ts.Columns.Add(col);
				}
				else if (ts.TableName == "ClassDef")
				{
					// The added ClassDef columns are filled from the lookup maps; IsUserEditable
					// and GetHighId are non-null with false as default, and ShowAsObjectInfo stays
					// null.
					MarkColumnForRemoval("DefaultAttributeDefId", ts);

					//New colums not found in the .isf or .dbs file
					col = new ColumnSchema(ts, true, "IsUserEditable", "boolean");
					col.ColumnValueSource = ColumnValueSource.LockupTable;
					col.DefaultValue = "false";
					col.IsNullable = false;
					ts.Columns.Add(col);
					col = new ColumnSchema(ts, true, "GetHighId", "boolean");
					col.DefaultValue = "false";
					col.ColumnValueSource = ColumnValueSource.LockupTable;
					col.IsNullable = false;
					ts.Columns.Add(col);
					col = new ColumnSchema(ts, true, "ShowAsObjectInfo", "int");
					col.DefaultValue = null;
					col.IsNullable = true;
					ts.Columns.Add(col);
					col = new ColumnSchema(ts, true, "SubClassDesignatorId", "int");
					col.DefaultValue = null;
					col.ColumnValueSource = ColumnValueSource.LockupTable;
					col.IsNullable = true;
					ts.Columns.Add(col);
					col = new ColumnSchema(ts, true, "ClassOrder", "smallint");
					col.ColumnValueSource = ColumnValueSource.LockupTable;
					col.IsNullable = false;
					ts.Columns.Add(col);

					col = FindColumn(ts, "CanAddSubclass");
					if (col == null)
						throw new ApplicationException("Could not find column \"CanAddSubclass\" in the \"ClassDef\" table.");
					col.ColumnType = "boolean";
					col.ColumnValueSource = ColumnValueSource.ValueFunction;

					col = FindColumn(ts, "SpecialRegIsActive");
					if (col == null)
						throw new ApplicationException("Could not find column \"SpecialRegIsActive\" in the \"ClassDef\" table.");
					col.ColumnType = "boolean";
					col.ColumnValueSource = ColumnValueSource.ValueFunction;
				}
				else if (ts.TableName == "Definition")
				{
					// Visibility leaves Definition; it is read into _slDefinitions instead and
					// sets IsVisible on the ObjectDef, AttributeMember, RelationRule, InfoGroupDef
					// and GeoObjectDef rows.
					MarkColumnForRemoval("IsVisible", ts);

					col = FindColumn(ts, "Name");
					if (col == null)
						throw new ApplicationException("Could not find column \"Name\" in the \"Definition\" table.");
					col.ColumnValueSource = ColumnValueSource.ValueFunction;

					col = new ColumnSchema(ts, true, "IsSystemDefinition", "boolean");
					col.ColumnValueSource = ColumnValueSource.ValueFunction;
					col.IsNullable = false;
					ts.Columns.Add(col);
				}
				else if (ts.TableName == "Symbol")
				{
					ts.NewTableName = "SymbolDef";
					MarkColumnForRemoval("Type", ts);
					MarkColumnForRemoval("Context", ts);

					col = FindColumn(ts, "MetaId");
					if (col == null)
						throw new ApplicationException("Could not find column \"MetaId\" in the \"Symbol\" table.");
					col.ColumnValueSource = ColumnValueSource.LockupTable;

					col = FindColumn(ts, "SymbolSize");
					if (col == null)
						throw new ApplicationException("Could not find column \"SymbolSize\" in the \"Symbol\" table.");
					col.ColumnType = "float";
					col = FindColumn(ts, "SymbolIndex");
					if (col == null)
						throw new ApplicationException("Could not find column \"SymbolIndex\" in the \"Symbol\" table.");
					col.ColumnValueSource = ColumnValueSource.ValueFunction;
					col = new ColumnSchema(ts, true, "ClassId", "int");
					col.ColumnValueSource = ColumnValueSource.LockupTable;
					col.IsNullable = false;
					ts.Columns.Add(col);
					col = new ColumnSchema(ts, true, "GeoDefId", "int");
					col.ColumnValueSource = ColumnValueSource.LockupTable;
					col.IsNullable = false;
					ts.Columns.Add(col);
					col = new ColumnSchema(ts, true, "Code", "char");
					col.CharLength = 1;
					ts.Columns.Add(col);
					col = new ColumnSchema(ts, true, "Color", "int");
					col.ColumnValueSource = ColumnValueSource.LockupTable;
					col.IsNullable = false;
					ts.Columns.Add(col);
					col = new ColumnSchema(ts, true, "Type", "varchar");
					col.ColumnValueSource = ColumnValueSource.LockupTable;
					col.IsNullable = false;
					ts.Columns.Add(col);
					col = new ColumnSchema(ts, true, "BorderWidth", "int");
					col.ColumnValueSource = ColumnValueSource.DefaultValue;
					col.DefaultValue = null;
					col.IsNullable = true;
					ts.Columns.Add(col);
					col = new ColumnSchema(ts, true, "BorderColor", "int");
					col.ColumnValueSource = ColumnValueSource.DefaultValue;
					col.DefaultValue = null;
					col.IsNullable = true;
					ts.Columns.Add(col);
				}
				else if (ts.TableName == "GeoObject")
				{
					// ShapeId and MeasurementJobId do not go to the target; geometry is attached
					// later through the ShapeId map read from the source, and SymbolId is filled
					// later by SetSymbolIdForGeoObjects.
					MarkColumnForRemoval("MeasurementJobId", ts);
					MarkColumnForRemoval("ShapeId", ts);
					col = new ColumnSchema(ts, true, "SymbolId", "int");
					col.ColumnValueSource = ColumnValueSource.DefaultValue;
					col.IsNullable = true;
					col.DefaultValue = null;
					ts.Columns.Add(col);
					col = FindColumn(ts, "MetaId");
					if (col == null)
						throw new ApplicationException("Could not find column \"MetaId\" in the \"GeoObject\" table.");
					col.ColumnValueSource = ColumnValueSource.LockupTable;
				}
				else if (ts.TableName == "GeoObjectDef")
				{
					col = new ColumnSchema(ts, true, "IsVisible", "boolean");
					col.DefaultValue = "true";
					col.ColumnValueSource = ColumnValueSource.LockupTable;
					ts.Columns.Add(col);

					col = FindColumn(ts, "Type");
					if (col == null)
						throw new ApplicationException("Could not find column \"Type\" in the \"GeoObjectDef\" table.");
					col.ColumnValueSource = ColumnValueSource.ValueFunction;

					col = FindColumn(ts, "Code");
					if (col == null)
						throw new ApplicationException("Could not find column \"Code\" in the \"GeoObjectDef\" table.");
					col.ColumnValueSource = ColumnValueSource.LockupTable;
				}
				else if (ts.TableName == "GeoObjectRule")
				{
					col = FindColumn(ts, "GeoObjDefId");
					if (col == null)
						throw new ApplicationException("Could not find column \"GeoObjDefId\" in the \"GeoObjectRule\" table.");
					col.ColumnValueSource = ColumnValueSource.LockupTable;
				}
				else if (ts.TableName == "Object")
				{
					MarkColumnForRemoval("IsRegistered", ts);
					col = FindColumn(ts, "Id");
					if (col == null)
						throw new ApplicationException("Could not find column \"Id\" in the \"Object\" table.");
					col.NewColumnName = "PublicId";

					col = new ColumnSchema(ts, true, "Origin", "int");
					col.ColumnValueSource = ColumnValueSource.LockupTable;
					col.DefaultValue = null;
					col.IsNullable = true;
					ts.Columns.Add(col);

					// The target column name differs only in case; quoted PostgreSQL identifiers
					// are case-sensitive, so the rename matters.
					col = FindColumn(ts, "SubClassid");
					if (col == null)
						throw new ApplicationException("Could not find column \"SubClassid\" in the \"Object\" table.");
					col.NewColumnName = "SubClassId";
				}
				else if (ts.TableName == "DeletedObject")
				{
					col = new ColumnSchema(ts, true, "ObjectId", "int");
					col.ColumnValueSource = ColumnValueSource.LockupTable;
					col.IsNullable = false;
					ts.Columns.Add(col);
				}
				else if (ts.TableName == "SubClassDef")
				{
					MarkColumnForRemoval("IsInUse", ts);
				}
				else if (ts.TableName == "ValidationRule"
						|| ts.TableName == "ViewAttributeRule"
						|| ts.TableName == "ViewDef"
						|| ts.TableName == "QueryDef"
						|| ts.TableName == "ViewAttribute"
				)
				{
					// These tables are not copied to the new database.
					ts.ToBeRemoved = true;
				}
			}
		}

		/// <summary>
		/// Does nothing when the system definitions already map an ImportFile class. Otherwise
		/// creates it, using the GeoObject class's InfoGroupDef, with five subclasses and survey
		/// date, time, RMS error and file creator attributes, and connects the existing coordinate
		/// system attribute to the survey and raster subclasses. All entities are saved in one
		/// transaction, and the system definition mappings are added only after the commit; on
		/// failure the transaction is rolled back and the exception rethrown.
		/// </summary>
		private static void AddImportFileClass(DbSession session, int versionReferenceId)
		{
			IDbTransaction transaction = null;
			try
			{
				var classImportFile = session.DbFacade.Get<ClassDef>(session.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassImportFileMetaId));
				if (classImportFile != null)
				{
					//There already exists an intrasis.id.system.database.ImportFile class in the database
					//No need to create it again
					return;
				}

				IMetaDAO metaDAO = session.DbFacade.MetaDAO;
				var versionReference = session.DbFacade.Get<VersionReference>(versionReferenceId);
				var infoGroupDef = session.DbFacade.Get<ClassDef>(session.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassGeoObjectMetaId)).InfoGroupDef;

				transaction = session.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
				classImportFile = metaDAO.CreateClassDef(SystemDefinitions.ClassImportFile, "", infoGroupDef, versionReference) as ClassDef;
				classImportFile.IsUserEditable = false;
				classImportFile.ObjectDef.Color = ImgUtils.ColorToDbColorValue(Colors.YellowGreen);
 				classImportFile.ObjectDef.Definition.IsSystemDefinition = true;
				classImportFile.ObjectDef.Definition.Description = "ImportFile Class, base class for import files";
				// The class's public id is set to its own MetaId.
				classImportFile.ObjectDef.PublicId = classImportFile.ObjectDef.MetaId;
				SubClassDef subClassImportFileSurvey = metaDAO.CreateSubClassDef(SystemDefinitions.SubClassSurvey, "", classImportFile, versionReference) as SubClassDef;
				subClassImportFileSurvey.ObjectDef.Definition.IsSystemDefinition = true;
				subClassImportFileSurvey.ObjectDef.Definition.Description = "Survey ImportFile Class";
				SubClassDef subClassImportFileObject = metaDAO.CreateSubClassDef(SystemDefinitions.SubClassObject, "", classImportFile, versionReference) as SubClassDef;
				subClassImportFileObject.ObjectDef.Definition.IsSystemDefinition = true;
				subClassImportFileObject.ObjectDef.Definition.Description = "Object ImportFile Class";
				SubClassDef subClassImportFileRaster = metaDAO.CreateSubClassDef(SystemDefinitions.SubClassRaster, "", classImportFile, versionReference) as SubClassDef;
				subClassImportFileRaster.ObjectDef.Definition.IsSystemDefinition = true;
				subClassImportFileRaster.ObjectDef.Definition.Description = "Raster ImportFile Class";
				SubClassDef subClassImportFileDocument = metaDAO.CreateSubClassDef(SystemDefinitions.SubClassDocument, "", classImportFile, versionReference) as SubClassDef;
				subClassImportFileDocument.ObjectDef.Definition.IsSystemDefinition = true;
				subClassImportFileDocument.ObjectDef.Definition.Description = "Document ImportFile Class";
				SubClassDef subClassImportFileSession = metaDAO.CreateSubClassDef(SystemDefinitions.SubClassSession, "", classImportFile, versionReference) as SubClassDef;
				subClassImportFileSession.ObjectDef.Definition.IsSystemDefinition = true;
				subClassImportFileSession.ObjectDef.Definition.Description = "Session ImportFile Class";

				var attrSurveyDate = metaDAO.CreateAttributeDef(SystemDefinitions.AttributeSurveyDate, SystemDefinitions.AttributeSurveyDate, versionReference) as AttributeDef;
				attrSurveyDate.ZentafenDataType = ZentafenDataType.Date;
				attrSurveyDate.FreeValueAllowed = true;
				attrSurveyDate.MultipleAllowed = false;
				attrSurveyDate.Label = Strings.SurveyDate;
				attrSurveyDate.NotNull = true;
				attrSurveyDate.Unit = null;
				attrSurveyDate.Length = 10;
				attrSurveyDate.Definition.IsSystemDefinition = true;
				subClassImportFileSurvey.ObjectDef.ConnectAttributeDef(attrSurveyDate, true);


				var attrSurveyTime = metaDAO.CreateAttributeDef(SystemDefinitions.AttributeSurveyTime, SystemDefinitions.AttributeSurveyTime, versionReference) as AttributeDef;
				attrSurveyTime.ZentafenDataType = ZentafenDataType.String;
				attrSurveyTime.FreeValueAllowed = true;
				attrSurveyTime.MultipleAllowed = false;
				attrSurveyTime.Label = Strings.SurveyTime;
				attrSurveyTime.NotNull = true;
				attrSurveyTime.Unit = null;
				attrSurveyTime.Length = 10;
				attrSurveyTime.Definition.IsSystemDefinition = true;
				subClassImportFileSurvey.ObjectDef.ConnectAttributeDef(attrSurveyTime, true);

				var attrRmsError = metaDAO.CreateAttributeDef(SystemDefinitions.AttributeRMSError, SystemDefinitions.AttributeRMSError, versionReference) as AttributeDef;
				attrRmsError.ZentafenDataType = ZentafenDataType.Integer;
				attrRmsError.FreeValueAllowed = true;
				attrRmsError.MultipleAllowed = false;
				attrRmsError.Label = Strings.RMSError;
				attrRmsError.NotNull = false;
				attrRmsError.Unit = Strings.Meter;
				attrRmsError.Length = 15;
				attrRmsError.Definition.IsSystemDefinition = true;
				subClassImportFileSurvey.ObjectDef.ConnectAttributeDef(attrRmsError, true);

				var attrCoordSystem = session.DbFacade.Get<AttributeDef>(session.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeCoordinateSystemMetaId));
				subClassImportFileSurvey.ObjectDef.ConnectAttributeDef(attrCoordSystem, true);
				subClassImportFileRaster.ObjectDef.ConnectAttributeDef(attrCoordSystem, true);

				var attrFileCreator = metaDAO.CreateAttributeDef(SystemDefinitions.AttributeFileCreator, SystemDefinitions.AttributeFileCreator, versionReference) as AttributeDef;
				attrFileCreator.ZentafenDataType = ZentafenDataType.String;
				attrFileCreator.FreeValueAllowed = true;
				attrFileCreator.Label = "File creator";
				attrFileCreator.Length = 100;
				attrFileCreator.NotNull = false;
				attrFileCreator.Definition.IsSystemDefinition = true;
				classImportFile.ObjectDef.ConnectAttributeDef(attrFileCreator, true);

				session.DbFacade.SaveNewEntity(attrFileCreator, false);
				session.DbFacade.SaveNewEntity(classImportFile, false);
				session.DbFacade.SaveNewEntity(subClassImportFileSurvey, false);
				session.DbFacade.SaveNewEntity(subClassImportFileObject, false);
				session.DbFacade.SaveNewEntity(subClassImportFileRaster, false);
				session.DbFacade.SaveNewEntity(subClassImportFileDocument, false);
				session.DbFacade.SaveNewEntity(subClassImportFileSession, false);
				transaction.Commit();

				SysDefs.AddNewMapping(SystemDefinitions.ClassImportFileMetaId, classImportFile.MetaId);
				SysDefs.AddNewMapping(SystemDefinitions.AttributeSurveyDateMetaId, attrSurveyDate.MetaId);
				SysDefs.AddNewMapping(SystemDefinitions.AttributeSurveyTimeMetaId, attrSurveyTime.MetaId);
				SysDefs.AddNewMapping(SystemDefinitions.AttributeRMSErrorMetaId, attrRmsError.MetaId);
				SysDefs.AddNewMapping(SystemDefinitions.AttributeFileCreatorMetaId, attrFileCreator.MetaId);
				SysDefs.AddNewMapping(SystemDefinitions.SubClassSurveyMetaId, subClassImportFileSurvey.MetaId);
				SysDefs.AddNewMapping(SystemDefinitions.SubClassObjectMetaId, subClassImportFileObject.MetaId);
				SysDefs.AddNewMapping(SystemDefinitions.SubClassRasterMetaId, subClassImportFileRaster.MetaId);
				SysDefs.AddNewMapping(SystemDefinitions.SubClassDocumentMetaId, subClassImportFileDocument.MetaId);
				SysDefs.AddNewMapping(SystemDefinitions.SubClassSessionMetaId, subClassImportFileSession.MetaId);
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				if (transaction != null)
					transaction.Rollback();
				throw;
			}
		}

		/// <summary>
		/// Creates one BLOB thumbnail attribute and connects it to every class whose CanSaveBlobs
		/// is true, in a single transaction; its mapping is added only after the commit. A missing
		/// version reference throws before anything is created.
		/// </summary>
		private static void AddThumbnailAttribute(SessionBase session, int versionReferenceId)
		{
			IDbTransaction transaction = null;
			try
			{
				IMetaDAO metaDAO = session.DbFacade.MetaDAO;
				VersionReference versionReference = session.DbFacade.Get<VersionReference>(versionReferenceId);
				if (versionReference == null)
				{
					throw new ApplicationException(string.Format("Could not find VersionReference# {0}", versionReferenceId));
				}

				transaction = session.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
				AttributeDef attrThumbnail = metaDAO.CreateAttributeDef(SystemDefinitions.AttributeThumbnail, SystemDefinitions.AttributeThumbnail, versionReference) as AttributeDef;
				attrThumbnail.ZentafenDataType = ZentafenDataType.BLOB;
				attrThumbnail.FreeValueAllowed = true;
				attrThumbnail.NotNull = false;
				attrThumbnail.Definition.IsSystemDefinition = true;
				foreach (ClassDef classDef in session.DbFacade.ListEntitiesOfType<ClassDef>().Where(cd => cd.CanSaveBlobs))
				{
					classDef.ObjectDef.ConnectAttributeDef(attrThumbnail, true);
				}
				session.DbFacade.SaveNewEntity(attrThumbnail, false);
				transaction.Commit();
				SysDefs.AddNewMapping(SystemDefinitions.AttributeThumbnailMetaId, attrThumbnail.MetaId);
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				if (transaction != null)
					transaction.Rollback();
				throw;
			}
		}

		/// <summary>
		/// Points each attribute whose binary value has a MIME type starting with image/ at the
		/// thumbnail attribute, so image/jpeg matches and application/pdf does not. It needs the
		/// thumbnail mapping, so it must run after AddThumbnailAttribute.
		/// </summary>
		private static void MakeAllImagesThumbnails(ISysDefs sysDefs, PgDbManager dbMgr)
		{
			try
			{
				var metaId = sysDefs.GetMetaId(SystemDefinitions.AttributeThumbnailMetaId);
				dbMgr.ExecuteNonQuery(
					"UPDATE \"Attribute\" SET \"MetaId\" = {0} WHERE \"AttributeId\" IN (SELECT \"AttributeId\" FROM \"BinaryAttributeValue\" WHERE \"MimeType\" LIKE 'image/%');",
					metaId);
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// M and ZM variants map to the same type as the plain shape; a null shape and any type not
		/// listed give NotSet.
		/// </summary>
		private static GeoObjectType ShapeTypeToGeoObjectType(ShapeGeometryType shapeGeometryType)
		{
			switch (shapeGeometryType)
			{
				case ShapeGeometryType.NullShape:
					break;
				case ShapeGeometryType.Point:
				case ShapeGeometryType.PointZM:
				case ShapeGeometryType.PointM:
					return GeoObjectType.Point;
				case ShapeGeometryType.MultiPoint:
				case ShapeGeometryType.MultiPointZM:
				case ShapeGeometryType.MultiPointM:
					return GeoObjectType.Multipoint;
				case ShapeGeometryType.Polygon:
				case ShapeGeometryType.PolygonZM:
				case ShapeGeometryType.PolygonM:
					return GeoObjectType.Polygon;
				case ShapeGeometryType.LineString:
				case ShapeGeometryType.LineStringZM:
				case ShapeGeometryType.LineStringM:
					return GeoObjectType.Polyline;
			}
			return GeoObjectType.NotSet;
		}

		/// <summary>
		/// Writes HorizontalSrid, which ConvertDb may have filled by its search, and VerticalSrid
		/// as set by the caller onto the system object. With no system object nothing is written
		/// but the transaction is still committed; a failure rolls back and rethrows.
		/// </summary>
		private void SetCoordSystems(DbSession session)
		{
			IDbTransaction transaction = session.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
			try
			{
				IObject systemObject = session.DbFacade.GetSystemObject();
				if(systemObject != null)
				{
					session.DbFacade.DataDAO.SetAttributeValue(systemObject, SystemDefinitions.AttributeCoordinateSystemMetaId, HorizontalSrid, AttributeHandling.SetSystemValue);
					session.DbFacade.DataDAO.SetAttributeValue(systemObject, SystemDefinitions.AttributeHeightSystemMetaId, VerticalSrid, AttributeHandling.SetSystemValue);
				}
				transaction.Commit();
			}
			catch (Exception)
			{
				transaction.Rollback();
				throw;
			}
		}

		/// <summary>
		/// Returns the first column whose name matches exactly, with case, or null when none does.
		/// </summary>
		private static ColumnSchema FindColumn(TableSchema ts, string columnName)
		{
			foreach (var col in ts.Columns)
			{
				if (col.ColumnName == columnName)
				{
					return col;
				}
			}

			return null;

		}
		/// <summary>
		/// Translates a source symbol index into the target index per geometry type; lines and
		/// unknown types keep the index. For a point with index 2 it builds a character marker
		/// SymbolDef sized two above the source size, or 5 when the size is null, so size 6 gives
		/// 8, and returns -5; callers then write the SymbolDef's own fields. For boundary index 1
		/// the fill colour moves to a one-wide border and the fill colour becomes -1; indexes 8 to
		/// 10 become 0.
		/// </summary>
		private static int MapObjectsSymbolToAoSymbol(int symbolIndex, int? size, string type, ref int? color, out int? borderColor, out int? borderWidth, ref SymbolDef symbolDef)
		{
			borderColor = null;
			borderWidth = null;
			string strType = type.ToLower();
			switch (strType)
			{
				case "point":
					//PointMarkerCombobox : 
					// SymbolIndex 0 = SimpleMarker-Cycle
					// SymbolIndex 1 = SimpleMarker-Square
					// SymbolIndex 2 = CharacterMarker-Wingdings
					// SymbolIndex 3 = CharacterMarker-Wingdings2
					switch (symbolIndex)
					{
						case 0:
							return 0;
						case 1:
							return 1;
						case 2:
							symbolDef = MetaDAO.CreateSymbolDefInternal(color.GetValueOrDefault(), size + 2 ?? 5, 35) as SymbolDef;
							symbolDef.Font = "ESRI Default Marker";
							symbolDef.Type = SymbolDef.TypeName_CharacterMarkerSymbol;
							return -5;
						case 3:
							return 2;
						default:
							return symbolIndex;
					}
				case "line":
					//LineMarkerCombobox : 
					// SymbolIndex 0 = SimpleLineSymbol-SolidLine
					// SymbolIndex 1 = SimpleLineSymbol-DashDotDotLine
					// SymbolIndex 2 = SimpleLineSymbol-DashDotLine
					// SymbolIndex 3 = SimpleLineSymbol-DashLine
					// SymbolIndex 4 = SimpleLineSymbol-DotLine
					switch (symbolIndex)
					{
						case 0:
							return 0;
						case 1:
							return 1;
						case 2:
							return 2;
						case 3:
							return 3;
						case 4:
							return 4;
						default:
							return symbolIndex;
					}
				case "boundary":
					//PolygonMarkerCombobox : 
					//SymbolIndex 0 = SimpleFillSymbol-Solid
					//SymbolIndex 1 = SimpleFillSymbol-UniformDiagonalFill
					//SymbolIndex 2 = SimpleFillSymbol-WideUpwardDiagonalFill
					//SymbolIndex 3 = SimpleFillSymbol-BackwardDiagonalFill
					//SymbolIndex 4 = SimpleFillSymbol-CrossFill
					//SymbolIndex 5 = SimpleFillSymbol-DiagonalCrossFill
					//SymbolIndex 6 = SimpleFillSymbol-LightVerticalFill
					//SymbolIndex 7 = SimpleFillSymbol-UniformHorizontalFill
					//SymbolIndex 8 = SimpleFillSymbol-Null
					//SymbolIndex 9 = SimpleLineSymbol-SolidLine
					//SymbolIndex 10 = SimpleLineSymbol-DashDotDotLine
					switch (symbolIndex)
					{
						case 0:
							return 0;
						case 1:
							borderColor = color;
							borderWidth = 1;
							color = -1;
							return 1;
						case 2:
							return 2;
						case 3:
							return 3;
						case 4:
							return 4;
						case 5:
							return 5;
						case 6:
							return 6;
						case 7:
							return 7;
						case 8: //Null
						case 9:
						case 10:
							return 0;
						default:
							return symbolIndex;
					}
				default:
					return symbolIndex;
			}
		}

		/// <summary>
		/// Turns the site's intrasis.ism layer list into a visible MapBackground.xml in the same
		/// Gisdata folder. Layer paths under the site path, compared without case, become bare file
		/// names. A missing .ism file means nothing to do, and errors only go to the debug log.
		/// </summary>
		private static void ConvertIntrasisMapFile(IdfFile idfFile)
		{
			try
			{
				var path = Path.Combine(idfFile.SitePath, "Gisdata", "intrasis.ism");
				if (!File.Exists(path))
				{
					return;
				}
				var ismFile = new IsmFile(path);
				var mapBg = new MapBackground();
				mapBg.Visible = true;
				foreach (var layer in ismFile.Layers)
				{
					var mapLayer = layer.Clone();
					if (mapLayer.FileName.ToLower().StartsWith(idfFile.SitePath.ToLower()))
					{
						mapLayer.FileName = Path.GetFileName(mapLayer.FileName);
					}
					mapBg.Layers.Add(mapLayer);
				}
				mapBg.FileName = Path.Combine(idfFile.SitePath, "Gisdata", "MapBackground.xml");
				mapBg.Save();
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		/// <summary>
		/// Copies the source site's folders into the new site folder by name, in any case: image
		/// and measure go through CopyDocuments, some known folders get fixed names, geodata,
		/// backup and database are left out, and any other folder is copied under its own name.
		/// Files at the top level are then copied without recursion, leaving out intrasis.isf.
		/// File.Copy does not overwrite, so an existing target file throws, and errors are
		/// rethrown.
		/// </summary>
		private int CopyFiles(string sitePath)
		{
			try
			{
				int nNoOfFilesCopied = 0;
				var sourceDirInfo = new DirectoryInfo(sitePath);
				var targetDirInfo = new DirectoryInfo(Path.Combine(TargetDirectory, DatabaseName));
				var folders = sourceDirInfo.GetDirectories();
				foreach (DirectoryInfo tmpDirInfo in folders)
				{
					DirectoryInfo targetDir =  null;
					switch (tmpDirInfo.Name.ToLower())
					{
						case "image":
						case "measure":
							nNoOfFilesCopied += CopyDocuments(tmpDirInfo, targetDirInfo);
							break;
						case "gisdata":
							targetDir = new DirectoryInfo(Path.Combine(targetDirInfo.FullName, "Gisdata"));
							break;
						case "import":
							targetDir = new DirectoryInfo(Path.Combine(targetDirInfo.FullName, "Import"));
							break;
						case "export":
							targetDir = new DirectoryInfo(Path.Combine(targetDirInfo.FullName, "Export"));
							break;
						case "temp":
							targetDir = new DirectoryInfo(Path.Combine(targetDirInfo.FullName, "Temp"));
							break;
						case "text":
							targetDir = new DirectoryInfo(Path.Combine(targetDirInfo.FullName, "Text"));
							break;
						case "geodata":
							break;
						case "backup":
							break;
						case "database":
							break;
						default:
							targetDir = new DirectoryInfo(Path.Combine(targetDirInfo.FullName, tmpDirInfo.Name));
							break;
					}
					if (targetDir!= null)
					{
						nNoOfFilesCopied += CopyFromTo(tmpDirInfo, targetDir, null, true);
					}
				}
				var ignoreInfo = new SortedList<string, bool>();
				ignoreInfo.Add("intrasis.isf", true);
				nNoOfFilesCopied += CopyFromTo(sourceDirInfo, targetDirInfo, ignoreInfo, false);
				return nNoOfFilesCopied;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Chooses one target folder for the whole source folder: the class name of the first
		/// object that has an attribute value equal to one of the file names, compared lowercased,
		/// or else the source folder's own name. For example, an image folder whose pit1.jpg is a
		/// value on an object of class Photo goes to File data\Document\Photo. Failures on single
		/// files or subfolders are logged and the copy goes on.
		/// </summary>
		private int CopyDocuments(DirectoryInfo sourceDirInfo, DirectoryInfo targetDirInfo)
		{
			int count = 0;
			FileInfo[] fileInfos = sourceDirInfo.GetFiles();
			string def = null;
			try
			{
				foreach (var fi in fileInfos)
				{
					var reader = _dbMgr.ExecuteReader("SELECT d.\"Name\" FROM \"Definition\" d " +
						"JOIN \"Object\" o ON o.\"ClassId\" = d.\"MetaId\" " +
						"JOIN \"Attribute\" a ON o.\"ObjectId\" = a.\"ObjectId\" " +
						"JOIN \"AttributeValue\" av ON a.\"AttributeId\" = av.\"AttributeId\" " +
						"WHERE lower(\"Value\") = '{0}' LIMIT 1", fi.Name.ToLower().Replace("'", "''"));
					if (reader.Read())
					{
						def = reader["Name"].ToString();
					}
					reader.Close();
					reader.Dispose();
					if (!string.IsNullOrEmpty(def))
					{
						break;
					}
				}
			}
			catch (Exception ex)
			{
				ProgressLog(ProgressEventType.FatalError, ex.ToString());
				ErrorMessage = "Unknown error in conversion: " + ex.Message;
			}
			if(string.IsNullOrEmpty(def))
			{
				def = sourceDirInfo.Name;
			}
			var dt = new DirectoryInfo(Path.Combine(targetDirInfo.FullName, "File data\\Document", def));
			if(fileInfos.Length > 0)
			{
				//If there is no files copied we don't create the directory
				dt.Create();
			}
			foreach (var fi in fileInfos)
			{
				try
				{
					string targetPath = Path.Combine(dt.FullName, fi.Name);
					File.Copy(fi.FullName, targetPath);
					_logger.Log("File: {0} copied", fi.FullName);
					count++;
				}
				catch (Exception ex)
				{
					ProgressLog(ProgressEventType.FatalError, ex.ToString());
					ErrorMessage = "Unknown error in conversion: " + ex.Message;
				}
			}
			DirectoryInfo[] subDirs = sourceDirInfo.GetDirectories();
			if (!subDirs.Any())
			{
				return count;
			}
			if (!dt.Exists)
			{
				dt.Create();
			}
			foreach (var subDirInfo in subDirs)
			{
				try
				{
					var subDikTarget = dt.CreateSubdirectory(subDirInfo.Name);
					if (!subDikTarget.Exists)
						subDikTarget.Create();
					count += CopyFromTo(subDirInfo, subDikTarget, null, true);
				}
				catch (Exception ex)
				{
					ProgressLog(ProgressEventType.FatalError, ex.ToString());
					ErrorMessage = "Unknown error in conversion: " + ex.Message;
				}

			}
			return count;
		}

		/// <summary>
		/// Creates the target when needed and copies each file whose lowercased name is not in the
		/// ignore list; with copySubDirs it recurses into each subfolder with the same list.
		/// Returns the number of files copied.
		/// </summary>
		private int CopyFromTo(DirectoryInfo sourceDirInfo, DirectoryInfo targetDirInfo, SortedList<string, bool> slIgnoreFiles, bool copySubDirs)
		{
			int count = 0;
			if (!targetDirInfo.Exists)
			{
				targetDirInfo.Create();
			}
			foreach (var fi in sourceDirInfo.GetFiles())
			{
				if (slIgnoreFiles == null || !slIgnoreFiles.ContainsKey(fi.Name.ToLower()))
				{

					string targetPath = Path.Combine(targetDirInfo.FullName, fi.Name);
					File.Copy(fi.FullName, targetPath);
					_logger.Log("File: {0} copied", fi.FullName);
					count++;
				}
			}
			if (!copySubDirs)
			{
				return count;
			}
			foreach (var subDirInfo in sourceDirInfo.GetDirectories())
			{
				DirectoryInfo subDikTarget = targetDirInfo.CreateSubdirectory(subDirInfo.Name);
				count += CopyFromTo(subDirInfo, subDikTarget, slIgnoreFiles, copySubDirs);
			}
			return count;
		}

		/// <summary>
		/// Subscribers to ProgressEvent are told first; the message then goes to the log file, or
		/// to the debug log once the logger has been closed and cleared.
		/// </summary>
		private void ProgressLog(ProgressEventType eventType, string format, params object[] args)
		{
			if (ProgressEvent != null)
			{
				ProgressEvent(eventType, format, args);
			}
			if (_logger != null)
			{
				_logger.Log(format, args);
			} else
			{
				Kernel32.DebugLog(format, args);
			}
		}

		/// <summary>
		/// Marks only the first column with that exact name; a name that is not found changes
		/// nothing.
		/// </summary>
		private void MarkColumnForRemoval(string columnName, TableSchema ts)
		{
			foreach (var col in ts.Columns.Where(col => col.ColumnName == columnName))
			{
				col.ToBeRemoved = true;
				return;
			}
		}

		/// <summary>
		/// A table passes when either its source name or its new name, lowercased, is in the list
		/// loaded from the IntrasisTables resource.
		/// </summary>
		private bool IsIntrasisTable(TableSchema ts)
		{
			return (!string.IsNullOrWhiteSpace(ts.TableName) && _slIntrasisTables.ContainsKey(ts.TableName.ToLower()))
				|| (!string.IsNullOrWhiteSpace(ts.NewTableName) && _slIntrasisTables.ContainsKey(ts.NewTableName.ToLower()));
		}

		/// <summary>
		/// One table name per line, stored lowercased with its line position as the value. Reading
		/// stops at the first blank line, and a repeated name makes Add throw.
		/// </summary>
		private static SortedList<string, int> LoadIntrasisTables()
		{
			var mapping = new SortedList<string, int>();
			TextReader reader = new StringReader(Resources.IntrasisTables);
			string line;

			while (!string.IsNullOrWhiteSpace(line = reader.ReadLine()))
			{
				mapping.Add(line.ToLower(), mapping.Count);
			}
			return mapping;
		}
		#endregion

		/// <summary>
		/// Closes both managers and the logger and clears each field, so a second call does
		/// nothing; the log text is kept in _logTextCache before the logger is closed.
		/// </summary>
		public void Close()
		{
			if (_dbMgr != null)
			{
				_dbMgr.Close();
				_dbMgr = null;
			}
			if (_sqlDbMgr != null)
			{
				_sqlDbMgr.Close();
				_sqlDbMgr = null;
			}
			if (_logger != null)
			{
				_logTextCache = _logger.GetText();
				_logger.Close(false);
				_logger = null;
			}
		}

		public string GetLogText()
		{
			// Close keeps the text, so it can still be read after the run.
			return _logTextCache ?? _logger.GetText();
		}

		/// <summary>
		/// Needs the logger still open, that is before Close has run.
		/// </summary>
		public void CacheLogText() 
		{
			_logTextCache = _logger.GetText();
		}

		#region Public properties
		public IsfFile IsfFile { get; set; }

		public string TargetDirectory { get; set; }

		public string DatabaseName { get; private set; }

		/// <summary>
		/// Above this count, M-value errors go only to the log file.
		/// </summary>
		public int MaxMValueDetailedErrors { get; set; }

		public NpgsqlConnectionStringBuilder ConnectionStringBuilder { get; set; }

		/// <summary>
		/// Zero lets ConvertDb search for the SRID from the site's coordinate system text and store
		/// the result here.
		/// </summary>
		public int HorizontalSrid { get; set; }
		public int VerticalSrid { get; set; }

		public string ErrorMessage { get; set; }
		#endregion

		#region Private fields
		private PgDbManager _dbMgr;
		private SqlDbManger _sqlDbMgr;
		/// <summary>
		/// Filled on first use by GetGeoObjectMetaId.
		/// </summary>
		SortedList<Zentafen.Db.Common.GeoObjectType, int> _slGeoObjectDefToMetaId;
		readonly SortedList<string, string> slTablesWithIsVisible;
		private DirectoryInfo _dbDirInfo;
		#endregion

		#region Private properties
		/// <summary>
		/// Lowercased Intrasis table names with their line position in the resource.
		/// </summary>
		private readonly SortedList<string, int> _slIntrasisTables;
		private SortedList<string, TableRowSkipInfo> _slTableRowsToSkip;
		private SortedList<string, int> _slRelationTypes;
		private SortedList<int, Definition> _slDefinitions;
		private SortedList<int, int> _slAttributeDefCtrlAttrId;
		private SortedList<int, string> _slAttributeDefDefaultvalue;
		private SortedList<int, int> _lsMetaIdToColors;
		private SortedList<int, int> _lsObjDefToGeoObjDef; //Used as geoObjDef (symbtype) to objDef (class) map for building symboltable.
		private SortedList<int, int> _lsSymbolDef2DefinitionMetaId; 
		private SortedList<int, int> _slInfoGroupOrderNo;
		private SortedList<int, int> _slObjectIdToOrigin;
		private SortedList<int, int> _slGeoObjectTypeCodeMapping;
		/// <summary>
		/// Maps GeoObjectDef MetaIds in the source onto the MetaIds used in the target; applied to
		/// GeoObject, GeoObjectRule, symbols and symbol ids alike.
		/// </summary>
		private SortedList<int, int> _slGeoObjectMetaIdMapping;
		private SortedList<int, SymbolType> _slGeoObjectIdSymbolType;
		private SortedList<int, int> _slClassDefClassOrder;
		private SortedList<int, int> _slIsNotUserEditableClassDefs;
		private SortedList<int, string> _slInfoGroupDefNames;
		private SortedList<int, string> _slGeoObjectDefNames;
		/// <summary>
		/// Source ShapeId to GeoObject ObjectId, used to attach shapefile geometry to copied rows.
		/// </summary>
		private SortedList<int, int> _slShapeId2GeoObjectId;
		private SortedList<int, SymbolType> _slSymbolIdToType;
		/// <summary>
		/// Event times used by GetEventIdByDate to pick the nearest Event for a historic shape.
		/// </summary>
		private List<EventTime> _eventTimes;
		private SortedList<int, SubClassDesignatorAttrDef> _slClassIdToSubClassDesignator;
		private SortedList<int, SubClassDesignatorAttrDef> _slMetaIdToSubClassDesignator;
		private HashSet<int> _hsGetHighIdIsTrue;
		private HashSet<int> _hsDateAttributeIds;
		private HashSet<int> _hsLogDeleteAttributes; //Attributes that should not be copied to the converted site because they existed in old versons of Intrasis
		private HashSet<int> _hsMultipleAllowedMetaIds; //We need to call _dbMgr.BuildMultipleAttributes to split multiple-allowed-attributes into seperate attribiute rows in the attribiute table.
		private SortedList<int, int> _slMissingCounters; //Catches counters with no Events.
		private SortedList<string, int> _slCounterStartValues;
		private int _nVersionReferenceId;
		#endregion

		#region Fields
		/// <summary>
		/// Year taken from the earliest source Event, or the current year, used for dates written
		/// with only a day and month.
		/// </summary>
		private int _siteCreationYear;
		private FileLogger _logger;
		/// <summary>
		/// Holds the log text once the logger is closed, so GetLogText still works after a run.
		/// </summary>
		private string _logTextCache = null;
		#endregion

		#region Delegates
		public delegate void ProgressLogDelegate(ProgressEventType eventType, string format, params object[] args);
		#endregion

		#region Events
		/// <summary>
		/// Raised by ProgressLog for every progress message, before the message is written to the
		/// log.
		/// </summary>
		public event ProgressLogDelegate ProgressEvent;
		#endregion
	}
}
