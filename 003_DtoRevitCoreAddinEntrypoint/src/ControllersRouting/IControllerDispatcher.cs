/*
 * Routes a call described by DispatchParameters and returns an untyped, possibly null result.
 */
using System.Threading.Tasks;

namespace Dto.Revit.Core.Addin.Entrypoint.ControllersRouting;

public interface IControllerDispatcher
{
    Task<object?> Dispatch(DispatchParameters parameters);
}
