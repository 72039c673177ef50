/*
 * Classifies a numeric data field into ranges, each with its own symbol, label, description, low
 * break and upper break. Five parallel lists hold these values and share one index. The BreakCount
 * setter resizes all five lists and wipes them. Individual classes are then filled through the Set
 * methods. DataContract serialization goes through private array properties that copy the lists.
 * MakeSymbolInfos turns the classes into legend entries headed by the alias field. Clone and
 * Equals walk all five lists together.
 */
using Zentafen.Common.Utils;
using Zentafen.Db.Common;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;

namespace Zentafen.LibSymbol.Symbol;

/// <summary>
/// Every list must have at least BreakCount entries before classes are read. Class-level operations
/// fail until BreakCount is set or the lists are deserialized.
/// </summary>
[Serializable]
[DataContract(Name = nameof(ClassBreaksSymbol), Namespace = "http://www.heritage.example/Intrasis")]
public class ClassBreaksSymbol : Symbol, IClassBreaksSymbol
{
    /// <summary>
    /// Null until the BreakCount setter runs or deserialization assigns Symbols. BreakCount reads
    /// its length.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    List<ISymbol> _symbols;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    List<string> _labels;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    List<string> _descriptions;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    List<double> _lowBreaks;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    List<double> _breaks;

    /// <summary>
    /// Fallback geometry type, used only while BaseSymbol is null.
    /// </summary>
    private readonly GeoObjectType _geoObjectType;
    public ClassBreaksSymbol(string field, string aliasField, LibSymbolType symbolType, GeoObjectType geoObjectType = GeoObjectType.NotSet)
    {
        Field = field;
        AliasField = aliasField;
        SymbolType = symbolType;
        _geoObjectType = geoObjectType;
    }
	
    /// <summary>
    /// Each returns a property name as a string. The first two use nameof, so they follow renames.
    /// </summary>
    public static string FieldProperty => nameof(Field);
    public static string AliasFieldProperty => nameof(AliasField);
    public static string ValueStylesProperty => "ValueStyles";
    public static string DefaultStyleProperty => "DefaultStyle";

    public override LibSymbolType SymbolType { get; }

    #region Overrides of Symbol

    public override GeoObjectType GeoObjectType
    {
        // Taken from BaseSymbol when one exists. Assignments are ignored.
        get => BaseSymbol?.GeoObjectType ?? _geoObjectType;
        set { }
    }

    #endregion

    #region Properties

    // The datafield on which to base the number of classes
    [DataMember]
    public string Field { get; set; }

    [DataMember]
    public string AliasField { get; set; }

    // Method for calculating the breaks between classes
    [DataMember]
    public ClassBreakMethod Method { get; set; }

    [DataMember]
    public string LegendInfo { get; set; }

    public string ColorRamp { get; set; }

    // The symbol to use when symbology is not avaible
    // Use when the datafield values are out of range of the breaks
    // Corresponds to the _defaultStyle value
    [DataMember]
    public ISymbol BaseSymbol { get; set; }

    #endregion

    #region Private data

    /// <summary>
    /// A serialization-only view. The getter returns a fresh array copy and the setter replaces the
    /// list, and a null array makes ToList throw. The lengths of the five arrays are not checked
    /// against each other.
    /// </summary>
    [DataMember]
    double[] LowBreaks
    {
        get => _lowBreaks.ToArray();
        set => _lowBreaks = value.ToList();
    }

    [DataMember]
    double[] Breaks
    {
        get => _breaks.ToArray();
        set => _breaks = value.ToList();
    }

    [DataMember]
    string[] Labels
    {
        get => _labels.ToArray();
        set => _labels = value.ToList();
    }

    [DataMember]
    string[] Descriptions
    {
        get => _descriptions.ToArray();
        set => _descriptions = value.ToList();
    }

    [DataMember]
    ISymbol[] Symbols
    {
        get => _symbols.ToArray();
        set => _symbols = value.ToList();
    }

    #endregion

    #region IClassBreaksSytle implementation

    // Get symbol for a class
    public ISymbol GetSymbol(int index)
    {
        // The index must be within 0..BreakCount-1, or List throws ArgumentOutOfRangeException.
        // The same holds for every Get and Set pair below.
        return _symbols[index];
    }

    // Set symbol for a class
    public void SetSymbol(int index, ISymbol symbol)
    {
        _symbols[index] = symbol;
    }

    // Get legend label for a class
    public string GetLabel(int index)
    {
        return _labels[index];
    }

    // Set legend label for a class
    public void SetLabel(int index, string label)
    {
        _labels[index] = label;
    }

    public string GetDescription(int index)
    {
        return _descriptions[index];
    }

    public void SetDescription(int index, string text)
    {
        _descriptions[index] = text;
    }

    // The lower limit of the class
    public double GetLowBreak(int index)
    {
        return _lowBreaks[index];
    }

    public void SetLowBreak(int index, double value)
    {
        _lowBreaks[index] = value;
    }

    // The upper limit of the class
    public double GetBreak(int index)
    {
        return _breaks[index];
    }

    public void SetBreak(int index, double value)
    {
        _breaks[index] = value;
    }

    // The number of breaks (classes)
    public int BreakCount
    {
        get
        {
            // Only _symbols is counted, which assumes the other four lists have the same length.
            return _symbols.Count;
        }
        set
        {
            // Replaces all five lists even when the count is unchanged. Setting 3 leaves three
            // null symbols, labels and descriptions, and breaks of 0.
            _symbols = Enumerable.Repeat((ISymbol)null, value).ToList();
            _labels = Enumerable.Repeat((string)null, value).ToList();
            _descriptions = Enumerable.Repeat((string)null, value).ToList();
            _lowBreaks = Enumerable.Repeat(0d, value).ToList();
            _breaks = Enumerable.Repeat(0d, value).ToList();
        }
    }

    // A field which the percentage of range of the bottom part of the legend
    [DataMember]
    public string NormField { get; set; }

    // The global minimum value of the data range when using a NormField
    [DataMember]
    public double MinimumBreak { get; set; }

    #endregion

    #region Symbol implementation

    /// <summary>
    /// Deep-copies the class symbols and BaseSymbol. String Clone returns the same instance, and
    /// the breaks are value copies. The geometry type passed on is the stored fallback, not the
    /// BaseSymbol-derived one.
    /// </summary>
    public override ISymbol Clone()
    {
        // Every class symbol must be non-null, because each one is cloned.
        var symbol = new ClassBreaksSymbol(Field, AliasField, SymbolType, _geoObjectType)
        {
            Method = Method,
            NormField = NormField,
            MinimumBreak = MinimumBreak,
            LegendInfo = LegendInfo,
            ColorRamp = ColorRamp,
            BaseSymbol = BaseSymbol?.Clone(),
            _symbols = _symbols.Select(sym => sym.Clone()).ToList(),
            _labels = _labels.Select(lbl => lbl?.Clone() as string).ToList(),
            _descriptions = _descriptions.Select(lbl => lbl?.Clone() as string).ToList(),
            _lowBreaks = _lowBreaks.Select(val => val).ToList(),
            _breaks = _breaks.Select(val => val).ToList()
        };

        return symbol;
    }

    /// <summary>
    /// Compares identity fields, BaseSymbol (null-aware), then every class in order, with breaks
    /// matched within 0.0001. LegendInfo, ColorRamp, NormField and MinimumBreak are not compared.
    /// </summary>
    public override bool Equals(ISymbol symbol)
    {
        if (!(symbol is ClassBreaksSymbol breaksSymbol))
        {
            return false;
        }

        if (Field != breaksSymbol.Field)
        {
            return false;
        }

        if (AliasField != breaksSymbol.AliasField)
        {
            return false;
        }

        if (SymbolType != breaksSymbol.SymbolType)
        {
            return false;
        }

        if (Method != breaksSymbol.Method)
        {
            return false;
        }

        if (BaseSymbol == null ? breaksSymbol.BaseSymbol != null : !BaseSymbol.Equals(breaksSymbol.BaseSymbol))
        {
            return false;
        }

        if (BreakCount != breaksSymbol.BreakCount)
        {
            return false;
        }

        for (var i = 0; i < BreakCount; ++i)
        {
            // Each indexer access goes through an array getter, so a new copy of that list is made
            // every time.
            if (!Symbols[i].Equals(breaksSymbol.Symbols[i]))
            {
                return false;
            }

            if (Labels[i] != breaksSymbol.Labels[i])
            {
                return false;
            }

            if (Descriptions[i] != breaksSymbol.Descriptions[i])
            {
                return false;
            }

            if (Math.Abs(LowBreaks[i] - breaksSymbol.LowBreaks[i]) > 0.0001)
            {
                return false;
            }

            if (Math.Abs(Breaks[i] - breaksSymbol.Breaks[i]) > 0.0001)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Produces BreakCount + 1 entries: first a header carrying AliasField with no image or symbol,
    /// then one entry per class. For example, three classes give four entries.
    /// </summary>
    public override System.Collections.Generic.List<SymbolInfo> MakeSymbolInfos()
    {
        var symbolInfos = new System.Collections.Generic.List<SymbolInfo>();

        symbolInfos.Add(new SymbolInfo(null, AliasField, null, null));

        for (var i = 0; i < _symbols.Count; ++i)
        {
            var symbol = _symbols[i];
            // Takes only the first entry from each class symbol. First throws if that symbol
            // returns an empty list.
            var symbolInfo = symbol.MakeSymbolInfos().First();

            // The class label overrides the text from the inner symbol, and the ValueSymbol
            // records the class's range.
            symbolInfo.SymbolText = _labels[i];
            symbolInfo.ValueSymbol = new ValueSymbol(_labels[i], _lowBreaks[i], _breaks[i], symbol);
            symbolInfos.Add(symbolInfo);
        }

        return symbolInfos;
    }
    #endregion
}
