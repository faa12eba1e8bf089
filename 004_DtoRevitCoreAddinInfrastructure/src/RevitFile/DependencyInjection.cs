/*
 * Registers the Revit file services in the container: one shared versionist, a transient file
 * provider, and three transient importers. Each importer is built by its own static factory, which
 * also wires that importer's handler chain.
 */
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.Interfaces;
using Dto.Revit.Core.Addin.Infrastructure.RevitFile.BimComponentRevitFile;
using Dto.Revit.Core.Addin.Infrastructure.RevitFile.DiagramRevitFile;
using Dto.Revit.Core.Addin.Infrastructure.RevitFile.LibraryDrawingRevitFile;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitFile;

internal static class DependencyInjection
{
    public static IServiceCollection AddRevitFileHandling(this IServiceCollection services)
    {
        // Singleton built through a factory, because the constructor is private and WithSchema
        // must build the extensible-storage schema. Building it once means every consumer reads
        // and writes through the same Schema.
        services.RegisterSingleton<IRevitFileVersionist, RevitFileVersionist>(sp =>
        {
            return RevitFileVersionist.WithSchema();
        });
        services.RegisterTransient<IRevitFileProvider, RevitFileProvider>();
        services.RegisterTransient<IDiagramRevitFileImporter, DiagramRevitFileImporter>(DiagramRevitFileImporter.DiagramImportChain);
        services.RegisterTransient<IBimComponentRevitFileImporter, BimComponentRevitFileImporter>(BimComponentRevitFileImporter.BimComponentImportChain);
        services.RegisterTransient<ILibraryDrawingRevitFileImporter, LibraryDrawingRevitFileImporter>(LibraryDrawingRevitFileImporter.LibraryDrawingImportChain);

        return services;
    }
}
