/*
 * Holds LINQ-style filters over layers. Several of them share one predicate. A layer qualifies
 * when its function equals the optional target function, or when no target is given, and when at
 * least one keyword matches in the chosen scope. The scope is the material name, the function's
 * string value, or both for All. With any other SearchScope value, no keyword matches.
 * WhereContainsKeyword filters lazily. AnyLayerContainsKeyword and NoneLayerContainsKeyword are
 * exact opposites. FindIndexOfLayerThatContainsKeyword gives the position of the first qualifying
 * layer in enumeration order, and SmartLayersStructure reads -1 from it as no match.
 */
using Dto.Shared.Extensions;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitElementAssembly;

internal static class LayerLinq
{
    /// <summary>
    /// The filter is lazy, so the result reflects the source sequence at the time it is enumerated.
    /// </summary>
    public static IEnumerable<SmartLayer> WithinFunction(this IEnumerable<SmartLayer> layers,
        LayerFunction targetFunction)
    {
        return layers.Where(l => Equals(l.Function, targetFunction));
    }

    /// <summary>
    /// Example: with scope FunctionName, the material name is never examined, so a layer whose
    /// function is Insulation matches {insulation} whatever its material is called.
    /// </summary>
    public static IEnumerable<SmartLayer> WhereContainsKeyword(this IEnumerable<SmartLayer> layers,
        HashSet<string> keywords, SearchScope searchScope = SearchScope.All, LayerFunction? targetFunction = null)
    {
        return layers.Where(l => (targetFunction == null || Equals(l.Function, targetFunction)) && keywords.Any(k =>
            (searchScope == SearchScope.MaterialName && l.MaterialName.ContainsWord(k)) ||
            (searchScope == SearchScope.FunctionName && l.Function.Value.ContainsWord(k)) ||
            (searchScope == SearchScope.All &&
             (l.MaterialName.ContainsWord(k) || l.Function.Value.ContainsWord(k)))));
    }

    public static bool NoneLayerContainsKeyword(this IEnumerable<SmartLayer> layers,
        HashSet<string> keywords, SearchScope searchScope = SearchScope.All, LayerFunction? targetFunction = null)
    {
        return !layers.AnyLayerContainsKeyword(keywords, searchScope, targetFunction);
    }

    public static bool AnyLayerContainsKeyword(this IEnumerable<SmartLayer> layers,
        HashSet<string> keywords, SearchScope searchScope = SearchScope.All, LayerFunction? targetFunction = null)
    {
        return layers.Any(l => (targetFunction == null || Equals(l.Function, targetFunction)) && keywords.Any(k =>
            (searchScope == SearchScope.MaterialName && l.MaterialName.ContainsWord(k)) ||
            (searchScope == SearchScope.FunctionName && l.Function.Value.ContainsWord(k)) ||
            (searchScope == SearchScope.All &&
             (l.MaterialName.ContainsWord(k) || l.Function.Value.ContainsWord(k)))));
    }

    /// <summary>
    /// Position counts every layer, not only those with the target function. Example: an Insulation
    /// layer at position 2 after two Finish layers gives 2.
    /// </summary>
    public static int FindIndexOfLayerThatContainsKeyword(this IEnumerable<SmartLayer> layers,
        HashSet<string> keywords, SearchScope searchScope = SearchScope.All, LayerFunction? targetFunction = null)
    {
        return layers.FindIndex(l => (targetFunction == null || Equals(l.Function, targetFunction)) && keywords.Any(k =>
            (searchScope == SearchScope.MaterialName && l.MaterialName.ContainsWord(k)) ||
            (searchScope == SearchScope.FunctionName && l.Function.Value.ContainsWord(k)) ||
            (searchScope == SearchScope.All &&
             (l.MaterialName.ContainsWord(k) || l.Function.Value.ContainsWord(k)))));
    }
}
