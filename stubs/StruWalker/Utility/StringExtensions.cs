// Replacement for the viewer library's string helpers (AC.Shared.Utility): Replace(char[], char).
using System;
using System.Text;

namespace AC.Shared.Utility
{
    /// <summary>
    /// String helpers.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Returns <paramref name="value"/> with every occurrence of any of <paramref name="oldChars"/>
        /// replaced by <paramref name="newChar"/>.
        /// </summary>
        public static string Replace(this string value, char[] oldChars, char newChar)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            if (oldChars == null || oldChars.Length == 0 || value.IndexOfAny(oldChars) < 0)
                return value;
            var result = new StringBuilder(value);
            for (int i = 0; i < result.Length; i++)
            {
                if (Array.IndexOf(oldChars, result[i]) >= 0)
                    result[i] = newChar;
            }
            return result.ToString();
        }
    }
}
