/*
 * Picks an extraction strategy by assembly name through the injected factory and asks it for the
 * view's predicted modules. The registered factory rejects unknown names before any view work
 * happens.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification;

using Autodesk.Revit.DB;
using Application.Features.SmartClassification.DTOs;
using Application.Features.SmartClassification.Interfaces;
using Strategies.Abstractions;

internal sealed class AssemblyModuleExtractor(
    IAssemblyModuleExtractionStrategyFactory assemblyModuleExtractionStrategyFactory) : IAssemblyModuleExtractor
{
    public PredictedAssemblyModules[] ExtractModules(string assemblyName, View activeView)
    {
        var assemblyStrategy = assemblyModuleExtractionStrategyFactory.CreateStrategy(assemblyName);

        return assemblyStrategy.GetAssemblyModules(activeView);
    }
}
