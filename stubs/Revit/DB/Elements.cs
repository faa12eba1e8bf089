// Stand-in for the Revit API (RevitAPI.dll): the element classes of a model (host objects, family instances, curtain grids, types, compound structures, annotations).
using System.Collections;

namespace Autodesk.Revit.DB;

public class HostObject : Element
{
    // A host has a curtain grid when panels or mullions are hosted by it.
    internal CurtainGrid Grid()
    {
        var grid = new CurtainGrid(this);
        return grid.GetPanelIds().Count + grid.GetMullionIds().Count > 0 ? grid : null;
    }
}

public class Wall : HostObject
{
    public CurtainGrid CurtainGrid => Grid();
    public XYZ Orientation => Facing;
    /// <summary>
    /// Stacked walls are not modelled, so every wall reads as a plain wall with no owner, while
    /// Revit reports stacked walls and their members.
    /// </summary>
    public ElementId StackedWallOwnerId => ElementId.InvalidElementId;
    public bool IsStackedWall => false;
    public bool IsStackedWallMember => false;
}

public class Floor : HostObject
{
}

public class Ceiling : HostObject
{
}

public abstract class RoofBase : HostObject
{
    public CurtainGridSet CurtainGrids => new(Grid());
}

public class FootPrintRoof : RoofBase
{
}

public class ExtrusionRoof : RoofBase
{
}

public class CurtainSystem : HostObject
{
    public CurtainGridSet CurtainGrids => new(Grid());
}

public class CurtainGrid
{
    private readonly HostObject host;

    internal CurtainGrid(HostObject host) => this.host = host;

    public ICollection<ElementId> GetPanelIds() => Hosted<Panel>();

    public ICollection<ElementId> GetMullionIds() => Hosted<Mullion>();

    private ICollection<ElementId> Hosted<T>() => host.Document.Elements.Where(x => x is T && x.Data.Host == host.Data.Id).Select(x => x.Id).ToList();
}

public class CurtainGridSet : IEnumerable
{
    private readonly List<CurtainGrid> grids = new();

    internal CurtainGridSet(CurtainGrid grid)
    {
        if (grid != null)
            grids.Add(grid);
    }

    public IEnumerator GetEnumerator() => grids.GetEnumerator();
}

// Its geometry is held in model coordinates.
public class FamilyInstance : Element
{
    public Element Host => Document.GetElement(ElementId.Of(Data.Host));
    public XYZ FacingOrientation => Facing;

    /// <summary>
    /// This is always the identity here, matching geometry kept in model coordinates; Revit returns
    /// the instance's own placement transform.
    /// </summary>
    public Transform GetTotalTransform() => Transform.Identity;
}

public class Panel : FamilyInstance
{
    public ElementId FindHostPanel() => Host is Panel ? Host.Id : ElementId.InvalidElementId;
}

public class Mullion : FamilyInstance
{
}

public class CurveElement : Element
{
}

public class DetailCurve : CurveElement
{
}

public class DetailLine : DetailCurve
{
}

public class ModelCurve : CurveElement
{
}

public class TextNote : Element
{
    public string Text => Data.Text ?? "";
}

public class IndependentTag : Element
{
    public string TagText => Data.Text ?? "";

    public ICollection<LinkElementId> GetTaggedElementIds() => new List<LinkElementId> { new(ElementId.Of(Data.Host)) };
}

public class ReferencePlane : Element
{
}

public class Family : Element
{
}

public class ElementType : Element
{
    public string FamilyName => Data.Family ?? "";
}

public class FamilySymbol : ElementType
{
    public Family Family => Document.Elements.OfType<Family>().FirstOrDefault(x => x.Name == Data.Family);
}

public class HostObjAttributes : ElementType
{
    public CompoundStructure GetCompoundStructure() => Data.Layers is { Count: > 0 } ? new CompoundStructure(Data.Layers) : null;
}

public class WallType : HostObjAttributes
{
}

public class FloorType : HostObjAttributes
{
}

public class RoofType : HostObjAttributes
{
}

public class CeilingType : HostObjAttributes
{
}

// Layers from the exterior (or top) side.
public class CompoundStructure
{
    private readonly List<ModelLayer> layers;

    internal CompoundStructure(List<ModelLayer> layers) => this.layers = layers;

    public int LayerCount => layers.Count;

    public IList<CompoundStructureLayer> GetLayers() => layers.Select((x, i) => new CompoundStructureLayer(i, x)).ToList();
}

public class CompoundStructureLayer
{
    internal CompoundStructureLayer(int layerId, ModelLayer layer)
    {
        LayerId = layerId;
        Function = layer.Function;
        MaterialId = ElementId.Of(layer.Material);
        Width = layer.Width;
    }

    public int LayerId { get; }
    public MaterialFunctionAssignment Function { get; }
    public ElementId MaterialId { get; }
    public double Width { get; }
}

public enum MaterialFunctionAssignment
{
    None,
    Structure,
    Substrate,
    Insulation,
    Finish1,
    Finish2,
    Membrane,
    StructuralDeck
}

public class Material : Element
{
    public int Transparency => Data.Transparency;
}

public class Level : Element
{
    public double ProjectElevation => Data.Elevation;
}

public class ProjectInfo : Element
{
    public string Number => Data.Number ?? "";
    public string ClientName => Data.Client ?? "";
    public string Address => Data.Address ?? "";
}
