/*
 * Derives two values from data already stored on an ElementSection: a transform from a flat XY
 * frame into the model, and whether the view plane cuts across the element's orientation. Each
 * method throws ElementExtractionException while a value it reads is still null, so those values
 * must be filled in first.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using System;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings;

internal sealed class SectionOrientationComputer
{
    private ElementSection elementSection;
    public SectionOrientationComputer(ElementSection elementSection)
    {
        this.elementSection = elementSection;
    }

    public Transform ComputeTransformFromXY()
    {
        XYZ majorDir = elementSection.MajorDirection;
        if (majorDir is null)
        {
            throw new ElementExtractionException($"Could not compute transform from XY of an element because of missing major direction. " +
                $"Please compute major direction first. ElementId: {elementSection.Element.Id}");
        }
        ViewSetup viewSetup = elementSection.ViewSetup;
        if (viewSetup is null)
        {
            throw new ElementExtractionException($"Could not compute transform from XY of an element because of missing view setup. " +
                $"Please compute view setup first. ElementId: {elementSection.Element.Id}");
        }
        
        double angle = viewSetup.ViewPlane.XVec.AngleOnPlaneTo(majorDir, viewSetup.ViewPlane.Normal);
        // The rotation turns the view X axis onto the major direction about the view normal. It
        // acts after the crop box transform, since A.Multiply(B) applies B first.
        Transform transform = Transform.CreateRotationAtPoint(viewSetup.ViewPlane.Normal, angle, viewSetup.ViewPlane.Origin)
            .Multiply(viewSetup.View.CropBox.Transform);
        if (viewSetup.View is ViewPlan viewPlan)
        {
            // The translation is the rightmost factor, so local (0,0,0) is first lifted to
            // (0,0,elevation) in the crop box frame.
            transform = transform.Multiply(Transform.CreateTranslation(XYZ.BasisZ * viewPlan.CutPlaneElevation()));
        }
        return transform;
    }

    public bool ComputePerpendicularCut()
    {       
        XYZ orientation = elementSection.Orientation;
        if (orientation is null)
        {
            throw new ElementExtractionException($"Could not compute perpendicular cut of an element because of missing major direction. " +
                $"Please compute major direction first. ElementId: {elementSection.Element.Id}");
        }
        ViewSetup viewSetup = elementSection.ViewSetup;
        if (viewSetup is null)
        {
            throw new ElementExtractionException($"Could not compute perpendicular cut of an element because of missing view setup. " +
                $"Please compute view setup first. ElementId: {elementSection.Element.Id}");
        }
        // An orientation parallel to the view normal gives 1 and true; one lying in the view plane
        // gives 0 and false.
        return Math.Abs(viewSetup.ViewPlane.Normal.DotProduct(orientation)) > 1e-3;
    }
}
