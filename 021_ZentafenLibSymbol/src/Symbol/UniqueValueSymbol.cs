/*
 * Keeps an ordered list of value entries that every lookup scans from the front with ordinal
 * comparison, so the first of any duplicate value or label wins. The default symbol takes part
 * only while UseDefaultSymbol is on; GetSymbolByLabel and ReplaceSymbol reach it through
 * DefaultLabel. The geometry type is worked out from the entries and the default, not stored.
 * Clone copies each entry and the default through their own Clone, and Equals compares the entries
 * position by position.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using Zentafen.Db.Common;

namespace Zentafen.LibSymbol.Symbol;

/// <summary>
/// Symbolizes features by matching the text of one field against a list of value entries; values
/// not listed get DefaultSymbol while UseDefaultSymbol is on. The legend is a heading with the
/// alias field name, the default entry, then one entry per value.
/// </summary>
[DataContract(Name = nameof(UniqueValueSymbol), Namespace = "http://www.heritage.example/Intrasis")]
public class UniqueValueSymbol : Symbol, IUniqueValueSymbol, IValueBasedSymbol
{
    public UniqueValueSymbol(string field, string aliasField)
    {
        Field = field;
        AliasField = aliasField;
        ValueStyles = new ObservableCollection<ValueSymbol>();
    }

    [OnDeserialized]
    private void OnDeserialized(StreamingContext context)
    {
        // Data contract deserialization does not run the constructor, so ValueStyles stays null
        // when the data lacks that member; this keeps ValueCount, the lookups and the legend from
        // throwing.
        ValueStyles ??= new ObservableCollection<ValueSymbol>();
    }

    public override LibSymbolType SymbolType => LibSymbolType.UniqueValue;

    /// <summary>
    /// Taken from the first value's symbol, else from the default symbol.
    /// </summary>
    public override GeoObjectType GeoObjectType
    {
        // Entries with a null symbol are skipped, e.g. a first entry without a symbol and a second
        // with a line symbol give Polyline; no usable entry and no default give NotSet.
        get => ValueStyles.FirstOrDefault(vs => vs.Symbol != null)?.Symbol.GeoObjectType ?? DefaultSymbol?.GeoObjectType ?? GeoObjectType.NotSet;
        // Assignments are ignored because the getter always derives the type.
        set { }
    }

    [DataMember]
    public string Field { get; set; }

    [DataMember]
    public string AliasField { get; set; }

    [DataMember]
    public ObservableCollection<ValueSymbol> ValueStyles { get; set; }

    [DataMember]
    public bool UseDefaultSymbol { get; set; }

    [DataMember]
    public ISymbol DefaultSymbol { get; set; }

    [DataMember]
    public string DefaultLabel { get; set; }

    [DataMember]
    public string ColorScheme { get; set; }

    public int ValueCount => ValueStyles.Count;

    /// <summary>
    /// An empty or null field counts as no field, any other as one.
    /// </summary>
    public int FieldCount => string.IsNullOrEmpty(Field) ? 0 : 1;

    public string ValueField => Field;

    public string AliasValueField => AliasField;

    public void AddValueStyle(string value, string label, ISymbol symbol)
    {
        ValueStyles.Add(new ValueSymbol(value, label, symbol));
    }

    /// <summary>
    /// Falls back to DefaultSymbol when no value matches and the default is on.
    /// </summary>
    public ISymbol GetSymbol(string value)
    {
        // A matching entry wins even with the default off, but an entry whose symbol is null falls
        // through the ?? to the default as if unmatched.
        return GetSymbolByValue(value) ?? (UseDefaultSymbol ? DefaultSymbol : null);
    }

    public ISymbol GetFirstSymbol() => ValueStyles.FirstOrDefault()?.Symbol;

    public ISymbol GetSymbolByLabel(string label)
    {
        var valueSymbol = ValueStyles.FirstOrDefault(vs => string.CompareOrdinal(vs.Label, label) == 0);
        if (valueSymbol != null) return valueSymbol.Symbol;
        // Entries are searched first, so an entry labelled like DefaultLabel hides the default
        // symbol.
        return UseDefaultSymbol && DefaultLabel == label ? DefaultSymbol : null;
    }

    public ISymbol GetSymbolByValue(string value)
    {
        return ValueStyles.FirstOrDefault(vs => string.CompareOrdinal(vs.Value, value) == 0)?.Symbol;
    }

    /// <summary>
    /// Replaces the symbol of the first entry with this value; with no such entry, the default
    /// symbol is replaced when the value is the default label.
    /// </summary>
    public void ReplaceSymbol(string value, ISymbol singleStyle)
    {
        var valueSymbol = ValueStyles.FirstOrDefault(vs => string.CompareOrdinal(vs.Value, value) == 0);
        if (valueSymbol != null)
            valueSymbol.Symbol = singleStyle;
        else if (UseDefaultSymbol && DefaultLabel == value)
            DefaultSymbol = singleStyle;
    }

    public override List<SymbolInfo> MakeSymbolInfos()
    {
        // The heading item has no symbol and shows the alias field name.
        var list = new List<SymbolInfo> { new SymbolInfo(null, AliasField) };
        if (UseDefaultSymbol && DefaultSymbol != null)
        {
            // Only the first legend item of the default symbol is used, relabelled with
            // DefaultLabel.
            var info = DefaultSymbol.MakeSymbolInfos().First();
            info.SymbolText = DefaultLabel;
            list.Add(info);
        }

        foreach (var valueSymbol in ValueStyles)
        {
            var info = valueSymbol.Symbol.MakeSymbolInfos().First();
            // A null label falls back to the trimmed value, e.g. value " Pit " shows "Pit"; an
            // empty label is not null and stays empty.
            info.SymbolText = valueSymbol.Label ?? valueSymbol.Value?.Trim();
            info.ValueSymbol = valueSymbol;
            list.Add(info);
        }

        return list;
    }

    public override ISymbol Clone()
    {
        var clone = new UniqueValueSymbol(Field, AliasField)
        {
            UseDefaultSymbol = UseDefaultSymbol,
            DefaultSymbol = DefaultSymbol?.Clone(),
            DefaultLabel = DefaultLabel,
            ColorScheme = ColorScheme
        };
        // ValueSymbol.Clone also clones the entry's symbol, so edits to the clone's entries leave
        // this symbol's entries unchanged.
        foreach (var valueSymbol in ValueStyles)
            clone.ValueStyles.Add(valueSymbol.Clone());
        return clone;
    }

    public override bool Equals(ISymbol symbol)
    {
        if (!(symbol is UniqueValueSymbol other)) return false;
        if (Field != other.Field || AliasField != other.AliasField) return false;
        if (UseDefaultSymbol != other.UseDefaultSymbol || DefaultLabel != other.DefaultLabel) return false;
        if ((DefaultSymbol == null) != (other.DefaultSymbol == null)) return false;
        if (DefaultSymbol != null && !DefaultSymbol.Equals(other.DefaultSymbol)) return false;
        if (ValueCount != other.ValueCount) return false;
        // Entries are compared in order, so the same entries in another order make the symbols
        // unequal.
        for (var i = 0; i < ValueCount; i++)
        {
            var a = ValueStyles[i];
            var b = other.ValueStyles[i];
            if (a.Value != b.Value || a.Label != b.Label) return false;
            if ((a.Symbol == null) != (b.Symbol == null)) return false;
            if (a.Symbol != null && !a.Symbol.Equals(b.Symbol)) return false;
        }
        return true;
    }
}
