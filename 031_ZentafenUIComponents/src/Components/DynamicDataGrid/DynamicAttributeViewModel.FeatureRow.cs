/*
 * Builds a cell over one field of a map feature row. Reading and storing go through the row by
 * field index instead of through a database object and session, and the editor follows the field's
 * type.
 */
using Zentafen.Db.Common;
using Zentafen.Map;

namespace Zentafen.UIComponents.Components.DynamicDataGrid
{
    public partial class DynamicAttributeViewModel
    {
        /// <summary>A cell over field index of a map feature row (no database object).</summary>
        public DynamicAttributeViewModel(IFeatureRow row, int index)
        {
            _component = row;
            Index = index;
            _getter = (o, dt) => row?.GetValue(index);
            _storeInRow = v => { row.SetValue(index, v); row.Store(); };
            var type = row?.GetFieldType(index) switch
            {
                MapWinGIS.FieldType.BOOLEAN_FIELD => ZentafenDataType.Boolean,
                MapWinGIS.FieldType.DATE_FIELD => ZentafenDataType.Date,
                _ => ZentafenDataType.String
            };
            // Created last because Create loads the current value through _getter. Boolean and
            // date fields get their own editors, and every other field type is edited as a string;
            // no definition is passed, so there are no alternatives.
            EditingViewModel = DynamicEditAttributeBaseViewModel.Create(this, type, null);
        }
    }
}
