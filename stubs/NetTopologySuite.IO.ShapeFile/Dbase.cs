// Stand-in for NetTopologySuite.IO.ShapeFile (no registry serves it): the dBASE reader, writer
// and header as the code calls them, handing the file work on to NetTopologySuite.IO.Esri.Shapefile.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NetTopologySuite.IO.Esri.Dbf;
using NetTopologySuite.IO.Esri.Dbf.Fields;

namespace NetTopologySuite.IO
{
    public class DbaseFieldDescriptor
    {
        public string Name { get; set; }
        public char DbaseType { get; set; }
        public int Length { get; set; }
        public int DecimalCount { get; set; }

        /// <summary>The .NET type of the field's values.</summary>
        public Type Type { get; set; }

        internal DbfField ToDbfField() => DbaseType switch
        {
            'D' => new DbfDateField(Name, Length > 0 ? Length : 8),
            'L' => new DbfLogicalField(Name, 1),
            'N' when DecimalCount == 0 => Length > 9 ? new DbfNumericInt64Field(Name, Length) : new DbfNumericInt32Field(Name, Math.Max(Length, 1)),
            'N' => new DbfNumericDoubleField(Name, Length, DecimalCount),
            'F' => new DbfFloatField(Name, Length, DecimalCount),
            _ => new DbfCharacterField(Name, Math.Clamp(Length, 1, 254))
        };

        internal static DbaseFieldDescriptor From(DbfField f) => new DbaseFieldDescriptor
        {
            Name = f.Name,
            Length = f.Length,
            DecimalCount = f.NumericScale,
            DbaseType = (char)f.FieldType,
            Type = f switch
            {
                DbfCharacterField => typeof(string),
                DbfDateField => typeof(DateTime),
                DbfLogicalField => typeof(bool),
                DbfNumericInt32Field => typeof(int),
                DbfNumericInt64Field => typeof(long),
                DbfNumericDecimalField => typeof(decimal),
                _ => typeof(double)
            }
        };
    }

    public class DbaseFileHeader
    {
        private readonly List<DbaseFieldDescriptor> fields = new List<DbaseFieldDescriptor>();

        public DbaseFileHeader() : this(Encoding.UTF8) { }
        public DbaseFileHeader(Encoding encoding) => Encoding = encoding;

        public Encoding Encoding { get; }
        public int NumRecords { get; set; }
        public int NumFields
        {
            get => fields.Count;
            set => fields.RemoveRange(value, fields.Count - value);
        }
        public DbaseFieldDescriptor[] Fields => fields.ToArray();

        public void AddColumn(string fieldName, char fieldType, int fieldLength, int decimalCount) =>
            fields.Add(new DbaseFieldDescriptor { Name = fieldName, DbaseType = char.ToUpperInvariant(fieldType), Length = fieldLength, DecimalCount = decimalCount });

        internal void Add(DbaseFieldDescriptor field) => fields.Add(field);
    }

    /// <summary>Reads a .dbf file; each record comes as an ArrayList of its values.</summary>
    public class DbaseFileReader : IEnumerable
    {
        private readonly string filename;
        private readonly Encoding encoding;

        public DbaseFileReader(string filename) : this(filename, null) { }
        public DbaseFileReader(string filename, Encoding encoding) { this.filename = filename; this.encoding = encoding; }

        public DbaseFileHeader GetHeader()
        {
            using var reader = new DbfReader(filename, encoding);
            var header = new DbaseFileHeader(reader.Encoding) { NumRecords = reader.RecordCount };
            foreach (var f in reader.Fields) header.Add(DbaseFieldDescriptor.From(f));
            return header;
        }

        public IEnumerator GetEnumerator()
        {
            using var reader = new DbfReader(filename, encoding);
            while (reader.Read(out bool deleted))
                if (!deleted) yield return new ArrayList(reader.Fields.Select(f => f.Value).ToList());
        }
    }

    /// <summary>Writes a .dbf file: the header first, then one list of values per record.</summary>
    public class DbaseFileWriter
    {
        private readonly string filename;
        private readonly Encoding encoding;
        private DbfWriter writer;

        public DbaseFileWriter(string filename) : this(filename, Encoding.UTF8) { }
        public DbaseFileWriter(string filename, Encoding encoding) { this.filename = filename; this.encoding = encoding; }

        /// <summary>
        /// header.NumRecords is never read here, so the count written is that of the records
        /// actually written. The library writes the header's count as it was set.
        /// </summary>
        public void Write(DbaseFileHeader header) =>
            writer = new DbfWriter(filename, header.Fields.Select(f => f.ToDbfField()).ToList(), encoding ?? header.Encoding);

        public void Write(IList columnValues)
        {
            var values = new Dictionary<string, object>();
            for (int i = 0; i < writer.Fields.Count; i++)
                values[writer.Fields[i].Name] = columnValues[i] is DBNull ? null : columnValues[i];
            writer.Write(values);
        }

        public void Close() => writer?.Dispose();
    }
}
