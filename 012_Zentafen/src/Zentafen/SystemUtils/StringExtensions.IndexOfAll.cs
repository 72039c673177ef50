using System;
using System.Collections.Generic;

namespace Zentafen.SystemUtils
{
    public static partial class StringExtensions
    {
        /// <summary>Every position at which <paramref name="value"/> starts in the text, left to right.</summary>
        public static List<int> IndexOfAll(this string text, string value, StringComparison comparison)
        {
            var positions = new List<int>();
            for (var i = text.IndexOf(value, comparison); i >= 0; i = text.IndexOf(value, i + 1, comparison))
                positions.Add(i);
            return positions;
        }
    }
}
