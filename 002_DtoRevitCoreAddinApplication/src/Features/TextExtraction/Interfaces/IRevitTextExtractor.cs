/*
 * Returns the text strings extracted from a single Revit element.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace Dto.Revit.Core.Addin.Application.Features.TextExtraction.Interfaces {
    public interface IRevitTextExtractor
    {
        IEnumerable<string> GetTextData(Element element);
    }
}
