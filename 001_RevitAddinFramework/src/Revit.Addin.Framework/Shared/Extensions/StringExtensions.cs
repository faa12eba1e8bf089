/*
 * String helpers: ToSnakeCase puts an underscore where a lowercase letter or digit meets a capital
 * (ElementId2Value gives element_id2_value), ContainsWord matches whole words ignoring case, and
 * MakeValidFileName replaces invalid file name characters with underscores.
 */
using System.IO;
using System.Text.RegularExpressions;

namespace Dto.Shared.Extensions;

public static class StringExtensions
{
    public static string ToSnakeCase(this string value) =>
        Regex.Replace(value, "([a-z0-9])([A-Z])", "$1_$2").ToLowerInvariant();

    public static string ToCamelCase(this string value) =>
        value.Length == 0 ? value : char.ToLowerInvariant(value[0]) + value.Substring(1);

    public static bool ContainsWord(this string text, string word) =>
        Regex.IsMatch(text, $@"\b{Regex.Escape(word)}\b", RegexOptions.IgnoreCase);

    public static string MakeValidFileName(this string name) =>
        string.Join("_", name.Split(Path.GetInvalidFileNameChars()));
}
