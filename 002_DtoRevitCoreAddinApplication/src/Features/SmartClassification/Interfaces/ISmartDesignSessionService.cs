/*
 * Has the same signature as ISmartCompanyLibraryService: it exports a view to a string.
 */
using Autodesk.Revit.DB;

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Interfaces;

public interface ISmartDesignSessionService {
  string ExportView(View activeView);
}
