/*
 * Holds an element's type name and type family name, and can be built only through Create. It
 * reports whether either name contains any keyword in a set, using ContainsWord. Every keyword is
 * tried against the type name first, then against the family name.
 */
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using Dto.Shared.Extensions;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitElementAssembly;

internal sealed class DtoElementMetadata
{
    private DtoElementMetadata()
    {
    }

    public string TypeName { get; set; }
    public string TypeFamilyName { get; set; }

    public static DtoElementMetadata Create(string typeName, string typeFamilyName)
    {
        return new DtoElementMetadata
        {
            TypeName = typeName,
            TypeFamilyName = typeFamilyName
        };
    }

    public bool AnyMetadataContainsKeyword(HashSet<string> keywords)
    {
        return keywords.Any(x => TypeName.ContainsWord(x)) || keywords.Any(x => TypeFamilyName.ContainsWord(x));
    }
}
