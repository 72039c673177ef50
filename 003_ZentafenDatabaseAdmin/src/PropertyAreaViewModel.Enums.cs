/*
 * Names the kinds of content the property area can show, with None as the zero value.
 */
namespace Zentafen.DatabaseAdmin;

public enum PropertyAreaContent
{
    None,
    Alternatives,
    AttributeConnections,
    AttributeOrder,
    ChangeClassOrder,
    ChangeInfoGroupOrder,
    ClassConnections,
    ClassConnectionsRelations,
    Colour,
    GeoObjectAndSymbols,
    Legend,
    PropertyGrid,
    SymbolPalette,
    SubclassDesignator

}
