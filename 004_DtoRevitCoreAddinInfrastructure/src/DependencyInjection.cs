/*
 * Registers every infrastructure service on one IServiceCollection by calling each feature area's
 * registration extension in turn. The calls cover mediator, core services, add-in services,
 * storage, content management, Revit task execution, project linking, Revit file handling,
 * geometry extraction, smart classification, 2D callout generation and detail libraries. Each
 * extension adds to the same collection passed in here.
 */
using Dto.Revit.Core.Addin.Infrastructure.Mediator;
using Dto.Revit.Core.Addin.Infrastructure.RevitAddin;
using Dto.Revit.Core.Addin.Infrastructure.Services;
using Dto.Revit.Core.Addin.Infrastructure.Websocket;
using Dto.Revit.Core.Addin.Infrastructure.Storage;
using Dto.Revit.Core.Addin.Infrastructure.ContentManager;
using Dto.Revit.Core.Addin.Infrastructure.RevitTasks;
using Dto.Revit.Core.Addin.Infrastructure.DtoProjectLinking;
using Dto.Revit.Core.Addin.Infrastructure.RevitFile;
using Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction;
using Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification;
using Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.CalloutGeneration;
using Dto.Revit.Core.Addin.Infrastructure.DetailLibraries;
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;

namespace Dto.Revit.Core.Addin.Infrastructure
{
    public static class DependencyInjection
    {
        public static IServiceCollection AddInfrastructure(this IServiceCollection services)
        {
            services.RegisterDtoMediator();
            services.RegisterServices();
            services.RegisterAddinServices();
            services.AddStorage();
            services.AddContentManager();
            services.AddRevitTasks();
            services.AddProjectLinking();
            services.AddRevitFileHandling();
            services.AddGeometryExtraction();
            services.AddSmartClassification();
            services.AddCalloutGenerator2D();
            services.AddDetailLibrary();
            // Returning the same collection lets the host chain further registrations onto it.
            return services;
        }
    }
}
