/*
 * Declares read-only contracts for a style class that hands out gallery items by index, plus a
 * square enum.
 */
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels;

public enum PatternSquare { Black, White, Gray }

public interface ISymbologyStyleClass
{
    string StyleCategory { get; }
    /// <summary>
    /// Returns a nullable item, so callers must check each result.
    /// </summary>
    IStyleGalleryItem? GetItem([In] int index);
    int Count { get; }
}

public interface IStyleGalleryItem
{
    public int Id { get; }
    public object Item { get; }
    public string Name { get; }
    public string Category { get; }
}
