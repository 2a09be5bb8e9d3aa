using System.Globalization;

namespace MileDor.ClientSide.Utilities
{
    public static class PersianDateTimeExtensions
    {
        // The Persian-calendar date and time, usable in a file name: 1403-07-15_14-30-05
        public static string ToPersianDateTime(this DateTime dateTime)
        {
            var calendar = new PersianCalendar();
            return $"{calendar.GetYear(dateTime):0000}-{calendar.GetMonth(dateTime):00}-{calendar.GetDayOfMonth(dateTime):00}_{dateTime:HH-mm-ss}";
        }
    }
}
