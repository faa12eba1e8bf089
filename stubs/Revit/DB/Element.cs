// Stand-in for the Revit API (RevitAPI.dll): element ids, elements, categories, parameters and references.
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB;

public class ElementId : IEquatable<ElementId>
{
    internal ElementId(long id) => Value = id;

    public static ElementId InvalidElementId => new(-1);

    public int IntegerValue => (int)Value;
    internal long Value { get; }

    internal static ElementId Of(long id) => id > 0 ? new(id) : InvalidElementId;

    public bool Equals(ElementId other) => other is not null && other.Value == Value;
    public override bool Equals(object obj) => Equals(obj as ElementId);
    public override int GetHashCode() => Value.GetHashCode();
    public override string ToString() => Value.ToString();
    public static bool operator ==(ElementId a, ElementId b) => a?.Equals(b) ?? b is null;
    public static bool operator !=(ElementId a, ElementId b) => !(a == b);
}

// An element is a view on its item of the model file.
public class Element
{
    internal ModelItem Data;

    public Document Document { get; internal set; }
    public ElementId Id => new(Data.Id);
    public string UniqueId => Data.UniqueId;
    public Category Category => Data.Category is { } category ? new Category(category) : null;
    public bool ViewSpecific => Data.View > 0;

    public virtual string Name
    {
        get => Data.Name ?? "";
        set
        {
            Document.Modify();
            Data.Name = value;
        }
    }

    internal XYZ Facing => ModelFile.Xyz(Data.Orientation) ?? ModelFile.Xyz(Data.Boxes?.FirstOrDefault()?.Y) ?? XYZ.BasisY;

    public ElementId GetTypeId() => ElementId.Of(Data.Type);

    public GeometryElement get_Geometry(Options options) => new(Geometry(options.View as ViewSection));

    // The element's boxes as solids (their faces of the element's material), cut as the section shows them, and its lines.
    internal IEnumerable<GeometryObject> Geometry(ViewSection section = null)
    {
        foreach (var box in Data.Boxes ?? new())
        {
            XYZ x = ModelFile.Xyz(box.X) ?? XYZ.BasisX, y = ModelFile.Xyz(box.Y) ?? XYZ.BasisY;
            var solid = Solid.FromBox(ModelFile.Xyz(box.Origin), x, y, ModelFile.Xyz(box.Z) ?? x.CrossProduct(y), ModelFile.Xyz(box.Size));
            section?.Clip(solid);
            foreach (Face face in solid.Faces)
                face.MaterialElementId = ElementId.Of(Data.Material);
            yield return solid;
        }
        foreach (var line in Data.Lines ?? new())
            yield return Line.CreateBound(ModelFile.Xyz(line[0]), ModelFile.Xyz(line[1]));
    }

    /// <summary>
    /// Only these two built-in parameters are answered, and every other one gives null here, while
    /// Revit returns the parameter whenever the element has it.
    /// </summary>
    public Parameter get_Parameter(BuiltInParameter parameterId) => parameterId switch
    {
        BuiltInParameter.FUNCTION_PARAM when Data.Function != null => new Parameter(Data.Function),
        BuiltInParameter.STRUCTURAL_MATERIAL_PARAM when Data.Material > 0 => new Parameter(Document.GetElement(new ElementId(Data.Material))?.Name),
        _ => null
    };

    public Entity GetEntity(Schema schema)
        => Data.Entities != null && Data.Entities.TryGetValue(schema.GUID.ToString(), out var values) ? new Entity(schema, new(values)) : new Entity();

    public void SetEntity(Entity entity)
    {
        Document.Modify();
        (Data.Entities ??= new())[entity.Schema.GUID.ToString()] = new(entity.Values);
    }

    // The elements owned by this view or hosted by this element.
    public IList<ElementId> GetDependentElements(ElementFilter filter) => Document.Elements
        .Where(x => (x.Data.View == Data.Id || x.Data.Host == Data.Id) && (filter == null || filter.Passes(x)))
        .Select(x => x.Id)
        .ToList();

    public GeometryObject GetGeometryObjectFromReference(Reference reference) => reference.GeometryObject;
}

public class Category
{
    internal Category(BuiltInCategory category)
    {
        Id = new ElementId((long)category);
        // Name is the enum name without OST_, so OST_CurtainWallPanels gives CurtainWallPanels,
        // whereas Revit gives the category's display name, such as Curtain Panels.
        Name = category.ToString().Substring(4);
    }

    public ElementId Id { get; }
    public string Name { get; }
}

/// <summary>
/// These numbers are this stub's own; Revit's OST_Walls, for one, is -2000011, so category ids here
/// differ from Revit's.
/// </summary>
public enum BuiltInCategory
{
    OST_Walls = -2000001,
    OST_Floors = -2000002,
    OST_Roofs = -2000003,
    OST_Ceilings = -2000004,
    OST_Doors = -2000005,
    OST_Windows = -2000006,
    OST_CurtainWallPanels = -2000007,
    OST_CurtainWallMullions = -2000008,
    OST_IOSSoffit = -2000009,
    OST_GenericModel = -2000010,
    OST_DetailComponents = -2000011,
    OST_Lines = -2000012,
    OST_TextNotes = -2000013,
    OST_MultiCategoryTags = -2000014
}

public enum BuiltInParameter
{
    FUNCTION_PARAM = -1001000,
    STRUCTURAL_MATERIAL_PARAM = -1001006
}

public class Parameter
{
    private readonly string value;

    internal Parameter(string value) => this.value = value;

    public string AsValueString() => value;
}

public class ElementSet
{
}

public class LinkElementId
{
    internal LinkElementId(ElementId hostElementId) => HostElementId = hostElementId;

    public ElementId HostElementId { get; }
}

public class Reference
{
    internal Reference(GeometryObject geometryObject) => GeometryObject = geometryObject;

    internal GeometryObject GeometryObject { get; }
}

public static class HostObjectUtils
{
    // The faces of the element's solids that look up.
    public static IList<Reference> GetTopFaces(HostObject hostObject) => hostObject.Geometry()
        .OfType<Solid>()
        .SelectMany(x => x.Faces.Cast<PlanarFace>())
        .Where(x => x.FaceNormal.Z > 1e-9)
        .Select(x => new Reference(x))
        .ToList();
}
