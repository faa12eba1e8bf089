using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetSmartCompanyLibrary;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings;

/// <summary>
/// Builds 3D metadata for one model element. The function is computed with perpendicularCut false,
/// so a roof always reads "Roof" here.
/// </summary>
internal sealed class ElementMetadata3DExtractor : IElementMetadata3DExtractor
{
    private readonly FunctionComputer functionComputer = new();

    public ElementMetadata3D GetElementMetadata3D(Element element)
    {
        // View-specific and unsupported elements return null instead of throwing, so callers must
        // check the result.
        if (element.ViewSpecific || !functionComputer.CanComputeFunction(element))
        {
            return null!;
        }

        return new ElementMetadata3D
        {
            CompoundStructure = new CompoundStructureComputer(element).ComputeCompoundStructure(false).LayersToStrings().ToArray(),
            Function = functionComputer.ComputeFunction(element, false)
        };
    }
}
