/*
 * Holds a type name and a snapshot of its layers: ToArray copies the passed sequence, so Layers
 * can be enumerated repeatedly and LayersToStrings returns names in layer order.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings;

internal sealed class CompoundStructureDto
{
    public string Name { get; }
    public IEnumerable<CompoundLayerDto> Layers { get; }

    public CompoundStructureDto(string name, IEnumerable<CompoundLayerDto> layers)
    {
        Name = name;
        Layers = layers.ToArray();
    }

    public List<string> LayersToStrings()
    {
        return Layers.Select(x => x.Name).ToList();
    }
}
