/*
 * Reads or sets a version string on a view, and reads a version string from a family.
 */
using Autodesk.Revit.DB;

namespace Dto.Revit.Core.Addin.Application.Features.RevitFile.Interfaces;

public interface IRevitFileVersionist
{
    string GetRevitFileVersion(View view);
    string SetRevitFileVersion(View view);
    string GetRevitFileVersion(Family family);
}
