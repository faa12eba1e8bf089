/*
 * Shared comparison thresholds. Because these are const values, they are compiled into every
 * caller, so a caller must be rebuilt to pick up a changed value.
 */
namespace Dto.Revit.Core.Addin.Application.Revit;

public static class Tolerance
{
  public const double ShortCurve = 0.00256026455729167;
  public const double Angle = 0.00174532925199433;
  public const double DotProduct = 0.0000015230867123072755;
  public const double Distance = 0.000001;
}
