/*
 * Holds the data shapes taken from a Revit view and builds a proximity graph of its elements for
 * JSON output. Graph.Create takes a list of ElementNode values and stores their compound
 * structures in a table without duplicates. It then links pairs of nearby nodes that differ in
 * type or in structure, and keeps only nodes that end up with at least one edge. Node and Edge
 * keep Revit XYZ vectors for use in code, but the JSON serializer sees only their XY projections.
 * Create overwrites each ElementNode's Id with its list position, and its later lookups depend on
 * that.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetSmartCompanyLibrary;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using Dto.Revit.Core.Addin.Domain.GeometryExtraction;
using System.Collections.Generic;
using System.Linq;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.RevitViewDataFetch;

internal sealed class ViewExtraction
{
    public string ViewName { get; set; } = "";
    public string ViewType { get; set; } = "";
    public string? ViewSourceType { get; set; }
    public ViewElementData[] ElementData { get; set; } = null!;
    public TextElementData[] TextData { get; set; } = null!;
}

internal sealed class ViewElementData
{
    public string ElementType { get; set; } = "";          // category |  wallType | instance
    public string FamilyName { get; set; } = "";           // Wall | Floor | Window...
    public string FamilyTypeName { get; set; } = "";       // E-EXT-MTL-VRTC-GWB-BF16
    public string FamilyCategoryName { get; set; } = "";   // Walls | Floors | Windows
    public ElementMetadata3D? ElementMetadata3D { get; set; }
    public GeometryData[] OutlineGeometry { get; set; } = null!; //Only wood stud framing with parametric faming
}

internal sealed class TextElementData
{
    public string FamilyName { get; set; } = "";
    public string FamilyTypeName { get; set; } = "";
    public string FamilyCategoryName { get; set; } = "";
    public string Text { get; set; } = "";
}

// Represents a graph structure for detail drawings, containing nodes, edges, and metadata about the view.
internal sealed class Graph
{
    /// <summary>
    /// Backing store for CompoundStructures; each inner array is one unique layer list, and a
    /// node's CompoundStructure value is an index into this outer array.
    /// </summary>
    private string[][] compoundStructures = null!; // Array where each element is a compound structure defined as an array of names/ids.

    public IEnumerable<Node> Nodes { get; private set; } = null!;
    public IEnumerable<Edge> Edges { get; private set; } = null!;
    public string ViewType { get; private set; } = null!; // Includes symbol for 'HD' + 'S'.
    [Newtonsoft.Json.JsonIgnore]
    public ViewSetup ViewSetup { get; private set; } = null!;

    public IEnumerable<IEnumerable<string>> CompoundStructures
    {
        // The getter and the setter both copy into fresh arrays, so callers never share inner
        // arrays with the stored table.
        get => compoundStructures.Select(x => x.ToArray()).ToArray();
        private set => compoundStructures = value.Select(x => x.ToArray()).ToArray();
    }

    public string ViewContext { get; private set; } = "EXT-INT";

    // Create the graph as presentable for JSON file.
    public static Graph Create(ViewSetup viewSetup, List<ElementNode> elementNodes, double searchDistance)
    {
        var graph = new Graph()
        {
            ViewSetup = viewSetup,
            ViewType = viewSetup.ParentViewType,
        };

        // compStructureIndexes runs parallel to elementNodes: entry i is the table index of node
        // i's layer list, or -1 when the node has no compound structure.
        List<int> compStructureIndexes = [];
        List<List<string>> uniqueCompStructure = [];
        int nodeId = 0;
        foreach (var node in elementNodes)
        {
            int index = -1;
            if (node.DtoCompoundStructure is not null)
            {
                var compStructure = node.DtoCompoundStructure.LayersToStrings();
                // The lookup is a linear scan with IsSame, so two nodes with layers ["A","B"]
                // share index 0, while a node with ["B","A"] gets a new index 1.
                index = uniqueCompStructure.FindIndex(x => IsSame(x, compStructure));

                if (index == -1)
                {
                    index = uniqueCompStructure.Count; // Assign new index before adding
                    uniqueCompStructure.Add(compStructure);
                }
            }

            // Ids are set to the list position here; the edge-building loop further down finds
            // nodes by Id, so this must run before it.
            node.Id = nodeId; nodeId++;

            compStructureIndexes.Add(index);
        }

        // Comparing squared distances avoids a square root: with searchDistance 2 the limit is 4,
        // so nodes at (0,0,0) and (1,1,1), square distance 3, are close enough.
        double searchDistanceSquared = searchDistance * searchDistance;
        // Collect pairs of nodes within the search distance.
        var edgesList = new List<System.Tuple<int, int>>();

        for (int i = 0; i < elementNodes.Count - 1; i++)
        {
            for (int j = i + 1; j < elementNodes.Count; j++)
            {
                // A pair is linked only if the two nodes differ in compound structure index or in
                // type, so two nearby nodes of the same type that both lack a structure (both -1)
                // get no edge.
                if ((compStructureIndexes[i] != compStructureIndexes[j]) || elementNodes[i].Type != elementNodes[j].Type)
                {
                    if (elementNodes[i].Position.SquareDistance(elementNodes[j].Position) <= searchDistanceSquared)
                    {
                        // Each pair is stored once, with the lower index first, so every edge runs
                        // from the earlier node to the later one in elementNodes.
                        edgesList.Add(new(i, j));
                    }
                }
            }
        }

        // Extract the set of valid node indices from our edge list.
        var validNodeIndexes = new HashSet<int>(edgesList.Select(x => x.Item1).Union(edgesList.Select(x => x.Item2)));

        var nodesList = new List<Node>();
        for (int i = 0; i < elementNodes.Count; i++)
        {
            // Nodes without any edge are dropped, but kept nodes keep their original index as Id,
            // so Node.Id refers to positions in elementNodes, not positions in Nodes.
            if (!validNodeIndexes.Contains(i)) continue;

            // Collects the positions in edgesList of every edge that touches node i by scanning
            // the whole list for each node.
            var edges = new List<int>();
            // for every edge, find where item1 or item2 match with node index
            for (int j = 0; j < edgesList.Count; j++)
            {
                if (edgesList[j].Item1 == i || edgesList[j].Item2 == i)
                {
                    edges.Add(j);
                }
            }

            var node = elementNodes[i];
            nodesList.Add(new(i, node.Type, node.Position, node.Orientation, edges, compStructureIndexes[i], node.IsPerpCut));
        }

        var edgeList = new List<Edge>();
        for (int edgeIndex = 0; edgeIndex < edgesList.Count; edgeIndex++)
        {
            var edge = edgesList[edgeIndex];
            var fromNodeId = edge.Item1;
            var toNodeId = edge.Item2;

            // Retrieve the corresponding node objects.
            var fromNode = elementNodes.FirstOrDefault(n => n.Id == fromNodeId);
            // Both lookups match on the Id assigned in the first loop, which equals the list
            // index, so they return elementNodes[fromNodeId] and elementNodes[toNodeId].
            var toNode = elementNodes.FirstOrDefault(n => n.Id == toNodeId);

            var fromPos = fromNode.Position;
            var toPos = toNode.Position;
            // Direction is the unnormalized vector from the lower-index node to the higher-index
            // one, so its length equals the distance between them.
            var direction = toPos - fromPos;

            edgeList.Add(new(edgeIndex, fromNodeId, toNodeId, direction));
        }

        graph.CompoundStructures = uniqueCompStructure;
        graph.Nodes = nodesList.ToArray();
        graph.Edges = edgeList.ToArray();
        graph.ViewContext = "EXT-INT";
        // Falls back to "S" only when the view setup gave no parent view type; ViewContext, set
        // just above, is always "EXT-INT".
        graph.ViewType ??= "S";

        return graph;
    }

    /// <summary>
    /// Compares two layer lists element by element with string equality, so order matters, and
    /// lists of different lengths never match.
    /// </summary>
    private static bool IsSame(List<string> list1, List<string> list2)
    {
        if (list1.Count != list2.Count)
        {
            return false;
        }

        for (int i = 0; i < list1.Count; i++)
        {
            if (list1[i] != list2[i])
            {
                return false;
            }
        }

        return true;
    }
}

// Represents a node in the graph, containing information about the element, its position, and orientation.
internal sealed class Node
{
    public int Id { get; }
    public string Type { get; }
    public bool IsPerpCut { get; }
    /// <summary>
    /// Only OrientationXY, which drops the Z component, is serialized; the full Orientation, the
    /// Position and the edge list are marked JsonIgnore.
    /// </summary>
    public XY OrientationXY { get; }
    [Newtonsoft.Json.JsonIgnore]
    public XYZ Orientation { get; }
    [Newtonsoft.Json.JsonIgnore]
    public List<int> Edges { get; }
    public int CompoundStructure { get; }
    [Newtonsoft.Json.JsonIgnore]
    public XYZ Position { get; }

    public Node(int id, string type, XYZ position, XYZ orientation, List<int> edges, int compoundStructure, bool isPerpCut)
    {
        Id = id;
        Type = type;
        Position = position;
        Orientation = orientation;
        OrientationXY = new XY(orientation);
        Edges = edges;
        CompoundStructure = compoundStructure;
        IsPerpCut = isPerpCut;
    }
}

// Represents an edge in the graph, containing direction and potentially metadata for computing relationships between nodes.
internal sealed class Edge
{
    [Newtonsoft.Json.JsonIgnore]
    public int Id { get; }
    public int NodeFrom { get; }
    public int NodeTo { get; }
    /// <summary>
    /// Only NodeFrom, NodeTo and the XY projection of the direction reach the JSON; Id and the full
    /// XYZ direction are ignored.
    /// </summary>
    public XY DirectionXY { get; }
    [Newtonsoft.Json.JsonIgnore]
    public XYZ Direction { get; }

    public Edge(int id, int nodeFrom, int nodeTo, XYZ direction)
    {
        Id = id;
        NodeFrom = nodeFrom;
        NodeTo = nodeTo;
        Direction = direction;
        DirectionXY = new XY(direction);
    }
}

// Represents a 2D point in the XY plane for orientation and direction vectors.
internal sealed class XY
{
    public double X { get; }
    public double Y { get; }

    public XY(XYZ xyz)
    {
        // A null vector leaves X and Y at their default value of 0.
        if (xyz is null) return;
        X = xyz.X;
        Y = xyz.Y;
    }
}

// Represents an element in the view, including its orientation, type, and 3D metadata.
internal sealed class ElementNode
{
    /// <summary>
    /// Settable because Graph.Create overwrites it with the node's position in its input list.
    /// </summary>
    public int Id { get; set; }
    public string Type { get; }
    // Origin.
    public XYZ Position { get; }
    public XYZ Orientation { get; }
    /// <summary>
    /// May be null, in which case Graph.Create gives the node compound structure index -1.
    /// </summary>
    public CompoundStructureDto DtoCompoundStructure { get; }
    public bool IsPerpCut { get; }

    public ElementNode(XYZ position, XYZ orientation, string type, CompoundStructureDto dtoCompoundStructure, bool isPerpCut)
    {
        Position = position;
        Orientation = orientation;
        Type = type;
        DtoCompoundStructure = dtoCompoundStructure;
        IsPerpCut = isPerpCut;
    }
}
