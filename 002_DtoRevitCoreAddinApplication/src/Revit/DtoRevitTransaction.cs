using Autodesk.Revit.DB;

namespace Dto.Revit.Core.Addin.Application.Revit;

public static class DtoRevitTransaction
{
    /// <summary>
    /// Runs the action in a transaction of the document, committed when the action returns and rolled back when it throws.
    /// </summary>
    public static T ActionInTransaction<T>(Document document, string transactionName, Func<T> action)
    {
        using var transaction = new Transaction(document, transactionName);
        transaction.Start();
        // If the action throws, Commit is skipped, and disposing the unfinished transaction rolls
        // it back.
        var result = action();
        transaction.Commit();
        return result;
    }
}
