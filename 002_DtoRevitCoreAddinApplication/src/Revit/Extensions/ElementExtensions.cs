/*
 * Collects the geometry of Revit elements and derives solids, curves and faces from it, and tests
 * whether an element's planar faces lie in a view's cut plane. For curtain hosts (walls, extrusion
 * and footprint roofs, curtain systems), GetGeometries recurses into the panels and mullions of
 * their curtain grids instead of reading the host's own geometry. Otherwise it reads the element
 * geometry and hands it, with a family instance's total transform, to the GeometryElement
 * overload, which expands nested instances. IsCuttingViewPlane walks AssemblyElements, which uses
 * CurtainPanels, CurtainGrids and UnwrapIfNested to choose the elements whose faces are tested.
 * The name helpers return empty strings when the type or category is missing.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace Dto.Revit.Core.Addin.Application.Revit.Extensions
{
    public static class ElementExtensions
    {
        /// <summary>
        /// A null element gives null. An element with no geometry under these options gives an
        /// empty list.
        /// </summary>
        public static List<GeometryObject> GetGeometries(this Element element, Options options)
        {
            if (element is null)
            {
                return null;
            }

            // When the element has any curtain grid, the result is only the geometry of its panels
            // and mullions. Each is fetched from the element's document and passed back through
            // this method, so nested curtain hosts are expanded the same way.
            var grids = element.CurtainGrids();

            if (grids.Count > 0)
            {
                return grids.SelectMany(w =>
                {
                    return w.GetPanelIds().Union(w.GetMullionIds())
                        .Select(x => element.Document.GetElement(x))
                        .SelectMany(x => x.GetGeometries(options));
                }).ToList();
            }

            var geometryElement = element.get_Geometry(options);

            if (geometryElement == null)
            {
                return new List<GeometryObject>();
            }

            // Only family instances supply a transform. For any other element it is null, and the
            // overload leaves instance transforms unchanged.
            var transform = (element as FamilyInstance)?.GetTotalTransform();

            return geometryElement.GetGeometries(transform);
        }

        /// <summary>
        /// Returns the geometry objects directly in the element, or, if none of those remain after
        /// filtering, the objects found inside its GeometryInstances. A null GeometryElement gives
        /// null.
        /// </summary>
        public static List<GeometryObject> GetGeometries(this GeometryElement geometryElement,
            Transform transform = null)
        {
            if (geometryElement == null)
            {
                return null;
            }

            var output = new List<GeometryObject>();
            var extraGeometryElements = new List<GeometryObject>();

            foreach (var geometryObject in geometryElement)
            {
                if (geometryObject is GeometryInstance geometryInstance)
                {
                    var instanceTransform = geometryInstance.Transform;

                    if (transform != null)
                    {
                        // When a transform is given, the instance transform is multiplied by its
                        // inverse before the instance geometry is requested. The returned objects
                        // are therefore placed by that combined transform, not by the instance
                        // transform alone.
                        instanceTransform = instanceTransform.Multiply(transform.Inverse);
                    }

                    var element = geometryInstance.GetInstanceGeometry(instanceTransform);

                    if (element == null)
                    {
                        continue;
                    }

                    // The nested geometry is expanded with no transform, so deeper instances use
                    // only their own transforms.
                    var geometryObjects = element.GetGeometries();

                    if (geometryObjects != null)
                    {
                        extraGeometryElements.AddRange(geometryObjects);
                    }

                    continue;
                }

                output.Add(geometryObject);
            }

            // Solids with no faces are dropped from both lists; every other kind of object, such
            // as curves, is kept.
            extraGeometryElements = extraGeometryElements.Where(x => x is Solid y ? !y.Faces.IsEmpty : true).ToList();
            output = output.Where(x => x is Solid y ? !y.Faces.IsEmpty : true).ToList();

            // Direct geometry takes precedence. For example, if the element holds one faceless
            // solid and one GeometryInstance, the solid is filtered out, output is empty, and the
            // instance's geometry is returned instead.
            if (output.Any())
            {
                return output;
            }

            return extraGeometryElements;
        }

        /// <summary>
        /// Get solids by element and options from current view of document
        /// </summary>
        /// <param name="element">Revit element</param>
        /// <param name="options">Revit options</param>
        /// <returns>List Solid</returns>
        public static List<Solid> Solids(this Element element, Options options)
        {
            // The result depends on GetGeometries, so curtain hosts yield the solids of their
            // panels and mullions.
            return element.GetGeometries(options).OfType<Solid>().ToList();
        }

        public static List<Curve> Curves(this Element element, Options options)
        {
            return element.GetGeometries(options).OfType<Curve>().ToList();
        }

        public static List<Face> Faces(this Element element, Options options)
        {
            var output = new List<Face>();

            // Each solid's face array is read. OfType drops null entries, and the faces of all
            // solids are flattened into one list.
            var faceArrays = element.Solids(options)
                .Select(x => x.Faces)
                .OfType<FaceArray>();

            foreach (var faceArray in faceArrays)
            {
                foreach (var face in faceArray)
                {
                    output.Add(face as Face);
                }
            }

            return output;
        }

        /// <summary>
        /// Get curtain grids from Revit element
        /// </summary>
        /// <param name="element">Revit element</param>
        /// <returns>List CurtainGrid</returns>
        public static List<CurtainGrid> CurtainGrids(this Element element)
        {
            // Walls contribute at most one grid, and the roofs and curtain systems contribute
            // every grid in their sets. Any other element, or a host with no grid, gives an empty
            // list.
            var output = new List<CurtainGrid>();

            if (element is Wall wall)
            {
                var grid = wall.CurtainGrid;

                if (grid != null)
                {
                    output.Add(grid);
                }
            }
            else if (element is ExtrusionRoof extrusionRoof)
            {
                var grids = extrusionRoof.CurtainGrids;

                if (grids != null)
                {
                    foreach (CurtainGrid grid in grids)
                    {
                        output.Add(grid);
                    }
                }
            }
            else if (element is FootPrintRoof footPrintRoof)
            {
                var grids = footPrintRoof.CurtainGrids;

                if (grids != null)
                {
                    foreach (CurtainGrid grid in grids)
                    {
                        output.Add(grid);
                    }
                }
            }
            else if (element is CurtainSystem curtainSystem)
            {
                var grids = curtainSystem.CurtainGrids;

                if (grids != null)
                {
                    foreach (CurtainGrid grid in grids)
                    {
                        output.Add(grid);
                    }
                }
            }

            return output;
        }

        public static List<Element> CurtainPanels(this Element element)
        {
            // Elements that are not HostObjects give an empty list. Panel ids are resolved in the
            // element's own document.
            if (element is HostObject hostObject)
            {
                return hostObject.CurtainGrids()
                    .SelectMany(x => x.GetPanelIds())
                    .Select(x => element.Document.GetElement(x))
                    .ToList();
            }

            return new List<Element>();
        }

        public static bool IsDoorOrWindow(this Element element)
        {
            // A missing category makes categoryId null, so both comparisons fail and the method
            // returns false.
            var categoryId = element.Category?.Id.GetValue();

            return categoryId == (int) BuiltInCategory.OST_Doors ||
                   categoryId == (int) BuiltInCategory.OST_Windows;
        }

        /// <summary>
        /// True as soon as any planar face of the element's assembly elements faces along the view
        /// direction and has its origin within Tolerance.Distance of the plane through the view
        /// origin. Faces pointing the opposite way do not match. Geometry is read with the view set
        /// in Options, so it is the geometry as shown in that view.
        /// </summary>
        public static bool IsCuttingViewPlane(this Element element, View view)
        {
            var plane = Plane.CreateByNormalAndOrigin(view.ViewDirection, view.Origin);

            var options = new Options {View = view};

            foreach (var assemblyElement in element.AssemblyElements())
            {
                var faces = assemblyElement.Faces(options).OfType<PlanarFace>();

                foreach (var face in faces)
                {
                    if (face.FaceNormal.IsAlmostEqualTo(view.ViewDirection) &&
                        face.Origin.Distance(plane) <= Tolerance.Distance)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public static Element[] AssemblyElements(this Element element)
        {
            // For a curtain host, its panels replace the element itself. Otherwise the element
            // alone is used. Either way each entry is passed through UnwrapIfNested.
            var curtainPanels = element.CurtainPanels();

            if (curtainPanels.Count > 0)
            {
                return curtainPanels.Select(x => x.UnwrapIfNested())
                    .ToArray();
            }

            return new[] { element.UnwrapIfNested() };
        }

        /// <summary>
        /// Only Panel elements are replaced, and only when FindHostPanel resolves to an element in
        /// the same document. Otherwise the element itself is returned.
        /// </summary>
        public static Element UnwrapIfNested(this Element element)
        {
            if (element is not Panel panel)
                return element;

            var host = element.Document.GetElement(panel.FindHostPanel());
            if (host is not null)
                element = host;
            return element;
        }

        public static string GetFamilyName(this Element element)
        {
            // The type is looked up in the element's own document. If it is missing or is not an
            // ElementType, the empty string is returned.
            var elementType = element.Document.GetElement(element.GetTypeId()) as ElementType;

            return elementType?.FamilyName ?? "";
        }

        public static string GetElementTypeName(this Element element)
        {
            var elementType = element.Document.GetElement(element.GetTypeId()) as ElementType;

            return elementType?.Name ?? "";
        }

        public static string GetCategoryName(this Element element)
        {
            return element.Category?.Name ?? "";
        }
    }
}
