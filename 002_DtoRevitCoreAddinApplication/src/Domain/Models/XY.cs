namespace Dto.Revit.Core.Addin.Domain.Models;

/// <summary>
/// A reference type with settable coordinates, so a change to a shared instance is seen by every
/// holder.
/// </summary>
public sealed class XY
{
    public double X { get; set; }

    public double Y { get; set; }
}
