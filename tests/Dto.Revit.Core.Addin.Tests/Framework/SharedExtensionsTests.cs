/*
 * Covers the shared extensions: whole-word matching, camelCase JSON, converting read JSON values
 * into a method's parameter types, and snake-case conversion.
 */
using Dto.Shared.Extensions;

namespace Dto.Revit.Core.Addin.Tests.Framework;

public sealed class SharedExtensionsTests
{
    public sealed class Target
    {
        public string Endpoint { get; set; } = "";
        public int Version { get; set; }
    }

    public static string Describe(Target target, string connectionId) => $"{target.Endpoint} {target.Version} {connectionId}";

    /// <summary>
    /// Matching ignores case, and a word must stand alone. 'Castle' does not match 'cast',
    /// 'Gradient' does not match 'grade', and 'cast inplace' misses the three-word phrase.
    /// </summary>
    [Theory]
    [InlineData("Concrete - Cast In Place", "cast in place", true)]
    [InlineData("Slab ON GRADE", "on grade", true)]
    [InlineData("Cast-in-Place Concrete", "concrete", true)]
    [InlineData("Castle stone", "cast", false)]
    [InlineData("Gradient", "grade", false)]
    [InlineData("cast inplace", "cast in place", false)]
    public void ContainsWord_matches_whole_words_and_phrases_ignoring_case(string text, string word, bool expected)
    {
        Assert.Equal(expected, text.ContainsWord(word));
    }

    [Fact]
    public void Json_is_written_in_camelCase_and_read_back_into_parameter_types()
    {
        string json = new Target { Endpoint = "revit/views/all", Version = 1 }.ToJson();
        // Read as object[], the Target element is still JSON-shaped. ConvertArguments turns each
        // element into the type of the matching parameter of Describe.
        object[] read = $"[{json}, \"c1\"]".ToObject<object[]>();
        var method = typeof(SharedExtensionsTests).GetMethod(nameof(Describe))!;

        Assert.Equal("{\"endpoint\":\"revit/views/all\",\"version\":1}", json);
        Assert.Equal("revit/views/all 1 c1", method.Invoke(null, method.GetParameters().ConvertArguments(read)));
        Assert.Equal("invalid_select", "InvalidSelect".ToSnakeCase());
        // Text already in snake case comes back unchanged.
        Assert.Equal("invalid_select", "invalid_select".ToSnakeCase());
    }
}
