/*
 * Answers which of the caller's available modules fit a named assembly in a linked Revit detail
 * view. The handler finds the active project whose linker id matches the query, looks the view up
 * by its unique id, makes it the active view, and requires it to be a detail callout whose parent
 * is a section. It then extracts the modules present for the assembly in that view. The query's
 * module collection uses them to pick the predicted modules returned to the caller.
 */
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.UI;
using Dto.Revit.Core.Addin.Application.Common;
using Dto.Revit.Core.Addin.Application.Features.DtoProjectLinking.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.DTOs;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Services;
using Dto.Revit.Core.Addin.Application.Revit;

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly
{
    internal sealed class GetModulesForAssemblyQueryHandler : DtoRequestHandler<GetModulesForAssemblyQuery, GetModulesForAssemblyResponse>
    {
        private readonly IProjectLinker projectLinker;
        private readonly IAssemblyModuleExtractor modulesForAssemblyExtractor;

        public GetModulesForAssemblyQueryHandler(IRevitTask revitTask, IProjectLinker projectLinker, IAssemblyModuleExtractor modulesForAssemblyExtractor)
            : base(revitTask)
        {
            this.projectLinker = projectLinker;
            this.modulesForAssemblyExtractor = modulesForAssemblyExtractor;
        }

        protected override async Task<GetModulesForAssemblyResponse> RevitHandle(UIApplication uiApp, GetModulesForAssemblyQuery query, CancellationToken cancellationToken)
        {
            // Nothing is awaited here; this only satisfies the async signature, so all the work
            // below runs synchronously in this call.
            await Task.CompletedTask;

            // GET LINKED VIEW INFORMATION 
            var document = DocumentActiveViewValidator.GetActiveAndLinkedDocument(uiApp, query.DocumentId, projectLinker);
            var linkedView = DocumentActiveViewValidator.GetLinkedView(document, query.ViewUniqueId);

            // OPEN AND VALIDATE ACTIVE VIEW
            uiApp.ActiveUIDocument.ActiveView = linkedView;

            // The view is already active before these checks, so a view rejected here still stays
            // open in the UI. The detail check throws first when both checks fail.
            var calloutView = CalloutView.From(view: linkedView);
            CalloutViewValidator.AssertIsDetail(calloutView);
            CalloutViewValidator.AssertIsParentViewSection(calloutView);

            var modulesForAssembly = modulesForAssemblyExtractor.ExtractModules(query.AssemblyName, linkedView);
            var posibleModules = query.AvailableModules.GetPredictedModules(modulesForAssembly);

            // ------ GET RESPONSE ------ // 
            return new GetModulesForAssemblyResponse
            {
                AssemblyName = query.AssemblyName,
                RequestId = query.RequestId,
                Modules = posibleModules
            };
        }
    }
}
