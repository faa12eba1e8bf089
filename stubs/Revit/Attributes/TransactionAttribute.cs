// Stand-in for the Revit API (RevitAPI.dll): the transaction mode attribute of external commands.
namespace Autodesk.Revit.Attributes;

public enum TransactionMode
{
    Manual
}

[AttributeUsage(AttributeTargets.Class)]
public class TransactionAttribute : Attribute
{
    public TransactionAttribute(TransactionMode mode)
    {
        Mode = mode;
    }

    public TransactionMode Mode { get; }
}
