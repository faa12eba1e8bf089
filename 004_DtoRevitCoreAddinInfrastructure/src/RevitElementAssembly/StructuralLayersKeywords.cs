/*
 * Keyword sets for recognising structural materials: wood and metal framing, masonry, cast
 * concrete, concrete on metal deck, and metal deck. Terms such as concrete, metal and unit appear
 * in more than one set, so one name can match several categories.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.RevitElementAssembly;

internal static class StructuralLayersKeywords
{
    public static readonly HashSet<string> WoodFraming = ["wood", "timber", "lumber"];

    public static readonly HashSet<string> MetalFraming =
        ["cfmf", "stud", "metal", "steel", "mtl"];

    public static readonly HashSet<string> MasonryWall = ["cmu", "concrete masonry units", "masonry",
        "unit"
    ];

    public static readonly HashSet<string> ConcreteStructure = ["concrete", "conc", "cast in place", "place",
        "cip", "cast"
    ];

    public static readonly HashSet<string> ConcreteOnMetalDeck = ["cold formed metal framing", "concrete",
        "conc"
    ];

    public static readonly HashSet<string> MetalDeck = ["metal", "mtl", "composite", "deck"];
}
