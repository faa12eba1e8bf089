/*
 * Immutable holder for one layer's display name and thickness, as filled by
 * CompoundStructureComputer.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings;

internal sealed class CompoundLayerDto
{
    public string Name { get; }
    public double Thickness { get; }

    public CompoundLayerDto(string name, double thickness)
    {
        Name = name;
        Thickness = thickness;
    }
}
