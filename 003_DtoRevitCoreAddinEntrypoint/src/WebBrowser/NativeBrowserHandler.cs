using System;
using System.Diagnostics;

namespace Dto.Revit.Core.Addin.Entrypoint.WebBrowser;

internal static class NativeBrowserHandler
{
    /// <summary>
    /// On Unix the url is passed to xdg-open. Elsewhere the shell opens it with the default
    /// handler.
    /// </summary>
    public static void OpenBrowser(string url) => Process.Start(Environment.OSVersion.Platform == PlatformID.Unix
        ? new ProcessStartInfo("xdg-open", url) { UseShellExecute = false }
        : new ProcessStartInfo(url) { UseShellExecute = true })?.Dispose();
}
