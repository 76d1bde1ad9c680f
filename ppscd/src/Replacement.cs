/*
 * Holds one find-and-replace pair from configuration and applies lists of such pairs to strings,
 * or to a string property chosen by a lambda. In both cases only the first matching pair takes
 * effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Serialization;

namespace ppscd
{
    /// <summary>
    /// A configuration class that represents your Replacement configuration in your product
    /// configuration options file.
    /// </summary>
    [Serializable]
    public class Replacement
    {
        public Replacement()
        {
        }

        public Replacement(string replace)
        {
            this.Replace = replace;
        }

        public Replacement(string replace, string with)
        {
            this.Replace = replace;
            this.With = with;
        }

        /// <summary>
        /// Gets or sets the search text
        /// </summary>
        [XmlAttribute]
        public string Replace { get; set; }

        /// <summary>
        /// Gets or sets the replacemetn text
        /// </summary>
        [XmlAttribute]
        public string With { get; set; }

        /// <summary>
        /// Replaces every occurrence of the first matching pair's Replace text, and later pairs are
        /// not tried. For example, 'a/x/a' with the pairs ('q','z') then ('a','b') gives 'b/x/b'. A
        /// null With removes the text.
        /// </summary>
        public static string ReplaceFirst(string old, List<Replacement> replacements)
        {
            if (replacements == null || old == null)
            {
                return old;
            }

            foreach (Replacement replacement in replacements)
            {
                // Entries with a null or empty Replace are skipped, because string.Replace throws
                // on such search text.
                if (!string.IsNullOrEmpty(replacement.Replace) && old.Contains(replacement.Replace))
                {
                    return old.Replace(replacement.Replace, replacement.With);
                }
            }

            return old;
        }

        public static void ReplaceProperty<T>(T t, Expression<Func<T, string>> member, List<Replacement> replacements)
        {

            // The lambda must be a direct member access such as x => x.Title; otherwise body is
            // null and the next line throws.
            var body = member.Body as MemberExpression;

            var property = body.Member;

            // Fields are left alone; only properties are read and written back.
            if (property.MemberType == MemberTypes.Property)
            {
                var prop = property as PropertyInfo;

                var val = prop.GetValue(t, null) as string;

                val = Replacement.ReplaceFirst(val, replacements);

                // Writes the value back even when nothing matched, so the property needs a setter.
                prop.SetValue(t, val, null);

            }
        }

    }
}
