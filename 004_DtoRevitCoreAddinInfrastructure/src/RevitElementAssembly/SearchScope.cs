namespace Dto.Revit.Core.Addin.Infrastructure.RevitElementAssembly;

/// <summary>
/// Selects which part of a layer a keyword search compares against.
/// </summary>
internal enum SearchScope
{
    All,
    MaterialName,
    FunctionName
}
