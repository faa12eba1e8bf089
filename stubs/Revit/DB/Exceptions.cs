// Stand-in for the Revit API (RevitAPI.dll): the exceptions Revit throws that the add-in catches.
namespace Autodesk.Revit.Exceptions;

public class ApplicationException : System.ApplicationException
{
    public ApplicationException(string message) : base(message)
    {
    }
}

public class ArgumentException : ApplicationException
{
    public ArgumentException(string message) : base(message)
    {
    }
}

public class ArgumentsInconsistentException : ArgumentException
{
    public ArgumentsInconsistentException(string message) : base(message)
    {
    }
}

public class InvalidOperationException : ApplicationException
{
    public InvalidOperationException(string message) : base(message)
    {
    }
}

public class OperationCanceledException : ApplicationException
{
    public OperationCanceledException(string message) : base(message)
    {
    }
}
