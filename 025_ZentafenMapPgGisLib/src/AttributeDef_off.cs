/*
 * Holds the settings of one attribute definition as plain settable properties: its meta id, data
 * type, label, unit, optional length, default value, definition name and flags for visibility,
 * not-null and multiple values.
 */
using Zentafen.Db.Common;

namespace Zentafen.Map.PgGis.Lib
{
    public class AttributeDef_off
    {
        public AttributeDef_off()
        {
        }

        public int MetaId { get; set; }
        public ZentafenDataType DataType { get; set; }
        public bool IsVisible { get; set; } = false;
        public bool NotNull { get; set; } = false;
        public string Label { get; set; }
        public string Unit { get; set; }
        public short? Length { get; set; }
        public string DefaultValue { get; set; }
        public bool MultipleAllowed { get; set; }
        public string DefinitionName { get; set; }
    }
}
