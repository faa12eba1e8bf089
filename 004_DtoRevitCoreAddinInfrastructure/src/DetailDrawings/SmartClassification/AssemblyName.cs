/*
 * Holds the assembly names that the strategy factory compares with exact, case-sensitive string
 * matches to choose a module extraction strategy. Any other spelling is rejected there.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification;

public class AssemblyName
{
    public const string CANOPY = "Canopy";

    public const string SOFFIT = "Soffit";

    public const string EXTERIOR_WALL = "Exterior Wall";

    public const string FLAT_ROOF = "Flat Roof";

    public const string FLOOR = "Floor";

    public const string FOUNDATION = "Foundation";

    public const string OPENING = "Opening";

    public const string SLOPED_ROOF = "Sloped Roof";
}
