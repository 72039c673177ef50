/*
 * Holds a serializable filter on either an attribute definition or a data column, with the chosen
 * values kept as strings. The live IAttributeDef and DataColumn are excluded from XML, so
 * UnLoadEntity keeps only the definition's id and LoadEntity fetches the definition again from a
 * database session using that id. AsDefViewModel turns the stored filter back into a DefViewModel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zentafen.Db.Common;

namespace Zentafen.Project.Tables
{
    [Serializable]
    [DataContract(Name = "FilterAttribute", Namespace = "http://www.zalmerex.se/Intrasis")]
    public class FilterAttribute
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _attributeDefId;

        public FilterAttribute()
        {
            ColumnIndex = -1;
        }

        public FilterAttribute(IDefinition definition, IEnumerable<ValueViewModel> values)
        {
            // No id is stored here; AttributeDefId reads it from AttributeDef until UnLoadEntity
            // saves it.
            AttributeDef = definition.AttributeDef;

            Values = values.Select(vVm => vVm.Name).ToList();
        }

        public FilterAttribute(DataColumn dataColumn, IEnumerable<ValueViewModel> values)
        {
            DataColumn = dataColumn;
            DataColumnName = dataColumn.ColumnName;
            ColumnIndex = dataColumn.Ordinal;
            Values = values.Select(vVm => vVm.Name).ToList();
        }

        [XmlIgnore]
        public IAttributeDef AttributeDef { get; set; }

        [DataMember]
        public int AttributeDefId
        {
            get
            {
                // The loaded definition's MetaId takes precedence, then the stored id, and -1
                // means no attribute.
                return AttributeDef?.MetaId
                    ?? _attributeDefId ?? -1;
            }
            set => _attributeDefId = value;
        }

        [XmlIgnore]
        public DataColumn DataColumn { get; set; }

        [DataMember]
        public string DataColumnName { get; set; }

        [DataMember]
        public int ColumnIndex { get; set; }

        [DataMember]
        public List<string> Values { get; set; }

        public void LoadEntity(IDbSession dbSession)
        {
            // Does nothing when no id was stored, either by the AttributeDefId setter or by
            // UnLoadEntity.
            if (_attributeDefId.HasValue)
            {
                AttributeDef = dbSession.DbFacade.Get<IAttributeDef>(_attributeDefId.Value);
            }
        }

        public void UnLoadEntity()
        {
            if (AttributeDef != null)
            {
                _attributeDefId = AttributeDef.MetaId;
            }
            AttributeDef = null;
        }

        public DefViewModel AsDefViewModel()
        {
            DefViewModel defViewModel = null;
            if (DataColumnName != null)
            {
                defViewModel = new DefViewModel(new DataColumn(DataColumnName), ColumnIndex);
            }

            // When both a column name and a definition are present, the definition replaces the
            // column view model; with neither, null is returned.
            if (AttributeDef != null)
            {
                defViewModel = new DefViewModel(
                    AttributeDef.Definition, AttributeDef.Label);
            }

            return defViewModel;
        }
    }
}
