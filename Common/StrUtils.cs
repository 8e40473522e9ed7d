/*
 * Static string helpers that share no state: splitting capitalised names into words, wrapping text
 * by turning a separator into a line break, replace and split calls that tolerate null input, and
 * number formatting in the invariant culture.
 */
using System;
using System.Globalization;
using System.Text;

namespace Common
{
    public static class StrUtils
    {
        /// <summary>
        /// "LeaderboardCategories" gives "Leaderboard Categories".
        /// </summary>
        public static string SplitOnCaps(string text)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                // A space goes in only where an uppercase letter follows a non-uppercase one, so
                // runs of capitals stay together: "GameID" gives "Game ID".
                if (i > 0 && char.IsUpper(text[i]) && !char.IsUpper(text[i - 1])) sb.Append(' ');
                sb.Append(text[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Wraps text at the given width: the last findChar before a line grows past the width becomes insertChar.
        /// </summary>
        public static string InsertCharAtIntervals(string text, int interval, char findChar, char insertChar)
        {
            // Null text gives an empty string, but a width below 1 returns non-empty text
            // unchanged.
            if (string.IsNullOrEmpty(text) || interval < 1) return text ?? string.Empty;

            char[] chars = text.ToCharArray();
            int lineStart = 0;
            int lastFind = -1;
            for (int i = 0; i < chars.Length; i++)
            {
                // An insertChar already in the text starts a new line, so existing breaks reset
                // the width count.
                if (chars[i] == insertChar)
                {
                    lineStart = i + 1;
                    lastFind = -1;
                    continue;
                }
                if (chars[i] == findChar) lastFind = i;
                // The break falls on the latest findChar of the line, and it is placed as soon as
                // the line reaches the width. With width 5, findChar ' ' and insertChar '\n', "ab
                // cd ef" gives "ab cd\nef". A line with no findChar runs past the width until one
                // appears.
                if (i - lineStart >= interval && lastFind >= lineStart)
                {
                    chars[lastFind] = insertChar;
                    lineStart = lastFind + 1;
                    lastFind = -1;
                }
            }
            return new string(chars);
        }

        public static string ReplaceAll(string text, string find, string replace)
        {
            // An empty find returns the text unchanged, because String.Replace throws on an empty
            // search string. A null replace removes each match.
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(find)) return text;
            return text.Replace(find, replace ?? string.Empty);
        }

        public static string[] SplitOnString(string text, string separator)
        {
            if (text == null) return new string[0];
            // Empty pieces are dropped, so "a,,b" split on "," gives two items.
            return text.Split(new string[] { separator }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// 1234567 gives "1,234,567".
        /// </summary>
        public static string PrintCommaValue(this int val)
        {
            // The invariant culture always groups with commas, whatever the machine's culture:
            // -1234 gives "-1,234".
            return val.ToString("#,0", CultureInfo.InvariantCulture);
        }

        public static string ShowDecimalPlaces(this double val, int places)
        {
            // The value is rounded to that many places with a period as the separator, so 3.14159
            // with 2 gives "3.14".
            return val.ToString("F" + places, CultureInfo.InvariantCulture);
        }
    }
}
