/*
 * Groups the descriptors of a table's fields by role. Fixed columns each have one TableField,
 * mostly named like the fixed keys in TableFieldKeys. Per-id fields sit in dictionaries keyed by
 * an integer, and relation, info group relation, external and joined fields sit in lists. Only
 * JoinedFields has a public setter; every other member can be assigned only from inside this
 * class.
 */
using Zentafen.ProjectConversion.Project;
using System.Collections.Generic;

namespace Zentafen.ProjectConversion.Tables
{
    public class TableFieldProperties
    {
        public TableField Id { get; private set; }
        public TableField Name { get; private set; }
        public TableField Class { get; private set; }
        public TableField SubClass { get; private set; }
        /// <summary>
        /// Each dictionary holds at most one TableField per integer key, so a second field for the
        /// same id must replace the first.
        /// </summary>
        public IDictionary<int, TableField> ClassAttributes { get; private set; }
        public IDictionary<int, TableField> SubClassAttributes { get; private set; }
        public IList<RelationTableFields> RelationFields { get; private set; }
        public IList<InfoGroupRelationTableFields> InfoGroupRelationFields { get; private set; }
        public TableField CountOfGeoObjects { get; private set; }
        public TableField HasBinaryAttribute { get; private set; }
        public TableField HasText { get; private set; }
        /// <summary>
        /// Parent and child relation counts are kept in separate dictionaries, mirroring the
        /// separate "CPR_" and "CCR_" keys.
        /// </summary>
        public IDictionary<int, TableField> CountOfParentRel { get; private set; }
        public IDictionary<int, TableField> CountOfChildRel { get; private set; }
        public TableField GeoObjectId { get; private set; }
        public TableField GeoObjectName { get; private set; }
        public TableField GeoObjectTypeName { get; private set; }
        public TableField SymbolName { get; private set; }
        public TableField SymbolId { get; private set; }
        public TableField GeoObjectOrigin { get; private set; }
        public TableField GeoObjectCreated { get; private set; }
        public TableField GeoObjectCreatedBy { get; private set; }
        public TableField NCoordinate { get; private set; }
        public TableField ECoordinate { get; private set; }
        public TableField MaxHeight { get; private set; }
        public TableField MinHeight { get; private set; }
        public TableField Area { get; private set; }
        public TableField LengthPerimeter { get; private set; }
        public TableField GeoInfoDerivedFrom { get; private set; }
        public TableField Created { get; private set; }
        public TableField Creator { get; private set; }
        public TableField Origin { get; private set; }
        public TableField LastEdited { get; private set; }
        public TableField LastEditedBy { get; private set; }
        public IList<TableField> ExternalFields { get; private set; }
        /// <summary>
        /// The public setter lets callers replace the whole list. Any IList implementation can be
        /// assigned, including null.
        /// </summary>
        public IList<JoinedField> JoinedFields { get; set; }
    }
}
