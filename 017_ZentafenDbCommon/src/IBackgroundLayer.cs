/*
 * Holds a background layer's source (FileName, SourceType, Type), its display settings, Index and
 * Updated flag; SetSymbol accepts an ISymbolDef for the symbol settings.
 */
namespace Zentafen.Db.Common;

public interface IBackgroundLayer
{
  string FileName { get; set; }
  bool Updated { get; set; }
  string? LayerName { get; set; }
  bool Visible { get; set; }
  short Style { get; set; }
  double Size { get; set; }
  int Color { get; set; }
  int? GallerySymbolIndex { get; set; }
  string? PictureFile { get; set; }
  double? Outline { get; set; }
  int? OutlineColor { get; set; }
  string? Type { get; set; }
  string SourceType { get; set; }
  string? ExtraInfo { get; set; }
  int Index { get; set; }
  void SetSymbol(ISymbolDef symbolDef);

  /// <summary>
  /// WMS layer names go in as one string and come back as an array, while the login comes back
  /// through out parameters.
  /// </summary>
  void SetWmsLayers(string layersString);
  string[] GetWmsLayers();
  void GetWmsLogin(out string user, out string password);
}
