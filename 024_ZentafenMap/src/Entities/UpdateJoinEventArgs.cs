/*
 * Carries a join update request: a file name, field list and options strings, plus the attribute
 * table to fill, all set once at construction.
 */
using Zentafen.Map.Interfaces;

namespace Zentafen.Map.Entities;

public class UpdateJoinEventArgs : EventArgs
{
    public UpdateJoinEventArgs( string filename, string fieldList, string options, IAttributeTable tableToFill )
    {
        Filename = filename;
        FieldList = fieldList;
        Options = options;
        TableToFill = tableToFill;
    }

    public string Filename { get; }
    public string FieldList { get; }
    public string Options { get; }
    public IAttributeTable TableToFill { get; }
}
