/*
 * Extracts predicted assembly modules for a named assembly from the active view and returns them
 * as an array.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.DTOs;

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Interfaces {
    public interface IAssemblyModuleExtractor
    {
        PredictedAssemblyModules[] ExtractModules(string assemblyName, View activeView);
    }
}
