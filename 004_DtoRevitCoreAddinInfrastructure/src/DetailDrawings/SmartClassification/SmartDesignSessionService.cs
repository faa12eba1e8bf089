/*
 * Exports a view as a JSON graph. Element sections of walls, floors, roofs, doors and windows are
 * cut from the view. The major line of each section is sampled into nodes placed in the view's
 * positive-XY frame, and the nodes are passed to Graph.Create with the view setup.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification;

using Autodesk.Revit.DB;
using Application.Features.SmartClassification.Interfaces;
using Newtonsoft.Json;
using RevitViewDataFetch;

internal sealed class SmartDesignSessionService : ISmartDesignSessionService
{
    public string ExportView(View activeView)
    {
        var viewSetup = ViewSetup.Create(activeView);
        var elementSectionExtractor = new ElementSectionExtractor(viewSetup);

        var builtInCategories = new List<BuiltInCategory>
        {
            BuiltInCategory.OST_Walls,
            BuiltInCategory.OST_Floors,
            BuiltInCategory.OST_Roofs,
            BuiltInCategory.OST_Doors,
            BuiltInCategory.OST_Windows
        };

        var elementSections = elementSectionExtractor.GetElementSections(builtInCategories);
        var nodes = elementSections.SelectMany(x => ExtractNodes(x, 0.25)).ToList();

        var graph = Graph.Create(viewSetup, nodes, 1.5);
        return JsonConvert.SerializeObject(graph);
    }

    private List<ElementNode> ExtractNodes(ElementSection elementSection, double nodeSamplingDistance)
    {
        var majorLine = elementSection.MajorLine;

        var pts = new List<XYZ>();
        var startPoint = majorLine.GetEndPoint(0);
        // Example: a line of length 1.0 at 0.25 spacing gives 4 segments of 0.25. The loop adds
        // points at 0.25, 0.5 and 0.75, and the end point is added afterwards, so the start point
        // never becomes a node.
        var numberOfSegments = (int)Math.Ceiling(majorLine.Length / nodeSamplingDistance);
        var segmentLength = majorLine.Length / numberOfSegments;

        for (var i = 1; i < numberOfSegments; i++)
        {
            pts.Add(startPoint + majorLine.Direction * segmentLength * i);
        }

        pts.Add(majorLine.GetEndPoint(1));

        var element = elementSection.Element;

        // Walls and family instances carry the section orientation mapped into the same frame as
        // the points. Roofs get a fixed +Y vector, and other elements, such as floors, get null.
        XYZ orientation = null;
        if (element is Wall || element is FamilyInstance)
        {
            orientation = elementSection.ViewSetup.TransformToPositiveXy.OfVector(elementSection.Orientation);
        }
        else if (element is RoofBase)
        {
            orientation = XYZ.BasisY;
        }

        // Only walls and roofs pass their compound structure on to the nodes.
        CompoundStructureDto cs = (element is Wall || element is RoofBase) ? elementSection.CompoundStructure : null;

        var type = elementSection.Function;

        return pts.Select(x => new ElementNode(elementSection.ViewSetup.TransformToPositiveXy.OfPoint(x),
            orientation, type, cs, elementSection.PerpendicularCut)).ToList();
    }
}
