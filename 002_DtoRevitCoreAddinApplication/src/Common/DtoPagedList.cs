using System.Collections;

namespace Dto.Revit.Core.Addin.Application.Common;

/// <summary>
/// Provides functionality for splitting items into pages.
/// </summary>
/// <typeparam name="T">Paged item type.</typeparam>
public sealed class DtoPagedList<T> : IReadOnlyList<T>
{
    /// <summary>
    /// Holds only the items of the current page. The full set is represented only by TotalCount.
    /// </summary>
    private readonly IReadOnlyList<T> items;

    public long TotalCount { get; }

    public int PageSize { get; }

    public int CurrentPage { get; }

    public int TotalPages { get; }

    /// <summary>
    /// Pages are 1-based, so page 1 never has a previous page.
    /// </summary>
    public bool HasPrevious => CurrentPage > 1;

    /// <summary>
    /// With count 0, TotalPages is 0, so HasNext is false on any page of 1 or more.
    /// </summary>
    public bool HasNext => CurrentPage < TotalPages;

    /// <summary>
    /// Counts the items on this page, not TotalCount.
    /// </summary>
    public int Count => items.Count;

    public T this[int index] => items[index];

    /// <summary>
    /// Initializes a new instance of the <see cref="DtoPagedList{TItem}" /> class.
    /// </summary>
    /// <param name="items">Collection of items to be paged.</param>
    /// <param name="count">Total number of items count.</param>
    /// <param name="pageNumber">Expected page number.</param>
    /// <param name="pageSize">Expected page size.</param>
    public DtoPagedList(IReadOnlyList<T> items, long count, int pageNumber, int pageSize)
    {
        TotalCount = count;
        CurrentPage = pageNumber;
        PageSize = pageSize;
        // Rounds up so a partial last page is counted, e.g. count 45 and pageSize 10 give 5 pages.
        TotalPages = (int)Math.Ceiling(count / (double)pageSize);
        this.items = items;
    }

    /// <summary>
    /// Same as the constructor. The items must already be the slice for pageNumber.
    /// </summary>
    public static DtoPagedList<T> ToPagedList(IReadOnlyList<T> items, long count, int pageNumber, int pageSize) => new(items, count, pageNumber, pageSize);

    /// <summary>
    /// Returns paging metadata.
    /// </summary>
    public DtoPagedListMetadata GetMetadata()
    {
        return new DtoPagedListMetadata
        {
            TotalCount = TotalCount,
            PageSize = PageSize,
            CurrentPage = CurrentPage,
            TotalPages = TotalPages,
            HasNext = HasNext,
            HasPrevious = HasPrevious
        };
    }

    public IEnumerator<T> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}

/// <summary>
/// Paged list metadata.
/// </summary>
public class DtoPagedListMetadata
{
    /// <summary>
    /// Total number of items.
    /// </summary>
    public long TotalCount { get; set; }

    /// <summary>
    /// Page size.
    /// </summary>
    public int PageSize { get; set; }

    /// <summary>
    /// Current page number.
    /// </summary>
    public int CurrentPage { get; set; }

    /// <summary>
    /// Number of pages.
    /// </summary>
    public int TotalPages { get; set; }

    /// <summary>
    /// Whether next page exists or not.
    /// </summary>
    public bool HasNext { get; set; }

    /// <summary>
    /// Whether previous page exists or not.
    /// </summary>
    public bool HasPrevious { get; set; }
}
