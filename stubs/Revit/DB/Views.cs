// Stand-in for the Revit API (RevitAPI.dll): views (sections, detail callouts, drafting views, plans), their crop boxes and view family types.
using static Autodesk.Revit.DB.ModelFile;

namespace Autodesk.Revit.DB;

// A view's origin and directions are its crop box transform's origin and axes (z = view direction, towards the viewer).
public class View : Element
{
    private readonly HashSet<long> hidden = new();

    public ViewType ViewType => Data.Kind;
    public int Scale => Math.Max(Data.Scale, 1);
    public bool CropBoxActive => Data.CropActive;
    public bool IsCallout => Data.Parent > 0;
    public XYZ Origin => CropTransform.Origin;
    public XYZ RightDirection => CropTransform.BasisX;
    public XYZ UpDirection => CropTransform.BasisY;
    public XYZ ViewDirection => CropTransform.BasisZ;

    public BoundingBoxXYZ CropBox => new()
    {
        Min = Xyz(Data.Crop?.Min) ?? XYZ.Zero,
        Max = Xyz(Data.Crop?.Max) ?? XYZ.Zero,
        Transform = CropTransform
    };

    // The crop region on the sheet, in feet of paper.
    public BoundingBoxUV Outline
    {
        get
        {
            var box = CropBox;
            return new BoundingBoxUV(box.Min.X / Scale, box.Min.Y / Scale, box.Max.X / Scale, box.Max.Y / Scale);
        }
    }

    public override string Name
    {
        get => base.Name;
        set
        {
            if (Document.Elements.OfType<View>().Any(x => x != this && x.Name == value))
                throw new Exceptions.ArgumentException($"The name '{value}' is already in use by another view.");
            base.Name = value;
        }
    }

    private Transform CropTransform
    {
        get
        {
            var crop = Data.Crop ?? new ModelCrop();
            var transform = Transform.Identity;
            transform.Origin = Xyz(crop.Origin) ?? transform.Origin;
            transform.BasisX = Xyz(crop.X) ?? transform.BasisX;
            transform.BasisY = Xyz(crop.Y) ?? transform.BasisY;
            transform.BasisZ = Xyz(crop.Z) ?? transform.BasisX.CrossProduct(transform.BasisY);
            return transform;
        }
    }

    public ElementId GetCalloutParentId() => ElementId.Of(Data.Parent);

    public ViewCropRegionShapeManager GetCropRegionShapeManager() => new(this);

    public void HideElementsTemporary(ICollection<ElementId> elementIdSet)
    {
        foreach (var id in elementIdSet)
            hidden.Add(id.Value);
    }

    // What the view shows: the elements it owns and, unless it is a drafting view, the model elements.
    internal bool Shows(Element element) => !hidden.Contains(element.Data.Id) &&
        (element.Data.View == Data.Id || this is not ViewDrafting && !element.ViewSpecific && element is HostObject or FamilyInstance or ModelCurve);
}

public class ViewSection : View
{
    // The model as a section shows it: behind its plane up to the far clip and, when cropped, inside the crop region.
    internal void Clip(Solid solid)
    {
        var box = CropBox;
        var limits = new List<(XYZ Normal, XYZ Point)> { (-XYZ.BasisZ, XYZ.Zero), (XYZ.BasisZ, box.Min) };
        if (CropBoxActive)
            limits.AddRange(new[] { (XYZ.BasisX, box.Min), (-XYZ.BasisX, box.Max), (XYZ.BasisY, box.Min), (-XYZ.BasisY, box.Max) });
        foreach (var (normal, point) in limits)
            BooleanOperationsUtils.CutWithHalfSpaceModifyingOriginalSolid(solid, Plane.CreateByNormalAndOrigin(box.Transform.OfVector(normal), box.Transform.OfPoint(point)));
    }

    // A callout of the parent view, cropped to the rectangle of the two points in the parent's view plane.
    public static View CreateCallout(Document document, ElementId parentViewId, ElementId viewFamilyTypeId, XYZ point1, XYZ point2)
    {
        var parent = document.GetElement(parentViewId) as View;
        var type = document.GetElement(viewFamilyTypeId) as ViewFamilyType;
        if (parent is null or ViewDrafting || type is not { ViewFamily: ViewFamily.Detail or ViewFamily.Section })
            throw new Exceptions.ArgumentException("The view cannot get a callout of this view family type.");
        var crop = parent.CropBox;
        var a = crop.Transform.Inverse.OfPoint(point1);
        var b = crop.Transform.Inverse.OfPoint(point2);
        var item = Clone(parent.Data);
        item.Id = 0;
        item.UniqueId = null;
        item.Entities = null;
        item.Name = $"Callout of {parent.Name}";
        for (var n = 2; document.Elements.OfType<View>().Any(x => x.Name == item.Name); n++)
            item.Name = $"Callout of {parent.Name} ({n})";
        item.Kind = type.ViewFamily == ViewFamily.Detail ? ViewType.Detail : ViewType.Section;
        item.Type = type.Data.Id;
        item.Parent = parent.Data.Id;
        item.CropActive = true;
        item.Crop ??= new ModelCrop();
        item.Crop.Min = new[] { Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), crop.Min.Z };
        item.Crop.Max = new[] { Math.Max(a.X, b.X), Math.Max(a.Y, b.Y), crop.Max.Z };
        return document.Add<ViewSection>(item);
    }
}

public class ViewDrafting : View
{
}

public class ViewPlan : View
{
    public PlanViewRange GetViewRange() => new(ElementId.Of(Data.Level), Data.Offset);
}

public class PlanViewRange
{
    private readonly ElementId levelId;
    private readonly double offset;

    internal PlanViewRange(ElementId levelId, double offset)
    {
        this.levelId = levelId;
        this.offset = offset;
    }

    public ElementId GetLevelId(PlanViewPlane planViewPlane) => levelId;

    public double GetOffset(PlanViewPlane planViewPlane) => offset;
}

public enum PlanViewPlane
{
    CutPlane
}

// The crop region: the crop box rectangle in the plane through the view origin.
public class ViewCropRegionShapeManager
{
    private readonly View view;

    internal ViewCropRegionShapeManager(View view) => this.view = view;

    public IList<CurveLoop> GetCropShape()
    {
        var box = view.CropBox;
        var corners = new[] { new XYZ(box.Min.X, box.Min.Y, 0), new XYZ(box.Max.X, box.Min.Y, 0), new XYZ(box.Max.X, box.Max.Y, 0), new XYZ(box.Min.X, box.Max.Y, 0) }
            .Select(box.Transform.OfPoint)
            .ToList();
        var loop = new CurveLoop();
        for (var i = 0; i < 4; i++)
            loop.Append(Line.CreateBound(corners[i], corners[(i + 1) % 4]));
        return new List<CurveLoop> { loop };
    }
}

public class ViewFamilyType : ElementType
{
    public ViewFamily ViewFamily => (ViewFamily)Enum.Parse(typeof(ViewFamily), Data.Family);
}

public enum ViewFamily
{
    Drafting,
    Section,
    Detail
}

public enum ViewType
{
    Undefined,
    FloorPlan,
    CeilingPlan,
    Elevation,
    DraftingView,
    Section,
    Detail
}
