// Stand-in for the Revit API (RevitAPI.dll): curves (Line, Arc), curve loops, intersections and closest points.
using System.Collections;

namespace Autodesk.Revit.DB;

public abstract class Curve : GeometryObject
{
    private const double Tolerance = 1e-6;

    public abstract bool IsBound { get; }
    public abstract double Length { get; }
    public abstract XYZ Evaluate(double parameter, bool normalized);
    public abstract IList<XYZ> Tessellate();
    public abstract Curve CreateTransformed(Transform transform);

    public XYZ GetEndPoint(int index) => Evaluate(index, true);

    // The curve as straight pieces: a line is itself, other curves their tessellation.
    internal virtual IEnumerable<Line> Pieces()
    {
        var points = Tessellate();
        return points.Skip(1).Select((p, i) => new Line(points[i], p));
    }

    /// <summary>
    /// Curves are met piece by piece, so an arc's crossings come from its tessellation and are
    /// approximate, unlike Revit's exact ones. Only Overlap or Disjoint is returned, while Revit
    /// can also answer Subset, Superset or Equal when curves coincide.
    /// </summary>
    public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
    {
        var points = new List<XYZ>();
        foreach (var a in Pieces())
        {
            foreach (var b in curve.Pieces())
            {
                points.AddRange(Meet(a, b).Where(p => points.All(q => q.DistanceTo(p) > Tolerance)));
            }
        }

        resultArray = points.Count == 0 ? null : new IntersectionResultArray(points.Select(p => new IntersectionResult(p)));
        return points.Count == 0 ? SetComparisonResult.Disjoint : SetComparisonResult.Overlap;
    }

    /// <summary>
    /// Only the single nearest pair is returned and returnAllCriticalPoints is ignored, while Revit
    /// can return every critical pair. Arcs are again handled through their tessellation.
    /// </summary>
    public void ComputeClosestPoints(Curve otherCurve, bool withinThisCurveBounds, bool withinOtherCurveBounds,
        bool returnAllCriticalPoints, out IList<ClosestPointsPairBetweenTwoCurves> resultList)
    {
        var pairs = from a in Pieces()
            from b in otherCurve.Pieces()
            let st = Line.Closest(a, withinThisCurveBounds, b, withinOtherCurveBounds)
            select new ClosestPointsPairBetweenTwoCurves(a.At(st.s), b.At(st.t));
        resultList = pairs.OrderBy(x => x.Distance).Take(1).ToList();
    }

    private static IEnumerable<XYZ> Meet(Line a, Line b)
    {
        if (1 - Math.Abs(a.Direction.DotProduct(b.Direction)) > 1e-12)
        {
            var (s, t) = Line.Closest(a, true, b, true);
            return a.At(s).DistanceTo(b.At(t)) < Tolerance ? new[] { a.At(s) } : new XYZ[0];
        }

        // parallel lines meet where an end of one lies on the other
        return new[] { (a, b), (b, a) }
            .Where(x => x.Item1.IsBound)
            .SelectMany(x => new[] { x.Item1.GetEndPoint(0), x.Item1.GetEndPoint(1) }
                .Where(p => x.Item2.At(x.Item2.Closest(p)).DistanceTo(p) < Tolerance));
    }
}

public class Line : Curve
{
    internal const double ShortCurveTolerance = 0.00256026455729167;
    private readonly XYZ origin;
    private readonly double length;

    private Line(XYZ origin, XYZ direction, double length)
    {
        this.origin = origin;
        Direction = direction;
        this.length = length;
    }

    // A bound line without the short curve check (edges of solids).
    internal Line(XYZ start, XYZ end) : this(start, (end - start).Normalize(), start.DistanceTo(end)) { }

    public XYZ Direction { get; }
    public override bool IsBound => !double.IsInfinity(length);
    public override double Length => length;

    public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
    {
        if (endpoint1.DistanceTo(endpoint2) < ShortCurveTolerance)
        {
            throw new Autodesk.Revit.Exceptions.ArgumentsInconsistentException(
                "Curve length is too small for Revit's tolerance (as identified by Application.ShortCurveTolerance).");
        }

        return new Line(endpoint1, endpoint2);
    }

    public static Line CreateUnbound(XYZ origin, XYZ direction) => new(origin, direction.Normalize(), double.PositiveInfinity);

    public override XYZ Evaluate(double parameter, bool normalized) => At(normalized ? parameter * length : parameter);

    public override IList<XYZ> Tessellate() => new List<XYZ> { GetEndPoint(0), GetEndPoint(1) };

    public override Curve CreateTransformed(Transform transform) => IsBound
        ? new Line(transform.OfPoint(GetEndPoint(0)), transform.OfPoint(GetEndPoint(1)))
        : CreateUnbound(transform.OfPoint(origin), transform.OfVector(Direction));

    internal override IEnumerable<Line> Pieces() => new[] { this };

    internal XYZ At(double parameter) => origin + Direction * parameter;

    private double Clamp(double parameter, bool withinBounds) =>
        withinBounds && IsBound ? Math.Max(0, Math.Min(length, parameter)) : parameter;

    internal double Closest(XYZ point) => Clamp(Direction.DotProduct(point - origin), true);

    // Parameters of the closest points of two lines, each kept within its bounds when asked.
    internal static (double s, double t) Closest(Line a, bool withinA, Line b, bool withinB)
    {
        var w = a.origin - b.origin;
        var dot = a.Direction.DotProduct(b.Direction);
        var d = a.Direction.DotProduct(w);
        var e = b.Direction.DotProduct(w);
        var denominator = 1 - dot * dot;
        var s = a.Clamp(denominator > 1e-12 ? (dot * e - d) / denominator : 0, withinA);
        var t = b.Clamp(dot * s + e, withinB);
        return (a.Clamp(dot * t - d, withinA), t);
    }
}

public class Arc : Curve
{
    private readonly XYZ center, xAxis, yAxis;
    private readonly double radius, startAngle, endAngle;

    private Arc(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
    {
        this.center = center;
        this.radius = radius;
        this.startAngle = startAngle;
        this.endAngle = endAngle;
        this.xAxis = xAxis;
        this.yAxis = yAxis;
    }

    /// <summary>
    /// The axes are normalized and nothing is checked here, while Revit rejects axes that are not
    /// unit length and orthogonal, and angles given out of order.
    /// </summary>
    public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis) =>
        new(center, radius, startAngle, endAngle, xAxis.Normalize(), yAxis.Normalize());

    public override bool IsBound => true;
    public override double Length => radius * (endAngle - startAngle);

    public override XYZ Evaluate(double parameter, bool normalized)
    {
        var angle = normalized ? startAngle + parameter * (endAngle - startAngle) : parameter;
        return center + (xAxis * Math.Cos(angle) + yAxis * Math.Sin(angle)) * radius;
    }

    // One point per 5 degrees at most.
    public override IList<XYZ> Tessellate()
    {
        var count = Math.Max(2, (int)Math.Ceiling((endAngle - startAngle) / (Math.PI / 36)));
        return Enumerable.Range(0, count + 1).Select(i => Evaluate((double)i / count, true)).ToList();
    }

    public override Curve CreateTransformed(Transform transform) =>
        new Arc(transform.OfPoint(center), radius, startAngle, endAngle, transform.OfVector(xAxis), transform.OfVector(yAxis));
}

public class CurveLoop : IEnumerable<Curve>
{
    private readonly List<Curve> curves = new();

    /// <summary>
    /// Curves are added without any check, while Revit's Append throws when a curve does not
    /// continue from the end of the loop.
    /// </summary>
    public void Append(Curve curve) => curves.Add(curve);

    public IEnumerator<Curve> GetEnumerator() => curves.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public enum SetComparisonResult
{
    Overlap = 32,
    Disjoint = 64
}

public class IntersectionResult
{
    internal IntersectionResult(XYZ point) => XYZPoint = point;

    public XYZ XYZPoint { get; }
}

public class IntersectionResultArray : IEnumerable
{
    private readonly List<IntersectionResult> results;

    internal IntersectionResultArray(IEnumerable<IntersectionResult> results) => this.results = results.ToList();

    public IEnumerator GetEnumerator() => results.GetEnumerator();
}

public class ClosestPointsPairBetweenTwoCurves
{
    internal ClosestPointsPairBetweenTwoCurves(XYZ onFirst, XYZ onSecond)
    {
        XYZPointOnFirstCurve = onFirst;
        XYZPointOnSecondCurve = onSecond;
    }

    public XYZ XYZPointOnFirstCurve { get; }
    public XYZ XYZPointOnSecondCurve { get; }
    public double Distance => XYZPointOnFirstCurve.DistanceTo(XYZPointOnSecondCurve);
}
