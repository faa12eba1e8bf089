/*
 * Maps an assembly name to a strategy by matching the AssemblyName constants exactly. Each call
 * creates a new strategy instance and nothing is cached.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.Strategies;

using Abstractions;
using Application.Common.Exceptions;

internal sealed class AssemblyModuleExtractionStrategyFactory : IAssemblyModuleExtractionStrategyFactory
{
    public IAssemblyModuleExtractionStrategy CreateStrategy(string assemblyName)
    {
        switch (assemblyName)
        {
            case AssemblyName.CANOPY:
                return new CanopyStrategy();
            case AssemblyName.SOFFIT:
                return new SoffitStrategy();
            case AssemblyName.EXTERIOR_WALL:
                return new ExteriorWallStrategy();
            case AssemblyName.FLAT_ROOF:
                return new FlatRoofStrategy();
            case AssemblyName.FLOOR:
                return new FloorAssemblyStrategy();
            case AssemblyName.FOUNDATION:
                return new FoundationStrategy();
            case AssemblyName.OPENING:
                return new OpeningStrategy();
            case AssemblyName.SLOPED_ROOF:
                return new SlopedRoofStrategy();
            default:
                // Any other name, including null or a different letter case, raises a domain error
                // with the unsupported_assembly_for_prediction code.
                throw new DtoDomainException("unsupported_assembly_for_prediction",
                    "Provided assembly name is not supported for module prediction.");
        }
    }
}
