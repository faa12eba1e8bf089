// Stand-in for the Revit API (RevitAPI.dll): the model file, the plain JSON that documents are opened from (.rvt, family .rfa) and saved as.
//
// {
//   "version": "2024",          Revit version that saved it; a newer one than the running Revit does not open
//   "isFamily": false,          true for a family file (.rfa)
//   "units": "Imperial",        or "Metric" (Document.DisplayUnitSystem)
//   "startingView": 500,        id of the view the file opens in (else its first view)
//   "project": { "name", "number", "client", "address", "entities" },          project information
//   "levels": [...], "materials": [...], "types": [...], "views": [...], "elements": [...]   items, read in this order
// }
// An item: "id" (positive, unique), "class" (the element's Revit class: Level, Material, WallType, FloorType, RoofType, CeilingType,
// ElementType, ViewFamilyType, Family, FamilySymbol, ViewSection, ViewDrafting, ViewPlan, Wall, Floor, FootPrintRoof, ExtrusionRoof,
// Ceiling, FamilyInstance, Panel, Mullion, DetailLine, ModelLine, TextNote, IndependentTag, ReferencePlane), "name", "uniqueId",
// "category" ("OST_Walls", ...), "type" (its type's id), "view" (owner view of a view-specific element), "host" (a door's or curtain
// panel's wall, a tag's element), "text" (text note, tag), "orientation" (wall orientation, instance facing), "material" (material of
// the element's faces; a type's material), "boxes": [{ "origin": min corner, "x", "y", "z": unit axes (default the basis),
// "size": extents along them }] and "lines": [[start, end]] (the geometry, feet), "entities": { "<schema guid>": { "<field>": "<value>" } }.
// Level: "elevation". Material: "transparency" (0-100). Types: "family" (family name; a FamilySymbol's Family; a ViewFamilyType's
// view family: Section, Detail, Drafting, FloorPlan), "function" (FUNCTION_PARAM: Exterior, Interior, Foundation, Retaining, ...),
// "layers": [{ "function": Structure|Substrate|Insulation|Finish1|Finish2|Membrane|StructuralDeck|None, "material", "width" }].
// Views: "kind" (ViewType: Section, Detail, DraftingView, FloorPlan, ...), "scale", "crop": { "min", "max", "origin", "x", "y", "z" }
// (crop box in view coordinates and its transform: origin = view origin, x = right, y = up, z = view direction), "cropActive",
// "parent" (callout parent view), plan views "level" and "offset" (cut plane). A curtain wall's grid holds the Panels and Mullions hosted
// by it. A family file's FamilySymbols are the family's types; its Family item gives category and entities; its elements' boxes and lines
// are the family's geometry.
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace Autodesk.Revit.DB;

internal sealed class ModelFile
{
    public string Version;
    public UnitSystem Units;
    public bool IsFamily;
    public long StartingView;
    public ModelItem Project;
    public List<ModelItem> Levels = new(), Materials = new(), Types = new(), Views = new(), Elements = new();

    private static readonly JsonSerializerSettings Settings = new()
    {
        ContractResolver = new DefaultContractResolver { NamingStrategy = new CamelCaseNamingStrategy() },
        NullValueHandling = NullValueHandling.Ignore,
        DefaultValueHandling = DefaultValueHandling.Ignore,
        Converters = { new StringEnumConverter() },
        Formatting = Formatting.Indented
    };

    internal static ModelFile Read(string path) => JsonConvert.DeserializeObject<ModelFile>(File.ReadAllText(path), Settings);

    internal void Write(string path) => File.WriteAllText(path, JsonConvert.SerializeObject(this, Settings));

    internal static T Clone<T>(T value) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value, Settings), Settings);

    internal static XYZ Xyz(double[] a) => a == null ? null : new XYZ(a[0], a[1], a[2]);

    internal static double[] Array(XYZ p) => new[] { p.X, p.Y, p.Z };

    // Moves the item's geometry by the transform.
    internal static void Move(ModelItem item, Transform transform)
    {
        double[] Vector(double[] v, XYZ basis) => Array(transform.OfVector(Xyz(v) ?? basis));
        foreach (var box in item.Boxes ?? new())
        {
            box.Z = Vector(box.Z, (Xyz(box.X) ?? XYZ.BasisX).CrossProduct(Xyz(box.Y) ?? XYZ.BasisY));
            box.X = Vector(box.X, XYZ.BasisX);
            box.Y = Vector(box.Y, XYZ.BasisY);
            box.Origin = Array(transform.OfPoint(Xyz(box.Origin)));
        }
        item.Lines = item.Lines?.Select(x => x.Select(p => Array(transform.OfPoint(Xyz(p)))).ToArray()).ToList();
        if (item.Orientation != null)
            item.Orientation = Vector(item.Orientation, null);
    }
}

#pragma warning disable CS0649 // fields the JSON reader sets
internal sealed class ModelItem
{
    public long Id, Type, View, Host, Material, Parent, Level;
    public string Class, Name, UniqueId, Text, Family, Function, Number, Client, Address;
    public BuiltInCategory? Category;
    public ViewType Kind;
    public int Scale, Transparency;
    public bool CropActive;
    public double Elevation, Offset;
    public double[] Orientation;
    public List<ModelBox> Boxes;
    public List<double[][]> Lines;
    public List<ModelLayer> Layers;
    public ModelCrop Crop;
    public Dictionary<string, Dictionary<string, string>> Entities;
}

internal sealed class ModelBox
{
    public double[] Origin, X, Y, Z, Size;
}

internal sealed class ModelLayer
{
    public MaterialFunctionAssignment Function;
    public long Material;
    public double Width;
}

internal sealed class ModelCrop
{
    public double[] Min, Max, Origin, X, Y, Z;
}
