/*
 * Describes one class of a graduated symbol: integer start and end values, double range bounds and
 * a label, tied to a symbol definition by SymbolDefId. The symbol definition is loaded lazily from
 * the DbCache at most once. An instance made with the parameterless constructor has no DbCache, so
 * SymbolDef must be assigned before it is read.
 */
using System.Diagnostics;
using Zentafen.Db.Common;

namespace Zentafen.DataAccess.Entities
{
    public class GraduateSymbolDef : IGraduateSymbolDef
    {
        public GraduateSymbolDef()
        {
        }

        public GraduateSymbolDef(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
        }

        private DbCache DbCache { get; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _symbolDefLoaded;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SymbolDef _symbolDef;

        public int Id { get; set; }

        public int SymbolDefId { get; set; }

        public int EndValue { get; set; }

        public int StartValue { get; set; }

        public string Label { get; set; }

        public double RangeEnd { get; set; }

        public double RangeStart { get; set; }

        public SymbolDef SymbolDef
        {
            get
            {
                // The loaded flag makes a null lookup result stick, so the cache is asked only
                // once; the setter does not reset the flag.
                if (!_symbolDefLoaded && _symbolDef == null)
                {
                    _symbolDef = DbCache.GetSymbolDef(SymbolDefId);
                    _symbolDefLoaded = true;
                }
                return _symbolDef;
            }
            set { _symbolDef = value; }
        }

        #region IGraduateSymbolDef

        ISymbolDef IGraduateSymbolDef.SymbolDef
        {
            get { return SymbolDef; }
            // The cast throws InvalidCastException for any ISymbolDef that is not a SymbolDef.
            set { SymbolDef = (SymbolDef) value; }
        }

        #endregion
    }
}
