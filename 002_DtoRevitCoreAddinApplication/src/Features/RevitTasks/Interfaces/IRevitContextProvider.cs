/*
 * Holds a settable UIApplication that other code can read later.
 */
using Autodesk.Revit.UI;

namespace Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;

public interface IRevitContextProvider
{
    UIApplication UiApp { get; set; }
}
