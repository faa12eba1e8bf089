namespace Dto.Revit.Core.Addin.Application.Features.ChainOfResponsibility.Interfaces;

/// <summary>
/// What a chain of handlers is given to handle.
/// </summary>
public interface IChainContext
{
}
