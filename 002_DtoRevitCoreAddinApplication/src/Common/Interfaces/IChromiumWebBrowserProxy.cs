/*
 * Sends a script string to the embedded browser's Revit bus.
 */
namespace Dto.Revit.Core.Addin.Application.Common.Interfaces;

public interface IChromiumWebBrowserProxy
{
  void ExecuteRevitBusAsync(
    string script
  );
}
