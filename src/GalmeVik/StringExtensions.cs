/*
 * Adds string extension methods that search and replace with an explicit StringComparison, so case
 * or culture rules can be chosen per call.
 */
using System;
using System.Diagnostics;

namespace GalmeVik
{
    public static class StringExtensions
    {
        /// <summary>
        /// A null str throws NullReferenceException from IndexOf. An empty substring is found at
        /// index 0, giving true.
        /// </summary>
        public static bool Contains(this string str, string substring, StringComparison comp)
        {
            if (substring == null)
            {
                throw new ArgumentNullException("substring", "substring cannot be null.");
            }

            // use comparison if you can, this will be the fastest!
            return str.IndexOf(substring, comp) >= 0;
        }

        [DebuggerStepThrough]
        public static string Replace(this string str, string oldValue, string newValue, StringComparison comparisonType)
        {
            if (str == null)
            {
                throw new ArgumentNullException("str");
            }
            if (str.Length == 0)
            {
                return str;
            }
            if (oldValue == null)
            {
                throw new ArgumentNullException("oldValue");
            }
            if (oldValue.Length == 0)
            {
                throw new ArgumentException("String cannot be of zero length.");
            }

            var result = new System.Text.StringBuilder(str.Length);
            var readStartIndex = 0;
            var foundAt = (int?)null;

            // A null or empty newValue deletes every match.
            bool nullnewValue = string.IsNullOrEmpty(newValue);

            // For example, "aXbx" with "x" replaced by "-" under OrdinalIgnoreCase appends "a-"
            // then "b-". The read index then reaches 4, the length, and "a-b-" is returned early.
            while ((foundAt = (str.IndexOf(oldValue, readStartIndex, comparisonType))) != -1)
            {
                var charsUntilReplacment = foundAt.Value - readStartIndex;

                if (charsUntilReplacment != 0)
                {
                    result.Append(str, readStartIndex, charsUntilReplacment);
                }

                if (!nullnewValue)
                {
                    result.Append(newValue);
                }
                // Searching resumes after the whole match, so output is never rescanned and
                // overlapping matches are not replaced: "aaa" with "aa" changes only once.
                readStartIndex = foundAt.Value + oldValue.Length;

                if (readStartIndex == str.Length)
                {
                    //PERF: If it's a trailing replacement, return immediately.
                    return result.ToString();
                }
            }

            var charsUntilEnd = str.Length - readStartIndex;
            result.Append(str, readStartIndex, charsUntilEnd);
            return result.ToString();
        }
    }
}
