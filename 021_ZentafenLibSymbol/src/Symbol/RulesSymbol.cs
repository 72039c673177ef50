/*
 * Provides a composite symbol that holds an ordered list of RuleSymbol entries, each pairing a
 * label and a filter string with a single inner symbol. RulesSymbol builds its previews as a count
 * line followed by each rule's preview, and it clones and compares rule by rule in list order.
 * RuleSymbol hands drawing to its inner symbol and replaces the preview text with its own label.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using Zentafen.Db.Common;

namespace Zentafen.LibSymbol.Symbol
{
    public class RulesSymbol : Symbol, IRulesSymbol
    {
        /// <summary>
        /// SymbolType is fixed to RulesSymbol, while the geometry type is whatever the caller
        /// passes, NotSet by default.
        /// </summary>
        public RulesSymbol(
            GeoObjectType geoObjectType = GeoObjectType.NotSet)
        {
            GeoObjectType = geoObjectType;
            SymbolType = LibSymbolType.RulesSymbol;

            Rules = new List<RuleSymbol>();
        }

        public override LibSymbolType SymbolType { get; }
        public override GeoObjectType GeoObjectType { get; set; }
        
        public List<RuleSymbol> Rules { get; private set; }

        public override List<SymbolInfo> MakeSymbolInfos()
        {
            var result = new List<SymbolInfo>();
            // The first entry carries no image, only the rule count, so the list is one longer
            // than Rules; three rules give four entries.
            result.Add(new SymbolInfo(null, $"Count: {Rules.Count}"));
            foreach (var ruleSymbol in Rules)
            {
                var symbolInfo = ruleSymbol.GetSymbolInfo();
                result.Add(symbolInfo);
            }
            return result;
        }
        public override ISymbol Clone()
        {
            var result = new RulesSymbol(GeoObjectType);
            result.Key = Key;
            foreach (var ruleSymbol in Rules)
            {
                // Each rule is cloned, including its inner symbol, so the copy's rules are
                // separate objects from these.
                result.Rules.Add(ruleSymbol.Clone() as RuleSymbol);
            }
            return result;
        }
        public override bool Equals(ISymbol symbol)
        {
            if (!(symbol is RulesSymbol symbol1)) return false;
            if (GeoObjectType != symbol1.GeoObjectType) return false;
            if (SymbolType != symbol1.SymbolType) return false;
            // The count comparison tolerates null lists. Rules are then compared pairwise by
            // position, so the same rules in a different order are unequal.
            if (Rules?.Count != symbol1.Rules?.Count) return false;
            if (Rules != null)
            {
                for (var i = 0; i < Rules.Count; i++)
                {
                    if (!Rules[i].Equals(symbol1.Rules[i])) return false;
                }
            }
            return true;
        }
    }

    [DebuggerDisplay("Label: {Label}, SymbolType: {SymbolType}")]
    public class RuleSymbol : IRuleSymbol
    {
        public RuleSymbol(
            GeoObjectType geoObjectType = GeoObjectType.NotSet)
        {
            GeoObjectType = geoObjectType;
        }

        public RuleSymbol()
        {

        }
        [DataMember]
        public string Label { get; set; }
        [DataMember]
        public string Filter { get; set; }
        [DataMember]
        public ISingleSymbol Symbol { get; set; }
        [DataMember]
        public string Key { get; set; }
        public bool Edited { get; set; }
        public LibSymbolType SymbolType => LibSymbolType.RulesSymbol;
        public GeoObjectType GeoObjectType { get; internal set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _uniqueId;
        /// <summary>
        /// The id is generated on first read and kept for the object's lifetime. Clones get their
        /// own id, because _uniqueId is not copied.
        /// </summary>
        public string UniqueId
            => _uniqueId ?? (_uniqueId = Guid.NewGuid().ToString());


        public List<SymbolInfo> MakeSymbolInfos()
        {
            return new List<SymbolInfo>() { GetSymbolInfo() };
        }
        public ISymbol Clone()
        {
            // Copies Label, Filter and a clone of the inner symbol; Key and Edited are not carried
            // over.
            return new RuleSymbol(GeoObjectType)
            {
                Label  = Label,
                Filter = Filter,
                Symbol = Symbol.Clone() as ISingleSymbol
            };
        }
        public bool Equals(ISymbol symbol)
        {
            if (!(symbol is RuleSymbol symbol1)) return false;
            if (Label != symbol1.Label) return false;
            if (Filter != symbol1.Filter) return false;
            // Two rules with no inner symbol are equal once Label and Filter match; if only one
            // has a symbol, they differ.
            if (Symbol != null && symbol1.Symbol == null) return false;
            if (Symbol == null && symbol1.Symbol != null) return false;
            if (Symbol == null && symbol1.Symbol == null) return true;
            return Symbol.Equals(symbol1.Symbol);
        }

        public SymbolInfo GetSymbolInfo()
        {
            // Uses only the first preview of the inner symbol and overwrites its text with this
            // rule's label. If the inner symbol yields no preview, the result is null.
            var result = Symbol.MakeSymbolInfos().FirstOrDefault();
            if (result != null)
                result.SymbolText = Label;
            return result;
        }
    }
}
