/*
 * Writes shapefile rows as a GML 2 feature collection in one pass. Write first maps the free-text
 * fields, picks the rows (all or only the selected ones), parses each shape's WKT into an NTS
 * geometry and collects the field descriptors. The geometries are needed up front because the
 * collection's boundedBy box is written before any feature. Each feature then gets its geometry
 * from the NTS GML2 writer and one element per field, with GetValue turning each value into
 * invariant-culture text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using MapWinGIS;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using Zentafen.Map.Interfaces;
using Zentafen.SystemUtils;

namespace Zentafen.Map.Gml
{
  /// <summary>
  /// Writes the shapes of a shapefile with their attributes as a GML feature collection (the
  /// layout OGR reads and writes: one ogr:targetName feature per shape, its geometry in
  /// ogr:geometryProperty).
  /// </summary>
  public class GmlWriter
  {
    private const string GmlNamespace = "http://www.opengis.net/gml";
    private const string OgrNamespace = "http://ogr.maptools.org/";
    private const string XsiNamespace = "http://www.w3.org/2001/XMLSchema-instance";

    private readonly tkWmsBoundingBoxOrder _boundingBoxOrder;

    /// <param name="boundingBoxOrder">The axis order of the collection's bounding box (YX swaps the
    /// coordinates).</param>
    public GmlWriter(tkWmsBoundingBoxOrder boundingBoxOrder)
    {
      _boundingBoxOrder = boundingBoxOrder;
    }

    /// <summary>
    /// Writes all shapes, or only the selected ones, to fileName. Free-text fields take their text
    /// from textSource; the listed boolean columns are written as true/false; empty values as nil
    /// elements. False when the file could not be written.
    /// </summary>
    public bool Write(IShapefile shapefile, bool onlySelected, IFreeTextSource textSource, string fileName, string targetName, int srid,
      List<string> booleanColumnNames)
    {
      try
      {
        textSource?.MapToLayerFields(shapefile);
        var reader = new WKTReader();
        var rows = Enumerable.Range(0, shapefile.NumShapes).Where(row => !onlySelected || shapefile.ShapeSelected[row]).ToList();
        var geometries = rows.Select(row => reader.Read(shapefile.Shape[row].ExportToWKT())).ToList();
        var fields = Enumerable.Range(0, shapefile.NumFields).Select(i => shapefile.Field[i]).ToList();
        // Names are encoded into valid XML local names, so a space becomes _x0020_; the field
        // names below are encoded the same way.
        string featureName = XmlConvert.EncodeLocalName(targetName);

        using var xml = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true });
        xml.WriteStartDocument();
        xml.WriteStartElement("ogr", "FeatureCollection", OgrNamespace);
        xml.WriteAttributeString("xmlns", "gml", null, GmlNamespace);
        xml.WriteAttributeString("xmlns", "xsi", null, XsiNamespace);
        WriteBoundingBox(xml, geometries, srid);

        var gmlWriter = new NetTopologySuite.IO.GML2.GMLWriter();
        for (int i = 0; i < rows.Count; i++)
        {
          int row = rows[i];
          xml.WriteStartElement("gml", "featureMember", GmlNamespace);
          xml.WriteStartElement("ogr", featureName, OgrNamespace);
          // The fid counts written features, not shape indexes: with shapes 2 and 5 selected, the
          // fids end in .0 and .1.
          xml.WriteAttributeString("fid", $"{featureName}.{i}");
          xml.WriteStartElement("ogr", "geometryProperty", OgrNamespace);
          gmlWriter.Write(geometries[i], xml);
          xml.WriteEndElement();
          for (int fieldIndex = 0; fieldIndex < fields.Count; fieldIndex++)
          {
            string name = XmlConvert.EncodeLocalName(fields[fieldIndex].Name);
            string value = GetValue(shapefile, textSource, fields[fieldIndex], fieldIndex, row, booleanColumnNames);
            // A null value, whether from null, DBNull or a null free text, is written as a nil
            // element rather than left out, so every feature lists every field.
            if (value == null)
              xml.WriteNilElement("ogr", name);
            else
              xml.WriteElementString("ogr", name, OgrNamespace, value);
          }
          // Closes the feature element first, then its featureMember.
          xml.WriteEndElement();
          xml.WriteEndElement();
        }
        xml.WriteEndElement();
        xml.WriteEndDocument();
        return true;
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        // Any failure, such as unreadable WKT or an unconvertible boolean value, ends the write
        // and returns false.
        return false;
      }
    }

    private void WriteBoundingBox(XmlWriter xml, List<NetTopologySuite.Geometries.Geometry> geometries, int srid)
    {
      var extent = new Envelope();
      geometries.ForEach(geometry => extent.ExpandToInclude(geometry.EnvelopeInternal));
      xml.WriteStartElement("gml", "boundedBy", GmlNamespace);
      // With no geometries, for example when nothing is selected, the envelope stays null and a
      // nil gml:null takes the place of the box.
      if (extent.IsNull)
      {
        xml.WriteNilElement("gml", "null");
      }
      else
      {
        bool yx = _boundingBoxOrder == tkWmsBoundingBoxOrder.bbo_YX;
        xml.WriteStartElement("gml", "Box", GmlNamespace);
        xml.WriteAttributeString("srsName", "EPSG:" + srid.ToString(CultureInfo.InvariantCulture));
        // bbo_YX swaps the axes: X 10..20 and Y 50..60 are written as "50,10 60,20" instead of
        // "10,50 20,60".
        xml.WriteElementString("gml", "coordinates", GmlNamespace, yx
          ? FormattableString.Invariant($"{extent.MinY},{extent.MinX} {extent.MaxY},{extent.MaxX}")
          : FormattableString.Invariant($"{extent.MinX},{extent.MinY} {extent.MaxX},{extent.MaxY}"));
        xml.WriteEndElement();
      }
      xml.WriteEndElement();
    }

    private static string GetValue(IShapefile shapefile, IFreeTextSource textSource, Field field, int fieldIndex, int row, List<string> booleanColumnNames)
    {
      object value = shapefile.CellValue[fieldIndex, row];
      // Free-text fields ignore the stored cell. With idFieldIdx -1 the text of the row's own
      // object id is used; otherwise the texts of all ids found through that id column are joined
      // with ", ".
      if (textSource != null && textSource.IsFreeTextField(fieldIndex, out int idFieldIdx))
      {
        value = idFieldIdx == -1
          ? textSource.GetFreeText(textSource.GetObjectId(shapefile, row), fieldIndex)
          : string.Join(", ", textSource.GetObjectIds(shapefile.Table, idFieldIdx, row).Select(id => textSource.GetFreeText(id, fieldIndex)));
      }
      else if ((field.Type == FieldType.BOOLEAN_FIELD || booleanColumnNames?.Contains(field.Name) == true) && value is not null and not DBNull)
      {
        // Boolean columns accept bools or numbers: 1 gives true, while 0 or 2 give false. A value
        // Convert.ToInt32 cannot read throws, and Write then returns false.
        value = value is bool b ? b : Convert.ToInt32(value, CultureInfo.InvariantCulture) == 1;
      }

      // Formatting does not depend on culture: a bool becomes "true" or "false" and 3.5 stays
      // "3.5". A DateTime is written as date T hours:minutes:seconds, with no fractions or offset.
      return value switch
      {
        null or DBNull => null,
        bool b => XmlConvert.ToString(b),
        DateTime d => d.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture),
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => value.ToString()
      };
    }
  }
}
