/*
 * Element metadata: CompoundStructure starts as null, while Function defaults to an empty string.
 */
namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetSmartCompanyLibrary
{
    public sealed class ElementMetadata3D
    {
        public string[] CompoundStructure { get; set; }
        public string Function { get; set; } = "";
    }
}
