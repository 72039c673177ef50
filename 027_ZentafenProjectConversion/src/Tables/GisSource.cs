/*
 * Describes where a table's data comes from: a file path, child relation data or summation data.
 * ToString returns the first of these that is set. Constructing with a path also fills
 * DataSourceInfo with a localized path label followed by the path.
 */
using Zentafen.Map;
using Zentafen.Translations;
using System.Xml.Serialization;

namespace Zentafen.ProjectConversion.Tables;

[Serializable]
public class GisSource
{
  public GisSource() { }

  public GisSource(string path)
  {
    Path = path;
    DataSourceInfo = string.Format("{0} {1}", Strings.Path_colon, path);
  }

  public string Path { get; set; }

  public bool PathIsGeodatabase
  {
    get
    {
      if (string.IsNullOrWhiteSpace(Path))
      {
        return false;
      }
      // The lower-cased path is split on '|'. For example, "C:\x.gdb|roads" gives two parts ending
      // in .gdb, so the result is true. A plain "C:\x.gdb" gives one part, so the result is false.
      string[] parts = Path.ToLower().Split('|');
      return parts.Length is 2 && (parts[0].EndsWith(".gdb") || parts[0].EndsWith(".mdb"));
    }
  }

  public ChildRelationsData ChildRelationsData { get; set; }

  public SummationData SummationData { get; set; }

  public string DataSourceInfo { get; set; }

  [XmlIgnore]
  public IWspManager WspManager { get; set; }

  public override string ToString()
  {
    if (Path != null)
    {
      return Path;
    }
    else if (ChildRelationsData != null)
    {
      return ChildRelationsData.ToString();
    }
    else if (SummationData != null)
    {
      return SummationData.ToString();
    }
    return string.Empty;
  }
}
