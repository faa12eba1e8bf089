// Stand-in for the Revit API (RevitAPIUI.dll): the ribbon an external application builds at startup.
using RevitArgumentException = Autodesk.Revit.Exceptions.ArgumentException;

namespace Autodesk.Revit.UI;

public class UIControlledApplication
{
    private readonly Dictionary<string, List<RibbonPanel>> tabs = new();

    public void CreateRibbonTab(string tabName)
    {
        if (tabs.ContainsKey(tabName))
            throw new RevitArgumentException($"A tab named {tabName} already exists.");
        tabs[tabName] = new List<RibbonPanel>();
    }

    public List<RibbonPanel> GetRibbonPanels(string tabName)
    {
        return tabs[tabName].ToList();
    }

    public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
    {
        // A missing tab throws KeyNotFoundException and a repeated panel name is accepted here,
        // unlike Revit, which throws its ArgumentException for both.
        var panel = new RibbonPanel(panelName);
        tabs[tabName].Add(panel);
        return panel;
    }
}

public class RibbonPanel
{
    internal RibbonPanel(string name)
    {
        Name = name;
    }

    public string Name { get; }
    public List<PushButton> Items { get; } = new();

    public PushButton AddItem(PushButtonData itemData)
    {
        var button = new PushButton(itemData);
        Items.Add(button);
        return button;
    }
}

public class PushButtonData
{
    public PushButtonData(string name, string text, string assemblyName, string className)
    {
        Name = name;
        Text = text;
        AssemblyName = assemblyName;
        ClassName = className;
    }

    public string Name { get; }
    public string Text { get; }
    public string AssemblyName { get; }
    public string ClassName { get; }
}

public class PushButton
{
    internal PushButton(PushButtonData data)
    {
        Data = data;
    }

    public PushButtonData Data { get; }
    // Revit's images are WPF ImageSources; held untyped so that no WPF type is named here.
    public object LargeImage { get; set; }
    public object ToolTipImage { get; set; }
    public string ToolTip { get; set; }
    /// <summary>
    /// Defaults to false in this stub, whereas a new Revit button is visible.
    /// </summary>
    public bool Visible { get; set; }
    public ContextualHelp ContextualHelp { get; private set; }

    public void SetContextualHelp(ContextualHelp contextualHelp)
    {
        ContextualHelp = contextualHelp;
    }
}

public enum ContextualHelpType
{
    Url
}

public class ContextualHelp
{
    public ContextualHelp(ContextualHelpType helpType, string helpPath)
    {
        HelpType = helpType;
        HelpPath = helpPath;
    }

    public ContextualHelpType HelpType { get; }
    public string HelpPath { get; }
}
