/*
 * Tests smart classification against the Sections.json model, opened once for the class. It covers
 * assembly strategies reading module keys from section views, the rainscreen thickness ranges, the
 * functions and outlines of cut or drawn elements, how a layer stack splits into outer, finish and
 * structure layers, and the graph built from element nodes. Every test only reads the shared
 * document.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Infrastructure.DetailDrawings;
using Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification;
using Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.RevitViewDataFetch;
using Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.Strategies;
using Dto.Revit.Core.Addin.Infrastructure.RevitElementAssembly;

namespace Dto.Revit.Core.Addin.Tests.Infrastructure;

public sealed class SmartClassificationTests
{
    /// <summary>
    /// Static, so every test in the class shares one document. A test that changed it would change
    /// what the others see.
    /// </summary>
    private static readonly Document Sections = Models.Open("Sections.json");

    // Section A cuts elements whose layers and types lead to modules, section B elements that lead to none ("/") or nothing.
    [Theory]
    [InlineData(AssemblyName.EXTERIOR_WALL, "MT/NRS", "/")]
    [InlineData(AssemblyName.FLAT_ROOF, "MD/MR", "/")]
    [InlineData(AssemblyName.SLOPED_ROOF, "WF/NMR", "/")]
    [InlineData(AssemblyName.SOFFIT, "IN/NRS", "/")]
    [InlineData(AssemblyName.CANOPY, "/,ST/ONR", "/")]
    [InlineData(AssemblyName.FLOOR, "CD/FS", "")]
    [InlineData(AssemblyName.FOUNDATION, "CIP/GR", "")]
    [InlineData(AssemblyName.OPENING, "/LV,SLD/DR", "")]
    public void Assembly_strategies_predict_modules_from_the_cut_elements(string assemblyName, string sectionA, string sectionB)
    {
        // Each module pair prints as inner key/outer key, with a missing side left empty, and
        // pairs are joined by commas. So "/LV,SLD/DR" is a pair with only an outer LV, then SLD
        // inner with DR outer; "/" is one pair with both sides missing, and "" is no pair at all.
        var strategy = new AssemblyModuleExtractionStrategyFactory().CreateStrategy(assemblyName);

        string Modules(string view) => string.Join(",", strategy.GetAssemblyModules(Sections.View(view))
            .Select(x => $"{x.Inner?.ModuleKey}/{x.Outer?.ModuleKey}"));

        Assert.Equal(sectionA, Modules("Section A"));
        Assert.Equal(sectionB, Modules("Section B"));
    }

    [Theory]
    [InlineData(0.1, true, false, false)]
    [InlineData(0.25, false, true, false)]
    [InlineData(1.5, false, true, false)]
    [InlineData(2, false, false, true)]
    public void ThicknessCounter_ranges_the_layers_thickness_in_inches(double inches, bool lessThanMin, bool withinRange, bool greaterThanMax)
    {
        // Thickness is in feet. Two layers of inches/24 ft add up to the given inches: for 0.25,
        // two layers of about 0.0104 ft make 0.25 in, which is within range. By these cases the
        // minimum lies between 0.1 and 0.25 in and the maximum between 1.5 and 2 in.
        var counter = ThicknessCounter.RainscreenLookupFromLayers([new SmartLayer { Thickness = inches / 24 }, new SmartLayer { Thickness = inches / 24 }]);

        // In each case exactly one of the three checks holds.
        Assert.Equal((lessThanMin, withinRange, greaterThanMax), (counter.IsLessThanMin(), counter.IsWithinRange(), counter.IsGreaterThanMax()));
    }

    // Section C cuts a curtain wall, which hosts a glazed and an empty panel; plan C shows door 123, drawn by an upright and a 3 ft line.
    [Fact]
    public void Curtain_walls_their_panels_and_doors_drawn_in_plan_get_their_functions_and_outlines()
    {
        // Cut builds a ViewSetup for the named view and extracts the element sections of a single
        // category.
        List<ElementSection> Cut(string view, BuiltInCategory category) =>
            new ElementSectionExtractor(ViewSetup.Create(Sections.View(view))).GetElementSections([category]);

        Assert.Equal("CurtainWall_Wall", Cut("Section C", BuiltInCategory.OST_Walls).Single().Function);
        // Panel functions are compared in collector order: the glazed panel comes first, then the
        // empty one.
        Assert.Equal(["CurtainWall_GlazedPanel", "CurtainWall_UnknownPanel"],
            new FilteredElementCollector(Sections).OfClass(typeof(Panel)).Select(x => new FunctionComputer().ComputeFunction(x, false)));
        var door = Cut("Plan C", BuiltInCategory.OST_Doors).Single(x => x.Element.Id.ToString() == "123");
        // The door's outlines hold one outline made of one curve 3.0 ft long: the 3 ft line.
        Assert.Equal(("Door", 3.0), (door.Function, door.Outlines.Single().Single().Length));
    }

    [Fact]
    public void SmartLayersStructure_splits_outer_finish_and_structure_layers()
    {
        SmartLayer Layer(int order, LayerFunction function, string material) => new() { LayerOrder = order, Function = function, MaterialName = material };
        var structure = SmartLayersStructure.WithLayers(DtoElementMetadata.Create("Wall", "Basic Wall"),
        [
            Layer(0, LayerFunction.Finish, "Brick"),
            Layer(1, LayerFunction.Membrane, "Air Barrier"),
            Layer(2, LayerFunction.Insulation, "Rigid Insulation"),
            Layer(3, LayerFunction.Structure, "Metal Stud"),
            Layer(4, LayerFunction.Finish, "Gypsum")
        ]);

        // Order 0 is the outermost layer. Brick and Air Barrier count as outer, while the
        // insulation, stud and gypsum do not.
        Assert.Equal(["Brick", "Air Barrier"], structure.GetOuterLayers().Select(x => x.MaterialName));
        Assert.Equal("Brick", Assert.Single(structure.GetFinishLayers()).MaterialName);
        Assert.Equal("Metal Stud", Assert.Single(structure.GetStructureLayers()).MaterialName);
        // Reversing the stack puts Gypsum first, and the outer layers become Gypsum and Metal
        // Stud.
        Assert.Equal(["Gypsum", "Metal Stud"], structure.WithReversedLayers().GetOuterLayers().Select(x => x.MaterialName));
        // A stack that holds only a structure layer has no outer layers.
        Assert.True(SmartLayersStructure.WithLayers(structure.GetMetadata(), [Layer(0, LayerFunction.Structure, "Concrete")]).HasNoOuterLayers);
    }

    [Fact]
    public void Graph_links_near_nodes_of_different_elements_and_drops_lone_nodes()
    {
        var layers = new CompoundStructureDto("Wall", [new CompoundLayerDto("Brick", 0.3)]);
        // cs! passes null as the compound structure for the floor and roof nodes.
        ElementNode Node(double x, double y, string type, CompoundStructureDto? cs) => new(new XYZ(x, y, 0), XYZ.BasisX, type, cs!, false);

        // With a 1.5 limit, (0,0) to (1,0) is 1 apart with different types, giving edge 0-1. (1,0)
        // to (0,1) is √2 ≈ 1.41, giving edge 1-2. The two Wall_Brick nodes at distance 1 get no
        // edge. The roof at (9,9) has no neighbour and is dropped, so the ids run 0 to 2.
        var graph = Graph.Create(ViewSetup.Create(Sections.View("Section A")),
            [Node(0, 0, "Wall_Brick", layers), Node(1, 0, "Floor_Concrete", null), Node(0, 1, "Wall_Brick", layers), Node(9, 9, "Roof", null)], 1.5);

        Assert.Equal([0, 1, 2], graph.Nodes.Select(x => x.Id));
        Assert.Equal(["0-1", "1-2"], graph.Edges.Select(x => $"{x.NodeFrom}-{x.NodeTo}"));
        // Each node lists the indexes of its edges: the middle node is on both.
        Assert.Equal([[0], [0, 1], [1]], graph.Nodes.Select(x => x.Edges));
        // Both walls point to the single shared structure at index 0; nodes without one get -1.
        Assert.Equal([0, -1, 0], graph.Nodes.Select(x => x.CompoundStructure));
        Assert.Equal([["Brick"]], graph.CompoundStructures);
        // DirectionXY is the difference (0,1) − (1,0) = (−1,1) from the edge's first node to its
        // second, not scaled to length 1.
        Assert.Equal((-1.0, 1.0), (graph.Edges.Last().DirectionXY.X, graph.Edges.Last().DirectionXY.Y));
    }
}
