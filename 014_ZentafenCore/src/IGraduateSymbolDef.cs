/*
 * One step of a graduated symbol: integer start and end values, double range bounds and a label,
 * attached to a symbol definition.
 */
namespace Zentafen.Db.Common
{
    public interface IGraduateSymbolDef
    {
        int Id { get; set; }
        int EndValue { get; set; }
        int StartValue { get; set; }
        string Label { get; set; }
        double RangeEnd { get; set; }
        double RangeStart { get; set; }

        ISymbolDef SymbolDef { get; set; }
    }
}
