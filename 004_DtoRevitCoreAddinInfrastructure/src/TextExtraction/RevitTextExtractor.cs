/*
 * Returns the displayed text of a Revit element: tag text for an independent tag, note text for a
 * text note, and an empty sequence for any other element.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Features.TextExtraction.Interfaces;
using System.Collections.Generic;

namespace Dto.Revit.Core.Addin.Infrastructure.TextExtraction
{
    internal sealed class RevitTextExtractor : IRevitTextExtractor
    {
        public IEnumerable<string> GetTextData(Element element)
        {
            if (element is IndependentTag tag)
            {
                return new[] { tag.TagText };
            }
            else if (element is TextNote textNote)
            {
                return new[] { textNote.Text };
            }

            return new string[0];
        }
    }
}
