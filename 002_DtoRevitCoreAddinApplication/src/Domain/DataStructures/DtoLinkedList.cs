namespace Dto.Revit.Core.Addin.Domain.DataStructures;

/// <summary>
/// Linked list taken out of a list of items: its head is the first item that can start it (else the first item),
/// then each next node is an item that follows the node taken before it, while there is one. No items, no head.
/// </summary>
public sealed class DtoLinkedList<T>
{
    public DtoLinkedListNode<T>? Head { get; }

    /// <summary>
    /// This consumes the passed list: every item taken into a node is removed from it, so the
    /// caller keeps only the unlinked items.
    /// </summary>
    public DtoLinkedList(List<T> items, Func<T, bool> canStart, Func<T, DtoLinkedListNode<T>, bool> follows)
    {
        if (items.Count == 0)
        {
            return;
        }

        // FindIndex gives -1 when no item can start the list, and Max turns that into 0.
        Head = Take(items, Math.Max(items.FindIndex(x => canStart(x)), 0));

        var last = Head;
        int index;
        // follows is given the last node taken. The loop ends when no remaining item follows it.
        while ((index = items.FindIndex(x => follows(x, last))) >= 0)
        {
            last.Next = Take(items, index);
            last = last.Next;
        }
    }

    private static DtoLinkedListNode<T> Take(List<T> items, int index)
    {
        var node = new DtoLinkedListNode<T>(items[index]);
        items.RemoveAt(index);
        return node;
    }
}
