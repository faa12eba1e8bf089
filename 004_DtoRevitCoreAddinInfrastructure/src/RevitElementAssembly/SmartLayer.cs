/*
 * A mutable record of one layer: its order, function, thickness and material name. The material
 * name defaults to empty rather than null.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.RevitElementAssembly;

internal sealed class SmartLayer
{
    public SmartLayer()
    {
    }

    public int LayerOrder { get; set; }
    public LayerFunction Function { get; set; }
    public double Thickness { get; set; }
    public string MaterialName { get; set; } = "";
}
