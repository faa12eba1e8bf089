/*
 * Defines the layer function values as a string enum whose values are the names passed through
 * ToCamelCase. Each property creates a new instance, so code comparing functions relies on Equals,
 * as LayerLinq and SmartLayersStructure do.
 */
using Dto.Shared;
using Dto.Shared.Extensions;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitElementAssembly;

internal sealed class LayerFunction : StringEnum
{
    public LayerFunction(string value) : base(value)
    {
    }

    public static LayerFunction None => new("None".ToCamelCase());
    public static LayerFunction Structure => new("Structure".ToCamelCase());
    public static LayerFunction Substrate => new("Substrate".ToCamelCase());
    public static LayerFunction Insulation => new("Insulation".ToCamelCase());
    public static LayerFunction Finish => new("Finish".ToCamelCase());
    public static LayerFunction Membrane => new("Membrane".ToCamelCase());
    public static LayerFunction StructuralDeck => new("StructuralDeck".ToCamelCase());
}
