// Stand-in for the Revit API (RevitAPI.dll): geometry objects and solids (convex polyhedra with planar faces).
using System.Collections;

namespace Autodesk.Revit.DB;

public abstract class GeometryObject
{
}

public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
{
    private readonly List<GeometryObject> objects;

    internal GeometryElement(IEnumerable<GeometryObject> objects) => this.objects = objects.ToList();

    public IEnumerator<GeometryObject> GetEnumerator() => objects.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public class GeometryInstance : GeometryObject
{
    private readonly GeometryElement symbolGeometry;

    internal GeometryInstance(GeometryElement symbolGeometry, Transform transform)
    {
        this.symbolGeometry = symbolGeometry;
        Transform = transform;
    }

    public Transform Transform { get; }

    public GeometryElement GetInstanceGeometry(Transform transform) => new(symbolGeometry.Select(x => x switch
    {
        Solid solid => SolidUtils.CreateTransformed(solid, transform),
        Curve curve => curve.CreateTransformed(transform),
        _ => x
    }));
}

public class Options
{
    public bool ComputeReferences { get; set; }
    public bool IncludeNonVisibleObjects { get; set; }
    public View View { get; set; }
}

// A solid is a set of convex volumes, each given by its planar faces.
public class Solid : GeometryObject
{
    internal readonly List<List<PlanarFace>> Volumes;

    internal Solid(IEnumerable<IEnumerable<PlanarFace>> volumes) => Volumes = volumes.Select(x => x.ToList()).ToList();

    public FaceArray Faces => new(Volumes.SelectMany(x => x));
    public double SurfaceArea => Volumes.SelectMany(x => x).Sum(x => x.Area);

    // Divergence theorem: the sum over the faces of area * (normal . point on face) / 3.
    public double Volume => Volumes.SelectMany(x => x).Sum(x => x.Area * x.FaceNormal.DotProduct(x.Origin)) / 3;

    // origin = min corner, axes = unit vectors, size = extents along the axes.
    internal static Solid FromBox(XYZ origin, XYZ xAxis, XYZ yAxis, XYZ zAxis, XYZ size)
    {
        XYZ Corner(int i) => origin + xAxis * (size.X * (i & 1)) + yAxis * (size.Y * (i >> 1 & 1)) + zAxis * (size.Z * (i >> 2));
        var center = (Corner(0) + Corner(7)) / 2;
        var faces = new[] { new[] { 0, 2, 6, 4 }, new[] { 1, 3, 7, 5 }, new[] { 0, 1, 5, 4 }, new[] { 2, 3, 7, 6 }, new[] { 0, 1, 3, 2 }, new[] { 4, 5, 7, 6 } }
            .Select(x => x.Select(Corner).ToArray())
            .Select(x => PlanarFace.Normal(x).DotProduct(x[0] - center) < 0 ? x.Reverse().ToArray() : x)
            .Select(x => new PlanarFace(x, ElementId.InvalidElementId));
        return new Solid(new[] { faces.ToList() });
    }

    // Keeps the part on the side the plane's normal points to and closes the cut with a cap face.
    internal void Cut(Plane plane)
    {
        const double eps = 1e-9;
        for (var v = Volumes.Count - 1; v >= 0; v--)
        {
            var volume = Volumes[v];
            var distances = volume.SelectMany(x => x.Vertices).Select(plane.SignedDistanceTo).ToList();
            if (distances.All(d => d >= -eps))
            {
                continue;
            }

            if (distances.All(d => d <= eps))
            {
                Volumes.RemoveAt(v);
                continue;
            }

            var faces = new List<PlanarFace>();
            var cutPoints = new List<XYZ>();
            foreach (var face in volume)
            {
                var polygon = new List<XYZ>();
                for (var i = 0; i < face.Vertices.Length; i++)
                {
                    var a = face.Vertices[i];
                    var b = face.Vertices[(i + 1) % face.Vertices.Length];
                    double da = plane.SignedDistanceTo(a), db = plane.SignedDistanceTo(b);
                    if (da >= -eps)
                    {
                        polygon.Add(a);
                    }

                    if (da < -eps && db > eps || da > eps && db < -eps)
                    {
                        polygon.Add(a + (b - a) * (da / (da - db)));
                    }
                }

                cutPoints.AddRange(polygon.Where(p => Math.Abs(plane.SignedDistanceTo(p)) <= eps));
                if (polygon.Count >= 3 && PlanarFace.Normal(polygon.ToArray()).GetLength() > eps)
                {
                    faces.Add(new PlanarFace(polygon.ToArray(), face.MaterialElementId));
                }
            }

            // the cap: the cut points in turn around their centre, counterclockwise seen along -normal
            var cap = cutPoints.Where((p, i) => cutPoints.Take(i).All(q => q.DistanceTo(p) > 1e-7)).ToList();
            var middle = cap.Aggregate(XYZ.Zero, (s, p) => s + p) / cap.Count;
            cap = cap.OrderByDescending(p => Math.Atan2((p - middle).DotProduct(plane.YVec), (p - middle).DotProduct(plane.XVec))).ToList();
            if (cap.Count >= 3)
            {
                faces.Add(new PlanarFace(cap.ToArray(), volume[0].MaterialElementId));
            }

            Volumes[v] = faces;
        }
    }
}

public abstract class Face : GeometryObject
{
    internal Face(XYZ[] vertices, ElementId materialElementId)
    {
        Vertices = vertices;
        MaterialElementId = materialElementId;
    }

    // One outer loop, counterclockwise seen from outside the solid.
    internal XYZ[] Vertices { get; }

    public ElementId MaterialElementId { get; internal set; }
    public double Area => PlanarFace.Normal(Vertices).GetLength() / 2;

    public EdgeArrayArray EdgeLoops => new(new[] { new EdgeArray(Edges()) });

    private IEnumerable<Edge> Edges() => Vertices.Select((p, i) => new Edge(p, Vertices[(i + 1) % Vertices.Length]));

    public IList<CurveLoop> GetEdgesAsCurveLoops()
    {
        var loop = new CurveLoop();
        foreach (var edge in Edges())
        {
            loop.Append(edge.AsCurve());
        }

        return new List<CurveLoop> { loop };
    }
}

public class PlanarFace : Face
{
    internal PlanarFace(XYZ[] vertices, ElementId materialElementId) : base(vertices, materialElementId) { }

    public XYZ FaceNormal => Normal(Vertices).Normalize();
    public XYZ Origin => Vertices[0];

    // Newell's normal of a polygon; its length is twice the polygon's area.
    internal static XYZ Normal(XYZ[] polygon) =>
        polygon.Select((p, i) => p.CrossProduct(polygon[(i + 1) % polygon.Length])).Aggregate(XYZ.Zero, (s, x) => s + x);
}

public class Edge : GeometryObject
{
    private readonly XYZ start, end;

    internal Edge(XYZ start, XYZ end)
    {
        this.start = start;
        this.end = end;
    }

    public Curve AsCurve() => new Line(start, end);
}

public class FaceArray : IEnumerable
{
    private readonly List<Face> faces;

    internal FaceArray(IEnumerable<Face> faces) => this.faces = faces.ToList();

    public bool IsEmpty => faces.Count == 0;

    public IEnumerator GetEnumerator() => faces.GetEnumerator();
}

public class EdgeArray : IEnumerable
{
    private readonly List<Edge> edges;

    internal EdgeArray(IEnumerable<Edge> edges) => this.edges = edges.ToList();

    public IEnumerator GetEnumerator() => edges.GetEnumerator();
}

public class EdgeArrayArray : IEnumerable
{
    private readonly List<EdgeArray> loops;

    internal EdgeArrayArray(IEnumerable<EdgeArray> loops) => this.loops = loops.ToList();

    public IEnumerator GetEnumerator() => loops.GetEnumerator();
}

public enum BooleanOperationsType
{
    Union = 1
}

public static class BooleanOperationsUtils
{
    // A union keeps both volumes.
    public static Solid ExecuteBooleanOperation(Solid solid0, Solid solid1, BooleanOperationsType booleanType) =>
        new(solid0.Volumes.Concat(solid1.Volumes));

    public static void CutWithHalfSpaceModifyingOriginalSolid(Solid solid, Plane plane) => solid.Cut(plane);
}

public static class SolidUtils
{
    public static Solid Clone(Solid solid) => new(solid.Volumes);

    public static IList<Solid> SplitVolumes(Solid solid) => solid.Volumes.Select(x => new Solid(new[] { x })).ToList();

    public static Solid CreateTransformed(Solid solid, Transform transform) => new(solid.Volumes.Select(v => v.Select(f =>
        new PlanarFace((transform.Determinant < 0 ? f.Vertices.Reverse() : f.Vertices).Select(transform.OfPoint).ToArray(), f.MaterialElementId))));
}
