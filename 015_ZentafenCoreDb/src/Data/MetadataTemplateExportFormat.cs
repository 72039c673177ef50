/*
 * Lists four export formats; Tar is set to 4, so no member takes the value 3.
 */
using Microsoft.Win32;
using System.IO;
using System.Xml.Serialization;
using Translations.Properties;

namespace Zentafen.Core.Db.Data
{
    public enum MetadataTemplateExportFormat
    {
        Plain,
        Custom,
        Directory,
        Tar = 4,
    }
}
