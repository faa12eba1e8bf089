/*
 * Turns a GeometryGraph into ordered point chains. Vertices are grouped into linked lists that
 * start at a vertex with no second edge and follow shared edges. Each list is then walked from its
 * head, and each vertex yields a GraphPath holding its XY and an edge's data. One chain is
 * produced lazily per linked list.
 */
using Dto.Revit.Core.Addin.Domain.DataStructures;
using Dto.Revit.Core.Addin.Domain.Models;
using System.Collections.Generic;
using System.Linq;

namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.Extensions;
internal static class GraphExtensions
{
    public static IEnumerable<IEnumerable<GraphPath<T>>> GetPath<T>(this GeometryGraph<T> geometryGraph)
    {
        var lists = GetLinkedLists(geometryGraph.GetVertices());

        return lists.Select(l => GetPoint(l.Head));
    }

    private static IEnumerable<DtoLinkedList<Vertex<T>>> GetLinkedLists<T>(IEnumerable<Vertex<T>> vertices)
    {
        // A List argument is used as it is; any other sequence is copied into a new list.
        var verticesArray = vertices as List<Vertex<T>> ?? vertices.ToList();

        // This loop removes nothing itself, so it ends only as each DtoLinkedList built from
        // verticesArray takes vertices out of it.
        while (verticesArray.Any())
        {
            yield return new DtoLinkedList<Vertex<T>>(
                verticesArray,
                v => v.Edge2 == null,
                (v, previous) => v.OneOfEdgeAreCommonWith(previous.Data)
           );
        }
    }

    private static IEnumerable<GraphPath<T>> GetPoint<T>(this DtoLinkedListNode<Vertex<T>> node)
    {
        // The head point carries its own first edge; each later point gets the edge leading on
        // from it, found by GetNextEdge.
        yield return new GraphPath<T>(new XY { X = node.Data.X, Y = node.Data.Y }, node.Data.Edge1.Data);

        while (node.Next != null)
        {
            yield return new GraphPath<T>(new XY { X = node.Next.Data.X, Y = node.Next.Data.Y }, GetNextEdge(node.Data, node.Next.Data));

            node = node.Next;
        }
    }
    /// <summary>
    /// Get the edge of the second vertex that connects with the first vertex.
    /// </summary>
    private static T? GetNextEdge<T>(this Vertex<T> v1, Vertex<T> v2)
    {
        // Example: if B has Edge1 e1 shared with A and Edge2 e2, this branch returns e2's data; a
        // vertex with only one edge skips this branch.
        if (v2.Edge2 != null)
        {
            if (v1.Edge1.Equals(v2.Edge1) || v1.Edge2?.Equals(v2.Edge1) == true)
            {
                return v2.Edge2.Data;
            }
        }

        if (v1.Edge1.Equals(v2.Edge2) || v1.Edge2?.Equals(v2.Edge2) == true)
        {
            return v2.Edge1.Data;
        }

        return default;
    }

    private static bool OneOfEdgeAreCommonWith<T>(this Vertex<T> v1, Vertex<T> v2)
    {
        if(v1.Edge1.Equals(v2.Edge1) || v1.Edge1.Equals(v2.Edge2))
        {
            return true;
        }

        // With no second edge, only Edge1 can match.
        if (v1.Edge2 == null)
        {
            return false;
        }

        if (v1.Edge2.Equals(v2.Edge1) || v1.Edge2.Equals(v2.Edge2))
        {
            return true;
        }

        return false;
    }
}
