/*
 * Checks that the Strings properties read their texts from the embedded resource, including format
 * strings with one placeholder. It also checks that no public static string property returns null.
 */
using System.Reflection;
using Zentafen.Translations;
using Xunit;

namespace Zentafen.Tests.UIBase
{
    public class StringsTests
    {
        [Fact]
        public void LooksUpTextsOfTheEmbeddedResource()
        {
            Assert.Equal("Data source", Strings.DataSource);
            Assert.Equal("Detected GPS device on COM3.", string.Format(Strings.DetectedGPSdeviceOn_0, "COM3"));
            Assert.Equal("Busy. Please try again later", string.Format(Strings._0_PleaseTryAgainLater, "Busy."));
        }

        [Fact]
        public void EveryPropertyHasAText()
        {
            // Reflection picks every public static string property, and each one that reads null
            // is listed by name.
            var missing = typeof(Strings).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string) && p.GetValue(null) == null)
                .Select(p => p.Name);
            Assert.Empty(missing);
        }
    }
}
