/*
 * Captures a Revit view's geometry once, at construction. It records the parent view type for
 * callouts, a plane centred on the crop region, the crop region's width and height along the crop
 * box's local axes, and a transform that moves model points into a frame whose origin is the
 * view's bottom-left corner. The constructor's call order matters because the transform reads the
 * plane, Width and Height. Create wraps any construction failure in a domain exception.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings;

using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.ErrorCodes;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using Plane = Autodesk.Revit.DB.Plane;

internal sealed class ViewSetup
{
    public View View { get; }
    /// <summary>
    /// Stays null unless the view is a callout.
    /// </summary>
    public string ParentViewType { get; private set; }
    public Plane ViewPlane { get; private set; }
    public double Height { get; private set; }
    public double Width { get; private set; }
    public Transform TransformToPositiveXy { get; private set; }

    public ViewSetup(View view)
    {
        View = view;
        GetParentViewType();
        ComputeViewPlane();
        ComputeDimensions();
        ComputeTransformToPositiveXy();
    }

    public static ViewSetup Create(View view)
    {
        try
        {
            return new ViewSetup(view);
        }
        catch (Exception e)
        {
            // Any exception from the constructor, including Revit API errors, is rethrown as this
            // domain error, and the original is passed to the message builder.
            throw new DtoDomainException(
                DetailDrawingErrorCodes.ViewSetupError,
                ErrorMessages.ViewSetupErrorMessage(e));
        }
    }

    private void GetParentViewType()
    {
        if (View.IsCallout)
        {
            var parentView = View.Document.GetElement(View.GetCalloutParentId()) as View;

            ParentViewType = parentView.ViewType.ToString();
        }
    }

    private void ComputeViewPlane()
    {
        // The plane's origin is the centre of the crop bounds in model coordinates, and the view's
        // right and up directions are its axes.
        ViewPlane = Plane.CreateByOriginAndBasis(ViewCenter(), View.RightDirection, View.UpDirection);
    }

    private void ComputeDimensions()
    {
        // Bounds are taken in the crop box's local system, so height and width run along the
        // view's up and right directions.
        var cropBounds = CropBounds();

        Height = cropBounds.Max.Y - cropBounds.Min.Y;
        Width = cropBounds.Max.X - cropBounds.Min.X;
    }

    private void ComputeTransformToPositiveXy()
    {
        // The copy keeps the crop box rotation with its origin moved to the bottom-left corner, so
        // the inverse maps that corner to (0,0,0).
        var transform = new Transform(View.CropBox.Transform);
        transform.Origin = BottomLeftCorner();

        TransformToPositiveXy = transform.Inverse;
    }

    private BoundingBoxXYZ CropBounds(bool inLocalCs = true)
    {
        var cropBoxOutlines = CropBoxOutlines(View);

        var localCs = new List<XYZ>();
        foreach (var curveLoop in cropBoxOutlines)
        {
            foreach (var curve in curveLoop)
            {
                // When inLocalCs is false, the identity transform leaves the points in model
                // coordinates, which ViewCenter relies on.
                var transform = inLocalCs
                    ? View.CropBox.Transform.Inverse
                    : Transform.Identity;
                
                localCs.AddRange(curve.Tessellate().Select(x => transform.OfPoint(x)));
            }
        }

        // Plan views flatten every point to the cut plane elevation, so the bounds have no Z
        // extent.
        if (View is ViewPlan)
        {
            var cutPlaneElevation = (View as ViewPlan).CutPlaneElevation();
            for (var j = 0; j < localCs.Count; j++)
                localCs[j] = new XYZ(localCs[j].X, localCs[j].Y, cutPlaneElevation);
        }

        return localCs.Bounds();
    }

    private XYZ ViewCenter()
    {
        var cropBounds = CropBounds(false);
        return (cropBounds.Min + cropBounds.Max) / 2;
    }

    private List<CurveLoop> CropBoxOutlines(View view)
    {
        // Without an active crop box, one rectangular loop is rebuilt around the view origin from
        // view.Outline, scaled by the view scale.
        if (!view.CropBoxActive)
        {
            var viewOrigin = view.Origin;
            var directionRight = view.RightDirection;
            var directionUp = view.UpDirection;
            var viewScale = view.Scale;
            var boundingBoxUV = view.Outline;
            
            var viewOutlineUpDirectionMax = directionUp * boundingBoxUV.Max.V * viewScale;
            var viewOutlineUpDirectionMin = directionUp * boundingBoxUV.Min.V * viewScale;
            var viewOutlineRightDirectionMin = directionRight * boundingBoxUV.Min.U * viewScale;
            var viewOutlineRightDirectionMax = directionRight * boundingBoxUV.Max.U * viewScale;

            var cornerTopLeft = viewOrigin + viewOutlineRightDirectionMin + viewOutlineUpDirectionMax;
            var cornerTopRight = viewOrigin + viewOutlineRightDirectionMax + viewOutlineUpDirectionMax;
            var cornerBottomRight = viewOrigin + viewOutlineRightDirectionMax + viewOutlineUpDirectionMin;
            var cornerBottomLeft = viewOrigin + viewOutlineRightDirectionMin + viewOutlineUpDirectionMin;

            var curveLoop = new CurveLoop();
            curveLoop.Append(Line.CreateBound(cornerTopLeft, cornerTopRight));
            curveLoop.Append(Line.CreateBound(cornerTopRight, cornerBottomRight));
            curveLoop.Append(Line.CreateBound(cornerBottomRight, cornerBottomLeft));
            curveLoop.Append(Line.CreateBound(cornerBottomLeft, cornerTopLeft));

            return new List<CurveLoop> { curveLoop };
        }

        return view.GetCropRegionShapeManager().GetCropShape().ToList();
    }

    public XYZ BottomLeftCorner()
    {
        // Steps half the width and height back from the plane origin along its axes. A 10 by 6
        // region centred at (5,3,0) with standard axes gives (0,0,0).
        return ViewPlane.Origin - ViewPlane.XVec * Width / 2 - ViewPlane.YVec * Height / 2;
    }
    
    public XYZ PositiveVector()
    {
        return (ViewPlane.Origin - BottomLeftCorner()).Normalize();
    }
    
    public XYZ[] CornerPoints()
    {
        var origin = ViewPlane.Origin;
        var horizontalOffset = ViewPlane.XVec * Width / 2;
        var verticalOffset = ViewPlane.YVec * Height / 2;

        var topRight = origin + verticalOffset + horizontalOffset;
        var bottomRight = origin - verticalOffset + horizontalOffset;
        var bottomLeft = origin - verticalOffset - horizontalOffset;
        var topLeft = origin + verticalOffset - horizontalOffset;

        // Corners run clockwise from top right when viewed with X to the right and Y up.
        return new[] { topRight, bottomRight, bottomLeft, topLeft };
    }
}
