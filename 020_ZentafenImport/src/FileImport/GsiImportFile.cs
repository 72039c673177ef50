/*
 * Reads a GSI survey text file into header fields and a list of measurements, each holding the
 * points recorded under one measurement code. Load keeps only lines starting with '*' and reads an
 * optional header line whose first word carries code 41. It then walks the remaining lines word by
 * word, using the two-digit code at the start of each word to fill the current point or switch
 * measurement. Coordinates and the RMS error are scaled by ParseDecimalMultiplier from the unit
 * digit and sign inside each word. Parse exceptions become one IOException, and a file without
 * measurements is rejected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using Zentafen.Import.Utils;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;
using Zentafen.Translations;

namespace Zentafen.Import.FileImport
{
    public class GsiImportFile : ImportFile, ISurveyImportFile
    {

        #region GSI protocol
        /// <summary>
        /// Two-digit codes found at the start of each GSI word: codes 41 to 49 belong to the header
        /// line, and 11, 71 and 81 to 83 to measurement lines.
        /// </summary>
        private struct GsiCode
        {
            public const int Header = 41;
            public const int MeasurementId = 42;
            public const int SurveyDate = 43;
            public const int SurveyTime = 44;
            public const int Operator = 45;
            public const int SiteId = 46;
            public const int RmsError = 47;
            public const int Notations = 48;
            public const int TechnicalId = 49;
            public const int PointId = 11;
            public const int MeasurementCode = 71;
            public const int X = 81;
            public const int Y = 82;
            public const int Z = 83;
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Passes a null session and an empty path and, unlike the public constructor, leaves
        /// Measurements and the three object lists null.
        /// </summary>
        private GsiImportFile()
            : base(null, string.Empty, ImportFileType.Survey)
        {
        }

        /// <summary>
        /// Only allocates empty collections; reading the file is done by Load, which calls this
        /// constructor.
        /// </summary>
        public GsiImportFile(IDbSession dbSession, string fullPath)
            : base(dbSession, fullPath, ImportFileType.Survey)
        {
            // Create properties etc
            Measurements = new List<Measurement>();
            CodedObjects = new List<ZentafenCodedObject>();
            ImportObjects = new List<ZentafenCodedObject>();
            FailingObjects = new List<string>();
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Includes the leading dot, so IsValidExtension expects the extension in the form ".gsi",
        /// with any case.
        /// </summary>
        public static string FileExtension => @".gsi";

        public SpatialSystem CoordinateSystem { get; set; }
        /// <summary>
        /// The date on which the survey was conducted.
        /// 
        /// <para/>Note that this value is serialized through the XmlElementAttribute DateString. The get method
        /// returns a formatted date string in the format of yy-MM-dd, and the set method parses a similarly
        /// formatted string.
        /// </summary>
        [XmlIgnore]
        public DateTime SurveyDate { get; set; }
        /// <summary>
        /// The time at which the survey started.
        /// 
        /// <para/>Note that this value is serialized through the XmlElementAttribute TimeString. The get method
        /// returns a formatted time string in the format of HH:mm, and the set method parses a similarly
        /// formatted string.
        /// </summary>
        [XmlIgnore]
        public DateTime SurveyTime { get; set; }
        /// <summary>
        /// Null when the header has no RMS word or its value cannot be parsed.
        /// </summary>
        [XmlIgnore]
        public double? RMSError { get; set; }
        /// <summary>
        /// Header text fields hold the word value with leading zeros removed, so an all-zero value
        /// becomes an empty string rather than null.
        /// </summary>
        public string? MeasurementId { get; set; }
        public string? Operator { get; set; }
        public string? SiteId { get; set; }
        public string? Notations { get; set; }
        public string? TechnicalId { get; set; }

        public List<Measurement> Measurements { get; set; }

        /// <summary>
        /// These lists are created in the public constructor; Load adds nothing to them.
        /// </summary>
        [XmlIgnore]
        public IList<ZentafenCodedObject> CodedObjects { get; }

        [XmlIgnore]
        public List<ZentafenCodedObject> ImportObjects { get; }

        [XmlIgnore]
        public IList<string> FailingObjects { get; }

        // Note: the xml serializer ignores the properties with the XmlIgnore attribute,
        // and relies on the elements defined by the XmlElement attribute.
        [XmlElement(DataType = @"string", ElementName = "SurveyDate")]
        public string DateString
        {
            get => SurveyDate.ToString(@"yy-MM-dd");
            set => SurveyDate = ImportUtils.ParseDate(value);
        }

        // Note: the xml serializer ignores the properties with the XmlIgnore attribute,
        // and relies on the elements defined by the XmlElement attribute.
        [XmlElement(DataType = @"string", ElementName = "SurveyTime")]
        public string TimeString
        {
            get => SurveyTime.ToString(@"HH:mm");
            set => SurveyTime = ImportUtils.ParseTime(value);
        }

        // The xmlelement definition is important here as it creates the string representation
        // in the xml string, rather than numeric output.
        [XmlElement(DataType = @"string", ElementName = "RMSError")]
        public string RmsErrorString
        {
            // A null RMSError serializes as an empty string, and the setter turns an empty or
            // non-numeric string back into null, so null survives a round trip.
            get => RMSError?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
            set
            {
               
                if (double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var output))
                {
                    RMSError = output;
                }
                else
                    RMSError = null;
            }
        }
        #endregion Properties

        #region Methods

        public static bool IsValidExtension(string extension)
        {
            return string.Compare(FileExtension, extension, true, CultureInfo.CurrentCulture) == 0;
        }

        public static GsiImportFile Load(IDbSession dbSession, string fullPath)
        {
            var gsiFile = new GsiImportFile(dbSession, fullPath);

            try
            {
                // Blank lines are skipped, only lines whose first character is '*' are kept, and
                // every leading '*' is stripped, so "*110001+..." becomes "110001+...".
                var lines = File.ReadAllLines(fullPath)
                    .Where(s => !string.IsNullOrWhiteSpace(s) && s[0] == '*')
                    .Select(s => s.TrimStart('*'))
                    .ToArray();

                // This exception is caught below and rethrown as the general parse IOException, so
                // an empty file reports the same error as a malformed one.
                if (!lines.Any())
                {
                    throw new Exception(@"Empty file in GSIImportFile.Load()");
                }

                var hasHeader = false;
                // Header words must be longer than seven characters, so Substring(7) below always
                // leaves at least one character. If no word qualifies, headerLine[0] throws and
                // the catch turns that into the parse IOException.
                var headerLine = lines[0]
                    .Split(' ')
                    .Where(s => s.Length > 7)
                    .ToList();

                // A first line that does not start with code 41 is treated as data and is read by
                // the measurement loop below.
                if (int.TryParse(headerLine[0].Substring(0, 2), out var code))
                {
                    if (code == GsiCode.Header)
                    {
                        hasHeader = true;
                        foreach (var item in headerLine.Skip(1))
                        {
                            // Each word is read as two code digits, then up to the unit digit at
                            // index 5 and the sign at index 6, then the right-aligned value. For
                            // "470006+00000125" the code is 47 and the value is "125".
                            if (int.TryParse(item.Substring(0, 2), out code))
                            {
                                // The value is aligned to the right and starts after the code's index
                                var value = item.Substring(7).TrimStart('0');

                                // Codes not listed here are ignored.
                                switch (code)
                                {
                                    case GsiCode.MeasurementId:
                                        gsiFile.MeasurementId = value;
                                        break;
                                    case GsiCode.SurveyDate:
                                        gsiFile.SurveyDate = ImportUtils.ParseDate(value);
                                        break;
                                    case GsiCode.SurveyTime:
                                        gsiFile.SurveyTime = ImportUtils.ParseTime(value);
                                        break;
                                    case GsiCode.Operator:
                                        gsiFile.Operator = value;
                                        break;
                                    case GsiCode.SiteId:
                                        gsiFile.SiteId = value;
                                        break;
                                    case GsiCode.RmsError:
                                        // An all-zero value trims to an empty string, fails to
                                        // parse and leaves RMSError null.
                                        if (double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var decimalValue))
                                        {
                                            // The value carries no sign or unit; the multiplier
                                            // supplies both from the same word. For
                                            // "470006+00000125" this gives 125 × 0.0001 = 0.0125.
                                            gsiFile.RMSError = decimalValue * ParseDecimalMultiplier(item);
                                        }
                                        else
                                            gsiFile.RMSError = null;
                                        break;
                                    case GsiCode.Notations:
                                        gsiFile.Notations = value;
                                        break;
                                    case GsiCode.TechnicalId:
                                        gsiFile.TechnicalId = value;
                                        break;
                                }
                            }
                        }
                    }
                }

                // The current measurement persists across lines, so every point after a code-71
                // word joins that measurement until a different code appears.
                Measurement? currentMeasurement = null;
                foreach (var item in lines.Skip(hasHeader ? 1 : 0))
                {
                    // A new point starts on every line, so each line yields at most one point,
                    // built from whichever of codes 11, 81, 82 and 83 it contains.
                    Point? currentPoint = null;
                    // Only words of at least seven characters that contain '+' or '-' are read,
                    // which also skips the empty strings that repeated spaces produce.
                    foreach (var word in item.Split(' ').Where(w => w.Count() > 6 && (w.Contains('+') || w.Contains('-'))))
                    {
                        if (int.TryParse(word.Substring(0, 2), out code))
                        {
                            // The value is aligned to the right and starts after the code's index
                            var value = word.Substring(7).TrimStart('0');
                            double decimalValue;
                            switch (code)
                            {
                                case GsiCode.PointId:
                                    // Id may be empty if measurement is decoded
                                    if (int.TryParse(value, out var pointId))
                                    {
                                        if (currentPoint == null)
                                        {
                                            currentPoint = new Point(pointId);
                                        }
                                        else
                                        {
                                            currentPoint.PointId = pointId;
                                        }
                                    }
                                    break;
                                case GsiCode.MeasurementCode:
                                    // A measurement is started only when the code differs from the
                                    // current one. Consecutive lines with the same code are
                                    // grouped, while a code that returns after another one starts
                                    // a second measurement with that code.
                                    if (currentMeasurement == null || currentMeasurement.MeasurementCode != value)
                                    {
                                        currentMeasurement = new Measurement(value);
                                        gsiFile.Measurements.Add(currentMeasurement);
                                    }
                                    break;
                                // The parsed value has no sign, so the multiplier adds both sign
                                // and scale: "810006-00012345" gives 12345 × -0.0001 = -1.2345. An
                                // all-zero value fails to parse, sets X to 0 only on an existing
                                // point, and never creates one.
                                case GsiCode.X:
                                    if (double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out decimalValue))
                                    {
                                        if (currentPoint == null)
                                        {
                                            currentPoint = new Point();
                                        }
                                        currentPoint.X = decimalValue * ParseDecimalMultiplier(word);
                                    }
                                    else if (currentPoint != null)
                                        currentPoint.X = 0;
                                    break;
                                case GsiCode.Y:
                                    // Y follows the same rules as X: sign and scale come from the
                                    // word, and a zero value is set only on an existing point.
                                    if (double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out decimalValue))
                                    {
                                        if (currentPoint == null)
                                        {
                                            currentPoint = new Point();
                                        }
                                        currentPoint.Y = decimalValue* ParseDecimalMultiplier(word);
                                    }
                                    else if (currentPoint != null)
                                        currentPoint.Y =0;
                                    break;
                                case GsiCode.Z:
                                    // Z follows the same rules as X and Y.
                                    if (double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out decimalValue))
                                    {
                                        if (currentPoint == null)
                                        {
                                            currentPoint = new Point();
                                        }
                                        currentPoint.Z = decimalValue * ParseDecimalMultiplier(word);
                                    }
                                    else if (currentPoint != null)
                                        currentPoint.Z = 0;
                                    break;
                            }
                        }
                    }

                    // A point is kept only while a measurement is current, so points read before
                    // the first code-71 word are dropped.
                    if (currentMeasurement != null && currentPoint != null)
                    {
                        currentMeasurement.Points.Add(currentPoint);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception from the parsing block, whatever its cause, is logged in full
                // and replaced by one IOException that names only the file.
                Kernel32.DebugLog(@"Exception in GSIImportFile.Load(): {0}", ex.ToString());
                throw new IOException(string.Format(Strings.UnableToParseSurveyFile_0, Path.GetFileName(fullPath)));
            }

            // This check sits outside the try, so its message is not replaced by the general parse
            // error.
            if (!gsiFile.Measurements.Any())
            {
                throw new IOException(string.Format(Strings.SurveyFile_0_DoesNotContainAnyMeasurements, Path.GetFileName(fullPath)));
            }

            // TechnicalId is used as a spatial system id. The list of systems is fetched before
            // the id is parsed, and a non-numeric id, including the empty string left by an
            // all-zero word, leaves CoordinateSystem unset.
            if (gsiFile.TechnicalId != null)
            {
                var spatialSystems = dbSession.DbFacade.ListSpatialSystems();
                if (int.TryParse(gsiFile.TechnicalId, out var coordinateSystemId))
                {
                    spatialSystems.TryGetValue(coordinateSystemId, out var spatialSystem);
                    gsiFile.CoordinateSystem = spatialSystem;
                }
            }

            return gsiFile;
        }

        /// <summary>
        /// Parses the decimal multiplicator in a gsi word. Needed for the coordinates of points
        /// and the RMS error of the header record.
        /// </summary>
        /// <param name="line">The GSI word, e.g. 830000-000000</param>
        /// <returns>The corresponding decimal multiplier</returns>
        private static double ParseDecimalMultiplier(string line)
        {
            // Words shorter than seven characters have no unit or sign position, so they are left
            // unscaled.
            if (string.IsNullOrWhiteSpace(line) || line.Length < 7)
            {
                return 1;
            }

            // If the unit character is not a digit, the multiplier is 1.
            if (!int.TryParse(line[5].ToString(), out var decimals))
            {
                return 1;
            }

            // The sign sits at index 6, just before the value, so the parsed value is never
            // negative and the multiplier alone carries the sign.
            var sign = line[6] == '-' ? -1 : 1;

            // The unit digit gives the resolution of the last digit: 6 and 7 a tenth of a
            // millimetre (or 1/10000 ft), 8 a hundredth of a millimetre, any other a millimetre
            // (or 1/1000 ft). So "830000-000000" gives -0.001 and "830006-000000" -0.0001.
            return (decimals == 8 ? 0.00001 : decimals == 6 || decimals == 7 ? 0.0001 : 0.001) * sign;
        }

        #endregion Methods
    }
}
