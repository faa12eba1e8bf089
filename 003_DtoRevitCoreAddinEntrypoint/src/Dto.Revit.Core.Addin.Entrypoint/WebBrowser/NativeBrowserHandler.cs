using System.Diagnostics;

namespace Dto.Revit.Core.Addin.Entrypoint.WebBrowser;

internal static class NativeBrowserHandler
{
    public static void OpenBrowser(string url) => Process.Start(url);
}
