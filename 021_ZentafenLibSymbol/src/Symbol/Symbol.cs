using System.Runtime.Serialization;
using Zentafen.Db.Common;

namespace Zentafen.LibSymbol.Symbol;

/// <summary>
/// Base of the symbol classes. Symbols are stored in project files through the DataContract
/// serializer, so every concrete symbol is listed as a known type.
/// </summary>
[DataContract(Name = nameof(Symbol), Namespace = "http://www.heritage.example/Intrasis")]
[KnownType(typeof(SimpleMarkerSymbol))]
[KnownType(typeof(CharacterMarkerSymbol))]
[KnownType(typeof(PictureMarkerSymbol))]
[KnownType(typeof(MultiLayerMarkerSymbol))]
[KnownType(typeof(SimpleLineSymbol))]
[KnownType(typeof(MarkerLineSymbol))]
[KnownType(typeof(MultiLayerLineSymbol))]
[KnownType(typeof(SimpleFillSymbol))]
[KnownType(typeof(PictureFillSymbol))]
[KnownType(typeof(LinePatternFillSymbol))]
[KnownType(typeof(MultiLayerFillSymbol))]
[KnownType(typeof(UniqueValueSymbol))]
[KnownType(typeof(ClassBreaksSymbol))]
[KnownType(typeof(RulesSymbol))]
[KnownType(typeof(RuleSymbol))]
[KnownType(typeof(TextSymbol))]
public abstract class Symbol : ISymbol
{
    private string _uniqueId;

    [DataMember]
    public string Key { get; set; }

    public bool Edited { get; set; }

    public abstract LibSymbolType SymbolType { get; }

    public abstract GeoObjectType GeoObjectType { get; set; }

    /// <summary>
    /// Made on first read and not stored, so each instance (a clone too) has its own id.
    /// </summary>
    public string UniqueId => _uniqueId ??= Guid.NewGuid().ToString();

    public abstract List<SymbolInfo> MakeSymbolInfos();

    public abstract ISymbol Clone();

    public abstract bool Equals(ISymbol symbol);
}
