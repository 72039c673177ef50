/*
 * Tests loading a GSI survey file into measurements. Each case writes text to a temporary .gsi
 * file, runs GsiImportFile.Load on it and deletes the file. The checks cover the header's job,
 * date, time and RMS values, points grouped by their code, coordinate scaling by unit digit, and
 * the messages for empty files or files with no points.
 */
using System;
using System.IO;
using System.Linq;
using Zentafen.Import.FileImport;
using Zentafen.Translations;
using Xunit;

namespace Zentafen.Tests.Import
{
    public class GsiFileTests
    {
        /// <summary>
        /// A header line whose job id, survey date, time and RMS error are the values the first
        /// test asserts.
        /// </summary>
        private const string Header = "*410001+0000000000000001 42....+00000000000JOB01 43....+0000000000231213 44....+0000000000015.30 47...0+0000000000001234\n";

        private static string WriteTemp(string text)
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".gsi");
            File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void GsiFileReadsIntoMeasurementsOfPoints()
        {
            var file = WriteTemp(Header +
                "*110009+0000000000000009 81..00+0000006500100000 82..00+0000000150200000\n" +   // before any code: dropped
                "*110001+0000000000000001 81..00+0000006500100500 82..00+0000000150200250 83..00+0000000000012500 71....+00000000000000F1\n" +
                "*110002+0000000000000002 81..00+0000006500101000 82..00+0000000150201000 83..00+0000000000012750 71....+00000000000000F1\n" +
                "*110003+0000000000000003 81..00+0000006500102000 82..00+0000000150202000 83..00-0000000000000500 71....+00000000000000F2\n");
            try
            {
                // With unit digit 0, coordinates are in thousandths. For example, 0000006500102000
                // gives X 6500102.0, and -0000000000000500 gives Z -0.5.
                var gsi = GsiImportFile.Load(null, file);

                Assert.Equal("JOB01", gsi.MeasurementId);
                Assert.Equal(new DateTime(2023, 12, 13), gsi.SurveyDate);
                Assert.Equal((15, 30), (gsi.SurveyTime.Hour, gsi.SurveyTime.Minute));
                Assert.Equal(1.234, gsi.RMSError.Value, 6);
                Assert.Empty(gsi.ErrorList);
                // Consecutive points with the same code make one measurement, so points 1 and 2
                // share the "F1" measurement.
                Assert.Equal(new[] { "F1", "F2" }, gsi.Measurements.Select(m => m.MeasurementCode));
                Assert.Equal(new[] { 1, 2 }, gsi.Measurements[0].Points.Select(p => p.PointId));
                var point = gsi.Measurements[1].Points.Single();
                Assert.Equal((3, 6500102.0, 150202.0, -0.5), (point.PointId, point.X, point.Y, point.Z));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void GsiCoordinatesAreScaledByTheirUnitDigit()
        {
            // Unit 6: the last digit is a tenth of a millimetre; unit 8: a hundredth.
            var file = WriteTemp("*110001+0000000000000001 81..06+0000065001005000 82..08+0000015020025000 83..00+0000000000012500 71....+00000000000000F1\n");
            try
            {
                // Unit 6 divides by ten thousand: 65001005000 gives 6500100.5. Unit 8 divides by a
                // hundred thousand: 15020025000 gives 150200.25.
                var point = GsiImportFile.Load(null, file).Measurements.Single().Points.Single();
                Assert.Equal(6500100.5, point.X, 6);
                Assert.Equal(150200.25, point.Y, 6);
                Assert.Equal(12.5, point.Z, 6);
            }
            finally { File.Delete(file); }
        }

        [Theory]
        [InlineData("", nameof(Strings.UnableToParseSurveyFile_0))]
        [InlineData(Header, nameof(Strings.SurveyFile_0_DoesNotContainAnyMeasurements))]
        public void GsiFileWithoutMeasurementsIsRefused(string text, string message)
        {
            var file = WriteTemp(text);
            try
            {
                var ex = Assert.Throws<IOException>(() => GsiImportFile.Load(null, file));
                // The message is the resource string formatted with the file name alone, not its
                // full path.
                Assert.Equal(string.Format(Strings.ResourceManager.GetString(message), Path.GetFileName(file)), ex.Message);
            }
            finally { File.Delete(file); }
        }
    }
}
