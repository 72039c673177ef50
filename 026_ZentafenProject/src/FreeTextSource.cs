/*
 * Finds which visible columns of a GIS table hold long text attributes, maps those columns to
 * attribute meta ids for one shapefile or attribute table, and reads the free text stored for a
 * given object and column. The constructor builds LongTextFields from the class, subclass and
 * related-class definitions. MapToLayerFields or MapToTableFields must then run to fill the index
 * maps that GetFreeText and IsFreeTextField read. The GetObjectId overloads and GetObjectIds turn
 * row cells into the object ids those reads need.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MapWinGIS;
using Zentafen.Db.Common;
using Zentafen.DataAccess.Entities;

using Zentafen.Map.Interfaces;
using Zentafen.Project.Tables;
using AttributeHandling = Zentafen.Db.Common.AttributeHandling;


namespace Zentafen.Project
{
    public class FreeTextSource : IFreeTextSource
    {
        /// <summary>
        /// Last object loaded by GetFreeText, reused while consecutive calls ask for the same
        /// object id, so reading several columns of one row costs one database fetch.
        /// </summary>
        private Zentafen.DataAccess.Entities.Object _object;
        /// <summary>
        /// Maps a column index in the current shapefile or table to the attribute meta id whose
        /// free text that column shows; null until a MapTo method runs, and replaced on each run.
        /// </summary>
        private SortedList<int, int> _srcFieldIdxToMetaId;
        /// <summary>
        /// Maps the column index of a related-class text column to the index of the column holding
        /// the related object's id key; class and subclass columns get no entry.
        /// </summary>
        private SortedList<int, int> _srcFieldIdxToObjIdx;

        public FreeTextSource(GISTable gisTable)
        {
            GisTable = gisTable;
            LongTextFields = new List<ITableField>();
            FieldIndexes = new List<int>();
            // Without a class definition no attribute type can be checked, so LongTextFields stays
            // empty and every later lookup finds nothing.
            if (gisTable.ClassDef == null)
                return;
            foreach (ITableField fld in gisTable.TableFieldProperties.AllVisibleFields)
            {
                int metaId;

                // A field counts as long text when its key resolves to an attribute whose data
                // type is Text; a key that matches no member leaves am null and the field is
                // skipped.
                if (TableFieldKeys.IsClassAttributeKey(fld.Name, out metaId))
                {
                    IAttributeMember am = gisTable.ClassDef.ObjectDef.AttributeMembers.FirstOrDefault(am => am.AttributeDef.MetaId == metaId);
                    if (am?.AttributeDef.ZentafenDataType == ZentafenDataType.Text)
                        LongTextFields.Add(fld);
                }

                if (gisTable.SubClassDef != null)
                {
                    int subClassMetaId;
                    if (TableFieldKeys.IsSubClassAttributeKey(fld.Name, out subClassMetaId))
                    {
                        IAttributeMember am = gisTable.SubClassDef.ObjectDef.AttributeMembers.FirstOrDefault(am => am.AttributeDef.MetaId == subClassMetaId);
                        if (am?.AttributeDef.ZentafenDataType == ZentafenDataType.Text)
                            LongTextFields.Add(fld);
                    }
                }

                int attributeDefMetaId;
                int relClassMetaId, idFieldMetaId;
                // Related-class keys carry the relation's class meta id and the attribute def id;
                // the class definition is fetched from the database once for each such field.
                if (TableFieldKeys.IsRelClassAttributeKey(fld.Name, out idFieldMetaId, out relClassMetaId, out attributeDefMetaId))
                {
                    IAttributeMember am = GisTable.DbSession.DbFacade.Get<IClassDef>(relClassMetaId).ObjectDef.AttributeMembers.FirstOrDefault(am => am.AttributeDefId == attributeDefMetaId);
                    if (am?.AttributeDef?.ZentafenDataType == ZentafenDataType.Text)
                        LongTextFields.Add(fld);
                }
            }
        }

        GISTable GisTable { get; }

        public List<ITableField> LongTextFields { get; set; }
        public List<int> FieldIndexes { get; set; }

        public string GetFreeText(int objectId, int fieldIndex)
        {
            // Fetches only when the requested object differs from the cached one.
            if (_object == null || _object.ObjectId != objectId)
                _object = GisTable.DbSession.DbFacade.Get<Zentafen.DataAccess.Entities.Object>(objectId);

            int metaId;

            // Columns without a mapping from the last MapTo call return an empty string rather
            // than failing.
            if (!_srcFieldIdxToMetaId.TryGetValue(fieldIndex, out metaId))
                return "";

            // Takes the first free text of the attribute; a missing attribute, free text list or
            // entry yields null and so an empty result.
            string freeText = _object.GetAttribute(metaId, AttributeHandling.Get)?.FreeTexts?.FirstOrDefault()?.Text;

            // Stored text is RTF and is decoded to plain text before it is returned;
            // whitespace-only text counts as empty.
            if (!string.IsNullOrWhiteSpace(freeText))
                return DbUtils.DecodeRTF(freeText);

            return "";
        }

        public void MapToLayerFields(IShapefile shapefile)
        {
            // Both maps are rebuilt so indexes from an earlier shapefile or table cannot carry
            // over into this one.
            _srcFieldIdxToMetaId = new SortedList<int, int>();
            _srcFieldIdxToObjIdx = new SortedList<int, int>();
            foreach (ITableField fld in LongTextFields)
            {
                for (int i = 0; i < shapefile.NumFields; i++)
                {
                    Field shpFld = shapefile.Field[i];
                    // Matching is by exact field name; SortedList.Add throws on a key already
                    // present, so each column index may be added only once per call.
                    if (shpFld.Name == fld.Name)
                    {
                        int attributeDefMetaId;
                        int metaId;

                        if (TableFieldKeys.IsClassAttributeKey(shpFld.Name, out metaId))
                            _srcFieldIdxToMetaId.Add(i, metaId);

                        int subClassMetaId;
                        if (TableFieldKeys.IsSubClassAttributeKey(shpFld.Name, out subClassMetaId))
                            _srcFieldIdxToMetaId.Add(i, subClassMetaId);

                        int idFieldMetaId, relClassMetaId;
                        if (TableFieldKeys.IsRelClassAttributeKey(shpFld.Name, out idFieldMetaId, out relClassMetaId, out attributeDefMetaId))
                        {
                            IAttributeMember am = GisTable.DbSession.DbFacade.Get<IClassDef>(relClassMetaId).ObjectDef.AttributeMembers.FirstOrDefault(am => am.AttributeDefId == attributeDefMetaId);
                            // Only related-class attributes still typed Text are mapped, repeating
                            // the constructor's check against the current definition.
                            if (am?.AttributeDef?.ZentafenDataType == ZentafenDataType.Text)
                            {
                                _srcFieldIdxToMetaId.Add(i, attributeDefMetaId);

                                // Finds the parent relation containing this column, then that
                                // relation's id key column, and records where that id column sits
                                // in the shapefile so the related object can be read from the same
                                // row; if no shapefile column has that name, no entry is added.
                                TableField idFld = GisTable.TableFieldProperties.ParentRelations.FirstOrDefault(pr => pr.Fields.Any(f => f.Name == shpFld.Name)).Fields.FirstOrDefault(f => TableFieldKeys.IsRelIdKey(f.Name, out int a, out int b));
                                for (int idIdx = 0; idIdx < shapefile.NumFields; idIdx++)
                                    if (shapefile.Field[idIdx].Name == idFld.Name)
                                    {
                                        _srcFieldIdxToObjIdx.Add(i, idIdx);
                                        break;
                                    }

                            }
                        }
                    }
                }
            }
            return;
        }

        public void MapToTableFields(ITable table)
        {
            // Same mapping as MapToLayerFields, but driven by the table's column order and matched
            // against the table's own field list.
            _srcFieldIdxToMetaId = new SortedList<int, int>();
            _srcFieldIdxToObjIdx = new SortedList<int, int>();
            for (int i = 0; i < table.NumFields; i++)
            {
                Field shpFld = table.Field[i];
                foreach (ITableField fld in LongTextFields)
                    if (shpFld.Name == fld.Name)
                    {
                        int attributeDefMetaId;
                        int metaId;

                        if (TableFieldKeys.IsClassAttributeKey(shpFld.Name, out metaId))
                            _srcFieldIdxToMetaId.Add(i, metaId);

                        int subClassMetaId;
                        if (TableFieldKeys.IsSubClassAttributeKey(shpFld.Name, out subClassMetaId))
                            _srcFieldIdxToMetaId.Add(i, subClassMetaId);

                        int idFieldMetaId, relClassMetaId;
                        if (TableFieldKeys.IsRelClassAttributeKey(shpFld.Name, out idFieldMetaId, out relClassMetaId, out attributeDefMetaId))
                        {
                            IAttributeMember am = GisTable.DbSession.DbFacade.Get<IClassDef>(relClassMetaId).ObjectDef.AttributeMembers.FirstOrDefault(am => am.AttributeDefId == attributeDefMetaId);
                            if (am?.AttributeDef?.ZentafenDataType == ZentafenDataType.Text)
                            {
                                _srcFieldIdxToMetaId.Add(i, attributeDefMetaId);

                                TableField idFld = GisTable.TableFieldProperties.ParentRelations.FirstOrDefault(pr => pr.Fields.Any(f => f.Name == fld.Name)).Fields.FirstOrDefault(f => TableFieldKeys.IsRelIdKey(f.Name, out int a, out int b));
                                for (int idIdx = 0; idIdx < table.NumFields; idIdx++)
                                    if (table.Field[idIdx].Name == idFld.Name)
                                    {
                                        _srcFieldIdxToObjIdx.Add(i, idIdx);
                                        break;
                                    }

                            }
                        }

                    }
            }
            return;
        }

        public bool IsFreeTextField(int fieldIndex)
        {
            return _srcFieldIdxToMetaId.ContainsKey(fieldIndex);
        }

        /// <summary>
        /// Gives the id column index for related-class text columns and -1 for class, subclass or
        /// unmapped columns; the return value alone tells whether the column is mapped at all.
        /// </summary>
        public bool IsFreeTextField(int fieldIndex, out int idFieldIdx)
        {
            if (!_srcFieldIdxToObjIdx.TryGetValue(fieldIndex, out idFieldIdx))
                idFieldIdx = -1;
            return _srcFieldIdxToMetaId.ContainsKey(fieldIndex);
        }

        /// <summary>
        /// _ObjectId wins as soon as it is seen; _PublicId is only remembered and resolved through
        /// the database when no _ObjectId column exists. Example: columns [_PublicId=42, Name,
        /// _ObjectId=7] give 7; without _ObjectId they give the object id of public id 42; with
        /// neither column the result is -1.
        /// </summary>
        public int GetObjectId(IShapefile shapefile, int shpIdx)
        {
            int publicId = -1;

            for (int i = 0; i < shapefile.NumFields; i++)
            {
                if (shapefile.Field[i].Name == "_ObjectId")
                    return Convert.ToInt32(shapefile.CellValue[i, shpIdx]);
                else
                if (shapefile.Field[i].Name == "_PublicId")
                    publicId = Convert.ToInt32(shapefile.CellValue[i, shpIdx]);
            }

            if (publicId == -1)
                return -1;

            return GisTable.DbSession.DbFacade.GetObjectByPublicId(publicId).ObjectId;
        }

        /// <summary>
        /// Same rule as the shapefile overload, reading the cells of an attribute table instead.
        /// </summary>
        public int GetObjectId(ITable table, int shpIdx)
        {
            int publicId = -1;

            for (int i = 0; i < table.NumFields; i++)
            {
                if (table.Field[i].Name == "_ObjectId")
                    return Convert.ToInt32(table.CellValue[i, shpIdx]);
                else
                if (table.Field[i].Name == "_PublicId")
                    publicId = Convert.ToInt32(table.CellValue[i, shpIdx]);
            }

            if (publicId == -1)
                return -1;

            return GisTable.DbSession.DbFacade.GetObjectByPublicId(publicId).ObjectId;
        }

        /// <summary>
        /// Reads a comma-separated list of public ids from one cell and resolves each to an object
        /// id, keeping cell order. Example: "12,,15" splits to "12" and "15" because empty entries
        /// are dropped, giving two ids; a non-numeric entry makes Convert.ToInt32 throw.
        /// </summary>
        public List<int> GetObjectIds(ITable table, int fldIdx, int shpIdx)
        {
            string[] names = Convert.ToString(table.CellValue[fldIdx, shpIdx]).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            List<int> objectIds = new List<int>();
            foreach (string name in names)
            {
                IObject io = GisTable.DbSession.DbFacade.GetObjectByPublicId(Convert.ToInt32(name));
                objectIds.Add(io.ObjectId);
            }
            return objectIds;
        }

        public void Dump()
        {
            GisTable.TableFieldProperties.DumpVisibleFields("FreeTextSource");
        }
    }
}
