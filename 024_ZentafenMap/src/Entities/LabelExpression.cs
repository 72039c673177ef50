using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using MapWinGIS;

namespace Zentafen.Map.Entities;

/// <summary>
/// A label expression over a layer's fields. The user writes [Alias] references; they are turned
/// into the [FieldName] references the MapWinGIS expression engine of the table evaluates.
/// </summary>
public class LabelExpression
{
    private readonly IShapefile _shapefile;

    public LabelExpression(string expression, IShapefile shapefile, List<string> findFields, List<string> findAliasFields)
    {
        _shapefile = shapefile;
        Expression = Regex.Replace(expression ?? "", @"\[([^\]]+)\]", m =>
        {
            var name = m.Groups[1].Value;
            var aliasIndex = findFields?.Contains(name) == true ? -1 : findAliasFields?.IndexOf(name) ?? -1;
            return aliasIndex >= 0 && aliasIndex < findFields.Count ? $"[{findFields[aliasIndex]}]" : m.Value;
        });
        var error = "";
        IsValid = !string.IsNullOrWhiteSpace(Expression) && shapefile.Table.ParseExpression(Expression, ref error);
    }

    public string Expression { get; }

    public bool IsValid { get; }

    /// <summary>
    /// The label of one row; a row the expression cannot be calculated for gets an empty label.
    /// </summary>
    public string Evaluate(int rowIndex) =>
        _shapefile.Table.Calculate(Expression, rowIndex, out var result, out _) ? Convert.ToString(result) ?? "" : "";
}
