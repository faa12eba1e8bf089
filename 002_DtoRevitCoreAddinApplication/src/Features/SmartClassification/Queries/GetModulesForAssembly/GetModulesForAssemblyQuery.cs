/*
 * Turns an incoming GetModulesForAssemblyRequest into the query the mediator dispatches. The
 * identifiers are copied unchanged, and the module list is rebuilt as domain AssemblyModule
 * objects wrapped in an AssemblyModulesCollection.
 */
using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.DTOs;
using System.Linq;

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly
{
    public sealed class GetModulesForAssemblyQuery : IDtoRequest<GetModulesForAssemblyResponse>
    {
        public string AssemblyName { get; set; }
        public AssemblyModulesCollection AvailableModules { get; set; }
        public string RequestId { get; set; }
        public string DocumentId { get; set; }
        public string ViewUniqueId { get; set; }

        /// <summary>
        /// Copies the type, name and key of each view model into a new AssemblyModule. Because of
        /// the null-conditional Select, a null AvailableModules array reaches
        /// AssemblyModulesCollection.From as null rather than as an empty sequence.
        /// </summary>
        public static GetModulesForAssemblyQuery FromRequest(GetModulesForAssemblyRequest request)
        {
            return new GetModulesForAssemblyQuery
            {
                AssemblyName = request.AssemblyName,
                AvailableModules = AssemblyModulesCollection.From(request.AvailableModules?.Select(x => new AssemblyModule
                {
                    ModuleType = x.ModuleType,
                    ModuleName = x.ModuleName,
                    ModuleKey = x.ModuleKey,
                })),
                RequestId = request.RequestId,
                DocumentId = request.DocumentId,
                ViewUniqueId = request.ViewUniqueId,
            };
        }
    }
}
