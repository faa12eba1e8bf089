/*
 * Cuts an element's solids to the rectangle of a view and returns the edge loops of the faces
 * lying in the view plane, each loop as a list of lines. ComputeOutlines builds a ViewSetup from
 * the view and passes it to CurvesInViewPlane. joinSolids chooses whether solids are merged before
 * cutting.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Revit;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using System.Collections.Generic;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings;

internal sealed class NewOutlineComputer
{
    public List<List<Line>> ComputeOutlines(Element element, View view, bool joinSolids)
    {
        var viewSetup = ViewSetup.Create(view);
        return CurvesInViewPlane(element, viewSetup, joinSolids);
    }

    private List<List<Line>> CurvesInViewPlane(Element element, ViewSetup viewSetup, bool joinSolids)
    {
        double halfWidth = viewSetup.Width / 2;
        double halfHeight = viewSetup.Height / 2;
        // The plane's normal is XVec crossed with the negated YVec, which is reversed from a
        // right-handed plane on the same vectors. The face filter below compares against this
        // reversed normal.
        Plane plane = Plane.CreateByOriginAndBasis(viewSetup.ViewPlane.Origin, viewSetup.ViewPlane.XVec,
            -viewSetup.ViewPlane.YVec);
        // Each limit plane sits half the height or width from the origin, with its normal pointing
        // back toward the origin.
        Plane topLimit = Plane.CreateByNormalAndOrigin(-plane.YVec, plane.Origin + halfHeight * plane.YVec);
        Plane bottomLimit = Plane.CreateByNormalAndOrigin(plane.YVec, plane.Origin - halfHeight * plane.YVec);
        Plane rightLimit = Plane.CreateByNormalAndOrigin(-plane.XVec, plane.Origin + halfWidth * plane.XVec);
        Plane leftLimit = Plane.CreateByNormalAndOrigin(plane.XVec, plane.Origin - halfWidth * plane.XVec);

        Options opts = new()
        {
            ComputeReferences = false,
            IncludeNonVisibleObjects = false,
            View = viewSetup.View
        };

        var result = new List<List<Line>>();
        var solidList = element.Solids(opts);
        if (solidList.Count == 0)
        {
            return result;
        }
        if (joinSolids)
        {
            solidList = solidList.Join();
        }

        var limits = new List<Plane>()
        {
            plane,
            topLimit,
            bottomLimit,
            rightLimit,
            leftLimit
        };
        foreach (var solid in solidList)
        {
            foreach (Face cutFace in solid.CutWithHalfSpaces(limits).Faces)
            {
                // skip non-planar faces
                PlanarFace face = cutFace as PlanarFace;
                if (face == null)
                {
                    continue;
                }

                // keep only faces facing against the view plane normal
                if (1.0 + face.FaceNormal.DotProduct(plane.Normal) > 1e-6)
                {
                    continue;
                }

                // Of the faces left, only those lying in the cutting plane within
                // Tolerance.Distance are section faces.
                plane.Project(face.Origin, out _, out double distance);
                if (distance > Tolerance.Distance)
                {
                    continue;
                }

                foreach (EdgeArray loop in face.EdgeLoops)
                {
                    List<Line> pline = new();
                    foreach (Edge edge in loop)
                    {
                        pline.AddRange(edge.AsCurve().CollapseToPolyline());
                    }
                    result.Add(pline);
                }
            }
        }
        return result;
    }
}
