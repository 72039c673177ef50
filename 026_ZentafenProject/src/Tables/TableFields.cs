/*
 * Describes which columns a relation table shows for one relation-definition/class-definition
 * pairing, and separately for one info-group/relation-definition pairing. Each column is a
 * TableField whose key is derived from these ids, so columns of different pairings get different
 * keys. The relation constructor reads the class definition and its subclasses once, asking the
 * database only whether subclasses have objects. After that the objects are plain data: serialized
 * by data contract, copied by Clone, ordered by CompareTo and asked whether any column is visible.
 * Deserialization rebuilds a missing Name column.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;


using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.Project.Tables;
using Zentafen.Translations;

namespace Zentafen.Project.Tables
{
    /// <summary>
    /// Holds three fixed columns (Id, Name, Subclass) plus one column per eligible attribute of the
    /// class and of each qualifying subclass.
    /// </summary>
    [Serializable]
    [DataContract(Name = "RelationTableFields", Namespace = "http://www.zalmerex.se/Intrasis")]
    [DebuggerDisplay("Id = {Id}, Subclass = {Subclass}, ClassAttributes = {ClassAttributes != null ? ClassAttributes.Count : \"<null>\"}")]
    public class RelationTableFields : ICloneable, IComparable
    {
        /// <summary>
        /// Leaves every property unset; Clone fills them all afterwards.
        /// </summary>
        RelationTableFields()
        {
        }

        /// <summary>
        /// Class attribute columns are keyed by attribute definition id. Subclass columns are
        /// grouped first by subclass id, then by attribute definition id.
        /// </summary>
        public RelationTableFields(IDbSession dbSession, int relationDefId, IClassDef classDef)
        {
            this.RelationDefId = relationDefId;
            this.ClassDefId = classDef.MetaId;

            this.ClassAttributes = new SerializableDictionary<int, TableField>();
            this.SubclassAttributesList = new SerializableDictionary<int, SerializableDictionary<int, TableField>>();

            this.Id = new TableField(Strings.ParentIdS, TableFieldKeys.GetRelIdKey(RelationDefId, ClassDefId), TableFieldDataType.String);
            this.Name = new TableField(Strings.Name, TableFieldKeys.GetRelNameKey(RelationDefId, ClassDefId), TableFieldDataType.String);
            this.Subclass = new TableField(Strings.Subclass, TableFieldKeys.GetRelSubclassKey(RelationDefId, ClassDefId), TableFieldDataType.String);

            foreach(IAttributeMember att in classDef.ObjectDef.AttributeMembers)
            {
                // Hidden attributes and those of type ObjectData or Relation get no column; every
                // other type is mapped to a table field type by TableDataUtils.
                if (att.IsVisible && 
                    att.AttributeDef.ZentafenDataType != ZentafenDataType.ObjectData && 
                    att.AttributeDef.ZentafenDataType != ZentafenDataType.Relation)
                {
                    int attId = att.AttributeDef.MetaId;
                    string attKey = TableFieldKeys.GetRelClassAttributeKey(RelationDefId, ClassDefId, attId);
                    TableFieldDataType attDataType = TableDataUtils.ToTableFieldDataType(att.AttributeDef.ZentafenDataType);

                    this.ClassAttributes.Add(attId, new TableField(att.AttributeDef.Label, attKey, attDataType));
                }
            }

            foreach (ISubClassDef subclass in classDef.SubClassDefs)
            {
                // Thanks to short-circuiting, SubClassHasObjects is only called for visible
                // subclasses; subclasses without objects get no columns.
                if (subclass.ObjectDef.IsVisible && dbSession.DbFacade.SubClassHasObjects(subclass.MetaId))
                {
                    int id_subclass = subclass.MetaId;

                    var dict = new SerializableDictionary<int, TableField>();

                    foreach (IAttributeMember att in subclass.ObjectDef.AttributeMembers)
                    {
                        if (att.IsVisible && att.AttributeDef.ZentafenDataType != ZentafenDataType.ObjectData &&
                            att.AttributeDef.ZentafenDataType != ZentafenDataType.Relation)
                        {
                            int attId = att.AttributeDef.MetaId;
                            string attKey = TableFieldKeys.GetRelSubclassAttributeKey(RelationDefId, ClassDefId, id_subclass, attId);
                            TableFieldDataType attDataType = TableDataUtils.ToTableFieldDataType(att.AttributeDef.ZentafenDataType);

                            dict.Add(attId, new TableField(att.AttributeDef.Label, attKey, attDataType));
                        }
                    }

                    // A subclass whose attributes all fail the filter is left out, so after
                    // construction SubclassAttributesList holds no empty inner dictionary.
                    if (dict.Any())
                    {
                        this.SubclassAttributesList.Add(id_subclass, dict);
                    }
                }
            }
        }

        [DataMember]
        public int RelationDefId { get; private set; }

        [DataMember]
        public int ClassDefId { get; private set; }

        [DataMember]
        public TableField Id { get; private set; }

        /// <summary>
        /// Name may be absent in stored data; OnDeserializedMethod recreates it in that case.
        /// </summary>
        [DataMember(IsRequired = false)]
        public TableField Name { get; private set; }

        [DataMember]
        public TableField Subclass { get; private set; }

        [DataMember]
        /// <summary>
        /// Dictionary with attribute_def_id and {Label, key, isVisible, columnIndex}
        /// </summary>
        public SerializableDictionary<int, TableField> ClassAttributes { get; private set; }

        [DataMember]
        /// <summary>
        /// Dictionary with subclass_def_id and Dictionary with attribute_def_id and {Label, key, isVisible, columnIndex}
        /// </summary>
        public SerializableDictionary<int, SerializableDictionary<int, TableField>> SubclassAttributesList { get; private set; }

        /// <summary>
        /// Joins both ids with an underscore, e.g. relation 12 and class 7 give "12_7".
        /// </summary>
        public string Key
        {
            get
            {
                return $"{RelationDefId}_{ClassDefId}";
            }
        }

        /// <summary>
        /// True if a fixed column or any attribute column is visible. It dereferences Id, Name and
        /// Subclass without null checks.
        /// </summary>
        public bool HasVisibleAttributes()
        {
            return this.Id.IsVisible ||
                   this.Name.IsVisible ||
                   this.Subclass.IsVisible ||
                   this.HasVisibleClassAttributes() ||
                   this.HasVisibleSubClassAttributes();
        }

        public bool HasVisibleClassAttributes()
        {
            return this.ClassAttributes.Values.Any(r => r.IsVisible);
        }

        public bool HasVisibleSubClassAttributes()
        {
            // Searches every subclass's inner dictionary; with no subclasses the result is false.
            return this.SubclassAttributesList.Values.Any(r => r.Values.Any(p => p.IsVisible));
        }

        /// <summary>
        /// Both dictionary levels are rebuilt and every field passes through TableField.Clone, so
        /// the copy shares no dictionary with the original.
        /// </summary>
        public object Clone()
        {
            var c = new RelationTableFields();
            c.RelationDefId = this.RelationDefId;
            c.ClassDefId = this.ClassDefId;
            c.Id = (TableField)this.Id.Clone();
            c.Name = (TableField)this.Name.Clone();
            c.Subclass = (TableField)this.Subclass.Clone();

            c.ClassAttributes = new SerializableDictionary<int, TableField>();
            foreach (var kvp in this.ClassAttributes)
            {
                c.ClassAttributes.Add(kvp.Key, (TableField)kvp.Value.Clone());
            }

            c.SubclassAttributesList = new SerializableDictionary<int, SerializableDictionary<int, TableField>>();
            foreach (var kvp in this.SubclassAttributesList)
            {
                var attrDict = new SerializableDictionary<int, TableField>();
                foreach (var kvp2 in kvp.Value)
                {
                    attrDict.Add(kvp2.Key, (TableField)kvp2.Value.Clone());
                }
                c.SubclassAttributesList.Add(kvp.Key, attrDict);
            }

            return c;
        }

        /// <summary>
        /// Reports only the number of class attribute columns, not subclass columns; null members
        /// print as "&lt;null&gt;".
        /// </summary>
        public override string ToString()
        {
            string result = "Id = \"{0}\", Name = \"{1}\", Subclass = \"{2}\",  ClassAttributes = \"{3}\"";
            return string.Format(result,
                this.Id != null ? this.Id.ToString() : "<null>",
                this.Name != null ? this.Name.ToString() : "<null>",
                this.Subclass != null ? this.Subclass.ToString() : "<null>",
                ClassAttributes != null ? ClassAttributes.Count.ToString() : "<null>");
        }

        /// <summary>
        /// Runs after data-contract deserialization. Data stored without a Name column gets a
        /// default one built from the already-read ids, so HasVisibleAttributes and Clone can use
        /// Name.
        /// </summary>
        [OnDeserialized()]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            if (this.Name == null)
                this.Name = new TableField(Strings.Name, TableFieldKeys.GetRelNameKey(RelationDefId, ClassDefId), TableFieldDataType.String);
        }

        /// <summary>
        /// Orders by class definition id, then by relation definition id, e.g. (class 3, relation
        /// 9) precedes (class 4, relation 1). This instance sorts before any object that is not a
        /// RelationTableFields, null included.
        /// </summary>
        public int CompareTo(object obj)
        {
            var relFields2 = obj as RelationTableFields;
            if (relFields2 == null)
            {
                return -1;
            }
            else
            {
                var res = this.ClassDefId.CompareTo(relFields2.ClassDefId);
                if (res != 0)
                {
                    return res;
                }
                else // Compare by relation definition id
                {
                    return this.RelationDefId.CompareTo(relFields2.RelationDefId);
                }
            }
        }
    }

    /// <summary>
    /// Holds three fixed columns for one info group and relation pairing. Unlike
    /// RelationTableFields, its Id column is typed Int, and it has no attribute columns and no
    /// deserialization fallback.
    /// </summary>
    [DataContract(Name = "InfoGroupRelationTableFields", Namespace = "http://www.zalmerex.se/Intrasis")]
    public class InfoGroupRelationTableFields : ICloneable, IComparable
    {
        InfoGroupRelationTableFields()
        {
        }

        public InfoGroupRelationTableFields(int infoGroupId, int relationDefId)
        {
            this.InfoGroupId = infoGroupId;
            this.RelationDefId = relationDefId;

            this.Id = new TableField(Strings.ParentIdS, TableFieldKeys.GetInfoGroupRelIdKey(InfoGroupId, RelationDefId), TableFieldDataType.Int);
            this.Class = new TableField(Strings.Class, TableFieldKeys.GetInfoGroupRelClassKey(InfoGroupId, RelationDefId), TableFieldDataType.String);
            this.SubClass = new TableField(Strings.Subclass, TableFieldKeys.GetInfoGroupRelSubclassKey(InfoGroupId, RelationDefId), TableFieldDataType.String);

        }

        [DataMember]
        /// <summary>
        /// infogroupdef id
        /// </summary>
        public int InfoGroupId { get; private set; }

        [DataMember]
        /// <summary>
        /// relationdef id
        /// </summary>
        public int RelationDefId { get; private set; }

        [DataMember]
        public TableField Id { get; private set; }

        [DataMember]
        public TableField Class { get; private set; }

        [DataMember]
        public TableField SubClass { get; private set; }

        public bool HasVisibleAttributes()
        {
            return this.Id.IsVisible ||
                   this.Class.IsVisible ||
                   this.SubClass.IsVisible;
        }

        /// <summary>
        /// Uses the private constructor and private setters through an object initializer, cloning
        /// each of the three fields.
        /// </summary>
        public object Clone()
        {
            return new InfoGroupRelationTableFields
            {
                RelationDefId = this.RelationDefId,
                InfoGroupId = this.InfoGroupId,
                Id = (TableField)this.Id.Clone(),
                Class = (TableField)this.Class.Clone(),
                SubClass = (TableField)this.SubClass.Clone()
            };
        }

        /// <summary>
        /// Orders by info group id, then by relation definition id; any object that is not an
        /// InfoGroupRelationTableFields, null included, gives -1.
        /// </summary>
        public int CompareTo(object obj)
        {
            var relFields2 = obj as InfoGroupRelationTableFields;
            if (relFields2 == null)
            {
                return -1;
            }
            else
            {
                var res = this.InfoGroupId.CompareTo(relFields2.InfoGroupId);
                if (res != 0)
                {
                    return res;
                }
                else // Compare by relation definition id
                {
                    return this.RelationDefId.CompareTo(relFields2.RelationDefId);
                }
            }
        }
    }
}
