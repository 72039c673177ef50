namespace Zentafen.Converter.Lib
{
    /// <summary>
    /// The kind of symbol an old site's geo object def or symbol row stands for.
    /// </summary>
    public enum SymbolType
    {
        Point,
        Line,
        Boundary,
        Area,
        CharacterMarker,
        PictureMarker,
        SimpleFillSymbol
    }
}
