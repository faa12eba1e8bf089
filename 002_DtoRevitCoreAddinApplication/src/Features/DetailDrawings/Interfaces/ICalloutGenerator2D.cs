/*
 * Creates 2D callouts in a view and returns the ids of the new elements.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Interfaces;

public interface ICalloutGenerator2D
{
    List<ElementId> GenerateCallouts2D(View activeView);
}
