// Stand-in for the Revit API (RevitAPI.dll): Transform, BoundingBoxXYZ and BoundingBoxUV.
namespace Autodesk.Revit.DB;

public class Transform
{
    public Transform(Transform source)
    {
        Origin = source.Origin;
        BasisX = source.BasisX;
        BasisY = source.BasisY;
        BasisZ = source.BasisZ;
    }

    private Transform(XYZ origin, XYZ basisX, XYZ basisY, XYZ basisZ)
    {
        Origin = origin;
        BasisX = basisX;
        BasisY = basisY;
        BasisZ = basisZ;
    }

    public XYZ Origin { get; set; }
    public XYZ BasisX { get; set; }
    public XYZ BasisY { get; set; }
    public XYZ BasisZ { get; set; }

    public static Transform Identity => new(XYZ.Zero, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

    public static Transform CreateTranslation(XYZ vector) => new(vector, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

    // Rotation by the angle (radians, counterclockwise) around the axis through the point.
    public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
    {
        var k = axis.Normalize();
        XYZ Rotate(XYZ v) => v * Math.Cos(angle) + k.CrossProduct(v) * Math.Sin(angle) + k * (k.DotProduct(v) * (1 - Math.Cos(angle)));
        var rotation = new Transform(XYZ.Zero, Rotate(XYZ.BasisX), Rotate(XYZ.BasisY), Rotate(XYZ.BasisZ));
        rotation.Origin = origin - rotation.OfVector(origin);
        return rotation;
    }

    internal double Determinant => BasisX.DotProduct(BasisY.CrossProduct(BasisZ));

    public Transform Inverse
    {
        get
        {
            // A singular transform gives infinite or NaN components here, unlike Revit, which
            // throws InvalidOperationException when the transform cannot be inverted.
            var det = Determinant;
            var r0 = BasisY.CrossProduct(BasisZ) / det;
            var r1 = BasisZ.CrossProduct(BasisX) / det;
            var r2 = BasisX.CrossProduct(BasisY) / det;
            return new Transform(new XYZ(-r0.DotProduct(Origin), -r1.DotProduct(Origin), -r2.DotProduct(Origin)),
                new XYZ(r0.X, r1.X, r2.X), new XYZ(r0.Y, r1.Y, r2.Y), new XYZ(r0.Z, r1.Z, r2.Z));
        }
    }

    public XYZ OfVector(XYZ v) => BasisX * v.X + BasisY * v.Y + BasisZ * v.Z;

    public XYZ OfPoint(XYZ p) => Origin + OfVector(p);

    // this * right: applies right first, then this.
    public Transform Multiply(Transform right) =>
        new(OfPoint(right.Origin), OfVector(right.BasisX), OfVector(right.BasisY), OfVector(right.BasisZ));
}

public class BoundingBoxXYZ
{
    public XYZ Min { get; set; }
    public XYZ Max { get; set; }
    public Transform Transform { get; set; } = Transform.Identity;
}

public class BoundingBoxUV
{
    public BoundingBoxUV(double minU, double minV, double maxU, double maxV)
    {
        Min = new UV(minU, minV);
        Max = new UV(maxU, maxV);
    }

    public UV Min { get; }
    public UV Max { get; }
}
