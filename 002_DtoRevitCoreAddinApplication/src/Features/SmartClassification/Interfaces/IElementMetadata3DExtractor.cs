/*
 * Builds a 3D metadata record for one Revit element, using a type from the smart company library
 * query.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetSmartCompanyLibrary;

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Interfaces;

public interface IElementMetadata3DExtractor
{
    ElementMetadata3D GetElementMetadata3D(Element element);
}
