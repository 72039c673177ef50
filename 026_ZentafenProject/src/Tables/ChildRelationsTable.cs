/*
 * Builds a MapWinGIS attribute table of the child objects reached through relations from one or
 * more input objects. Each row has the relation level, relation text, first parent and input
 * object, plus the values of visible class and subclass attributes. The constructor loads the
 * relation entities, sets up the default columns once, and prebuilds a description and a table
 * name from the input and the filters. ReloadSource calls GetObjectsForTable, which stores the
 * relations in _relations, and then writes the rows through SetTableData and
 * SetChildRelationsTableData. RefreshTableFromSource reloads entities and relations before handing
 * over to the base refresh.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Translations;
using MapWinGIS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Zentafen.Project.Tables
{
	[Serializable()]
	[XmlRoot(Namespace = "http://www.heritage.example/Intrasis")]
	[XmlInclude(typeof(ZentafenDataTable))]
	[DataContract(Name = "ChildRelationsTable", Namespace = "http://www.heritage.example/Intrasis")]
	[KnownType(typeof(ZentafenDataTable))]
	public sealed class ChildRelationsTable : ZentafenDataTable
	{
		#region Private fields

		/// <summary>
		/// Relations from the latest GetObjectsForTable call. SetChildRelationsTableData looks up
		/// each row's relation here, so this must be filled before any row is written.
		/// </summary>
		private IList<RelationData> _relations;

		#endregion

		#region Constructors/initialization

		/// <summary>
		/// Creates an empty table with no source; Clone fills it through CloneTo.
		/// </summary>
		public ChildRelationsTable()
		{
		}

		public ChildRelationsTable(
			IDynamicFactory dynamicFactory,
			IDbSession dbSession,
			ChildRelationsData childRelationsData)
			: this(dynamicFactory, dbSession, childRelationsData, false)
		{
		}

		/// <summary>
		/// forLayerTable is passed to InitFields, where it decides whether the symbol id column is
		/// shown.
		/// </summary>
		internal ChildRelationsTable(
			IDynamicFactory dynamicFactory,
			IDbSession dbSession,
			ChildRelationsData childRelationsData,
			bool forLayerTable)
			: base(
				dynamicFactory,
				dbSession,
				Strings.ChildRelationsWizard,
				new GisSource(childRelationsData, dbSession, GeoObjectType.NotSet),
				IntrasisObjectTableType.ChildRel)
		{
			// ChildRelationsData reads Source, which the base constructor sets from the GisSource
			// built above, so entities can only be loaded here, after base construction.
			ChildRelationsData.LoadEntities(dbSession);

			// Field setup comes before Initialize, so the default columns exist when the table is
			// initialized.
			InitFields(TableFieldProperties, DbSession, forLayerTable);

			IsCreated = false;
			Initialize(dynamicFactory, dbSession);

			// Precalc Desc
			string desc = Strings.ChildRelationsWizard + " " + DateTime.Now.ToString() + "\r" + Strings.IndataObject + ": ";
			string tabletext = string.Empty;
			// Example: with one input object whose public id is 17, the description reads ": 17"
			// and the table name gets " 17 " plus the timestamp. With several input objects, the
			// input table name is used instead.
			if (ChildRelationsData.InputObjects.Count == 1)
			{
				desc += ChildRelationsData.InputObjects[0].PublicId.ToString();
				tabletext += ChildRelationsData.InputObjects[0].PublicId.ToString();
			}
			else
			{
				desc += ChildRelationsData.InputTableName;
				tabletext += ChildRelationsData.InputTableName;
			}
			// Each filter that is set is added on its own "\r"-separated line, in the order class,
			// subclass, relation type, relation.
			desc += "\r" + Strings.FilterForOutData + ":";
			if (ChildRelationsData.ClassFilter != null)
			{
				desc += "\r" + ChildRelationsData.ClassFilter.Name;
			}
			if (ChildRelationsData.SubClassFilter != null)
			{
				desc += "\r" + ChildRelationsData.SubClassFilter.Name;
			}
			if (ChildRelationsData.RelationTypeFilter != null)
			{
				desc += "\r" + ChildRelationsData.RelationTypeFilter.Label;
			}
			if (ChildRelationsData.RelationFilter != null)
			{
				desc += "\r" + ChildRelationsData.RelationFilter.ParentText;
			}
			// Both values are appended to what the base constructor already set, not replacing it.
			this.Description += desc;
			this.TableName += " " + tabletext + " " + DateTime.Now.ToString();
			// ~Precalc Desc
		}

		#endregion

		#region Properties

		/// <summary>
		/// An optional description of the ChildRelationsTable.
		/// Filled in by the constructor that takes the relations data.
		/// </summary>
		[DataMember]
		public string Description { get; set; }

		/// <summary>
		/// Null when there is no Source; ReloadSource and GetObjectsForTable check for this before
		/// use.
		/// </summary>
		[XmlIgnore]
		public ChildRelationsData ChildRelationsData => Source?.ChildRelationsData;

		#endregion

		#region GISTable

		/// <summary>
		/// Returns null when there is no relations data, or no object list, and otherwise a
		/// TableSource with no feature layer.
		/// </summary>
		public override TableSource ReloadSource(bool forceInMemory)
		{
			List<TableRow> gisRows = new List<TableRow>();

			if (ChildRelationsData == null)
			{
				return null;
			}

			IList<IObject> sourceObjects = GetObjectsForTable();
			if (sourceObjects == null) { return null; }

			// Field properties are initialized from the loaded objects only while no external
			// columns exist. Class attributes become visible when a class filter is chosen;
			// subclass attributes become visible only when both filters are chosen.
			if (TableFieldProperties.ExternalFields.Count == 0)
			{
				TableFieldProperties.Initialize(DbSession, true, ChildRelationsData.ClassFilter, ChildRelationsData.SubClassFilter, HasLayer, sourceObjects, null);
				// make class and subclass attributes visible, if selected
				if (ChildRelationsData.ClassFilter != null)
				{
					foreach (var item in TableFieldProperties.ClassAttributes.Values)
					{
						item.IsVisible = true;
					}

					if (ChildRelationsData.SubClassFilter != null)
					{
						foreach (var item in TableFieldProperties.SubClassAttributes.Values)
						{
							item.IsVisible = true;
						}
					}
				}

				InitFields(TableFieldProperties, DbSession, HasLayer);
			}

			HasZentafenIdColumn = true;

			List<IAttributeDef> attributeDefs = null;

			// Attribute definitions are collected only when a class filter is set, as the class
			// ones, or their union with the subclass ones. SetClassAttributes uses them to decide
			// on joining multiple values and decoding rich text; Union drops definitions that
			// appear in both.
			if (ChildRelationsData.ClassFilter != null)
			{
				if (ChildRelationsData.SubClassFilter != null)
				{
					attributeDefs = ChildRelationsData.ClassFilter.ObjectDef.AttributeMembers
					.Select(am => am.AttributeDef)
					.Union(ChildRelationsData.SubClassFilter.ObjectDef.AttributeMembers.Select(am => am.AttributeDef))
					.ToList();
				}
				else
				{
					attributeDefs = ChildRelationsData.ClassFilter.ObjectDef.AttributeMembers.Select(am => am.AttributeDef).ToList();
				}
			}

			// slFieldIndex maps each field name to its column index and is used by every cell
			// write below.
			ITable table = MakeEmptyTable("ChildRelationsTable_{0}", out SortedList<string, int> slFieldIndex, true);

			int rowIdx = 0;
			foreach (IObject sourceObject in sourceObjects)
			{
				// With a layer there is one row per geo relation, so an object with three geo
				// relations gives three rows and one with none gives no row. Without a layer each
				// object gives exactly one row.
				if (HasLayer)
				{
					foreach (IGeoRel gRel in sourceObject.GeoRels)
					{
						table.EditInsertRow(ref rowIdx);

						// Create a TableRow for the data to be written in the Table.
						// Needed for visual editing.
						// TableRow is created before the data is set,
						// otherwise the Grid Refresh doesn't work
						TableRow gisRow = new TableRow(_dynamicFactory, DbSession, sourceObject);
						gisRow.PropertyChanged += TableRow_PropertyChanged;

						SetTableData(table, rowIdx, slFieldIndex, sourceObject);
						SetChildRelationsTableData(table, rowIdx, TableFieldProperties, attributeDefs, slFieldIndex, _relations, sourceObject, gRel);

						gisRows.Add(gisRow);
					}
				}
				else
				{
					table.EditInsertRow(ref rowIdx);

					// Create a TableRow for the data to be written in the Table.
					// Needed for visual editing.
					// TableRow is created before the data is set, 
					// otherwise the Grid Refresh doesn't work
					TableRow gisRow = new TableRow(_dynamicFactory, DbSession, sourceObject);
					gisRow.PropertyChanged += TableRow_PropertyChanged;

					SetTableData(table, rowIdx, slFieldIndex, sourceObject);
					SetChildRelationsTableData(table, rowIdx, TableFieldProperties, attributeDefs, slFieldIndex, _relations, sourceObject, null);

					gisRows.Add(gisRow);
				}
			}

			// The RTF decoder is released once, after all rows, because DecodeRTF may run for any
			// row.
			DbUtils.DisposeRTFDecoder();

			return new TableSource(table, (IFeatureLayer)null);
		}

		/// <summary>
		/// Entities are unloaded only when a table had been loaded. They are then reloaded and the
		/// relations fetched again before the base refresh rebuilds the table.
		/// </summary>
		public override void RefreshTableFromSource(bool forceInMemory = false)
		{
			HasZentafenIdColumn = true;
			bool wasLoaded = GisTableData.Table != null;
			GisTableData.Table = null;
			if (wasLoaded)
			{
				ChildRelationsData.UnLoadEntities();
			}
			ChildRelationsData.LoadEntities(DbSession);
			ChildRelationsData.GetChildRelations();
			base.RefreshTableFromSource(forceInMemory);
		}

		/// <summary>
		/// Returns an empty list when there is no relations data, and loads entities only when the
		/// data reports they are needed. Objects come back in relation order, one per relation.
		/// </summary>
		private IList<IObject> GetObjectsForTable()
		{
			if (ChildRelationsData == null)
			{
				return new List<IObject>();
			}

			if (ChildRelationsData.LoadEntitiesNeeded)
			{
				ChildRelationsData.LoadEntities(DbSession);
			}

			_relations = ChildRelationsData.GetChildRelations();

			return _relations.Select(childRelation => childRelation.Child).ToList();
		}

		/// <summary>
		/// Only the base state and Description are copied; the clone's _relations stays empty until
		/// its next reload.
		/// </summary>
		public override GISTable Clone(ref SortedList<string, string> slTableIdMaping)
		{
			ChildRelationsTable result = new ChildRelationsTable();
			CloneTo(result, ref slTableIdMaping);
			result.Description = this.Description;
			return result;
		}

		#endregion

		/// <summary>
		/// Sets the data type of the relation columns by alias: level, parent and input object
		/// become Int, and relation text becomes String. Any other field is left unchanged.
		/// </summary>
		public static void SetupFields(List<TableField> externalFields)
		{
			foreach (TableField field in externalFields)
			{
				if (field.Alias == Strings.RelLevel
					|| field.Alias == Strings.RelParent
					|| field.Alias == Strings.IndataObject
					|| field.Alias == Strings.Indata_Object)
				{
					field.DataType = TableFieldDataType.Int;
				}
				else if (field.Alias == Strings.RelText)
				{
					field.DataType = TableFieldDataType.String;
				}
			}
		}

		/// <summary>
		/// The early return makes repeated calls harmless, so the four relation columns are added
		/// only once.
		/// </summary>
		internal static void InitFields(TableFieldProperties tableFieldProperties, IDbSession dbSession, bool hasLayer)
		{
			if (tableFieldProperties.ExternalFields.Count > 0)
			{
				return;
			}

			tableFieldProperties.BaseInitialization(dbSession, true, hasLayer);
			tableFieldProperties.Id.IsVisible = true;
			tableFieldProperties.Name.IsVisible = true;
			tableFieldProperties.Name.Length = 50;
			tableFieldProperties.Class.IsVisible = true;
			tableFieldProperties.Class.Length = 50;
			tableFieldProperties.SubClass.IsVisible = true;
			tableFieldProperties.SubClass.Length = 50;
			if (hasLayer)
			{
				tableFieldProperties.SymbolId.IsVisible = true;
			}
			tableFieldProperties.ExternalFields.Add(new TableField(Strings.RelLevel, true, TableFieldDataType.Int, Strings.RelLevel, 2));
			tableFieldProperties.ExternalFields.Add(new TableField(Strings.RelText, true, TableFieldDataType.String, Strings.RelText, 32));
			tableFieldProperties.ExternalFields.Add(new TableField(Strings.RelParent, true, TableFieldDataType.Int, Strings.RelParent, 32));
			// This column's name is Indata_Object but its alias is IndataObject, which is why
			// SetupFields matches both.
			tableFieldProperties.ExternalFields.Add(new TableField(Strings.Indata_Object, true, TableFieldDataType.Int, Strings.IndataObject, 32));
		}

		internal static void SetChildRelationsTableData(
			ITable table,
			int rowIdx,
			TableFieldProperties tableFieldProperties,
			List<IAttributeDef> attributeDefs,
			SortedList<string, int> slFieldIndex,
			IList<RelationData> relations,
			IObject rowObject,
			IGeoRel geoRel)
		{
			// Single throws unless exactly one relation has this row object's object id.
			RelationData relation = relations.Single(r => r.Child.ObjectId == rowObject.ObjectId);
			if (slFieldIndex.ContainsKey(Strings.RelLevel))
			{
				table.EditCellValue(slFieldIndex[Strings.RelLevel], rowIdx, relation.Level);
			}

			if (slFieldIndex.ContainsKey(Strings.RelText))
			{
				table.EditCellValue(slFieldIndex[Strings.RelText], rowIdx, relation.RelationText);
			}

			if (slFieldIndex.ContainsKey(Strings.RelParent))
			{
				// Only the first parent is written, so Parents must have at least one entry.
				table.EditCellValue(slFieldIndex[Strings.RelParent], rowIdx, relation.Parents[0].PublicId);
			}

			if (slFieldIndex.ContainsKey(Strings.Indata_Object))
			{
				table.EditCellValue(slFieldIndex[Strings.Indata_Object], rowIdx, relation.InputObject.PublicId);
			}

			// The geo object id is filled only for layer rows, where a geo relation is passed.
			if (geoRel != null && slFieldIndex.ContainsKey(TableFieldKeys.GeoObjectId))
			{
				table.EditCellValue(slFieldIndex[TableFieldKeys.GeoObjectId], rowIdx, geoRel.GeoObject.Object.PublicId);
			}

			// With no field properties, only the relation columns are filled.
			if (tableFieldProperties == null)
			{
				return;
			}

			if (tableFieldProperties.ClassAttributes != null)
			{
				SetClassAttributes(table, rowIdx, attributeDefs, slFieldIndex, rowObject, tableFieldProperties.ClassAttributes.Where(clsAttr => clsAttr.Value.IsVisible).ToList());
			}
			if (tableFieldProperties.SubClassAttributes != null)
			{
				SetClassAttributes(table, rowIdx, attributeDefs, slFieldIndex, rowObject, tableFieldProperties.SubClassAttributes.Where(clsAttr => clsAttr.Value.IsVisible).ToList());
			}
		}

		internal static void SetClassAttributes(
			ITable table,
			int rowIdx,
			List<IAttributeDef> attributeDefs,
			SortedList<string, int> slFieldIndex,
			IObject rowObject,
			IList<KeyValuePair<int, TableField>> attributeValuePairs)
		{
			// Attributes that are not visible are skipped here as well, so no hidden attribute is
			// written.
			foreach (var clsAttr in attributeValuePairs.Where(clsAttr => clsAttr.Value.IsVisible))
			{
				TableField field = clsAttr.Value;
				int fieldIdx = slFieldIndex[field.Name];

				// The column's MapWinGIS type decides which typed getter reads the attribute,
				// keyed by the attribute's meta id.
				switch (table.get_Field(fieldIdx).Type)
				{
					case FieldType.DOUBLE_FIELD:
						double? dblValue = rowObject.GetDecimalAttributeValue(clsAttr.Key);
						table.EditCellValue(fieldIdx, rowIdx, dblValue);
						break;

					case FieldType.INTEGER_FIELD:
						int? intValue = rowObject.GetIntAttributeValue(clsAttr.Key);
						table.EditCellValue(fieldIdx, rowIdx, intValue);
						break;

					case FieldType.DATE_FIELD:
						DateTime? dtValue = rowObject.GetDateTimeAttributeValue(clsAttr.Key);
						table.EditCellValue(fieldIdx, rowIdx, dtValue);
						break;

					default:
						// Any other column type is treated as text. Multiple values are joined
						// only when a known definition allows them. A null value becomes DBNull,
						// and for a rich-text attribute a blank value becomes DBNull and any other
						// value is decoded from RTF first.
						var attributeDef = attributeDefs?.FirstOrDefault(ad => ad.MetaId == clsAttr.Key);
						string attrValue = rowObject.GetStringAttributeValue(clsAttr.Key, joinMultiple: attributeDef?.MultipleAllowed ?? false);

						if (attributeDef == null || attributeDef.ZentafenDataType != ZentafenDataType.RichField)
						{
							table.EditCellValue(fieldIdx, rowIdx, attrValue ?? (object)DBNull.Value);
						}
						else
						{
							table.EditCellValue(fieldIdx, rowIdx, string.IsNullOrWhiteSpace(attrValue) ? DBNull.Value : DbUtils.DecodeRTF(attrValue, false, true));
						}
						break;
				}
			}
		}
	}
}
