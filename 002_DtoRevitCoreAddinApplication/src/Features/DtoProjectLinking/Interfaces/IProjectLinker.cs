/*
 * Reads a document's id, which is nullable, so the document may have none. Setting the id returns
 * a non-null Guid.
 */
using System;
using Autodesk.Revit.DB;
namespace Dto.Revit.Core.Addin.Application.Features.DtoProjectLinking.Interfaces;

public interface IProjectLinker
{
  Guid? GetDocumentId(Document document);
  Guid SetDocumentId(Document document);
}
