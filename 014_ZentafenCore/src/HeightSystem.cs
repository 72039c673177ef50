/*
 * Holds a spatial reference system entry (srid, authority, WKT and proj4 text) and derives a
 * display name for it. The name comes from the constructor or, when none was given, is parsed
 * lazily from the first quoted string in SrText.
 */
using System;
using System.Diagnostics;

namespace Zentafen.Db.Common
{
    [DebuggerDisplay("Srid = {Srid}, Name = {Name}")]
    public class HeightSystem
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _name;

        public int Srid { get; set; }

        public string Description { get; set; }

        public string AuthName { get; set; }

        public int AuthSrid { get; set; }

        public string SrText { get; set; }

        public string Proj4Text { get; set; }


        public HeightSystem()
        {
        }

        public HeightSystem(int srid, string name)
        {
            Srid = srid;
            _name = name;
        }

        public HeightSystem(int srid, string name, string description)
        {
            Srid = srid;
            _name = name;
            Description = description;
        }

        public string Name
        {
            get
            {
                // The parsed name is cached in _name, so once it has been read, later changes to
                // SrText no longer affect it.
                if (_name == null && SrText != null)
                {
                    // A leading quote is skipped before the search, so for SrText VERT_CS["Height
                    // A",...] the text between the next two quotes, Height A, becomes the name.
                    int indexQT1 = SrText[0] == '"' ? 1 : 0;
                    int indexQT2 = SrText.IndexOf('"', indexQT1);
                    int indexQT3 = SrText.IndexOf('"', indexQT2 + 1);
                    _name = SrText.Substring(indexQT2 + 1, indexQT3 - (indexQT2 + 1));
                }

                return _name;
            }
        }

        public string DisplayText
        {
            get
            {
                // The description is added in parentheses after two spaces, for example Name
                // (Description).
                if (!string.IsNullOrEmpty(Description))
                {
                    return Name + "  (" + Description + ")";
                }

                return Name;
            }
        }

        public override string ToString()
        {
            return $"Srid: {Srid}, Name: {Name}";
        }
    }
}
