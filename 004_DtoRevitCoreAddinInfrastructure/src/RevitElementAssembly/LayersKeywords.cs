/*
 * Keyword sets used for word matching. They are grouped as general helpers, wall veneer terms and
 * roof finish terms. Sheathing and Insulation drive SmartLayersStructure's material-name searches.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.RevitElementAssembly;

internal static class LayersKeywords
{
    //Helpers
    public static readonly HashSet<string> Sheathing = ["sheathing"];
    public static readonly HashSet<string> Insulation = ["insulation", "thermal", "rock", "wool"];

    public static readonly HashSet<string> NonInsulatedPanelLayer =
        ["vapor", "moisture", "air", "barrier", "retarder", "membrane"];

    //Walls
    public static readonly HashSet<string> VeneerFinish = ["stone", "masonry", "brick", "concrete", "unit", "cmu"];
    public static readonly HashSet<string> VeneerOuterLayer = ["air"];

    //Roof
    public static readonly HashSet<string> BuiltUpRoofingType = ["built up", "built-up", "builtup"];
    public static readonly HashSet<string> BuiltUpRoofingFinish = ["stone", "gravel"];
    public static readonly HashSet<string> MembraneRoofingFinish = ["membrane", "epdm", "tpo", "pvc"];

    public static readonly HashSet<string> NonMembraneRoofingFinish =
        ["shingle", "shake", "tile", "asphalt"];

    public static readonly HashSet<string> PanelizedRoofingFinish = ["panel", "metal", "wood", "plastic", "composite",
        "seam", "battern", "flat"];
}
