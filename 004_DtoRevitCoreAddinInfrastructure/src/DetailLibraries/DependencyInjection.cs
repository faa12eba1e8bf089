/*
 * Registers the detail-library drawing export director as a singleton in the add-in's container,
 * built by a factory that gets its file storage and image resizer from the service provider.
 */
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Core.Addin.Application.Features.ContentManager;
using Dto.Revit.Core.Addin.Application.Features.DetailLibraries.Interfaces;
namespace Dto.Revit.Core.Addin.Infrastructure.DetailLibraries;

internal static class DependencyInjection
{
    public static IServiceCollection AddDetailLibrary(this IServiceCollection services)
    {
        // The factory resolves both dependencies from the container instead of taking them as
        // constructor parameters.
        services.RegisterSingleton<ILibraryDrawingFileExportDirector,LibraryDrawingFileExportDirector>
        (
            serviceProvider => 
            {
                var fileStorage = serviceProvider.GetService<Application.Features.Storage.Interfaces.IFileStorage>();
                var imageResizer = serviceProvider.GetService<IImageResizer>();
                return new LibraryDrawingFileExportDirector(fileStorage,imageResizer);
            }
        );

        // Returns the same collection so registrations can be chained.
        return services;
    }
}
