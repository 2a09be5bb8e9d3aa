using System.Globalization;

namespace MileDor.ClientSide.Utilities
{
    public static class FormatNumberWithCommas
    {
        // "1250000" -> "1,250,000"; a text that is not a number is returned as it is.
        public static string FormatNumberWithCommasByString(this string number)
        {
            return decimal.TryParse(number, NumberStyles.Number, CultureInfo.CurrentCulture, out var value)
                ? value.ToString("#,0.##", CultureInfo.InvariantCulture)
                : number;
        }
    }
}
