using Autodesk.Revit.DB;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings;

/// <summary>
/// Cut data for one element in one view. Instances come only from Create, which fills the
/// properties in dependency order.
/// </summary>
internal sealed class ElementSection
{
    public Element Element { get; }
    public ViewSetup ViewSetup { get; }
    public List<List<Line>> Outlines { get; private set; }
    public XYZ Orientation { get; private set; }
    public XYZ MinorDirection { get; private set; }
    public XYZ MajorDirection { get; private set; }
    public Transform TransformFromXY { get; private set; }
    public BoundingBoxXYZ LocalBounds { get; private set; }
    public XYZ Centroid { get; private set; }
    public Line MajorLine { get; private set; }
    public bool PerpendicularCut { get; private set; }
    public string Function { get; private set; }
    public CompoundStructureDto CompoundStructure { get; private set; }
    public BoundingBoxXYZ BoundsInXy { get; private set; }

    private ElementSection(Element element, ViewSetup viewSetup)
    {
        Element = element;
        ViewSetup = viewSetup;
    }

    /// <summary>
    /// Returns null when the element leaves no outline in the view. ElementSectionExtractor drops
    /// those nulls.
    /// </summary>
    public static ElementSection? Create(Element element, ViewSetup viewSetup, FunctionComputer functionComputer)
    {
        var section = new ElementSection(element, viewSetup);
        var outlineComputer = new SectionOutlineComputer(section);
        section.Outlines = outlineComputer.ComputeOutlines();
        if (section.Outlines.Count == 0)
        {
            return null;
        }

        // Elements that are neither walls nor family instances fall back to world Z.
        // PerpendicularCut is computed from this value.
        section.Orientation = element switch
        {
            Wall wall => wall.Orientation,
            FamilyInstance instance => instance.FacingOrientation,
            _ => XYZ.BasisZ
        };
        // Keep this order, because each computer reads properties set by earlier steps.
        // MajorDirection comes before TransformFromXY, then LocalBounds, then Centroid.
        // Orientation feeds PerpendicularCut, which feeds Function. A step run too early throws
        // ElementExtractionException.
        var definingLineComputer = new DefiningLineComputer(section);
        var orientationComputer = new SectionOrientationComputer(section);
        section.MinorDirection = definingLineComputer.ComputeMinorDirection();
        section.MajorDirection = definingLineComputer.ComputeMajorDirection();
        section.TransformFromXY = orientationComputer.ComputeTransformFromXY();
        section.LocalBounds = outlineComputer.ComputeLocalBounds();
        section.Centroid = outlineComputer.ComputeCentroid();
        section.MajorLine = definingLineComputer.ComputeMajorLine();
        section.PerpendicularCut = orientationComputer.ComputePerpendicularCut();
        section.Function = functionComputer.ComputeFunction(element, section.PerpendicularCut);
        section.CompoundStructure = new CompoundStructureComputer(element).ComputeCompoundStructure(true);
        section.BoundsInXy = outlineComputer.ComputeBoundsInXy();

        return section;
    }
}
