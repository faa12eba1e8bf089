/*
 * Derives the in-plane axes of an element section and the lines along them, reading earlier
 * results from a shared ElementSection and throwing ElementExtractionException when a needed value
 * is still null. The call order matters: Orientation and ViewSetup must be set before
 * ComputeMinorDirection, and its result must be stored in MinorDirection before
 * ComputeMajorDirection runs. The line methods also need Centroid, the matching direction and
 * Outlines. Host objects first try intersecting an unbounded line with the outlines; any other
 * element, or a failed intersection, falls back to a line across LocalBounds mapped by
 * TransformFromXY.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Revit;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings;

internal sealed class DefiningLineComputer
{
    /// <summary>
    /// Only read here: every computed value is returned rather than stored, so the caller must
    /// write results back into this section before making dependent calls.
    /// </summary>
    private ElementSection elementSection;

    public DefiningLineComputer(ElementSection elementSection)
    {
        this.elementSection = elementSection;
    }

    public XYZ ComputeMinorDirection()
    {
        var orientation = elementSection.Orientation;
        if (orientation is null)
        {
            throw new ElementExtractionException($"Could not compute minor direction of an element because of missing orientation. Please compute orientation first. ElementId: {elementSection.Element.Id}");
        }
        
        var viewSetup = elementSection.ViewSetup;
        if (viewSetup is null)
        {
            throw new ElementExtractionException($"Could not compute minor direction of an element because of missing view setup. Please compute view setup first. ElementId: {elementSection.Element.Id}");
        }
        
        // When the orientation has a component along the view normal beyond tolerance, that
        // component is removed and the rest is normalized. For example, orientation (0.6, 0, 0.8)
        // with normal (0, 0, 1) has dot product 0.8, leaving (0.6, 0, 0), which normalizes to (1,
        // 0, 0).
        if (Math.Abs(orientation.DotProduct(viewSetup.ViewPlane.Normal)) > Tolerance.DotProduct)
        {
            return (orientation - (orientation.DotProduct(viewSetup.ViewPlane.Normal) * viewSetup.ViewPlane.Normal)).Normalize().InvertIfOpposite(viewSetup.PositiveVector());
        }
        // Within tolerance, the orientation is taken as already lying in the view plane and is
        // used unchanged apart from the InvertIfOpposite step against the view setup's
        // PositiveVector.
        return orientation.InvertIfOpposite(viewSetup.PositiveVector());
    }

    public XYZ ComputeMajorDirection()
    {
        var minorDirection = elementSection.MinorDirection;
        if (minorDirection is null)
        {
            throw new ElementExtractionException($"Could not compute major direction of an element because of missing minor direction. Please compute minor direction first. ElementId: {elementSection.Element.Id}");
        }
        
        var viewSetup = elementSection.ViewSetup;
        if (viewSetup is null)
        {
            throw new ElementExtractionException($"Could not compute major direction of an element because of missing view setup. Please compute view setup first. ElementId: {elementSection.Element.Id}");
        }
        
        // The cross product with the view normal gives the in-plane perpendicular: minor (1, 0, 0)
        // and normal (0, 0, 1) give (0, -1, 0), which InvertIfOpposite may then flip against
        // PositiveVector.
        return minorDirection.CrossProduct(viewSetup.ViewPlane.Normal).InvertIfOpposite(viewSetup.PositiveVector());
    }

    public Line ComputeMinorLine()
    {
        var element = elementSection.Element;
        if (element is null)
        {
            throw new ElementExtractionException("Could not compute minor line of an element because of missing element reference. Please provide an object with valid Revit element reference.");
        }
        
        var centroid = elementSection.Centroid;
        // Centroid, MinorDirection and Outlines are required even for elements that will take the
        // bounds fallback, because all these checks run before the HostObject branch.
        if (centroid is null)
        {
            throw new ElementExtractionException($"Could not compute minor line from XY of an element because of missing centroid. Please compute major direction first. ElementId: {elementSection.Element.Id}");
        }
        
        var minorDirection = elementSection.MinorDirection;
        if (minorDirection is null)
        {
            throw new ElementExtractionException($"Could not compute minor line from XY of an element because of missing minor direction. Please compute major direction first. ElementId: {elementSection.Element.Id}");
        }
        
        var outlines = elementSection.Outlines;
        if (outlines is null)
        {
            throw new ElementExtractionException($"Could not compute minor line from XY of an element because of missing outlines. Please compute major direction first. ElementId: {elementSection.Element.Id}");
        }
        
        //Default for HostObject
        Line? minorLine = null;
        if (element is HostObject)
        {
            // The outlines are flattened into one sequence of curves before the intersection; a
            // null result sends host objects to the bounds fallback as well.
            minorLine = Autodesk.Revit.DB.Line.CreateUnbound(centroid, minorDirection).Intersection(outlines.SelectMany(x => x));
        }
        
        if (minorLine == null)
        {
            // LocalBounds and TransformFromXY are only checked inside the fallback, so a section
            // lacking them fails only when this path is taken.
            minorLine = MinorLineFromBounds();
        }
        
        return minorLine;
    }
    
    public Line ComputeMajorLine()
    {
        var element = elementSection.Element;
        if (element is null)
        {
            throw new ElementExtractionException("Could not compute major line of an element because of missing element reference. Please provide an object with valid Revit element reference.");
        }
        
        var centroid = elementSection.Centroid;
        if (centroid is null)
        {
            throw new ElementExtractionException($"Could not compute major line from XY of an element because of missing centroid. Please compute major direction first. ElementId: {elementSection.Element.Id}");
        }
        
        var majorDirection = elementSection.MajorDirection;
        if (majorDirection is null)
        {
            throw new ElementExtractionException($"Could not compute major line from XY of an element because of missing major direction. Please compute major direction first. ElementId: {elementSection.Element.Id}");
        }
        
        var outlines = elementSection.Outlines;
        if (outlines is null)
        {
            throw new ElementExtractionException($"Could not compute major line from XY of an element because of missing outlines. Please compute major direction first. ElementId: {elementSection.Element.Id}");
        }
        
        //Default for HostObject
        Line? majorLine = null;
        if (element is HostObject)
        {
            // Same scheme as the minor line, using the major direction through the centroid.
            majorLine = Autodesk.Revit.DB.Line.CreateUnbound(centroid, majorDirection).Intersection(outlines.SelectMany(x => x));
        }
        
        if (majorLine == null)
        {
            majorLine = MajorLineFromBounds();
        }
        
        return majorLine;
    }

    private Line MinorLineFromBounds()
    {
        var localBounds = elementSection.LocalBounds;
        if (localBounds is null)
        {
            throw new ElementExtractionException($"Could not compute minor line from XY of an element because of missing local bounds. Please compute major direction first. ElementId: {elementSection.Element.Id}");
        }
        
        var transformFromXY = elementSection.TransformFromXY;
        if (transformFromXY is null)
        {
            throw new ElementExtractionException($"Could not compute minor line from XY of an element because of missing transform from XY. Please compute major direction first. ElementId: {elementSection.Element.Id}");
        }
        
        // The line runs along local Y through the X midpoint on the bottom Z face. Bounds (0, 0,
        // 0) to (4, 2, 1) give (2, 0, 0) to (2, 2, 0) before TransformFromXY maps them out of the
        // local frame.
        var minOBBPointInXY = new XYZ((localBounds.Min.X + localBounds.Max.X) / 2, localBounds.Min.Y, localBounds.Min.Z);
        var maxOBBPointInXY = new XYZ((localBounds.Min.X + localBounds.Max.X) / 2, localBounds.Max.Y, localBounds.Min.Z);
        // Line.CreateBound rejects endpoints that are too close, so bounds with no Y extent make
        // this throw.
        return Autodesk.Revit.DB.Line.CreateBound(transformFromXY.OfPoint(minOBBPointInXY), transformFromXY.OfPoint(maxOBBPointInXY));
    }

    private Line MajorLineFromBounds()
    {
        var localBounds = elementSection.LocalBounds;
        if (localBounds is null)
        {
            throw new ElementExtractionException($"Could not compute major line from XY of an element because of missing local bounds. Please compute major direction first. ElementId: {elementSection.Element.Id}");
        }
        
        var transformFromXY = elementSection.TransformFromXY;
        if (transformFromXY is null)
        {
            throw new ElementExtractionException($"Could not compute major line from XY of an element because of missing transform from XY. Please compute major direction first. ElementId: {elementSection.Element.Id}");
        }
        
        // Here the line runs along local X through the Y midpoint: the same bounds give (0, 1, 0)
        // to (4, 1, 0).
        var minOBBPointInXY = new XYZ(localBounds.Min.X, (localBounds.Min.Y + localBounds.Max.Y) / 2, localBounds.Min.Z);
        var maxOBBPointInXY = new XYZ(localBounds.Max.X, (localBounds.Min.Y + localBounds.Max.Y) / 2, localBounds.Min.Z);
        return Autodesk.Revit.DB.Line.CreateBound(transformFromXY.OfPoint(minOBBPointInXY), transformFromXY.OfPoint(maxOBBPointInXY));
    }
}
