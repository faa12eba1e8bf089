/*
 * Imports a BIM component Revit file asynchronously, with its options carried in a dedicated
 * context object.
 */
using System.Threading.Tasks;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.DTOs;

namespace Dto.Revit.Core.Addin.Application.Features.RevitFile.Interfaces;

public interface IBimComponentRevitFileImporter
{
    Task Import(BimComponentRevitFileImportContext context);
}
