using System.Runtime.Serialization;

namespace Zentafen.LibSymbol.Symbol;

/// <summary>
/// One entry of a value-based symbol: a single value, or a class range from LowValue to HighValue,
/// with its legend label and symbol.
/// </summary>
[DataContract(Name = nameof(ValueSymbol), Namespace = "http://www.heritage.example/Intrasis")]
public class ValueSymbol
{
    public ValueSymbol(string value, string label, ISymbol symbol)
    {
        Type = ValueSymbolType.SingleValue;
        Value = value;
        Label = label;
        Symbol = symbol;
    }

    public ValueSymbol(string label, double lowValue, double highValue, ISymbol symbol)
    {
        Type = ValueSymbolType.ValueRange;
        Value = label;
        Label = label;
        LowValue = lowValue;
        HighValue = highValue;
        Symbol = symbol;
    }

    [DataMember]
    public ValueSymbolType Type { get; set; }

    [DataMember]
    public string Value { get; set; }

    [DataMember]
    public string Label { get; set; }

    [DataMember]
    public double LowValue { get; set; }

    [DataMember]
    public double HighValue { get; set; }

    [DataMember]
    public ISymbol Symbol { get; set; }

    public ValueSymbol Clone()
    {
        var clone = (ValueSymbol)MemberwiseClone();
        clone.Symbol = Symbol?.Clone();
        return clone;
    }
}
