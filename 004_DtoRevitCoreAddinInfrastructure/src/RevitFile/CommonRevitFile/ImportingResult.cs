/*
 * String-valued outcomes of an import chain. Each static property builds a new instance on every
 * access, and the importers here compare results with Equals rather than by reference.
 */
using Dto.Shared;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitFile.CommonRevitFile;

public class ImportingResult : StringEnum
{
    public static ImportingResult RevitVersionTooLow => new("RevitVersionTooLow");
    public static ImportingResult Import => new("Import");
    public static ImportingResult UpToDate => new("UpToDate");
    public static ImportingResult Outdated => new("Outdated");

    public ImportingResult(string value) : base(value)
    {
    }
}
