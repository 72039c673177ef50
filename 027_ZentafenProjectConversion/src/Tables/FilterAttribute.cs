/*
 * Holds a filter choice in a form that XML serialization can write: the chosen value names, plus
 * either an attribute definition or a source column. The object references are XmlIgnore, so only
 * AttributeDefId, the column name and index, and Values are stored. After loading, LoadEntity must
 * be called with a session to resolve AttributeDef from the stored id before AsDefViewModel can
 * rebuild the definition side.
 */
using System.Data;
using System.Xml.Serialization;
using Zentafen.Db.Common;

namespace Zentafen.ProjectConversion.Tables;

[Serializable]
public class FilterAttribute
{
    public FilterAttribute()
    {
        //Parameterless constructor needed for XML serialization.
    }

    public FilterAttribute(IDefinition definition, IEnumerable<ValueViewModel> values)
    {
        // Only the first attribute definition of the definition is kept.
        AttributeDef = definition.AttributeDefs[0];
        Values = values.Select(vVm => vVm.Name).ToList();
    }

    public FilterAttribute(DataColumn dataColumn, IEnumerable<ValueViewModel> values)
    {
        DataColumn = dataColumn;
        DataColumnName = dataColumn.ColumnName;
        ColumnIndex = dataColumn.Ordinal;
        Values = values.Select(vVm => vVm.Name).ToList();
    }
    #region Properties

    [XmlIgnore]
    public IAttributeDef AttributeDef { get; set; }

    private int? _attributeDefId;
    public int AttributeDefId
    {
        // A live AttributeDef wins over the stored id; -1 means neither is set, which
        // SummationTableType checks for.
        get => AttributeDef?.MetaId ?? _attributeDefId ?? -1;
        set => _attributeDefId = value;
    }

    [XmlIgnore]
    public DataColumn DataColumn { get; set; }

    public string DataColumnName { get; set; }

    public int ColumnIndex { get; set; }

    public List<string> Values { get; set; }
    #endregion
    public void LoadEntity (SessionBase dbSession)
    {
        // _attributeDefId is only filled through the AttributeDefId setter, so attributes built
        // from a DataColumn skip the lookup.
        if (_attributeDefId != null)
        {
            AttributeDef = dbSession.DbFacade.Get<IAttributeDef>(_attributeDefId.Value);
        }
    }

    public DefViewModel AsDefViewModel()
    {
        DefViewModel dVm = null;

        if (DataColumnName != null)
        {
            dVm = new DefViewModel
            (
                new DataColumn(DataColumnName),
                ColumnIndex
            );
        }

        // When both a column name and an AttributeDef exist, the definition-based view model
        // replaces the column-based one.
        if (AttributeDef != null)
        {
            dVm = new DefViewModel(
                AttributeDef.Definition,
                AttributeDef.Label
            );
        }
        if (dVm != null)
        {
            dVm.IsSelected = true;
        }
        

        return dVm;
    }
}
