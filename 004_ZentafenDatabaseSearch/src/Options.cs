/*
 * Keeps the main window's size, position, state and splitter width as JSON under the user's
 * roaming application data folder. The file is read once, when the class is first used, into one
 * Values object that every property reads and writes. Nothing reaches the disk until Save. A
 * missing or unreadable file gives the defaults in Values.
 */
using System;
using System.IO;
using System.Text.Json;
using System.Windows;

namespace Zentafen.DatabaseSearch;

/// <summary>
/// Window place and splitter width, kept from one start to the next in the user's application
/// data folder.
/// </summary>
internal static class Options
{
    private static readonly string FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Zentafen", "DatabaseSearch.json");
    /// <summary>
    /// Static initializers run in text order, so FileName must stay above this field for Load to
    /// see it.
    /// </summary>
    private static readonly Values Current = Load();

    public static double Height { get => Current.Height; set => Current.Height = value; }
    public static double Width { get => Current.Width; set => Current.Width = value; }
    public static double Left { get => Current.Left; set => Current.Left = value; }
    public static double Top { get => Current.Top; set => Current.Top = value; }
    public static WindowState WindowState { get => Current.WindowState; set => Current.WindowState = value; }
    /// <summary>
    /// Only the number is stored, so a star or Auto length comes back as that many pixels.
    /// </summary>
    public static GridLength SplitterWith { get => new GridLength(Current.SplitterWidth); set => Current.SplitterWidth = value.Value; }

    public static void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(FileName));
        File.WriteAllText(FileName, JsonSerializer.Serialize(Current));
    }

    private static Values Load()
    {
        try
        {
            return File.Exists(FileName) ? JsonSerializer.Deserialize<Values>(File.ReadAllText(FileName)) : new Values();
        }
        catch (Exception)
        {
            return new Values();
        }
    }

    private class Values
    {
        public double Height { get; set; } = 700;
        public double Width { get; set; } = 1100;
        public double Left { get; set; } = 100;
        public double Top { get; set; } = 100;
        public WindowState WindowState { get; set; } = WindowState.Normal;
        public double SplitterWidth { get; set; } = 250;
    }
}
