/*
 * Computes the cut outlines of an element in a view, then the boxes and centre point derived from
 * them, reading the values it needs from a shared ElementSection. ComputeOutlines cuts the joined
 * solids to the view rectangle and, for doors and windows in plan views that yield nothing, falls
 * back to projecting their curves. ComputeBoundsInXy and ComputeLocalBounds need Outlines stored
 * on the section, ComputeLocalBounds also needs TransformFromXY, and ComputeCentroid needs
 * LocalBounds. So outlines must be stored before bounds, and local bounds before the centroid. The
 * methods throw ElementExtractionException when a section value they check is null.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Revit;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings;

internal sealed class SectionOutlineComputer
{
    private ElementSection elementSection;
    public SectionOutlineComputer(ElementSection elementSection)
    {
        this.elementSection = elementSection;
    }

    public List<List<Line>> ComputeOutlines()
    {
        Element element = elementSection.Element;
        if (element is null)
        {
            throw new ElementExtractionException("Could not compute outlines of an element because " +
                "of missing element reference. Please provide an object with valid Revit element reference.");
        }
        ViewSetup viewSetup = elementSection.ViewSetup;
        if (viewSetup is null)
        {
            throw new ElementExtractionException($"Could not compute outlines of an element because of missing view setup. " +
                $"Please compute view setup first. ElementId: {elementSection.Element.Id}");
        }
        // The full view width and height become the cutting rectangle, centred on the view plane
        // origin.
        var outlines = CurvesInViewPlane(viewSetup.Width, viewSetup.Height);
        
        // The fallback applies only when the solid cut found nothing, the element is a door or
        // window, and the view is a plan. It replaces the empty result with a single list holding
        // every projected segment, so separate curves are not kept as separate loops.
        if (outlines.Count == 0 && element.IsDoorOrWindow() && viewSetup.View is ViewPlan)
        {
            List<Line> curveList = new();
            Options opts = new()
            {
                ComputeReferences = false,
                IncludeNonVisibleObjects = false,
                View = viewSetup.View
            };
            foreach (Curve curve in element.Curves(opts))
            {
                // Each curve is tessellated and every point projected onto the view plane.
                // Consecutive projected points form the candidate segments, so a curve tessellated
                // into n points gives at most n − 1 lines.
                var tessellation = curve.Tessellate().Select(p => p.Project(viewSetup.ViewPlane)!).ToList();
                for (int i = 0; i < tessellation.Count - 1; i++)
                {
                    // Curves along the view direction project to a point, which makes no line.
                    if (tessellation[i].DistanceTo(tessellation[i + 1]) >= element.Document.Application.ShortCurveTolerance)
                    {
                        curveList.Add(Line.CreateBound(tessellation[i], tessellation[i + 1]));
                    }
                }
            }
            outlines = new() { curveList };
        }
        return outlines;
    }

    public BoundingBoxXYZ ComputeBoundsInXy()
    {
        ViewSetup viewSetup = elementSection.ViewSetup;
        if (viewSetup is null)
        {
            throw new ElementExtractionException($"Could not compute bounds in XY of an element because of missing view setup. " +
                $"Please compute view setup first. ElementId: {elementSection.Element.Id}");
        }
        List<List<Line>> outlines = elementSection.Outlines;
        if (outlines is null)
        {
            throw new ElementExtractionException($"Could not compute bounds in XY of an element because of missing outlines. " +
                $"Please compute view setup first. ElementId: {elementSection.Element.Id}");
        }
        // Outlines that exist but are empty give a null box instead of an exception, so callers
        // must handle null.
        if (outlines is null || outlines.Count == 0)
        {
            return null;
        }

        // All lines from every loop are moved by TransformToPositiveXy and bounded together as one
        // box.
        return outlines.SelectMany(x => x.Select(y => y.Transform(viewSetup.TransformToPositiveXy))).Bounds();
    }

    public BoundingBoxXYZ ComputeLocalBounds()
    {
        Element element = elementSection.Element;
        if (element is null)
        {
            throw new ElementExtractionException("Could not compute local bounds of an element because " +
                "of missing element reference. Please provide an object with valid Revit element reference.");
        }
        ViewSetup viewSetup = elementSection.ViewSetup;
        if (viewSetup is null)
        {
            throw new ElementExtractionException($"Could not compute local bounds of an element because of missing view setup. " +
                $"Please compute view setup first. ElementId: {elementSection.Element.Id}");
        }
        Transform transformFromXY = elementSection.TransformFromXY;
        if (transformFromXY is null)
        {
            throw new ElementExtractionException($"Could not compute local bounds of an element because of missing transform from XY. " +
                $"Please compute view setup first. ElementId: {elementSection.Element.Id}");
        }
        var outlines = elementSection.Outlines;
        if (outlines is null)
        {
            throw new ElementExtractionException($"Could not compute local bounds of an element because of missing outlines. " +
                $"Please compute view setup first. ElementId: {elementSection.Element.Id}");
        }

        // TransformFromXY maps the local frame into the model, so its inverse brings model points
        // into the local frame where the box is measured.
        Transform localtoXyTransform = transformFromXY.Inverse;
        List<XYZ> points = new();
        // Only line end points are collected; since the outlines are made of lines, these fully
        // define their extent.
        foreach (var curve in outlines.SelectMany(x => x))
        {
            points.Add(localtoXyTransform.OfPoint(curve.GetEndPoint(0)));
            points.Add(localtoXyTransform.OfPoint(curve.GetEndPoint(1)));
        }
        // Doors and windows also add their tessellated curve points, flattened to Z = 0, so curves
        // outside the cut solids still widen the box.
        if (element.IsDoorOrWindow())
        {
            Options opts = new()
            {
                ComputeReferences = false,
                IncludeNonVisibleObjects = false,
                View = viewSetup.View
            };
            foreach (Curve curve in element.Curves(opts))
            {
                foreach (var tessellation in curve.Tessellate().Select(x => localtoXyTransform.OfPoint(x)))
                {
                    points.Add(new XYZ(tessellation.X, tessellation.Y, 0));
                }
            }
        }

        BoundingBoxXYZ curvesBounds = points.Bounds();
        BoundingBoxXYZ viewBounds = viewSetup.CornerPoints().Select(x => localtoXyTransform.OfPoint(x)).Bounds();
        // The curve box is clipped to the view box by taking the larger minimum and the smaller
        // maximum on each axis. Curves spanning X from -3 to 5 in a view spanning -2 to 2 give -2
        // to 2.
        XYZ min = new(Math.Max(curvesBounds.Min.X, viewBounds.Min.X), Math.Max(curvesBounds.Min.Y, viewBounds.Min.Y),
            Math.Max(curvesBounds.Min.Z, viewBounds.Min.Z));
        XYZ max = new(Math.Min(curvesBounds.Max.X, viewBounds.Max.X), Math.Min(curvesBounds.Max.Y, viewBounds.Max.Y),
            Math.Min(curvesBounds.Max.Z, viewBounds.Max.Z));
        curvesBounds.Min = min;
        curvesBounds.Max = max;
        // Setting Transform makes Min and Max local coordinates, which TransformFromXY places back
        // in the model.
        curvesBounds.Transform = transformFromXY;
        return curvesBounds;
    }

    public XYZ ComputeCentroid()
    {
        BoundingBoxXYZ localBounds = elementSection.LocalBounds;
        if (localBounds is null)
        {
            throw new ElementExtractionException($"Could not compute centroid of an element because of missing local bounds. " +
                $"Please compute view setup first. ElementId: {elementSection.Element.Id}");
        }
        Transform transformFromXY = elementSection.TransformFromXY;
        if (transformFromXY is null)
        {
            throw new ElementExtractionException($"Could not compute centroid of an element because of missing transform from XY. " +
                $"Please compute view setup first. ElementId: {elementSection.Element.Id}");
        }

        // The centre is taken in the local frame and then mapped to the model. Min (-2,-1,0) and
        // Max (2,3,0) give local (0,1,0), which TransformFromXY then places.
        XYZ pt = (localBounds.Min + localBounds.Max) / 2;
        return transformFromXY.OfPoint(pt);
    }

    private List<List<Line>> CurvesInViewPlane(double width, double height)
    {     
        ViewSetup viewSetup = elementSection.ViewSetup;
        if (viewSetup is null)
        {
            throw new ElementExtractionException($"Could not compute outlines of an element because of missing view setup. " +
                $"Please compute view setup first. ElementId: {elementSection.Element.Id}");
        }
        
        double halfWidth = width / 2;
        double halfHeight = height / 2;
        // The same rectangle construction as in NewOutlineComputer: the plane uses the negated
        // view YVec, and each limit plane's normal points back toward the origin.
        Plane plane = Plane.CreateByOriginAndBasis(viewSetup.ViewPlane.Origin, viewSetup.ViewPlane.XVec,
            -viewSetup.ViewPlane.YVec);
        Plane topLimit = Plane.CreateByNormalAndOrigin(-plane.YVec, plane.Origin + halfHeight * plane.YVec);
        Plane bottomLimit = Plane.CreateByNormalAndOrigin(plane.YVec, plane.Origin - halfHeight * plane.YVec);
        Plane rightLimit = Plane.CreateByNormalAndOrigin(-plane.XVec, plane.Origin + halfWidth * plane.XVec);
        Plane leftLimit = Plane.CreateByNormalAndOrigin(plane.XVec, plane.Origin - halfWidth * plane.XVec);

        return CurvesInViewPlaneWithLimits(plane, topLimit, bottomLimit, rightLimit, leftLimit);
    }

    private List<List<Line>> CurvesInViewPlaneWithLimits(Plane plane, Plane topLimit, Plane bottomLimit, Plane rightLimit, Plane leftLimit)
    {     
        Element element = elementSection.Element;
        if (element is null)
        {
            throw new ElementExtractionException("Could not compute outlines of an element because " +
                "of missing element reference. Please provide an object with valid Revit element reference.");
        }
        ViewSetup viewSetup = elementSection.ViewSetup;
        if (viewSetup is null)
        {
            throw new ElementExtractionException($"Could not compute outlines of an element because of missing view setup. " +
                $"Please compute view setup first. ElementId: {elementSection.Element.Id}");
        }

        Options opts = new()
        {
            ComputeReferences = false,
            IncludeNonVisibleObjects = false,
            View = viewSetup.View
        };

        var result = new List<List<Line>>();
        var solidList = element.Solids(opts);
        // An element without solids in this view yields an empty list, which lets ComputeOutlines
        // try the door and window fallback.
        if (solidList.Count == 0)
        {
            return result;
        }
        // Unlike NewOutlineComputer, solids here are always joined before cutting.
        solidList = solidList.Join();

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

                // Faces that pass must also lie in the cutting plane, within Tolerance.Distance,
                // to be part of the section.
                plane.Project(face.Origin, out _, out double distance);
                if (distance > Tolerance.Distance)
                {
                    continue;
                }

                // Each edge loop becomes its own list of lines, so a face with a hole adds two
                // entries.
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
