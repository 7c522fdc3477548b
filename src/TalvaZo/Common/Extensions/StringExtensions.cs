using System.Linq;

namespace TalvaZo.Common.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Drops every whitespace character, so "Generic Sims" becomes "GenericSims".
        /// </summary>
        public static string RemoveWhitespace(this string value) =>
            new string(value.Where(x => !char.IsWhiteSpace(x)).ToArray());
    }
}
