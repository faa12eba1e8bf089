/*
 * Geometry helpers for Revit points, lines, bounding boxes and solids. The Bounds overloads reduce
 * lines or boxes to points and compute an axis-aligned box from them. Project and Distance measure
 * points against planes, and the small vector helpers flip directions by sign. Line helpers
 * tessellate curves into segments, clip a ray to an outline, transform lines and find closest
 * points. MinimumDistance uses Transform and MidPoint to avoid nearly parallel input. Solid
 * helpers cut clones with half spaces and union solids, then split the results into separate
 * volumes.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dto.Revit.Core.Addin.Application.Revit.Extensions
{
    /// <summary>
    /// Revit geometry extensions.
    /// </summary>
    public static class GeometryExtensions
    {
        /// <summary>
        /// Calculate a bounding box from an enumerable collection of points
        /// (given as UV's or XYZ's.)
        /// The returned bounding box is not transformed, but always axis
        /// aligned.
        /// </summary>
        public static BoundingBoxXYZ Bounds( this IEnumerable<XYZ> pts )
        {
            // With no points, the loop never runs, so Min stays at double.MaxValue and Max at
            // double.MinValue.
            double minX = double.MaxValue;
            double minY = double.MaxValue;
            double minZ = double.MaxValue;
            double maxX = double.MinValue;
            double maxY = double.MinValue;
            double maxZ = double.MinValue;

            foreach( var pt in pts )
            {
                if( pt.X < minX )
                {
                    minX = pt.X;
                }

                if( pt.Y < minY )
                {
                    minY = pt.Y;
                }

                if( pt.Z < minZ )
                {
                    minZ = pt.Z;
                }

                if( pt.X > maxX )
                {
                    maxX = pt.X;
                }

                if( pt.Y > maxY )
                {
                    maxY = pt.Y;
                }

                if( pt.Z > maxZ )
                {
                    maxZ = pt.Z;
                }
            }

            return new BoundingBoxXYZ
            {
                Min = new XYZ( minX, minY, minZ ), Max = new XYZ( maxX, maxY, maxZ )
            };
        }

        public static BoundingBoxXYZ Bounds( this IEnumerable<Line> lines )
        {
            return lines
                .SelectMany( x => new[] { x.GetEndPoint( 0 ), x.GetEndPoint( 1 ) } )
                .Bounds();
        }

        /// <summary>
        /// This overload is not an extension method and must be called as
        /// GeometryExtensions.Bounds. Only each box's Min and Max corners are used, so any
        /// transform on the boxes is not applied.
        /// </summary>
        public static BoundingBoxXYZ Bounds( IEnumerable<BoundingBoxXYZ> boxes )
        {
            return boxes
                .SelectMany( x => new[] { x.Min, x.Max } )
                .Bounds();
        }

        public static BoundingBoxXYZ Offset(
            this BoundingBoxXYZ bbox, double offset )
        {
            // Grows the box by offset in X and Y only, and sets Z to 0 on both corners. For
            // example, Min (1,2,5), Max (4,6,9) with offset 0.5 gives Min (0.5,1.5,0) and Max
            // (4.5,6.5,0).
            return new BoundingBoxXYZ
            {
                Min = new XYZ( bbox.Min.X - offset, bbox.Min.Y - offset, 0 ),
                Max = new XYZ( bbox.Max.X + offset, bbox.Max.Y + offset, 0 )
            };
        }

        /// <summary>
        /// Return the square distance between
        /// the two given points.
        /// </summary>
        public static double SquareDistance( this XYZ a, XYZ b )
        {
            // Skipping the square root keeps comparisons of distances cheap, since ordering is the
            // same as for true distances.
            double dx = a.X - b.X;
            double dy = a.Y - b.Y;
            double dz = a.Z - b.Z;
            return dx * dx + dy * dy + dz * dz;
        }

        /// <summary>
        /// Remove duplicate vertices using Euclidean distance tolerance.
        /// </summary>
        public static void RemoveDuplicates(
            this List<XYZ> points, double tolerance )
        {
            // Walks from the end and removes point i if it is within tolerance of any earlier
            // point, so the first of each close group survives. Going backwards keeps the indices
            // still to visit valid after RemoveAt. For example, [A, B, A2] with A2 near A becomes
            // [A, B]. The cost grows with the square of the count.
            for( int i = points.Count - 1; 0 <= i; --i )
            {
                bool duplicate = false;

                for( int j = 0; j < i; ++j )
                {
                    if( points[i].DistanceTo( points[j] ) <= tolerance )
                    {
                        duplicate = true;
                        break;
                    }
                }

                if( duplicate )
                {
                    points.RemoveAt( i );
                }
            }
        }

        /// <summary>
        /// Calculate the distance between a point and a plane.
        /// </summary>
        public static double Distance( this XYZ point, Plane plane )
        {
            return Project( point, plane )
              .DistanceTo( point );
        }

        public static XYZ Project( this XYZ point, Plane plane )
        {
            // Moves the point along the plane normal by the signed offset d. For the plane z=0
            // with normal (0,0,1) and point (1,1,3), v is (-1,-1,-3) and d is -3, giving (1,1,0),
            // so Distance returns 3.
            var v = plane.Origin - point;
            var d = plane.Normal.DotProduct( v );

            return point + ( plane.Normal * d );
        }

        public static XYZ InvertIfNegative( this XYZ vector )
        {
            // Calculate the longest vector component:

            var v = vector.X;
            // The strict comparisons keep the earlier axis on ties. For example, (0.2,-0.9,0.1)
            // picks -0.9 and is negated to (-0.2,0.9,-0.1).
            if( Math.Abs( v ) < Math.Abs( vector.Y ) )
                v = vector.Y;
            if( Math.Abs( v ) < Math.Abs( vector.Z ) )
                v = vector.Z;

            // If it is negative, flip the vector:

            return v < 0
              ? vector.Negate()
              : vector;
        }

        /// <summary>
        /// Return the same vector if it is oriented roughly
        /// in the same direction as the reference vector,
        /// otherwise return its flipped version.
        /// </summary>
        public static XYZ InvertIfOpposite(
            this XYZ vector,
            XYZ refVector )
        {
            // A perpendicular vector has a dot product of 0 and is returned unchanged.
            var a = vector.DotProduct( refVector );

            return a < 0
              ? vector.Negate()
              : vector;
        }

        public static List<Line> CollapseToPolyline( this Curve curve )
        {
            // Consecutive tessellation points closer than Tolerance.ShortCurve produce no segment.
            // A tessellation with fewer than two points gives an empty list.
            var tesselation = curve.Tessellate();
            var lines = new List<Line>();
            for (var i = 0; i < tesselation.Count - 1; ++i)
            {
                if (tesselation[i].DistanceTo(tesselation[i + 1]) > Tolerance.ShortCurve)
                    lines.Add(Line.CreateBound(tesselation[i], tesselation[i + 1]));
            }

            return lines;
        }

        public static Line Intersection(this Line ray, IEnumerable<Line> outline)
        {
            // Every intersection point between the ray and each outline line is collected.
            // Duplicates are kept.
            var intersections = new List<XYZ>();
            foreach( var line in outline )
            {
                ray.Intersect( line, out var intersection );
                if( intersection != null )
                {
                    foreach( IntersectionResult point in intersection )
                    {
                        intersections.Add( point.XYZPoint );
                    }
                }
            }

            if( intersections.Count >= 2 )
            {
                var vertex = intersections[0];
                // The points are sorted by their offset from the first point along the ray
                // direction, and a line is built between the two extremes. For example, offsets 3,
                // 0 and -1 give a line from the -1 point to the 3 point. With fewer than two
                // points, null is returned.
                intersections = intersections.OrderBy( x => ( x - vertex ).DotProduct( ray.Direction ) ).ToList();
                return Line.CreateBound( intersections.First(), intersections.Last() );
            }

            return null;
        }

        public static Line Transform(this Line line, Transform t)
        {
            // Returns null when the transformed endpoints are within Tolerance.ShortCurve of each
            // other.
            var p1 = t.OfPoint(line.GetEndPoint(0));
            var p2 = t.OfPoint(line.GetEndPoint(1));

            if (p1.DistanceTo(p2) > Tolerance.ShortCurve)
            {
                return Line.CreateBound(p1, p2);
            }

            return null;
        }

        /// <summary>
        /// Computes the middle point between endpoints of a line
        /// </summary>
        /// <param name="line">Current line</param>
        /// <returns></returns>
        public static XYZ MidPoint(this Line line)
        {
            return (line.GetEndPoint(0) + line.GetEndPoint(1)) / 2;
        }

        public static Solid CutWithHalfSpaces(this Solid solid, IEnumerable<Plane> halfSpaces)
        {
            // Cutting a clone leaves the input solid unchanged. The planes are applied in sequence
            // to the same clone.
            var clone = SolidUtils.Clone(solid);
            foreach (var plane in halfSpaces)
            {
                BooleanOperationsUtils.CutWithHalfSpaceModifyingOriginalSolid(clone, plane);
            }

            return clone;
        }

        /// <summary>
        /// Drops zero-volume solids. Fewer than two remaining are returned as they are, not cloned.
        /// Otherwise each solid is unioned into the first accumulated solid whose union does not
        /// throw, or added as a new clone if every union fails. Each accumulated solid is then
        /// split into its separate volumes.
        /// </summary>
        public static List<Solid> Join(this IEnumerable<Solid> solids)
        {
            solids = solids.Where(x => x.Volume != 0);
            var solidArray = solids as Solid[] ?? solids.ToArray();
            if (solidArray.Count() < 2)
                return solidArray.ToList();

            var assembly = new List<Solid>();
            assembly.Add(SolidUtils.Clone(solidArray.First()));
            foreach (var solid in solidArray.Skip(1))
            {
                var add = false;
                for (var i = 0; i < assembly.Count; i++)
                {
                    try
                    {
                        assembly[i] = BooleanOperationsUtils.ExecuteBooleanOperation(assembly[i],
                            solid, BooleanOperationsType.Union);
                        add = true;
                        break;
                    }
                    catch { }
                }

                if (add == false)
                {
                    assembly.Add(SolidUtils.Clone(solid));
                }
            }

            return assembly.SelectMany(x => SolidUtils.SplitVolumes(x)).ToList();
        }

        public static ClosestPointsPairBetweenTwoCurves MinimumDistance(this Line l1, Line l2, XYZ normal)
        {
            // To avoid numerical errors caused by colinear lines we
            // rotate l1 (which itself rotates around its midpoint)
            // by 0.1 degree each time until it's not colinear to l2 anymore
            while ((1 - Math.Abs(l1.Direction.DotProduct(l2.Direction))) < Tolerance.DotProduct)
            {
                // The rotation axis is the caller's normal, so l1 stays in the plane it shares
                // with l2 when that normal is perpendicular to both.
                var transform =
                    Autodesk.Revit.DB.Transform.CreateRotationAtPoint(normal, 0.00174533025199433, MidPoint(l1));
                l1 = Transform(l1, transform);
            }

            IList<ClosestPointsPairBetweenTwoCurves> points = new List<ClosestPointsPairBetweenTwoCurves>();

            l1.ComputeClosestPoints(l2, true, true, false, out points);

            // The closest of the computed point pairs is returned, or null if none was computed.
            return points.OrderBy(x => x.Distance).FirstOrDefault(); 
        }
    }
}
