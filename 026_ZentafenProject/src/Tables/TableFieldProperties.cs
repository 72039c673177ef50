/*
 * Tracks which columns a table view shows and how each column maps to project data. The columns
 * fall into groups: fixed identity, event, statistics and geometry columns; per-attribute columns;
 * relation and info-group columns; and unrecognised external or joined columns. The constructor
 * lays down defaults. Initialize then builds the project-derived definitions from a database
 * session, marks as visible each definition whose key appears among a table's columns, and adds
 * unknown columns as external fields. The visible set decides which column names
 * GetFieldsForTableType requests for each internal table type. The object is serialisable by data
 * contract: a deserialisation hook restores absent members and flags the relation fields for
 * rebuilding through RelationFieldsInit, while Clone copies the field definitions and dirty
 * tracking runs over everything AllFields gathers.
 */
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.Map;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using MapWinGIS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Zentafen.Project.Tables
{
    using Translations = Zentafen.Translations.Strings;

    /// <summary>
    /// Serialised by data contract under a fixed contract name and namespace, so the stored
    /// contract does not follow the class name; only members marked DataMember are written.
    /// </summary>
    [DataContract(Name = "TableFieldProperties", Namespace = "http://www.heritage-agency.example/Intrasis")]
    public class TableFieldProperties : ICloneable
    {
        /// <summary>
        /// Only Init() runs here. The identity, event, statistics and relation members stay null
        /// until BaseInitialization or deserialisation, while the geometry, geo-object, list and
        /// attribute-dictionary members exist from the start.
        /// </summary>
        internal TableFieldProperties()
        {
            Init();
        }

        /// <summary>
        /// Creates the project-derived definitions once per initialisation cycle. It returns
        /// untouched when already initialised or when there is no session, which leaves those
        /// members null on a fresh instance. Every run replaces the dictionaries and lists
        /// outright, so earlier attribute entries and visibility flags are lost.
        /// </summary>
        internal void BaseInitialization(IDbSession session, bool hasIdColumn = false, bool isGisLayerTable = false)
        {
            if (IsInitialized || session == null) return;

            // Each definition takes a localised display label, a column key from TableFieldKeys
            // and a data type, in that order.
            GeoInfoDerivedFrom = new TableField(Translations.GeoInfoDerivedFrom, TableFieldKeys.GeoInfoDerivedFrom, TableFieldDataType.String);
            Id = new TableField(Translations.IntrasisId, TableFieldKeys.PublicId, TableFieldDataType.Int);
            Name = new TableField(Translations.Name, TableFieldKeys.Name, TableFieldDataType.String);
            Class = new TableField(Translations.Class, TableFieldKeys.Class, TableFieldDataType.String);
            SubClass = new TableField(Translations.Subclass, TableFieldKeys.SubClass, TableFieldDataType.String);
            // New empty dictionaries replace the ones Init created; Initialize fills them from the
            // class and subclass definitions afterwards.
            ClassAttributes = new SerializableDictionary<int, TableField>();
            SubClassAttributes = new SerializableDictionary<int, TableField>();
            RelationFields = new List<RelationTableFields>();
            InfoGroupRelationFields = new List<InfoGroupRelationTableFields>();
            CountOfGeoObjects = new TableField(Translations.CountOfGeoObjects, TableFieldKeys.CountOfGeoObjects, TableFieldDataType.Int);
            HasBinaryAttribute = new TableField(Translations.HasBinaryAttribute, TableFieldKeys.HasBinaryAttribute, TableFieldDataType.String);
            HasText = new TableField(Translations.HasText, TableFieldKeys.HasText, TableFieldDataType.String);
            CountOfParentRel = new SerializableDictionary<int, TableField>();
            CountOfChildRel = new SerializableDictionary<int, TableField>();
            // Only GIS layer tables get fresh geo-object definitions here; other tables keep the
            // defaults Init created in the constructor.
            if (isGisLayerTable)
            {
                // If not GIS Layer Table it must be an external table!!!
                GeoObjectId = new TableField(Translations.GeoObjectId, TableFieldKeys.GeoObjectId, TableFieldDataType.Int);
                GeoObjectName = new TableField(Translations.GeoObjectName, TableFieldKeys.GeoObjectName, TableFieldDataType.String);
                GeoObjectTypeName = new TableField(Translations.GeoObjectTypeName, TableFieldKeys.GeoObjectTypeName, TableFieldDataType.String);
                SymbolName = new TableField(Translations.SymbolName, TableFieldKeys.SymbolName, TableFieldDataType.String);
                SymbolId = new TableField(Translations.SymbolId, TableFieldKeys.SymbolId, TableFieldDataType.Int);
                GeoObjectOrigin = new TableField(Translations.GeoObjectOrigin, TableFieldKeys.GeoObjectOrigin, TableFieldDataType.Int);
                GeoObjectCreated = new TableField(Translations.GeoObjectCreated, TableFieldKeys.GeoObjectCreated, TableFieldDataType.DateTime);
                GeoObjectCreatedBy = new TableField(Translations.GeoObjectCreatedBy, TableFieldKeys.GeoObjectCreatedBy, TableFieldDataType.String);
            }
            // Event fields are created for every table kind, unlike the geo-object block above.
            Created = new TableField(Translations.Created, TableFieldKeys.Created, TableFieldDataType.DateTime);
            Creator = new TableField(Translations.Creator, TableFieldKeys.Creator, TableFieldDataType.String);
            Origin = new TableField(Translations.Origin, TableFieldKeys.Origin, TableFieldDataType.Int);
            LastEdited = new TableField(Translations.LastEdited, TableFieldKeys.LastEdited, TableFieldDataType.DateTime);
            LastEditedBy = new TableField(Translations.LastEditedBy, TableFieldKeys.LastEditedBy, TableFieldDataType.String);

            // Adds one parent-count field and one child-count field per relation type in the
            // database, both keyed by its MetaId. For example, a relation type with MetaId 7 gives
            // CountOfParentRel[7] and CountOfChildRel[7], with column keys built by TableFieldKeys
            // for id 7.
            foreach (var relationDef in session.DbFacade.ListEntitiesOfIType<IRelationTypeDef>())
            {
                var id = relationDef.MetaId;
                // The display name is the localised format string with the relation type's label
                // placed at placeholder 0.
                var parentName = string.Format(Translations.CountOfParent_0_relations, relationDef.Label);
                CountOfParentRel.Add(id, new TableField(parentName, TableFieldKeys.GetCountOfParentRelFieldKey(id), TableFieldDataType.Int));
                var childName = string.Format(Translations.CountOfChild_0_relations, relationDef.Label);
                CountOfChildRel.Add(id, new TableField(childName, TableFieldKeys.GetCountOfChildRelFieldKey(id), TableFieldDataType.Int));
            }
        }

        /// <summary>
        /// Not serialised. OnDeserializedMethod and Clone set it, and RequestInitialization clears
        /// it so that the next Initialize call rebuilds the definitions.
        /// </summary>
        [IgnoreDataMember]
        internal bool IsInitialized { get; private set; }
        /// <summary>
        /// Set after deserialisation to signal that relation fields must be rebuilt from live
        /// objects; only RelationFieldsInit clears it.
        /// </summary>
        [IgnoreDataMember]
        internal bool NeedRelationFieldsInit { get; private set; }

        /// <summary>
        /// Runs the full set-up once: it decides whether the table has an id column and builds the
        /// base fields. With an id column it adds attribute and relation definitions, then walks
        /// the table's columns to mark matching definitions visible. Without a table it stops after
        /// building definitions, so nothing becomes visible through this call.
        /// </summary>
        internal void Initialize(IDbSession session, bool hasIdColumn, IClassDef classDef, ISubClassDef subClassDef, bool isGisLayerTable, IEnumerable<IObject> objects, ITable table = null)
        {
            if (IsInitialized) return;
            // A caller-supplied false is upgraded when the table already contains the public id
            // column; FindField returns -1 for an absent column.
            if (!hasIdColumn &&
                table != null &&
                table.FindField(TableFieldKeys.PublicId) != -1)
            {
                hasIdColumn = true;
            }
            BaseInitialization(session, hasIdColumn, isGisLayerTable);
            // Set straight after base set-up and before the attribute and column passes, so a
            // repeated call returns at the first line.
            IsInitialized = true;
            // Attribute and relation definitions are only built when rows can be tied to project
            // objects through an id column.
            if (hasIdColumn)
            {
                if (classDef != null)
                {
                    // Each visible, non-BLOB attribute member becomes a column keyed by its
                    // attribute MetaId. Hidden and binary attributes get no entry, so a table
                    // column carrying such a key is matched by the key test below but marks
                    // nothing.
                    foreach (var attDef in classDef.ObjectDef.AttributeMembers)
                    {
                        if (attDef.IsVisible && attDef.AttributeDef.ZentafenDataType != ZentafenDataType.BLOB)
                        {
                            var id = attDef.AttributeDef.MetaId;
                            var tableDataType = attDef.AttributeDef.ZentafenDataType.FromIntrasisDataType();
                            ClassAttributes.Add(id, new TableField(attDef.AttributeDef.Label, TableFieldKeys.GetClassAttributeKey(id), tableDataType));
                        }
                    }
                    // Subclass attributes are collected only when a class is also given, and go
                    // into their own dictionary with keys from GetSubclassAttributeKey.
                    if (subClassDef != null)
                    {
                        foreach (var attDef in subClassDef.ObjectDef.AttributeMembers)
                        {
                            if (attDef.IsVisible && attDef.AttributeDef.ZentafenDataType != ZentafenDataType.BLOB)
                            {
                                var id = attDef.AttributeDef.MetaId;
                                var tableDataType = attDef.AttributeDef.ZentafenDataType.FromIntrasisDataType();
                                SubClassAttributes.Add(id, new TableField(attDef.AttributeDef.Label, TableFieldKeys.GetSubclassAttributeKey(id), tableDataType));
                            }
                        }
                    }
                }
                // Scans each object's parent relations. For example, two objects both related by
                // relation type 5 to parent class 12 yield one RelationTableFields. A third,
                // related by type 5 to class 13 in the same info group 40, adds a second
                // RelationTableFields but no new info-group entry, because (40, 5) already exists.
                if (objects != null)
                {
                    foreach (var obj in objects)
                    {
                        foreach (var objectRel in obj.Parent)
                        {
                            var relationDef = objectRel.Meta;
                            // Deduplicates on the pair of relation type MetaId and parent class
                            // id, so each pair yields at most one RelationTableFields however many
                            // objects share it.
                            if (!RelationFields.Any(rf => rf.RelationDefId == relationDef.MetaId &&
                                                          rf.ClassDefId == objectRel.Parent.ClassId))
                            {
                                var r = new RelationTableFields(session, relationDef.MetaId, objectRel.Parent.Class);
                                RelationFields.Add(r);

                                // The info-group entry is keyed by the parent class's info group
                                // rather than the class, so several parent classes in one info
                                // group share one entry per relation type.
                                var igId = objectRel.Parent.Class.InfoGroupDef.MetaId;
                                var relId = relationDef.MetaId;
                                // An info-group entry is added only when no existing entry has
                                // both the same info group and the same relation type.
                                if (InfoGroupRelationFields.All(ig => ig.InfoGroupId != igId ||
                                                              ig.RelationDefId != relId))
                                {
                                    var igR = new InfoGroupRelationTableFields(igId, relId);
                                    InfoGroupRelationFields.Add(igR);
                                }
                            }
                        }
                    }
                }
            }

            // Without a table no column is matched, so every definition keeps the visibility it
            // already had.
            if (table == null) return;
            var fields = table.Fields();
            // Each column name is tested against the fixed keys first, then against the parsed key
            // formats, and otherwise treated as external or joined. The first matching branch
            // wins, so the order of these tests decides how a name that fits several patterns is
            // classified.
            for (var fldIdx = 0; fldIdx < fields.FieldCount; fldIdx++)
            {
                var field = fields.Field[fldIdx];
                var fieldKey = field.Name;
                // Geometriska egenskaper
                if (fieldKey == TableFieldKeys.NCoordinate)
                {
                    // Geometry fields always exist after Init, so they need no null check, unlike
                    // the identity fields below that BaseInitialization may not have created.
                    NCoordinate.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.ECoordinate)
                {
                    ECoordinate.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.MaxHeight)
                {
                    MaxHeight.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.MinHeight)
                {
                    MinHeight.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.Area)
                {
                    Area.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.LengthPerimeter)
                {
                    LengthPerimeter.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.PublicId)
                {
                    // Id and the other base fields are null when BaseInitialization returned early
                    // because no session was passed.
                    if (Id != null) Id.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.Name)
                {
                    if (Name != null) Name.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.Class)
                {
                    if (Class != null) Class.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.SubClass)
                {
                    if (SubClass != null) SubClass.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.GeoObjectId ||
                         fieldKey == TableFieldKeys.SymbolId)
                {
                    // NOP: Special handling - Used to perform the join operation!
                }
                else if (fieldKey == TableFieldKeys.GeoInfoDerivedFrom)
                {
                    if (GeoInfoDerivedFrom != null) GeoInfoDerivedFrom.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.CountOfGeoObjects)
                {
                    if (CountOfGeoObjects != null) CountOfGeoObjects.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.HasBinaryAttribute)
                {
                    if (HasBinaryAttribute != null) HasBinaryAttribute.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.HasText)
                {
                    if (HasText != null) HasText.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.GeoObjectName)
                {
                    // Geo-object fields are created on demand when absent, so a matching column in
                    // the table still gets a visible definition.
                    if (GeoObjectName == null)
                        GeoObjectName = new TableField(Translations.GeoObjectName, TableFieldKeys.GeoObjectName, TableFieldDataType.String);
                    GeoObjectName.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.GeoObjectTypeName)
                {
                    if (GeoObjectTypeName == null)
                        GeoObjectTypeName = new TableField(Translations.GeoObjectTypeName, TableFieldKeys.GeoObjectTypeName, TableFieldDataType.String);
                    GeoObjectTypeName.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.SymbolName)
                {
                    if (SymbolName == null)
                        SymbolName = new TableField(Translations.SymbolName, TableFieldKeys.SymbolName, TableFieldDataType.String);
                    SymbolName.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.GeoObjectOrigin)
                {
                    if (GeoObjectOrigin == null)
                        GeoObjectOrigin = new TableField(Translations.GeoObjectOrigin, TableFieldKeys.GeoObjectOrigin, TableFieldDataType.Int);
                    GeoObjectOrigin.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.GeoObjectCreated)
                {
                    if (GeoObjectCreated == null)
                        GeoObjectCreated = new TableField(Translations.GeoObjectCreated, TableFieldKeys.GeoObjectCreated, TableFieldDataType.DateTime);
                    GeoObjectCreated.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.GeoObjectCreatedBy)
                {
                    if (GeoObjectCreatedBy == null)
                        GeoObjectCreatedBy = new TableField(Translations.GeoObjectCreatedBy, TableFieldKeys.GeoObjectCreatedBy, TableFieldDataType.String);
                    GeoObjectCreatedBy.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.Created)
                {
                    if (Created != null) Created.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.Creator)
                {
                    if (Creator != null) Creator.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.LastEdited)
                {
                    if (LastEdited != null) LastEdited.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.LastEditedBy)
                {
                    if (LastEditedBy != null) LastEditedBy.IsVisible = true;
                }
                else if (fieldKey == TableFieldKeys.Origin)
                {
                    if (Origin != null) Origin.IsVisible = true;
                }
                else if (TableFieldKeys.IsClassAttributeKey(fieldKey, out var id))
                {
                    if (ClassAttributes.TryGetValue(id, out var classAttribute))
                    {
                        classAttribute.IsVisible = true;
                    }
                }
                else if (TableFieldKeys.IsSubClassAttributeKey(fieldKey, out id))
                {
                    if (SubClassAttributes.TryGetValue(id, out var subClassAttribute))
                    {
                        subClassAttribute.IsVisible = true;
                    }
                }
                else if (TableFieldKeys.IsCountOfParentRelKey(fieldKey, out id))
                {
                    // Count columns index the dictionary directly by the relation type MetaId
                    // parsed from the key, so this depends on BaseInitialization having created an
                    // entry for that relation type.
                    CountOfParentRel[id].IsVisible = true;
                }
                else if (TableFieldKeys.IsCountOfChildRelKey(fieldKey, out id))
                {
                    CountOfChildRel[id].IsVisible = true;
                }
                else if (TableFieldKeys.IsRelIdKey(fieldKey, out var relId, out var classId) && !HaveExternalField(fieldKey))
                {
                    // A relation id column may name a pair that no loaded object used; the pair is
                    // then created from the class definition fetched by classId. The
                    // HaveExternalField guard sends names already registered as external to the
                    // final branch instead.
                    if (!RelationFields.Any(r => r.RelationDefId == relId && r.ClassDefId == classId))
                    {
                        RelationFields.Add(new RelationTableFields(session, relId, session.DbFacade.Get<IClassDef>(classId)));
                    }
                    RelationFields.FirstOrDefault(r => r.RelationDefId == relId && r.ClassDefId == classId).Id.IsVisible = true;
                }
                else if (TableFieldKeys.IsRelNameKey(fieldKey, out relId, out classId) && !HaveExternalField(fieldKey))
                {
                    // Name, subclass and attribute relation columns expect the pair to exist
                    // already, from the object scan, from deserialisation or from an id column
                    // handled earlier in this loop.
                    RelationFields.FirstOrDefault(r => r.RelationDefId == relId && r.ClassDefId == classId).Name.IsVisible = true;
                }
                else if (TableFieldKeys.IsRelSubclassKey(fieldKey, out relId, out classId) && !HaveExternalField(fieldKey))
                {
                    RelationFields.FirstOrDefault(r => r.RelationDefId == relId && r.ClassDefId == classId).Subclass.IsVisible = true;
                }
                else if (TableFieldKeys.IsRelClassAttributeKey(fieldKey, out relId, out classId, out id) && !HaveExternalField(fieldKey))
                {
                    RelationFields.FirstOrDefault(r => r.RelationDefId == relId && r.ClassDefId == classId).ClassAttributes[id].IsVisible = true;
                }
                else if (TableFieldKeys.IsRelSubclassAttributeKey(fieldKey, out relId, out classId, out id, out var subClassId) && !HaveExternalField(fieldKey))
                {
                    // A relation's subclass attributes are indexed first by attribute id and then
                    // by subclass id, both parsed from the key.
                    RelationFields.FirstOrDefault(r => r.RelationDefId == relId && r.ClassDefId == classId).SubclassAttributesList[id][subClassId].IsVisible = true;
                }
                else if (TableFieldKeys.IsInfoGroupRelIdKey(fieldKey, out var igId, out relId) && !HaveExternalField(fieldKey))
                {
                    // Info-group columns look up the entry by info group id and relation type id;
                    // the entry comes from an object scan or from deserialised state.
                    InfoGroupRelationFields.FirstOrDefault(i => i.InfoGroupId == igId && i.RelationDefId == relId).Id.IsVisible = true;
                }
                else if (TableFieldKeys.IsInfoGroupRelClassKey(fieldKey, out igId, out relId) && !HaveExternalField(fieldKey))
                {
                    InfoGroupRelationFields.FirstOrDefault(i => i.InfoGroupId == igId && i.RelationDefId == relId).Class.IsVisible = true;
                }
                else if (TableFieldKeys.IsInfoGroupRelSubclassKey(fieldKey, out igId, out relId) && !HaveExternalField(fieldKey))
                {
                    InfoGroupRelationFields.FirstOrDefault(i => i.InfoGroupId == igId && i.RelationDefId == relId).SubClass.IsVisible = true;
                }
                else
                {
                    // Add to ExternalFields OR Existing ExternalField OR joined Field (JoinedFields)
                    var externalField = ExternalFields.FirstOrDefault(f => f.Name == fieldKey);
                    // A column already known as external or joined is only made visible, so
                    // running initialisation again adds no duplicates.
                    if (externalField != null)
                    {
                        externalField.IsVisible = true;
                        continue;
                    }

                    var joinedField = JoinedFields.FirstOrDefault(f => f.Name == fieldKey);
                    if (joinedField != null)
                    {
                        joinedField.IsVisible = true;
                        continue;
                    }

                    // An unrecognised column becomes a new external field with its name, its
                    // MapWinGIS type mapped to a table data type, and its width. The alias falls
                    // back to the column name when the alias is blank.
                    ExternalFields.Add(new TableField(field.Name, true, field.Type.MapWinTypeToTableFieldDataType(),
                                                      !string.IsNullOrWhiteSpace(field.Alias) ? field.Alias : field.Name, field.Width));
                }
            }
            // An empty visible set is written to the debug log together with a dump of the table's
            // columns; initialisation still counts as complete.
            if (AllVisibleFields.Count == 0)
            {
                Kernel32.DebugLog("No visible fields");
                table.DumpFieldsEx("TableFieldProperties.Initialize()");
            }
        }

        /// <summary>
        /// Replaces ExternalFields with one definition per column of the table, in column order. It
        /// returns true when some column looks like the id column: its name matches the localised
        /// id label or the public id key, or its alias matches the label, all compared
        /// case-insensitively in the current culture. The alias is passed on as is, with no
        /// fallback to the name as in Initialize.
        /// </summary>
        internal bool InitializeExternalFields(ITable table)
        {
            var intrasisIdFound = false;
            // Clearing first makes the result reflect this table only, and visibility flags on
            // earlier external fields are dropped with them.
            ExternalFields.Clear();
            var fields = table.Fields();
            for (int fldIdx = 0; fldIdx < fields.FieldCount; fldIdx++)
            {
                var field = fields.Field[fldIdx];
                if (string.Compare(field.Name, Translations.IntrasisId, StringComparison.CurrentCultureIgnoreCase) == 0 ||
                    string.Compare(field.Name, TableFieldKeys.PublicId, StringComparison.CurrentCultureIgnoreCase) == 0 ||
                    string.Compare(field.Alias, Translations.IntrasisId, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    intrasisIdFound = true;
                }
                ExternalFields.Add(new TableField(field.Name, true, field.Type.MapWinTypeToTableFieldDataType(),
                                                  field.Alias, field.Width));
            }
            return intrasisIdFound;
        }

        /// <summary>
        /// Fills in members that are still null. It serves both the constructor
        /// (initIdRelatedFields false) and deserialisation (true), where members missing from the
        /// stored data arrive null. Existing non-null members are kept, except the six geometry
        /// fields handled below.
        /// </summary>
        private void Init(bool initIdRelatedFields = false)
        {
            // Identity, event, statistics and relation members are restored only on the
            // deserialisation path; a fresh instance leaves them to BaseInitialization.
            if (initIdRelatedFields)
            {
                if (GeoInfoDerivedFrom == null)
                    GeoInfoDerivedFrom = new TableField(Translations.GeoInfoDerivedFrom, TableFieldKeys.GeoInfoDerivedFrom, TableFieldDataType.String);
                if (Id == null)
                    Id = new TableField(Translations.IntrasisId, TableFieldKeys.PublicId, TableFieldDataType.Int);
                if (Name == null)
                    Name = new TableField(Translations.Name, TableFieldKeys.Name, TableFieldDataType.String);
                if (Class == null)
                    Class = new TableField(Translations.Class, TableFieldKeys.Class, TableFieldDataType.String);
                if (SubClass == null)
                    SubClass = new TableField(Translations.Subclass, TableFieldKeys.SubClass, TableFieldDataType.String);
                if (ClassAttributes == null)
                    ClassAttributes = new SerializableDictionary<int, TableField>();
                if (SubClassAttributes == null)
                    SubClassAttributes = new SerializableDictionary<int, TableField>();
                if (RelationFields == null)
                    RelationFields = new List<RelationTableFields>();
                if (InfoGroupRelationFields == null)
                    InfoGroupRelationFields = new List<InfoGroupRelationTableFields>();
                if (CountOfGeoObjects == null)
                    CountOfGeoObjects = new TableField(Translations.CountOfGeoObjects, TableFieldKeys.CountOfGeoObjects, TableFieldDataType.Int);
                if (HasBinaryAttribute == null)
                    HasBinaryAttribute = new TableField(Translations.HasBinaryAttribute, TableFieldKeys.HasBinaryAttribute, TableFieldDataType.String);
                if (HasText == null)
                    HasText = new TableField(Translations.HasText, TableFieldKeys.HasText, TableFieldDataType.String);
                if (CountOfParentRel == null)
                    CountOfParentRel = new SerializableDictionary<int, TableField>();
                if (CountOfChildRel == null)
                    CountOfChildRel = new SerializableDictionary<int, TableField>();
                if (Created == null)
                    Created = new TableField(Translations.Created, TableFieldKeys.Created, TableFieldDataType.DateTime);
                if (Creator == null)
                    Creator = new TableField(Translations.Creator, TableFieldKeys.Creator, TableFieldDataType.String);
                if (Origin == null)
                    Origin = new TableField(Translations.Origin, TableFieldKeys.Origin, TableFieldDataType.Int);
                if (LastEdited == null)
                    LastEdited = new TableField(Translations.LastEdited, TableFieldKeys.LastEdited, TableFieldDataType.DateTime);
                if (LastEditedBy == null)
                    LastEditedBy = new TableField(Translations.LastEditedBy, TableFieldKeys.LastEditedBy, TableFieldDataType.String);
            }
            // Each geometry field is rebuilt when it is null or not visible, so only a visible one
            // survives. For example, a deserialised Area that is not visible is swapped for a new
            // default, while a visible NCoordinate keeps its stored state.
            if (NCoordinate is not { IsVisible: true })
                NCoordinate = new TableField(Translations.NCoordinate, TableFieldKeys.NCoordinate, TableFieldDataType.Double);
            if (ECoordinate is not { IsVisible: true })
                ECoordinate = new TableField(Translations.ECoordinate, TableFieldKeys.ECoordinate, TableFieldDataType.Double);
            if (MaxHeight is not { IsVisible: true })
                MaxHeight = new TableField(Translations.MaxHeight, TableFieldKeys.MaxHeight, TableFieldDataType.Double);
            if (MinHeight is not { IsVisible: true })
                MinHeight = new TableField(Translations.MinHeight, TableFieldKeys.MinHeight, TableFieldDataType.Double);
            if (Area is not { IsVisible: true })
                Area = new TableField(Translations.Area, TableFieldKeys.Area, TableFieldDataType.Double);
            if (LengthPerimeter is not { IsVisible: true })
                LengthPerimeter = new TableField(Translations.LengthPerimeter, TableFieldKeys.LengthPerimeter, TableFieldDataType.Double);
            // Geo-object fields, the external, joined and parent-relation lists and the attribute
            // dictionaries are created on both paths. AllFields and Clone enumerate the three
            // lists without null checks.
            if (GeoObjectId == null)
                GeoObjectId = new TableField(Translations.GeoObjectId, TableFieldKeys.GeoObjectId, TableFieldDataType.Int);
            if (GeoObjectName == null)
                GeoObjectName = new TableField(Translations.GeoObjectName, TableFieldKeys.GeoObjectName, TableFieldDataType.String);
            if (GeoObjectTypeName == null)
                GeoObjectTypeName = new TableField(Translations.GeoObjectTypeName, TableFieldKeys.GeoObjectTypeName, TableFieldDataType.String);
            if (SymbolName == null)
                SymbolName = new TableField(Translations.SymbolName, TableFieldKeys.SymbolName, TableFieldDataType.String);
            if (SymbolId == null)
                SymbolId = new TableField(Translations.SymbolId, TableFieldKeys.SymbolId, TableFieldDataType.Int);
            if (GeoObjectOrigin == null)
                GeoObjectOrigin = new TableField(Translations.GeoObjectOrigin, TableFieldKeys.GeoObjectOrigin, TableFieldDataType.Int);
            if (GeoObjectCreated == null)
                GeoObjectCreated = new TableField(Translations.GeoObjectCreated, TableFieldKeys.GeoObjectCreated, TableFieldDataType.DateTime);
            if (GeoObjectCreatedBy == null)
                GeoObjectCreatedBy = new TableField(Translations.GeoObjectCreatedBy, TableFieldKeys.GeoObjectCreatedBy, TableFieldDataType.String);
            if (ExternalFields == null)
                ExternalFields = new List<TableField>();
            if (JoinedFields == null)
                JoinedFields = new List<JoinedField>();
            if (ParentRelations == null)
                ParentRelations = new List<ParentRelation>();
            // Created here as well, because the constructor path skips the block above.
            if (ClassAttributes == null)
                ClassAttributes = new SerializableDictionary<int, TableField>();
            if (SubClassAttributes == null)
                SubClassAttributes = new SerializableDictionary<int, TableField>();
        }

        [OnSerializing]
        internal void OnSerializingMethod(StreamingContext context) { }

        /// <summary>
        /// Runs after the data contract serializer has filled the members, and no constructor runs
        /// on that path, so Init(true) supplies what the stored data lacked. IsInitialized is set
        /// so that a later Initialize keeps the restored definitions. NeedRelationFieldsInit asks
        /// for the relation fields to be refreshed from live objects.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            NeedRelationFieldsInit = true;
            Init(true);
            IsInitialized = true;
        }

        /// <summary>
        /// Identity columns; null until BaseInitialization or deserialisation creates them.
        /// </summary>
        [DataMember]
        public TableField Id { get; private set; }
        [DataMember]
        public TableField Name { get; private set; }
        [DataMember]
        public TableField Class { get; private set; }
        [DataMember]
        public TableField SubClass { get; private set; }
        /// <summary>
        /// Columns for visible, non-BLOB class attributes, keyed by attribute MetaId.
        /// </summary>
        [DataMember]
        public SerializableDictionary<int, TableField> ClassAttributes { get; private set; }
        [DataMember]
        public SerializableDictionary<int, TableField> SubClassAttributes { get; private set; }
        /// <summary>
        /// One entry per pair of relation type and parent class, found among the objects or named
        /// by a table column.
        /// </summary>
        [DataMember]
        public List<RelationTableFields> RelationFields { get; private set; }
        /// <summary>
        /// One entry per pair of info group and relation type.
        /// </summary>
        [DataMember]
        public List<InfoGroupRelationTableFields> InfoGroupRelationFields { get; private set; }
        [DataMember]
        public TableField CountOfGeoObjects { get; private set; }
        [DataMember]
        public TableField HasBinaryAttribute { get; private set; }
        [DataMember]
        public TableField HasText { get; private set; }
        /// <summary>
        /// Keyed by relation type MetaId, with one entry for each relation type present at base
        /// initialisation.
        /// </summary>
        [DataMember]
        public SerializableDictionary<int, TableField> CountOfParentRel { get; private set; }
        [DataMember]
        public SerializableDictionary<int, TableField> CountOfChildRel { get; private set; }
        // Uppgifter från Geo-tabeller
        [DataMember]
        public TableField GeoObjectId { get; private set; }
        [DataMember]
        public TableField GeoObjectName { get; private set; }
        [DataMember]
        public TableField GeoObjectTypeName { get; private set; }
        [DataMember]
        public TableField SymbolName { get; private set; }
        [DataMember]
        public TableField SymbolId { get; private set; }
        [DataMember]
        public TableField GeoObjectOrigin { get; private set; }
        [DataMember]
        public TableField GeoObjectCreated { get; private set; }
        [DataMember]
        public TableField GeoObjectCreatedBy { get; private set; }
        /// <summary>
        /// Geometry statistics columns; Init replaces each one that is not visible.
        /// </summary>
        [DataMember]
        public TableField NCoordinate { get; private set; }
        [DataMember]
        public TableField ECoordinate { get; private set; }
        [DataMember]
        public TableField MaxHeight { get; private set; }
        [DataMember]
        public TableField MinHeight { get; private set; }
        [DataMember]
        public TableField Area { get; private set; }
        [DataMember]
        public TableField LengthPerimeter { get; private set; }
        [DataMember]
        public TableField GeoInfoDerivedFrom { get; private set; }
        // Skapad och senast ändrad händelse (PublicId-tabeller)
        [DataMember]
        public TableField Created { get; private set; }
        [DataMember]
        public TableField Creator { get; private set; }
        [DataMember]
        public TableField Origin { get; private set; }
        [DataMember]
        public TableField LastEdited { get; private set; }
        [DataMember]
        public TableField LastEditedBy { get; private set; }
        // Övriga fält (från UL-tabeller och externa datakällor)
        [DataMember]
        public List<TableField> ExternalFields { get; private set; }
        /// <summary>
        /// Initialize only toggles visibility on existing entries here and never adds to this list.
        /// </summary>
        [DataMember]
        public List<JoinedField> JoinedFields { get; private set; }
        /// <summary>
        /// Publicly settable. AllFields takes only the visible fields, and only from relations that
        /// have at least one.
        /// </summary>
        [DataMember]
        public List<ParentRelation> ParentRelations { get; set; }

        /// <summary>
        /// Drops nulls and upcasts, so the grouping properties below work before BaseInitialization
        /// has created the identity, event and statistics fields.
        /// </summary>
        private static List<ITableField> NonNullFields(params TableField[] fields)
        {
            return fields.Where(fld => fld != null).Cast<ITableField>().ToList();
        }

        /// <summary>
        /// Each grouping property builds a new list on every access, so callers can change that
        /// list without touching this object's members.
        /// </summary>
        [IgnoreDataMember]
        public List<ITableField> RootFields => NonNullFields(
            Id,
            Name,
            Class,
            SubClass
        );

        [IgnoreDataMember]
        public List<ITableField> EventFields => NonNullFields(
            Created,
            Creator,
            LastEdited,
            LastEditedBy,
            Origin
        );

        [IgnoreDataMember]
        public List<ITableField> GeoObjectStatisticsFields => NonNullFields(
            NCoordinate,
            ECoordinate,
            MaxHeight,
            MinHeight,
            Area,
            LengthPerimeter,
            GeoInfoDerivedFrom
        );

        [IgnoreDataMember]
        public List<ITableField> GeoObjectInfoFields => NonNullFields(
            GeoObjectId,
            GeoObjectName,
            GeoObjectTypeName,
            SymbolName,
            SymbolId,
            GeoObjectOrigin,
            GeoObjectCreated,
            GeoObjectCreatedBy
        );

        [IgnoreDataMember]
        public List<ITableField> StatisticFields => NonNullFields(
            CountOfGeoObjects,
            HasBinaryAttribute,
            HasText
        );
        /// <summary>
        /// Concatenates the groups in a fixed order: root, geometry statistics, statistics, events,
        /// then geo-object info. AllFields extends this list, so it fixes the leading field order.
        /// </summary>
        [IgnoreDataMember]
        public List<ITableField> StaticFields => RootFields.Concat(GeoObjectStatisticsFields)
                                                            .Concat(StatisticFields)
                                                            .Concat(EventFields)
                                                            .Concat(GeoObjectInfoFields)
                                                            .ToList();
        [IgnoreDataMember]
        public List<ITableField> AllFields
        {
            get
            {
                // StaticFields returns a fresh list, so appending to it here changes no stored
                // collection.
                var allFields = StaticFields;
                if (ClassAttributes != null)
                {
                    allFields.AddRange(ClassAttributes.Values);
                }
                if (SubClassAttributes != null)
                {
                    allFields.AddRange(SubClassAttributes.Values);
                }
                if (RelationFields != null)
                {
                    // Each relation pair adds its id, name and subclass fields, then its class
                    // attributes, then every attribute of every subclass.
                    foreach (var r in RelationFields)
                    {
                        allFields.Add(r.Id);
                        allFields.Add(r.Name);
                        allFields.Add(r.Subclass);
                        allFields.AddRange(r.ClassAttributes.Values);
                        allFields.AddRange(r.SubclassAttributesList.Values.SelectMany(subclassAttributeList => subclassAttributeList.Values));
                    }
                }
                if (InfoGroupRelationFields != null)
                {
                    foreach (var ig in InfoGroupRelationFields)
                    {
                        allFields.Add(ig.Id);
                        allFields.Add(ig.Class);
                        allFields.Add(ig.SubClass);
                    }
                }
                if (CountOfParentRel != null)
                {
                    allFields.AddRange(CountOfParentRel.Values);
                }
                if (CountOfChildRel != null)
                {
                    allFields.AddRange(CountOfChildRel.Values);
                }
                // External and joined fields are added in full; parent relations add only their
                // visible fields.
                allFields.AddRange(ExternalFields);
                allFields.AddRange(JoinedFields);
                foreach (var pr in ParentRelations.Where(pr => pr.Fields.Any(fld => fld.IsVisible)))
                {
                    allFields.AddRange(pr.Fields.Where(fld => fld.IsVisible));
                }

                return allFields;
            }
        }

        /// <summary>
        /// Recomputes AllFields on each access; Initialize uses the count to detect a table with no
        /// recognised visible column.
        /// </summary>
        [IgnoreDataMember]
        public List<ITableField> AllVisibleFields => AllFields.Where(fld => fld.IsVisible).ToList();

        /// <summary>
        /// True when any gathered field reports a change; parent-relation fields that are not
        /// visible are not consulted.
        /// </summary>
        [IgnoreDataMember]
        public bool IsDirty => AllFields.Any(f => f.IsDirty);

        /// <summary>
        /// Calls Reset on every field AllFields gathers; parent-relation fields that are not
        /// visible are left as they are.
        /// </summary>
        public void ClearDirtyFlags()
        {
            foreach (var field in AllFields)
            {
                field.Reset();
            }
        }

        /// <summary>
        /// Builds the copy through the internal constructor, so Init first creates default
        /// geometry, geo-object and list members. Each field member is then overwritten by a clone
        /// of the source's, and a null source member becomes null in the copy.
        /// </summary>
        public object Clone()
        {
            var tableFieldProperties = new TableFieldProperties();
            tableFieldProperties.Id = (TableField)this.Id?.Clone();
            tableFieldProperties.Name = (TableField)this.Name?.Clone();
            tableFieldProperties.Class = (TableField)this.Class?.Clone();
            tableFieldProperties.SubClass = (TableField)this.SubClass?.Clone();
            tableFieldProperties.CountOfGeoObjects = (TableField)this.CountOfGeoObjects?.Clone();
            tableFieldProperties.HasBinaryAttribute = (TableField)this.HasBinaryAttribute?.Clone();
            tableFieldProperties.HasText = (TableField)this.HasText?.Clone();
            tableFieldProperties.GeoObjectId = (TableField)this.GeoObjectId?.Clone();
            tableFieldProperties.GeoObjectName = (TableField)this.GeoObjectName?.Clone();
            tableFieldProperties.GeoObjectTypeName = (TableField)this.GeoObjectTypeName?.Clone();
            tableFieldProperties.SymbolName = (TableField)this.SymbolName?.Clone();
            tableFieldProperties.SymbolId = (TableField)this.SymbolId?.Clone();
            tableFieldProperties.GeoObjectOrigin = (TableField)this.GeoObjectOrigin?.Clone();
            tableFieldProperties.GeoObjectCreated = (TableField)this.GeoObjectCreated?.Clone();
            tableFieldProperties.GeoObjectCreatedBy = (TableField)this.GeoObjectCreatedBy?.Clone();
            tableFieldProperties.NCoordinate = (TableField)this.NCoordinate?.Clone();
            tableFieldProperties.ECoordinate = (TableField)this.ECoordinate?.Clone();
            tableFieldProperties.MaxHeight = (TableField)this.MaxHeight?.Clone();
            tableFieldProperties.MinHeight = (TableField)this.MinHeight?.Clone();
            tableFieldProperties.Area = (TableField)this.Area?.Clone();
            tableFieldProperties.LengthPerimeter = (TableField)this.LengthPerimeter?.Clone();
            tableFieldProperties.GeoInfoDerivedFrom = (TableField)this.GeoInfoDerivedFrom?.Clone();
            tableFieldProperties.Created = (TableField)this.Created?.Clone();
            tableFieldProperties.Creator = (TableField)this.Creator?.Clone();
            tableFieldProperties.Origin = (TableField)this.Origin?.Clone();
            tableFieldProperties.LastEdited = (TableField)this.LastEdited?.Clone();
            tableFieldProperties.LastEditedBy = (TableField)this.LastEditedBy?.Clone();
            // Dictionaries are rebuilt entry by entry, keeping the keys and cloning each value, so
            // changing a field in the copy leaves the source's field unchanged.
            if (ClassAttributes != null)
            {
                tableFieldProperties.ClassAttributes = new SerializableDictionary<int, TableField>();
                foreach(var kvp in this.ClassAttributes)
                {
                    tableFieldProperties.ClassAttributes.Add(kvp.Key, (TableField)kvp.Value.Clone());
                }
            }
            if (SubClassAttributes != null)
            {
                tableFieldProperties.SubClassAttributes = new SerializableDictionary<int, TableField>();
                foreach (var kvp in this.SubClassAttributes)
                {
                    tableFieldProperties.SubClassAttributes.Add(kvp.Key, (TableField)kvp.Value.Clone());
                }
            }
            if (CountOfParentRel != null)
            {
                tableFieldProperties.CountOfParentRel = new SerializableDictionary<int, TableField>();
                foreach (var kvp in this.CountOfParentRel)
                {
                    tableFieldProperties.CountOfParentRel.Add(kvp.Key, (TableField)kvp.Value.Clone());
                }
            }
            if (CountOfChildRel != null)
            {
                tableFieldProperties.CountOfChildRel = new SerializableDictionary<int, TableField>();
                foreach (var kvp in this.CountOfChildRel)
                {
                    tableFieldProperties.CountOfChildRel.Add(kvp.Key, (TableField)kvp.Value.Clone());
                }
            }
            // The copy's ExternalFields and JoinedFields lists were created empty by Init, so the
            // clones are simply appended.
            foreach (var field in this.ExternalFields)
            {
                tableFieldProperties.ExternalFields.Add((TableField)field.Clone());
            }
            foreach (var field in this.JoinedFields)
            {
                tableFieldProperties.JoinedFields.Add((JoinedField)field.Clone());
            }
            if (RelationFields != null)
            {
                tableFieldProperties.RelationFields = new List<RelationTableFields>();
                foreach (var relField in this.RelationFields)
                {
                    tableFieldProperties.RelationFields.Add((RelationTableFields)relField.Clone());
                }
            }
            if (InfoGroupRelationFields != null)
            {
                tableFieldProperties.InfoGroupRelationFields = new List<InfoGroupRelationTableFields>();
                foreach (var igField in this.InfoGroupRelationFields)
                {
                    tableFieldProperties.InfoGroupRelationFields.Add((InfoGroupRelationTableFields)igField.Clone());
                }
            }
            // The copy counts as initialised, so Initialize does not rebuild it and discard the
            // cloned definitions.
            tableFieldProperties.IsInitialized = true;
            return tableFieldProperties;
        }

        /// <summary>
        /// The six geometry fields always exist after Init, while GeoInfoDerivedFrom is only
        /// created by BaseInitialization or Init(true); that is why only the last needs the pattern
        /// check.
        /// </summary>
        [IgnoreDataMember]
        public bool HaveGeoInfoField => NCoordinate.IsVisible || ECoordinate.IsVisible || MaxHeight.IsVisible ||
                                        MinHeight.IsVisible || Area.IsVisible || LengthPerimeter.IsVisible ||
                                        GeoInfoDerivedFrom is { IsVisible: true };

        /// <summary>
        /// Returns the seven geometry fields in fixed order, or only the visible ones when
        /// onlyVisible is true. For example, with only Area and NCoordinate visible the list holds
        /// NCoordinate, then Area.
        /// </summary>
        internal List<TableField> ListGeoInfoFields(bool onlyVisible = false)
        {
            var geoInfoFields = new List<TableField>();
            if (!onlyVisible || NCoordinate.IsVisible) geoInfoFields.Add(NCoordinate);
            if (!onlyVisible || ECoordinate.IsVisible) geoInfoFields.Add(ECoordinate);
            if (!onlyVisible || MaxHeight.IsVisible) geoInfoFields.Add(MaxHeight);
            if (!onlyVisible || MinHeight.IsVisible) geoInfoFields.Add(MinHeight);
            if (!onlyVisible || Area.IsVisible) geoInfoFields.Add(Area);
            if (!onlyVisible || LengthPerimeter.IsVisible) geoInfoFields.Add(LengthPerimeter);
            if (!onlyVisible || (GeoInfoDerivedFrom is { IsVisible: true })) geoInfoFields.Add(GeoInfoDerivedFrom);

            return geoInfoFields;
        }

        /// <summary>
        /// Collects the column names to fetch for an internal table type. PublicIdTable lists
        /// visible identity, statistic, event and relation-count fields, and Id itself is never
        /// listed. GeoObjectIdJoinTable lists visible geo-object fields except GeoObjectId and
        /// SymbolId. Any other type yields an empty list.
        /// </summary>
        public List<string> GetFieldsForTableType(InternalTableType tableType, ITable baseTable)
        {
            var fields = new List<string>();
            switch (tableType)
            {
                case InternalTableType.PublicIdTable:
                    // Name, Class and SubClass are skipped when the base table already has a
                    // column of that name. For example, with Name and Class visible and Name's
                    // column present in baseTable, only Class's name is added.
                    if (Name is { IsVisible: true } && !BaseTableHaveField(Name, baseTable)) fields.Add(Name.Name);
                    if (Class is { IsVisible: true } && !BaseTableHaveField(Class, baseTable)) fields.Add(Class.Name);
                    if (SubClass is { IsVisible: true } && !BaseTableHaveField(SubClass, baseTable)) fields.Add(SubClass.Name);
                    if (CountOfGeoObjects is { IsVisible: true }) fields.Add(CountOfGeoObjects.Name);
                    if (HasBinaryAttribute is { IsVisible: true }) fields.Add(HasBinaryAttribute.Name);
                    if (HasText is { IsVisible: true }) fields.Add(HasText.Name);
                    if (Created is { IsVisible: true }) fields.Add(Created.Name);
                    if (Creator is { IsVisible: true }) fields.Add(Creator.Name);
                    if (Origin is { IsVisible: true }) fields.Add(Origin.Name);
                    if (LastEdited is { IsVisible: true }) fields.Add(LastEdited.Name);
                    if (LastEditedBy is { IsVisible: true }) fields.Add(LastEditedBy.Name);
                    if (CountOfParentRel != null) fields.AddRange(CountOfParentRel.Values.Where(cpr => cpr.IsVisible).Select(cpr => cpr.Name));
                    if (CountOfChildRel != null) fields.AddRange(CountOfChildRel.Values.Where(cpr => cpr.IsVisible).Select(cpr => cpr.Name));
                    break;

                case InternalTableType.GeoObjectIdJoinTable:
                    if (GeoObjectName is { IsVisible: true }) fields.Add(GeoObjectName.Name);
                    if (GeoObjectTypeName is { IsVisible: true }) fields.Add(GeoObjectTypeName.Name);
                    if (SymbolName is { IsVisible: true }) fields.Add(SymbolName.Name);
                    if (GeoObjectOrigin is { IsVisible: true }) fields.Add(GeoObjectOrigin.Name);
                    if (GeoObjectCreated is { IsVisible: true }) fields.Add(GeoObjectCreated.Name);
                    if (GeoObjectCreatedBy is { IsVisible: true }) fields.Add(GeoObjectCreatedBy.Name);
                    break;
            }
            return fields;
        }

        /// <summary>
        /// Reports whether any relation pair has a visible id, name, subclass, class attribute or
        /// subclass attribute column; a list that was never created counts as none.
        /// </summary>
        public bool HaveVisibleRelationFields()
        {
            if (RelationFields == null) return false;
            foreach (var rLst in RelationFields)
            {
                if (rLst.Id is { IsVisible: true }) return true;
                if (rLst.Name is { IsVisible: true }) return true;
                if (rLst.Subclass is { IsVisible: true }) return true;
                if (rLst.ClassAttributes.Any(clsAttr => clsAttr.Value.IsVisible)) return true;
                // The filter already keeps only subclass lists with a visible attribute, so the
                // inner test returns true on the first list that passes.
                foreach (var subClsAttrLst in rLst.SubclassAttributesList.Where(csAttrLst => csAttrLst.Value.Any(clsAttr => clsAttr.Value.IsVisible)))
                {
                    if (subClsAttrLst.Value.Any(subClsAttr => subClsAttr.Value.IsVisible)) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same test for info-group entries, which carry only id, class and subclass columns.
        /// </summary>
        public bool HaveVisibleInfoGroupRelationFields()
        {
            if (InfoGroupRelationFields == null) return false;
            foreach (var rLst in InfoGroupRelationFields)
            {
                if (rLst.Id is { IsVisible: true }) return true;
                if (rLst.Class is { IsVisible: true }) return true;
                if (rLst.SubClass is { IsVisible: true }) return true;
            }
            return false;
        }

        /// <summary>
        /// Writes each visible field's index, name, alias, data type and maximum length to the
        /// debug log, with a header line only when name is not blank.
        /// </summary>
        public void DumpVisibleFields(string name = null)
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                Kernel32.DebugLog("VisibleFields for TableFieldProperties: \"{0}\"", name);
            }
            for (var fieldIndx = 0; fieldIndx < AllVisibleFields.Count; fieldIndx++)
            {
                var field = AllVisibleFields[fieldIndx];
                Kernel32.DebugLog($"#{fieldIndx} Name: {field.Name}, Alias: {field.Alias} DataType: {field.DataType} MaxLength: {field.MaxLength}");
            }
        }

        /// <summary>
        /// Looks the column up by the field's Name; a missing base table counts as lacking the
        /// field, so GetFieldsForTableType then requests it.
        /// </summary>
        internal bool BaseTableHaveField(TableField field, ITable baseTable)
        {
            if (baseTable == null) return false;
            return baseTable.FindField(field.Name) != -1;
        }

        /// <summary>
        /// The next Initialize call then runs BaseInitialization again, replacing every
        /// project-derived definition and its visibility. External and joined fields are kept and
        /// re-marked from the table's columns.
        /// </summary>
        internal void RequestInitialization()
        {
            IsInitialized = false;
        }

        /// <summary>
        /// Exact, case-sensitive comparison under current-culture rules. Initialize uses it so that
        /// a column already registered as external is not reinterpreted as a relation or info-group
        /// column.
        /// </summary>
        internal bool HaveExternalField(string fieldName)
        {
            return ExternalFields.Any(fld => string.Compare(fld.Name, fieldName, StringComparison.CurrentCulture) == 0);
        }

        /// <summary>
        /// Rebuilds RelationFields from the parent relations of the given objects. Without reset it
        /// runs only while the list is empty and fills it with pairs in discovery order. With reset
        /// it keeps existing entries that still occur, in their old order and with their state, and
        /// appends newly found ones in key order. Info-group entries are added for new pairs but
        /// never removed.
        /// </summary>
        internal void RelationFieldsInit(IDbSession session, IList<IObject> objects, bool reset = false)
        {
            // Null objects leave everything untouched, including NeedRelationFieldsInit.
            if (objects == null || (!reset && RelationFields.Any())) return;
            var newRelationFields = new List<RelationTableFields>();
            // Keyed by each pair's Key, so the reset path can match existing entries and list the
            // leftover new entries in sorted key order.
            var slRelationFields = new SortedList<string, RelationTableFields>();
            foreach (var obj in objects)
            {
                foreach (var objectRel in obj.Parent)
                {
                    var relationDef = objectRel.Meta;
                    // Same deduplication as in Initialize: one entry per pair of relation type
                    // MetaId and parent class id.
                    if (!newRelationFields.Any(rf => rf.RelationDefId == relationDef.MetaId &&
                                                  rf.ClassDefId == objectRel.Parent.ClassId))
                    {
                        var r = new RelationTableFields(session, relationDef.MetaId, objectRel.Parent.Class);
                        newRelationFields.Add(r);
                        slRelationFields.Add(r.Key, r);

                        var igId = objectRel.Parent.Class.InfoGroupDef.MetaId;
                        var relId = relationDef.MetaId;

                        if (InfoGroupRelationFields.All(ig => ig.InfoGroupId != igId || ig.RelationDefId != relId))
                        {
                            var igR = new InfoGroupRelationTableFields(igId, relId);
                            InfoGroupRelationFields.Add(igR);
                        }
                    }
                }
            }
            // For example, existing entries have keys A and C and the objects yield C and B. The
            // existing C instance is kept, B is appended, and A is dropped.
            if (reset)
            {
                var relFields = new List<RelationTableFields>();
                foreach (var rel in RelationFields.Where(rf => slRelationFields.ContainsKey(rf.Key)))
                {
                    relFields.Add(rel);
                    slRelationFields.Remove(rel.Key);
                }
                foreach (var rel in slRelationFields.Values)
                {
                    relFields.Add(rel);
                }
                RelationFields = relFields;
            }
            else
            {
                // The early return leaves this branch only for an empty list, so the discovered
                // pairs replace it directly.
                RelationFields = newRelationFields;
            }
            // Cleared on both paths, so callers stop asking for a rebuild once relation fields
            // match the objects.
            NeedRelationFieldsInit = false;
        }
    }
}
