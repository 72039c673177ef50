using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Project.Tables;
using Zentafen.Map;
using Zentafen.DataAccess;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using ProjectConversion = Zentafen.ProjectConversion;
using Zentafen.UIBase.Dialogs.Service;
using System.Data;
using System.Data.Common;
using System.Windows;

namespace Zentafen.Project {
	public class Converter {
		public static ZentafenProject LoadAndConvert(string oldProjectFile, IWspManager wspManager) {
			string movedIpfPath = null;
			try {
				var oldProject = ProjectConversion.Project.ZentafenProject.Load(oldProjectFile);
				if (oldProject == null)
					return null;

				if (oldProject.Version != null)
					Kernel32.DebugLog("{0}", oldProject.Version.Revision);

				// Do regular conversion.
				var zentafenProject = new ZentafenProject(Path.GetFileNameWithoutExtension(oldProjectFile));
				zentafenProject.CreationDate = oldProject.CreationDate;
				zentafenProject.Version = oldProject.Version;
				zentafenProject.DataFolder = oldProject.DataFolder;

				zentafenProject.DatabaseViewContent = oldProject.DatabaseViewContent.ConvertToNew();

				var idfFile = IdfFile.Load(zentafenProject.DatabaseViewContent.IdfFileName);

				var dbaSession = DbaSession.GetDbaSession(idfFile.BuildConnectionString(null, null, null), idfFile.FileName);

				var hsWksStrings = new HashSet<string>();

				foreach (var oldGisViewContent in oldProject.GISViewContents) {
					// Table bookkeeping is reset for each view, so table lookups from one view
					// never match tables from another.
					TableMgr.Clear();

					var gisViewContent = oldGisViewContent.ConvertToNew(dbaSession, idfFile.FileName);
					gisViewContent.ZentafenProject = zentafenProject;

					zentafenProject.GISViewContents.Add(gisViewContent);
				}

				// Make sure the workspace strings are up to date.
				foreach (var gisView in zentafenProject.GISViewContents) {
					foreach (var gisLayer in gisView.Layers) {
						// Check for summation layer and childrelations applied to a layer that has been cloned.
						var sumLayer = gisLayer.GISTable as SummationLayerTable;
						var childRelations = gisLayer.GISTable as ChildRelationsLayerTable;
						// Update the source layer references to the new workspaces that will be created.
						if (sumLayer != null) {
							// Each summation or child-relation source gets its own unique
							// workspace string. These are later used to create the workspaces in
							// UpdateMxdAfterConvert.
							sumLayer.Source.LayerDef.WksString = WorkspaceString.MakeUniqueWksString(null, oldProjectFile);
						}
						if (childRelations != null) {
							childRelations.Source.LayerDef.WksString = WorkspaceString.MakeUniqueWksString(null, oldProjectFile);
						}
					}
				}

				var parentDirectory = Path.GetDirectoryName(oldProjectFile);
				if (parentDirectory == null)
					throw new ApplicationException("Failed to extract directory path from ZentafenProject file path!");

				var projectFilename = Path.GetFileName(oldProjectFile);
				var ipfOldPath = Path.Combine(parentDirectory, "old_" + projectFilename);

				// The project file is moved to its "old_" backup before the converted project is
				// saved under the original name. The rollback below depends on this backup
				// existing. File.Move throws if an "old_" file is already there; the catch then
				// returns null before anything has been saved.
				File.Move(oldProjectFile, ipfOldPath);
				movedIpfPath = ipfOldPath;

				// Update the GisViewContents to reference the new copies of the
				// map files and grid layers.
				var mxdFiles = new SortedList<string, string>();

				var gisViewsToRemove = new List<GisViewContent>();

				foreach (var gisViewContent in zentafenProject.GISViewContents) {
					// Views with no map file are kept only if they still have layers or tables.
					// Empty ones are collected and removed after the loop.
					if (gisViewContent.MapFileName == null) {
						// Non-file based GISViewContent to be put here.
						if ((gisViewContent.Layers.Count == 0) && (gisViewContent.Tables.Count == 0)) {
							gisViewsToRemove.Add(gisViewContent);
						}
						continue;
					}

					// Get the filename, and construct a backup filename.
					projectFilename = Path.GetFileName(gisViewContent.MapFileName);
					if (projectFilename == null)
						throw new ApplicationException("Failed to extract the FileName from MapFileName!");

					// Copy the file to the IPF path, and add it to the list of ones we're backing up.
					var mxdPath = gisViewContent.MapFileName;
					var folder = Path.GetDirectoryName(mxdPath);
					// If the map file is outside the project folder, or no longer exists, the
					// project folder is used instead. For example, "D:\x\a.mxd" becomes "<project
					// folder>\a.mxd". The folder comparison is case-insensitive.
					if (string.Compare(parentDirectory, folder, StringComparison.CurrentCultureIgnoreCase) != 0 || !File.Exists(mxdPath)) {
						mxdPath = Path.Combine(parentDirectory, projectFilename);
					}
					var mxdOldPath = Path.Combine(parentDirectory, "old_" + projectFilename);

					// File.Copy throws if the "old_" copy already exists. SortedList.Add also
					// throws if two views resolve to the same map path. Either exception ends the
					// conversion through the outer catch.
					File.Copy(mxdPath, mxdOldPath);
					mxdFiles.Add(mxdPath, mxdOldPath);

					// Update the GisViewContent to reference the new path.
					gisViewContent.MapFileName = mxdPath;
				}

				//Remove extra gisviewcontents after iterating through - if we do while iterating, we get an exception as we are directly iterating through the list.
				foreach (var gisViewContent in gisViewsToRemove) {
					zentafenProject.GISViewContents.Remove(gisViewContent);
				}


				// Save over the changes to the current version of the project file
				// so that refresh will work.

				// Save the updated project.
				zentafenProject.SaveAs(dbaSession, oldProjectFile, false, null);

				// Reload the project so we can update it.
				zentafenProject = ZentafenProject.Load(oldProjectFile, false);

				// Update Mxd Files to have the correct workspace strings and symbols. Update grid layers too.
				string errorMessage;
				// On success the converted project is kept and the backups stay on disk. On
				// failure, the files are rolled back and null is returned.
				if (UpdateMxdAfterConvert(oldProjectFile, zentafenProject, hsWksStrings, wspManager, out errorMessage)) {
					DialogService.Instance.ShowMessageBox(null, Strings.TheZentafenProjectHasBeenConverted_TheOldProjectFileHasBeenSavedWithThePrefix_old_Added,
						Strings.ZentafenProjectHasBeenConverted, MessageBoxButton.OK, MessageBoxImage.Information);
				}
				else {
					var errmessage = string.Format(Strings.ProjectFileConversionFailedDuringMxdFileConversion_Error_0, errorMessage);
					DialogService.Instance.ShowMessageBox(null, errmessage, Strings.ProjectFileConversionFailed, MessageBoxButton.OK,
						MessageBoxImage.Error);
					// Rollback the conversion.
					File.Delete(oldProjectFile);
					File.Move(ipfOldPath, oldProjectFile);

					// Rollback all the old files.
					foreach (var mxdFile in mxdFiles.Where(mxdFile => File.Exists(mxdFile.Value))) {
						if (File.Exists(mxdFile.Key)) {
							File.Delete(mxdFile.Key);
						}
						File.Move(mxdFile.Value, mxdFile.Key);
					}
					return null;
				}
				return zentafenProject;
			}
			catch (Exception ex) {
				Kernel32.DebugLog(ex.ToString());
				if (movedIpfPath != null && File.Exists(movedIpfPath)) {
					try {
						if (File.Exists(oldProjectFile))
							File.Delete(oldProjectFile);
						File.Move(movedIpfPath, oldProjectFile);
					}
					catch (Exception rollbackEx) {
						Kernel32.DebugLog(rollbackEx.ToString());
					}
				}
				return null;
			}
		}

		/// <summary>
		/// This method will update the Mxd file after a conversion has occurred.
		/// It will update the mxd with the newly created workspaces.
		/// The WorkspaceString and the Symbol in the GISLayer will already be updated from the
		///		ConvertToNew method.
		/// </summary>
		/// <param name="ipfFileName"></param>
		/// <param name="newProject"></param>
		/// <param name="hsWksStrings"></param>
		/// <param name="wspManager"></param>
		/// <param name="errorMessage"></param>
		/// <returns></returns>
		public static bool UpdateMxdAfterConvert(string ipfFileName, ZentafenProject newProject, HashSet<string> hsWksStrings,
			IWspManager wspManager, out string errorMessage) {
			string mxdfile = null;
			errorMessage = null;

			try {
				var idfFile = newProject.DatabaseViewContent.IdfFile ?? IdfFile.Load(newProject.DatabaseViewContent.IdfFileName);
				var connStr = idfFile.BuildConnectionString(null, null, null);
				var gisDb = GisDb.GetGisDbForConnectionString(connStr);
				DbaSession dbaSess = null;

				// A workspace is created only for layers that have a LayerDef and a workspace
				// string, and only when the layer is a summation bottom layer or a child-relation
				// lines layer. All other layers are left unchanged.
				foreach (var gisView in newProject.GISViewContents) {
					//Create and update mxd workspaces.
					foreach (var gisLayer in gisView.Layers.Where(gisLayer => gisLayer.LayerDef != null && gisLayer.LayerDef.WksString != null)) {
						var sql = gisLayer.LayerDef.SpecialLayerQuery;
						bool isQuery;
						if (sql == SpecialLayerQuery.BottomLayersOfSummationLayer ||
							sql == SpecialLayerQuery.ChildRelationLinesLayer) {
							isQuery = true;
						}
						else {
							isQuery = false;
						}
						if (isQuery) {
							// One database session is opened lazily on the first query layer, then
							// shared by all later query layers.
							if (dbaSess == null) {
								dbaSess = DbaSession.GetDbaSession(connStr, idfFile.FileName);
							}
							gisLayer.SetDbSession(dbaSess);
							wspManager.CreateWorkspace(gisLayer.LayerDef.WksString, gisLayer.GISTable.Source.DataSourceInfo,
								connStr, gisLayer, gisLayer.GISTable, gisDb.Srid, gisLayer.LayerDef.GeometryType);
						}
					}
				}

				return true;
			}
			catch (Exception ex) {
				Kernel32.DebugLog(ex.ToString());
				errorMessage = string.Format("Mxdfile: \"{0}\" failed, Error: {1}", mxdfile, ex.ToString());
				return false;
			}
		}

		#region TableMgr

		/// <summary>
		/// Copies the field settings of a legacy table onto the new table model. The class and
		/// subclass ids come from the first storage id. All other storage ids are ignored.
		/// </summary>
		internal static void CloneGisTable(ProjectConversion.Tables.GISTable gisTable, GISTable targetTable, IDbSession dbSession) {
			// Set class and subclass id information from the old storage.
			if (gisTable is ProjectConversion.Tables.ZentafenGISTable) {
				var zentafenGISTable = (ProjectConversion.Tables.ZentafenGISTable)gisTable;
				switch (zentafenGISTable.ZentafenObjectTableType) {
					case ProjectConversion.Tables.ZentafenObjectTableType.Class:
						targetTable.Source.ClassId = zentafenGISTable.StorageIds.Count > 0 ? zentafenGISTable.StorageIds[0] : null;
						break;
					// For a subclass table, the class id is looked up through the subclass
					// definition. If that definition is not found, only SubClassId is set.
					case ProjectConversion.Tables.ZentafenObjectTableType.SubClass: {
							if (zentafenGISTable.StorageIds.Count > 0) {
								targetTable.Source.SubClassId = zentafenGISTable.StorageIds[0];
								var subClassDef = dbSession.DbFacade.Get<ISubClassDef>((int)targetTable.Source.SubClassId);
								if (subClassDef != null) {
									targetTable.Source.ClassId = subClassDef.Class.MetaId;
								}
							}
						}
						break;
				}
			}

			// Do the rest of conversion.
			var fileKeys = new ProjectConversion.Tables.TableFieldKeys(ProjectConversion.Tables.TableFieldKeyType.NewFormat);

			//We should have a Public Id field. If so don't add the GeoObjectId.
			var publicField = gisTable.StaticFields.Any(name => name == fileKeys.PublicId);

			targetTable.TableFieldProperties.BaseInitialization(dbSession, publicField, isGisLayerTable: true);

			// Legacy static names with no current counterpart get null from MakeTableField and are
			// skipped. Fields already created by base initialization are made visible directly.
			// Other fields go through SetIsVisibleOnOtherStaticField.
			foreach (var fldName in gisTable.StaticFields) {
				var fld = MakeTableField(fldName);
				if (fld != null) {
					var existfld = targetTable.TableFieldProperties.StaticFields.FirstOrDefault(f => f.Name == fld.Name);
					if (existfld != null) {
						existfld.IsVisible = true;
					}
					else {
						SetIsVisibleOnOtherStaticField(targetTable, fld);
					}
				}
			}

			foreach (var fld in gisTable.ExternalFields) {
				targetTable.TableFieldProperties.ExternalFields.Add(fld.ConvertToNew());
			}
			foreach (var clsAttribId in gisTable.ClassAttributeFields) {
				var fld = MakeAttributeTableField(dbSession.DbFacade.Get<IAttributeDef>(clsAttribId));
				targetTable.TableFieldProperties.ClassAttributes.Add(clsAttribId, fld);
			}

			foreach (var subClsAttribId in gisTable.SubClassAttributeFields) {
				var fld = MakeAttributeTableField(dbSession.DbFacade.Get<IAttributeDef>(subClsAttribId));
				targetTable.TableFieldProperties.SubClassAttributes.Add(subClsAttribId, fld);
			}

			foreach (var infoGroupRelationFields in gisTable.InfoGroupRelationFields) {
				targetTable.TableFieldProperties.InfoGroupRelationFields.Add(infoGroupRelationFields.ConvertToNew());
			}

			// A count-of-relation column is visible only if the legacy table listed its key. Every
			// other entry is set to hidden, not left as it was.
			if (targetTable.TableFieldProperties.CountOfParentRel != null) {
				foreach (var copRel in targetTable.TableFieldProperties.CountOfParentRel) {
					copRel.Value.IsVisible = gisTable.CountOfParentRelFields.Any(fld => fld == copRel.Key);
				}
			}
			if (targetTable.TableFieldProperties.CountOfChildRel != null) {
				foreach (var cocRel in targetTable.TableFieldProperties.CountOfChildRel) {
					cocRel.Value.IsVisible = gisTable.CountOfChildRelFields.Any(fld => fld == cocRel.Key);
				}
			}
		}

		/// <summary>
		/// This is what V3 looked like.
		/// </summary>
		/// <param name="table"></param>
		/// <param name="field"></param>
		private static void SetIsVisibleOnOtherStaticField(GISTable table, TableField field) {
			if (TableFieldKeys.PublicId == field.Name) {
				table.TableFieldProperties.Id.IsVisible = true;
			}
			else if (TableFieldKeys.Name == field.Name) {
				table.TableFieldProperties.Name.IsVisible = true;
			}
			else if (TableFieldKeys.Class == field.Name) {
				table.TableFieldProperties.Class.IsVisible = true;
			}
			else if (TableFieldKeys.SubClass == field.Name) {
				table.TableFieldProperties.SubClass.IsVisible = true;
			}
			else if (TableFieldKeys.CountOfGeoObjects == field.Name) {
				table.TableFieldProperties.CountOfGeoObjects.IsVisible = true;
			}
			else if (TableFieldKeys.HasBinaryAttribute == field.Name) {
				table.TableFieldProperties.HasBinaryAttribute.IsVisible = true;
			}
			else if (TableFieldKeys.HasText == field.Name) {
				table.TableFieldProperties.HasText.IsVisible = true;
			}
			else if (TableFieldKeys.GeoObjectId == field.Name) {
				table.TableFieldProperties.GeoObjectId.IsVisible = true;
			}
			else if (TableFieldKeys.GeoObjectName == field.Name) {
				table.TableFieldProperties.GeoObjectName.IsVisible = true;
			}
			else if (TableFieldKeys.GeoObjectTypeName == field.Name) {
				table.TableFieldProperties.GeoObjectTypeName.IsVisible = true;
			}
			else if (TableFieldKeys.SymbolName == field.Name) {
				table.TableFieldProperties.SymbolName.IsVisible = true;
			}
			else if (TableFieldKeys.SymbolId == field.Name) {
				table.TableFieldProperties.SymbolId.IsVisible = true;
			}
			else if (TableFieldKeys.GeoObjectOrigin == field.Name) {
				table.TableFieldProperties.GeoObjectOrigin.IsVisible = true;
			}
			else if (TableFieldKeys.GeoObjectCreated == field.Name) {
				table.TableFieldProperties.GeoObjectCreated.IsVisible = true;
			}
			else if (TableFieldKeys.GeoObjectCreatedBy == field.Name) {
				table.TableFieldProperties.GeoObjectCreatedBy.IsVisible = true;
			}
			else if (TableFieldKeys.Created == field.Name) {
				table.TableFieldProperties.Created.IsVisible = true;
			}
			else if (TableFieldKeys.Creator == field.Name) {
				table.TableFieldProperties.Creator.IsVisible = true;
			}
			else if (TableFieldKeys.Origin == field.Name) {
				table.TableFieldProperties.Origin.IsVisible = true;
			}
			else if (TableFieldKeys.LastEdited == field.Name) {
				table.TableFieldProperties.LastEdited.IsVisible = true;
			}
			else if (TableFieldKeys.LastEditedBy == field.Name) {
				table.TableFieldProperties.LastEditedBy.IsVisible = true;
			}
		}

		/// <summary>
		/// Maps a legacy static field key to the current key and its translated label. Returns null
		/// for an unknown name. The public id is labelled with the ZentafenId string.
		/// </summary>
		private static TableField MakeTableField(string fieldName) {
			string label = null;
			string name = null;
			var fileKeys = new ProjectConversion.Tables.TableFieldKeys(ProjectConversion.Tables.TableFieldKeyType.NewFormat);

			if (fileKeys.Area == fieldName) {
				name = TableFieldKeys.Area;
				label = Strings.Area;
			}
			else if (fileKeys.Class == fieldName) {
				name = TableFieldKeys.Class;
				label = Strings.Class;
			}
			else if (fileKeys.CountOfGeoObjects == fieldName) {
				name = TableFieldKeys.CountOfGeoObjects;
				label = Strings.CountOfGeoObjects;
			}
			else if (fileKeys.Created == fieldName) {
				name = TableFieldKeys.Created;
				label = Strings.Created;
			}
			else if (fileKeys.Creator == fieldName) {
				name = TableFieldKeys.Creator;
				label = Strings.Creator;
			}
			else if (fileKeys.ECoordinate == fieldName) {
				name = TableFieldKeys.ECoordinate;
				label = Strings.ECoordinate;
			}
			else if (fileKeys.GeoInfoDerivedFrom == fieldName) {
				name = TableFieldKeys.GeoInfoDerivedFrom;
				label = Strings.GeoInfoDerivedFrom;
			}
			else if (fileKeys.GeoObjectCreated == fieldName) {
				name = TableFieldKeys.GeoObjectCreated;
				label = Strings.GeoObjectCreated;
			}
			else if (fileKeys.GeoObjectCreatedBy == fieldName) {
				name = TableFieldKeys.GeoObjectCreatedBy;
				label = Strings.GeoObjectCreatedBy;
			}
			else if (fileKeys.GeoObjectId == fieldName) {
				name = TableFieldKeys.GeoObjectId;
				label = Strings.GeoObjectId;
			}
			else if (fileKeys.GeoObjectName == fieldName) {
				name = TableFieldKeys.GeoObjectName;
				label = Strings.GeoObjectName;
			}
			else if (fileKeys.GeoObjectOrigin == fieldName) {
				name = TableFieldKeys.GeoObjectOrigin;
				label = Strings.GeoObjectOrigin;
			}
			else if (fileKeys.GeoObjectTypeName == fieldName) {
				name = TableFieldKeys.GeoObjectTypeName;
				label = Strings.GeoObjectTypeName;
			}
			else if (fileKeys.HasBinaryAttribute == fieldName) {
				name = TableFieldKeys.HasBinaryAttribute;
				label = Strings.HasBinaryAttribute;
			}
			else if (fileKeys.HasText == fieldName) {
				name = TableFieldKeys.HasText;
				label = Strings.HasText;
			}
			else if (fileKeys.LastEdited == fieldName) {
				name = TableFieldKeys.LastEdited;
				label = Strings.LastEdited;
			}
			else if (fileKeys.LastEditedBy == fieldName) {
				name = TableFieldKeys.LastEditedBy;
				label = Strings.LastEditedBy;
			}
			else if (fileKeys.LengthPerimeter == fieldName) {
				name = TableFieldKeys.LengthPerimeter;
				label = Strings.LengthPerimeter;
			}
			else if (fileKeys.MaxHeight == fieldName) {
				name = TableFieldKeys.MaxHeight;
				label = Strings.MaxHeight;
			}
			else if (fileKeys.MinHeight == fieldName) {
				name = TableFieldKeys.MinHeight;
				label = Strings.MinHeight;
			}
			else if (fileKeys.NCoordinate == fieldName) {
				name = TableFieldKeys.NCoordinate;
				label = Strings.NCoordinate;
			} else if (fileKeys.Name == fieldName) {
				name = TableFieldKeys.Name;
				label = Strings.Name;
			}
			else if (fileKeys.ObjectId == fieldName) {
				name = TableFieldKeys.ObjectId;
				label = Strings.ObjectId;
			}
			else if (fileKeys.Origin == fieldName) {
				name = TableFieldKeys.Origin;
				label = Strings.Origin;
			}
			else if (fileKeys.PublicId == fieldName) {
				name = TableFieldKeys.PublicId;
				label = Strings.ZentafenId;
			}
			else if (fileKeys.SubClass == fieldName) {
				name = TableFieldKeys.SubClass;
				label = Strings.Subclass;
			}
			else if (fileKeys.SymbolId == fieldName) {
				name = TableFieldKeys.SymbolId;
				label = Strings.SymbolId;
			}
			else if (fileKeys.SymbolName == fieldName) {
				name = TableFieldKeys.SymbolName;
				label = Strings.SymbolName;
			}

			if ((label != null) && (name != null)) {
				return new TableField(label, name);
			}
			return null;
		}

		/// <summary>
		/// Attribute columns are keyed by the attribute's MetaId and always start out visible. A
		/// null attributeDef is not handled here.
		/// </summary>
		private static TableField MakeAttributeTableField(IAttributeDef attributeDef) {
			var classAttributeIndex = attributeDef.MetaId;
			var field = new TableField(attributeDef.Label,
				TableFieldKeys.GetClassAttributeKey(classAttributeIndex), attributeDef.ZentafenDataType.FromIntrasisDataType()) { IsVisible = true };
			return field;
		}

		/// <summary>
		/// The geometry kind and the fields of the shapefile at path; NotSet and null fields when
		/// it cannot be opened.
		/// </summary>
		internal static GeoObjectType GetGeoObjectTypeFromPath(string path, out List<TableField> fields) {
			fields = null;
			var shapefile = Zentafen.Map.Utils.MapUtils.OpenShapefile(path, out var shpType);
			if (shapefile == null) return GeoObjectType.NotSet;
			fields = Enumerable.Range(0, shapefile.NumFields).Select(i => shapefile.get_Field(i))
				.Select(f => new TableField(f.Name, true, f.Type.MapWinTypeToTableFieldDataType(), string.IsNullOrWhiteSpace(f.Alias) ? f.Name : f.Alias, f.Width)).ToList();
			shapefile.Close();
			return Zentafen.Geometry.MapWinGisGeomExtensions.ToGeoObjectType(shpType);
		}

		#endregion
	}

	#region TableMgr Classes

	/// <summary>
	/// Process-wide registry of table infos used during conversion. It is static and shared by
	/// every caller.
	/// </summary>
	internal class TableMgr {
		#region Private

		private static readonly TableMgr Instance = new TableMgr();

		private List<TableInfo> _tableInfos;

		#endregion

		private TableMgr() {
			_tableInfos = new List<TableInfo>();
		}

		/// <summary>
		/// Clear replaces the list rather than emptying it. Any reference to the previous list
		/// keeps its contents.
		/// </summary>
		public static void Clear() {
			Instance._tableInfos = new List<TableInfo>();
		}

		/// <summary>
		/// A null argument acts as a wildcard, but at least one argument must be given. When both
		/// are given, both must match.
		/// </summary>
		public static bool HaveTableInfo(string tableName, string tableId) {
			if ((tableName == null) && (tableId == null)) {
				throw new ArgumentNullException();
			}
			return Instance._tableInfos.Any(ti => ((tableName == null || ti.TableName == tableName) && ((tableId == null) || ti.TableId == tableId)));
		}

		/// <summary>
		/// Same matching as HaveTableInfo. Returns the first match, or null if nothing matches.
		/// </summary>
		public static TableInfo GetTableInfo(string tableName, string tableId) {
			if ((tableName == null) && (tableId == null)) {
				throw new ArgumentNullException();
			}
			return Instance._tableInfos.FirstOrDefault(ti => ((tableName == null || ti.TableName == tableName) && ((tableId == null) || ti.TableId == tableId)));
		}

		/// <summary>
		/// No duplicate check is made. A missing id is replaced by a new Guid in "N" format, which
		/// is 32 hex digits without hyphens, and that id is returned.
		/// </summary>
		public static string AddTableInfo(string tableName, string tableId) {
			if (tableName == null) {
				throw new ArgumentNullException("tableName");
			}
			if (tableId == null) {
				tableId = Guid.NewGuid().ToString("N");
			}
			Instance._tableInfos.Add(new TableInfo(tableName, tableId));

			return tableId;
		}
	}

	internal class TableInfo {
		public TableInfo(string tableName, string tableId) {
			TableName = tableName;
			TableId = tableId;
		}

		public string TableName { get; private set; }
		public string TableId { get; private set; }
		public ProjectConversion.Tables.GISTable OldTable { get; set; }
		public GISTable NewTable { get; set; }

		public List<ProjectConversion.Tables.TableJoin> TableJoins { get; set; }

		public ProjectConversion.Tables.GISTable LinkedTable { get; set; }
	}

	#endregion

	/// <summary>
	/// This class contains information about a layer to copy from one project to another.
	///
	/// This class is used by the Copy tool in ZentafenProject to get information about
	/// which layers to copy.
	/// </summary>
	public class CopyLayer {
		/// <summary>
		/// Holds one layer chosen for copying, together with the process that offers it and the
		/// view it came from.
		/// </summary>
		public CopyLayer(Map.Interfaces.ILayer layer, UInt32 processId, string layerUniqueId, GisViewContent gisViewContent) {
			LayerToCopy = layer;
			ProcessId = processId;
			LayerUniqueId = layerUniqueId;
			GisViewContent = gisViewContent;
		}

		/// <summary>
		/// Contains the layer that is to be copied.
		/// </summary>
		public Map.Interfaces.ILayer LayerToCopy { get; set; }

		/// <summary>
		/// Contains the process id of the Zentafen process that the copy layer.
		/// </summary>
		public UInt32 ProcessId { get; private set; }

		/// <summary>
		/// Gets the unique id of the copy layer. This is used to
		/// differentiate between layers with the same layer file.
		/// </summary>
		public string LayerUniqueId { get; private set; }

		/// <summary>
		/// Gets the GisViewContent that the Layers belong to, so we can see which are
		/// from the same View.
		/// </summary>
		public GisViewContent GisViewContent { get; private set; }
	}

	/// <summary>
	/// Used by the Copy tool in the ZentafenProject (mainly in the branch class creator.)
	/// </summary>
	public class CopyLayerInfo {
	}
}
