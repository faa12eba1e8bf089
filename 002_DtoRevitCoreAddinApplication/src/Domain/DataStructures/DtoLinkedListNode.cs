namespace Dto.Revit.Core.Addin.Domain.DataStructures;

public sealed class DtoLinkedListNode<T>
{
    public T Data { get; }

    /// <summary>
    /// Only code in this assembly can set it, while a list is being built.
    /// </summary>
    public DtoLinkedListNode<T>? Next { get; internal set; }

    public DtoLinkedListNode(T data) => Data = data;
}
