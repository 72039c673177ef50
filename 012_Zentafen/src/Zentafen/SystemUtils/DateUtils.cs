using System;

namespace Zentafen.SystemUtils
{
    /// <summary>Tells which holiday a day falls on (the About dialog picks its icon by it).</summary>
    public static class DateUtils
    {
        public enum HolidayTime
        {
            Unknown, None, Christmas, GoodFriday, Easter, MichaelmasDay, StPatricksDay, Walpurgisnacht,
            MothersDay, Midsummer, Halloween, April1, April2, April3, April4
        }

        /// <summary>
        /// The holiday of the day (today when none is given); with useVariants, April 1st gives
        /// April1..April4 by the year, else April1.
        /// </summary>
        public static HolidayTime GetHolidayTime(bool useVariants, DateTime? day = null)
        {
            var d = (day ?? DateTime.Today).Date;
            var easter = EasterSunday(d.Year);
            if (d.Month == 12 && d.Day >= 24 && d.Day <= 26) return HolidayTime.Christmas;
            if (d == easter) return HolidayTime.Easter;
            if (d == easter.AddDays(-2)) return HolidayTime.GoodFriday;
            if (d.Month == 4 && d.Day == 1)
                return useVariants ? HolidayTime.April1 + d.Year % 4 : HolidayTime.April1;
            if (d.Month == 9 && d.Day == 29) return HolidayTime.MichaelmasDay;
            if (d.Month == 3 && d.Day == 17) return HolidayTime.StPatricksDay;
            if (d.Month == 4 && d.Day == 30) return HolidayTime.Walpurgisnacht;
            if (d.Month == 10 && d.Day == 31) return HolidayTime.Halloween;
            // Swedish rules: Mother's Day is the last Sunday of May, Midsummer Eve the Friday
            // between June 19 and 25.
            if (d.Month == 5 && d.DayOfWeek == DayOfWeek.Sunday && d.Day > 24) return HolidayTime.MothersDay;
            if (d.Month == 6 && d.DayOfWeek == DayOfWeek.Friday && d.Day >= 19 && d.Day <= 25) return HolidayTime.Midsummer;
            return HolidayTime.None;
        }

        /// <summary>Easter Sunday of the Gregorian calendar (anonymous Gregorian algorithm).</summary>
        private static DateTime EasterSunday(int year)
        {
            int a = year % 19, b = year / 100, c = year % 100, d = b / 4, e = b % 4;
            int g = (8 * b + 13) / 25, h = (19 * a + b - d - g + 15) % 30;
            int i = c / 4, k = c % 4, l = (32 + 2 * e + 2 * i - h - k) % 7;
            int m = (a + 11 * h + 19 * l) / 433;
            int month = (h + l - 7 * m + 90) / 25;
            return new DateTime(year, month, (h + l - 7 * m + 33 * month + 19) % 32);
        }
    }
}
