/*
 * Parses a query string into a NameValueCollection whose keys ignore case. Every '?' is removed
 * first. The text is then scanned into pairs separated by '&', and each pair is split at its first
 * '='.
 */
using System;
using System.Collections.Specialized;

namespace RenneZa.Common.Util
{
    public class UrlUtil
    {
        public static NameValueCollection GetQueryString(string queryString)
        {
            queryString = queryString.Replace("?", "");
            var nvc = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
            if (!string.IsNullOrEmpty(queryString))
            {
                int len = queryString.Length;
                // The i++ of this loop steps past the '&' that ended the inner scan, so the next
                // pair starts right after it.
                for (int i = 0; i < len; i++)
                {
                    int startIndex = i;
                    // Holds the position of the first '=' in the current pair; any later '=' stays
                    // in the value, so "a=b=c" maps a to "b=c".
                    int index = -1;
                    while (i < len)
                    {
                        char ch = queryString[i];
                        if (ch == '=')
                        {
                            if (index < 0)
                                index = i;
                        }
                        else if (ch == '&')
                            break;

                        i++;
                    }

                    string key = null;
                    string value = null;
                    if (index >= 0)
                    {
                        key = queryString.Substring(startIndex, index - startIndex);
                        value = queryString.Substring(index + 1, i - index - 1);
                    }
                    else
                    {
                        // A pair with no '=' gets a null value, so "flag" maps flag to null.
                        key = queryString.Substring(startIndex, i - startIndex);
                    }

                    // The indexer replaces an existing entry, so a key that is repeated keeps only
                    // its last value.
                    nvc[key] = value;

                    if (i == len - 1 && queryString[i] == '&')
                    {
                        nvc[key] = string.Empty;
                    }
                }
            }

            return nvc;
        }
    }
}
