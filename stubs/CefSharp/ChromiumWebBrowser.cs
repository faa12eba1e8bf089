// Stand-in for CefSharp.Wpf (CefSharp.Wpf.dll): the WPF browser control. Chromium is not rebuilt: the control renders nothing and runs no script.
using System.Windows.Controls;

namespace CefSharp.Wpf;

public class ChromiumWebBrowser : Control, IWebBrowser
{
    public string Address { get; set; }

    public bool IsDisposed { get; }

    public IJavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();

    public void ExecuteScriptAsync(string script)
    {
    }
}
