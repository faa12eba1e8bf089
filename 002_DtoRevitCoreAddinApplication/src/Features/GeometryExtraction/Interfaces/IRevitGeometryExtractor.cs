/*
 * Extracts geometry records for one element as seen in a given view, applying a scale factor to
 * the output.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Domain.GeometryExtraction;

namespace Dto.Revit.Core.Addin.Application.Features.GeometryExtraction.Interfaces {
    public interface IRevitGeometryExtractor
    {
        IEnumerable<GeometryData> GetGeometryData(Element element, View view, double scaleFactor);
    }
}
