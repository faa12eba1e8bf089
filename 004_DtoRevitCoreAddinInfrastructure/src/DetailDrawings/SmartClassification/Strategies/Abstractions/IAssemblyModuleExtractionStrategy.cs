using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.DTOs;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.Strategies.Abstractions;

internal interface IAssemblyModuleExtractionStrategy
{
    /// <summary>
    /// Predicts the assembly modules for the elements shown in the given view.
    /// </summary>
    PredictedAssemblyModules[] GetAssemblyModules(View view);
}
