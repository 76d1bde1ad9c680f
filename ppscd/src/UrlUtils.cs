using System;
using System.Linq;
using System.Text;

namespace ppscd
{
    public class UrlUtils
    {
        public static readonly Char DirectorySeparatorChar = '/';

        public static string Combine(params string[] paths)
        {

            var result = new StringBuilder();

            for (int i = 0; i < paths.Length; i++)
            {

                if (i == 0)
                {
                    result.Append(paths[i]);
                }
                else
                {
                    // Every segment must be non-empty, and so must the first; an empty or null
                    // part throws here.
                    var lastChar = result[result.Length - 1];
                    var firstChar = paths[i][0];

                    if (lastChar != DirectorySeparatorChar && firstChar!=DirectorySeparatorChar)
                        result.Append(DirectorySeparatorChar);

                    // When both sides carry a slash, all of the segment's leading slashes are
                    // dropped, so "a/" + "//b" gives "a/b".
                    if (lastChar == DirectorySeparatorChar && firstChar==DirectorySeparatorChar)
                        result.Append(paths[i].TrimStart(DirectorySeparatorChar));
                    else
                        result.Append(paths[i]);
                }
            }
            return result.ToString();

        }
        
    }
}
