/*
 * String helpers that turn HTML fragments into Unity rich text, check email and http(s) addresses,
 * escape text for URLs and format event names. ConvertHtmlTags makes two passes over one
 * StringBuilder. First it cuts attributes from the listed opening tags, then it swaps whole tags
 * and entities through a fixed table.
 */
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;


namespace JalveLix
{
    public static class StringExtension
    {
        public const string EmailAddressRegex = @"^([a-zA-Z0-9_'+*$%\^&!\.\-])+\@(([a-zA-Z0-9\-])+\.)+([a-zA-Z0-9:]{2,4})+$";

        private const char ClosingBracketChar = '>';

        private static readonly string[] Tags =
        {
            "<div", "<span", "<p", "<font", "<ol", "<li", "<em",
            "<img", "<h1", "<h2", "<h3", "<h4", "<h5", "<h6", "<a"
        };
        /// <summary>
        /// Declared after Tags, because static initialisers run in text order and Tags must exist
        /// first.
        /// </summary>
        private static int TagsLength = Tags.Length;

        /// <summary>
        /// Applied after attributes are removed: bold and emphasis become black colour tags, and
        /// closing block tags become line breaks.
        /// </summary>
        static readonly System.Collections.Generic.Dictionary<string, string> ToReplace = new System.Collections.Generic.Dictionary<string, string>
        {
            {"<p>??</p>", string.Empty},
            {"<br />", "\r\n"},
            {"<p>", string.Empty},
            {"</p>", "\r\n"},
            {"<ol>", string.Empty},
            {"</ol>", string.Empty},
            {"<li>", "• "},
            {"</li>", string.Empty},
            {"<em>", "<color=#000000>"},
            {"</em>", "</color>"},
            {"<strong>", "<color=#000000>"},
            {"</strong>", "</color>"},
            {"<b>", "<color=#000000>"},
            {"</b>", "</color>"},
            {"<div>", string.Empty},
            {"</div>", string.Empty},
            {"<font>", string.Empty},
            {"</font>", string.Empty},
            {"<img>", string.Empty},
            {"<span>", string.Empty},
            {"</span>", string.Empty},
            {"<h1>", string.Empty},
            {"</h1>", "\r\n"},
            {"<h2>", string.Empty},
            {"</h2>", "\r\n"},
            {"<h3>", string.Empty},
            {"</h3>", "\r\n"},
            {"<h4>", string.Empty},
            {"</h4>", "\r\n"},
            {"<h5>", string.Empty},
            {"</h5>", "\r\n"},
            {"<h6>", string.Empty},
            {"</h6>", "\r\n"},
            {"<a>", string.Empty},
            {"</a>", string.Empty},
            {"&nbsp;", string.Empty},
            {"&amp;", "&"},
            {"&rsquo;", "'"},
            {"&ldquo;", "\""},
            {"&rdquo;", "\""},
            {"&ndash;", "-"},
            {"&mdash;", "-"},
            {"&gt;", ">"}
        };

        public static string ConvertHtmlTags(this string source)
        {
            var builder = new StringBuilder(source);
            // Must run first, because the table only matches bare tags such as "<p>".
            StringBuilderClean(builder);
            StringBuilderReplace(builder);

            return builder.ToString();
        }

        private static void StringBuilderClean(StringBuilder builder)
        {
            for (var i = 0; i < TagsLength; i++)
            {
                var toRemove = Tags[i];
                var toRemoveLen = toRemove.Length;
                // Matching is by prefix, so "<a" also finds tags such as "<abbr" and cuts them
                // down to "<a>".
                var n = builder.ToString().IndexOf(toRemove);
                while (n >= 0)
                {
                    var closingIndex = n + toRemoveLen;
                    // If the character right after the tag name is not '>', the tag has
                    // attributes. Everything up to the next '>' is removed. If no '>' follows, or
                    // the text ends at the tag name, the text is left as it is.
                    if (closingIndex < builder.Length && builder[closingIndex] != ClosingBracketChar)
                    {
                        // For "<p class='x'>Hi</p>", the "<p" at 0 is followed by a space, so "
                        // class='x'" is cut, leaving "<p>Hi</p>"; the table then turns this into
                        // "Hi" plus CRLF.
                        for (int j = builder.Length, k = closingIndex; k < j; k++)
                        {
                            if (builder[k] != ClosingBracketChar) continue;
                            builder.Remove(closingIndex, k - closingIndex);
                            break;
                        }
                    }
                    // The search resumes after the tag name, so the same tag is not found again.
                    n = builder.ToString().IndexOf(toRemove, closingIndex);
                }
            }
        }

        private static void StringBuilderReplace(StringBuilder builder)
        {
            foreach (var toReplace in ToReplace.Keys)
            {
                // Each key is replaced everywhere in one call.
                builder.Replace(toReplace, ToReplace[toReplace]);
            }
        }

        public static bool IsNullOrEmpty(this string source)
        {
            return string.IsNullOrEmpty(source);
        }

        public static string Escape(this string source)
        {
            return WWW.EscapeURL(source).Replace("+", "%20");
        }

        public static bool IsValidEmail(this string source)
        {
            // Throws on null, as Regex.IsMatch does.
            return Regex.IsMatch(source, EmailAddressRegex);
        }

        public static bool IsValidUri(this string source)
        {
            return System.Uri.TryCreate(source, System.UriKind.Absolute, out var uri)
                   && (uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps);
        }

        public static string ApplyEventFormatting(this string source)
        {
            // "Remove & Exit" gives "remove_and_exit": the text is lowered, spaces become
            // underscores, then "&" becomes "and".
            var result = new StringBuilder(source.ToLower());
            result.Replace(' ', '_');
            result.Replace("&", "and");
            return result.ToString();
        }
    }
}
