/*
 * Number helpers for reading server answers and formatting labels.
 */
using System;
using System.Collections;
using System.Globalization;

public static class Utils
{
    public static long TryParseLong(Hashtable data, string key)
    {
        long value;
        // Any value is read through its invariant string form, so 750 and "750" both give 750. A
        // missing key, null or non-numeric text gives 0.
        long.TryParse(Convert.ToString(data[key], CultureInfo.InvariantCulture), out value);
        return value;
    }

    public static string FormatThousands(string number)
    {
        // The input must parse as a long, otherwise this throws. "12345" becomes "12,345".
        return long.Parse(number).ToString("#,0", CultureInfo.InvariantCulture);
    }

    public static string FormatShortThousands(double number)
    {
        // Values below 1000 print as they are. Larger ones keep one decimal at most: 1234 gives
        // "1.2K", 18000 gives "18K", and 2500000 gives "2.5M".
        if (number < 1000)
        {
            return number.ToString(CultureInfo.InvariantCulture);
        }
        if (number < 1000000)
        {
            return (number / 1000).ToString("0.#", CultureInfo.InvariantCulture) + "K";
        }
        return (number / 1000000).ToString("0.#", CultureInfo.InvariantCulture) + "M";
    }
}
