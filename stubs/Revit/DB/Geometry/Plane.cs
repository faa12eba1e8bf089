// Stand-in for the Revit API (RevitAPI.dll): Plane.
namespace Autodesk.Revit.DB;

public class Plane
{
    private Plane(XYZ origin, XYZ xVec, XYZ yVec)
    {
        Origin = origin;
        XVec = xVec;
        YVec = yVec;
        Normal = xVec.CrossProduct(yVec).Normalize();
    }

    public XYZ Origin { get; }
    public XYZ XVec { get; }
    public XYZ YVec { get; }
    public XYZ Normal { get; }

    /// <summary>
    /// Basis vectors that are not unit length or not orthogonal are accepted here, unlike Revit,
    /// which throws.
    /// </summary>
    public static Plane CreateByOriginAndBasis(XYZ origin, XYZ basisX, XYZ basisY) => new(origin, basisX, basisY);

    public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin)
    {
        var n = normal.Normalize();
        var x = (Math.Abs(n.X) < 1.0 / 64 && Math.Abs(n.Y) < 1.0 / 64 ? XYZ.BasisY : XYZ.BasisZ).CrossProduct(n).Normalize();
        return new Plane(origin, x, n.CrossProduct(x));
    }

    internal double SignedDistanceTo(XYZ point) => Normal.DotProduct(point - Origin);

    public void Project(XYZ point, out UV uv, out double distance)
    {
        var v = point - Origin;
        uv = new UV(v.DotProduct(XVec), v.DotProduct(YVec));
        distance = Math.Abs(SignedDistanceTo(point));
    }
}
