/*
 * Holds the settings of one attribute definition, such as its id, data type, label, unit, length
 * and default value, as plain settable properties with no checks or logic.
 */
using Zentafen.Db.Common;
using NetTopologySuite.Geometries;

namespace Zentafen.Map.Entities
{
    public class ObjAttributeDef_off
    {
        public int MetaId { get; set; }

        public ZentafenDataType DataType { get; set; }

        public bool IsVisible { get; set; }

        public bool NotNull { get; set; }

        public string Label { get; set; }

        public string Unit { get; set; }

        public short? Length { get; set; }

        public string DefaultValue { get; set; }

        public bool MultipleAllowed { get; set; }

        public string DefinitionName { get; set; }
    }
}
