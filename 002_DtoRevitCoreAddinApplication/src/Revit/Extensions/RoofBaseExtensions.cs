/*
 * Decides whether a roof counts as sloped from the direction of its largest flat top area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Dto.Revit.Core.Addin.Application.Revit.Extensions
{
    public static class RoofBaseExtensions
    {
        private const double SLOPED_ROOF_ANGLE = 0.08726646259971647;
        private const double NORMAL_TOLERANCE = 1.5230867123072755e-06;

        public static bool IsSloped(this RoofBase roof)
        {
            var topFaces = HostObjectUtils.GetTopFaces(roof);
            var normalAreas = new List<(XYZ Normal, double Area)>();

            foreach (var face in topFaces
                .Select(r => roof.GetGeometryObjectFromReference(r))
                .OfType<PlanarFace>())
            {
                // Normals whose absolute dot product is within NORMAL_TOLERANCE of 1, whether
                // parallel or opposite, share one group. That group keeps the first normal seen
                // and sums the areas.
                var index = normalAreas.FindIndex(x => 1d - Math.Abs(x.Normal.DotProduct(face.FaceNormal)) < NORMAL_TOLERANCE);
                if (index >= 0)
                {
                    normalAreas[index] = (normalAreas[index].Normal, normalAreas[index].Area + face.Area);
                }
                else
                {
                    normalAreas.Add((face.FaceNormal, face.Area));
                }
            }

            var dominant = normalAreas.OrderByDescending(x => x.Area).FirstOrDefault();
            // No planar top faces leaves the list empty, and the default tuple from FirstOrDefault
            // has a null normal, so such a roof counts as sloped.
            if (dominant.Normal is null) return true;

            // For example, flat faces totalling 40 beat a tilted group totalling 25, giving an
            // angle of 0 radians to Z, so the roof is not sloped.
            return dominant.Normal.AngleTo(XYZ.BasisZ) > SLOPED_ROOF_ANGLE;
        }
    }
}
