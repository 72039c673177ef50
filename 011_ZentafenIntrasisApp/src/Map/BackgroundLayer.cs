/*
 * Holds the display settings of one map background layer and round-trips them through XML
 * serialization. Symbol settings come in through SetSymbol. WMS layer names and login are kept in
 * private fields and packed into the serialized ExtraInfo string. After deserialization or
 * cloning, OnLoaded must run to unpack ExtraInfo back into those fields, and each WMS setter
 * repacks ExtraInfo so the two stay in step.
 */
using System;
using Zentafen.DataAccess.Entities;
using System.Xml.Serialization;
using Zentafen.Db.Common;

namespace Zentafen.IntrasisApp.Map;

[Serializable]
[XmlRoot("BackgroundLayer", Namespace = "http://www.heritage-agency.example/Intrasis", IsNullable = false)]
public class BackgroundLayer : IBackgroundLayer
{
    public string FileName { get; set; }
    [XmlIgnore]
    public string LayerName { get; set; }
    [XmlIgnore]
    public bool Updated { get; set; }

    public bool Visible { get; set; }
    public short Style { get; set; }
    public double Size { get; set; }
    public int Color { get; set; }
    public int? GallerySymbolIndex { get; set; }
    public string PictureFile { get; set; }
    public double? Outline { get; set; }
    public int? OutlineColor { get; set; }
    public string Type { get; set; }
    public string SourceType { get; set; }
    public string ExtraInfo { get; set; }

    // helpfields for wms-layers
    private string _layersString;
    /// <summary>
    /// Like _layersString, these are private, so XmlSerializer does not write them; they persist
    /// only inside ExtraInfo.
    /// </summary>
    private string _user;
    private string _password;

    [XmlIgnore]
    public int Index { get; set; }

    public BackgroundLayer()
    {
        Size = 1;
    }

    /// <summary>
    /// Only this constructor turns Visible on; the others leave it false.
    /// </summary>
    public BackgroundLayer(string fileName)
    {
        Size = 1;
        FileName = fileName;
        Visible = true;
    }

    public BackgroundLayer(string fileName, string type)
    {
        Size = 1;
        FileName = fileName;
        Type = type;
    }

    public BackgroundLayer(string fileName, string type, string sourceType)
    {
        Size = 1;
        FileName = fileName;
        Type = type;
        SourceType = sourceType;
    }

    public BackgroundLayer Clone()
    {
        // Copies only the serialized properties; LayerName, Updated and Index keep their defaults
        // in the clone.
        var clone = new BackgroundLayer()
        {
            FileName = FileName,
            Visible = Visible,
            Style = Style,
            Size = Size,
            Color = Color,
            GallerySymbolIndex = GallerySymbolIndex,
            PictureFile = PictureFile,
            Outline = Outline,
            OutlineColor = OutlineColor,
            Type = Type,
            SourceType = SourceType,
            ExtraInfo = ExtraInfo,
        };
        // Rebuilds the private WMS fields from the copied ExtraInfo.
        clone.OnLoaded();
        return clone;
    }

    public void SetSymbol(ISymbolDef symbolDef)
    {
        Color = symbolDef.Color;
        Size = symbolDef.SymbolSize;

        // Gallery symbols keep their index in GallerySymbolIndex with Style 0; other types put the
        // index in Style and clear GallerySymbolIndex.
        if (symbolDef.Type == SymbolDef.TypeName_GalleryMarkerSymbol ||
			symbolDef.Type == SymbolDef.TypeName_GalleryLineSymbol ||
			symbolDef.Type == SymbolDef.TypeName_GalleryFillSymbol)
        {
            GallerySymbolIndex = symbolDef.SymbolIndex;
            Style = 0;
        }
        else
        {
            Style = symbolDef.SymbolIndex;
            GallerySymbolIndex = null;
        }

        Type = symbolDef.Type;
        // For character markers, PictureFile holds the font rather than an icon reference.
        if (symbolDef.Type == SymbolDef.TypeName_CharacterMarkerSymbol)
            PictureFile = symbolDef.Font;
        else
            PictureFile = symbolDef.IconReference;
        Outline = symbolDef.BorderWidth;
        OutlineColor = symbolDef.BorderColor;
    }

    public void SetWmsLayers(string layersString)
    {
        _layersString = layersString ?? "";
        ExtraInfo = MakeWmsExtraInfo();
    }

    public string[] GetWmsLayers()
    {
        if (!string.IsNullOrWhiteSpace(_layersString))
            return _layersString.Split(',');
        return Array.Empty<string>();
    }

    public void SetWmsLogin(string user, string password)
    {
        _user = user;
        _password = password;
        ExtraInfo = MakeWmsExtraInfo();
    }

    public void GetWmsLogin(out string user, out string password)
    {
        user = _user;
        password = _password;
    }

    public bool HaveWmsLogin()
    {
        return !string.IsNullOrWhiteSpace(_user) && !string.IsNullOrWhiteSpace(_password);
    }

    private string MakeWmsExtraInfo()
    {
        // Example: layers "a,b", user "u" and password "p" give "a,b|u:p"; with no layers the
        // result is "|u:p"; a user without a password gives just the layers string.
        if (!string.IsNullOrWhiteSpace(_layersString) && !string.IsNullOrWhiteSpace(_user) && !string.IsNullOrWhiteSpace(_password))
            return $"{_layersString}|{_user}:{_password}";
        else if (string.IsNullOrWhiteSpace(_user) && string.IsNullOrWhiteSpace(_password))
            return _layersString;
        else if (!string.IsNullOrWhiteSpace(_user) && !string.IsNullOrWhiteSpace(_password))
            return "|" + _user + ":" + _password;
        else
            return _layersString;
    }

    public void OnLoaded()
    {
        if (string.IsNullOrWhiteSpace(ExtraInfo))
            return;
        try
        {
            // "a,b|u:p" splits into "a,b" and "u:p"; with more than one '|', only the part before
            // the first is used.
            var extraInfoSplits = ExtraInfo.Split('|');
            _layersString = extraInfoSplits[0];
            if (ExtraInfo.Contains('|'))
            {
                if (extraInfoSplits.Length == 2)
                {
                    // Splits on the first colon only, so "u:p:q" gives user "u" and password
                    // "p:q", while "u" alone gives an empty password.
                    var loginSplits = extraInfoSplits[1].Split(':', 2);
                    _user = loginSplits[0];
                    _password = loginSplits.Length > 1 ? loginSplits[1] : "";
                }
            }
            // Repacking normalises the string; for example, "a|u" loads user "u" with an empty
            // password and comes back as "a".
            ExtraInfo = MakeWmsExtraInfo();
        }
        catch (Exception ex)
        {
            // Parse failures are logged and leave any fields already set.
            Zentafen.SystemUtils.Kernel32.DebugLog(ex.ToString());
        }
    }
}
