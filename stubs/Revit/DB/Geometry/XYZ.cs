// Stand-in for the Revit API (RevitAPI.dll): the XYZ point/vector and the UV point.
namespace Autodesk.Revit.DB;

public class XYZ
{
    public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }

    public double X { get; }
    public double Y { get; }
    public double Z { get; }

    public static XYZ Zero => new(0, 0, 0);
    public static XYZ BasisX => new(1, 0, 0);
    public static XYZ BasisY => new(0, 1, 0);
    public static XYZ BasisZ => new(0, 0, 1);

    public static XYZ operator +(XYZ a, XYZ b) => new(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
    public static XYZ operator -(XYZ a, XYZ b) => new(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
    public static XYZ operator -(XYZ a) => new(-a.X, -a.Y, -a.Z);
    public static XYZ operator *(XYZ a, double d) => new(a.X * d, a.Y * d, a.Z * d);
    public static XYZ operator *(double d, XYZ a) => a * d;
    public static XYZ operator /(XYZ a, double d) => new(a.X / d, a.Y / d, a.Z / d);

    public double DotProduct(XYZ b) => X * b.X + Y * b.Y + Z * b.Z;
    public XYZ CrossProduct(XYZ b) => new(Y * b.Z - Z * b.Y, Z * b.X - X * b.Z, X * b.Y - Y * b.X);
    public double GetLength() => Math.Sqrt(DotProduct(this));
    public XYZ Normalize() => this / GetLength();
    public XYZ Negate() => -this;
    public double DistanceTo(XYZ b) => (this - b).GetLength();
    public bool IsAlmostEqualTo(XYZ b) => DistanceTo(b) <= 1e-9;

    public double AngleTo(XYZ b) => Math.Acos(Math.Max(-1, Math.Min(1, DotProduct(b) / (GetLength() * b.GetLength()))));

    // Angle from this vector to the other, counterclockwise around the normal, in [0, 2pi).
    public double AngleOnPlaneTo(XYZ right, XYZ normal)
    {
        var n = normal.Normalize();
        var a = this - n * n.DotProduct(this);
        var b = right - n * n.DotProduct(right);
        var angle = Math.Atan2(n.DotProduct(a.CrossProduct(b)), a.DotProduct(b));
        return angle < 0 ? angle + 2 * Math.PI : angle;
    }
}

public class UV
{
    public UV(double u, double v) { U = u; V = v; }

    public double U { get; }
    public double V { get; }
}
