namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.Strategies.Abstractions;

internal interface IAssemblyModuleExtractionStrategyFactory
{
    /// <summary>
    /// Returns the module extraction strategy that matches the given assembly name.
    /// </summary>
    IAssemblyModuleExtractionStrategy CreateStrategy(string assemblyName);
}
