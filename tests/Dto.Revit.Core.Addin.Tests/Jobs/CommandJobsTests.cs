/*
 * Runs the add-in's external commands, and the services behind smart classification, against the
 * model opened by JobFixture. It checks callouts added to the active section, modules picked
 * through a dialog that reads the console, help commands opening their configured URLs through an
 * xdg-open placed first on PATH, and the JSON exported for the active view. Run hands each command
 * an empty message and element set, as Revit does.
 */
using System.Diagnostics;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Interfaces;
using Dto.Revit.Core.Addin.Entrypoint.Configuration;
using Dto.Revit.Core.Addin.Entrypoint.RevitCommands;
using Newtonsoft.Json.Linq;

namespace Dto.Revit.Core.Addin.Tests.Jobs;

// Commands run as Revit runs them when their button is pressed: Execute with the session and its active view.
public sealed class CommandJobsTests : JobFixture
{
    private Result Run(IExternalCommand command)
    {
        var message = "";
        return command.Execute(CommandData, ref message, new ElementSet());
    }

    /// <summary>
    /// Callouts are the views whose callout parent is the given view.
    /// </summary>
    private List<View> Callouts(View parent) => new FilteredElementCollector(Document).OfClass(typeof(View)).Cast<View>()
        .Where(x => x.GetCalloutParentId().Equals(parent.Id)).ToList();

    [Fact]
    public void GenerateCallouts2DCreatesDetailCalloutsInTheActiveSection()
    {
        var section = View("Section 1");
        // Counting first and then skipping that many assumes new callouts come after the existing
        // ones in collector order.
        var before = Callouts(section).Count;

        // The command works on the session's active view, so this depends on Section 1 being
        // active when the model opens.
        Assert.Equal(Result.Succeeded, Run(new GenerateCallouts2D()));

        // Where the wall meets the floor and the roof.
        var created = Callouts(section).Skip(before).ToList();
        Assert.Equal(2, created.Count);
        Assert.All(created, x => Assert.Equal(ViewType.Detail, x.ViewType));
    }

    [Fact]
    public void GetModulesForAssemblyShowsTheModulesOfTheAssemblyChosenInTheDialog()
    {
        // The dialog reads its choice from Console.In and writes to Console.Out. Both are swapped
        // and put back in finally so later tests use the real console. Input "2" picks entry 2.
        var (input, output) = (Console.In, Console.Out);
        var shown = new StringWriter();
        Console.SetIn(new StringReader("2\n"));
        Console.SetOut(shown);
        string text;
        try
        {
            Assert.Equal(Result.Succeeded, Run(new GetModulesForAssembly()));
            text = shown.ToString();
            // The dialog closed without a choice (no more input).
            Assert.Equal(Result.Cancelled, Run(new GetModulesForAssembly()));
        }
        finally
        {
            Console.SetIn(input);
            Console.SetOut(output);
        }

        Assert.Contains("  2: Exterior Wall", text);
        // 42 is the length of "Modules found for assembly Exterior Wall:\n". What follows parses
        // as a JSON array holding one module pair.
        var modules = JArray.Parse(text.Substring(text.IndexOf("Modules found for assembly Exterior Wall:\n") + 42)).Single();
        Assert.Equal(("Masonry Wall", "MU", "Veneer", "VN"),
            ((string)modules["Inner"]["ModuleName"], (string)modules["Inner"]["ModuleKey"], (string)modules["Outer"]["ModuleName"], (string)modules["Outer"]["ModuleKey"]));
    }

    [Fact]
    public void HelpCommandsOpenTheirConfiguredUrlInTheSystemBrowserAndFailWithoutTheirButton()
    {
        // The system browser: an xdg-open first on PATH that writes down the URL it is given.
        var opened = Path.Combine(Folder, "opened");
        // The script appends its first argument to opened. chmod makes it executable, and putting
        // Folder first on PATH makes it the xdg-open that gets found.
        File.WriteAllText(Path.Combine(Folder, "xdg-open"), $"#!/bin/sh\necho \"$1\" >> '{opened}'\n");
        Process.Start("chmod", $"+x '{Folder}/xdg-open'").WaitForExit();
        var path = Environment.GetEnvironmentVariable("PATH");
        var configuration = (Configuration)Get<IConfiguration>();
        var buttons = configuration.RibbonButtons;
        var help = new[] { nameof(OpenTutorialVideos), nameof(OpenUserManual) };
        Environment.SetEnvironmentVariable("PATH", Folder + ":" + path);
        try
        {
            Assert.Equal(Result.Succeeded, Run(new OpenTutorialVideos()));
            Assert.Equal(Result.Succeeded, Run(new OpenUserManual()));
            // The URLs are written by separate processes, so this waits up to 10 s for both lines
            // to appear.
            SpinWait.SpinUntil(() => File.Exists(opened) && File.ReadAllLines(opened).Length == 2, 10000);
            // Both sides are sorted because the two processes may append in either order.
            Assert.Equal(buttons.Where(x => help.Contains(x.Command)).Select(x => x.Url).OrderBy(x => x), File.ReadAllLines(opened).OrderBy(x => x));

            // With their buttons removed from the configuration, the help commands have no URL to
            // open and fail.
            configuration.RibbonButtons = buttons.Where(x => !help.Contains(x.Command)).ToList();
            Assert.Equal(Result.Failed, Run(new OpenTutorialVideos()));
            Assert.Equal(Result.Failed, Run(new OpenUserManual()));
        }
        finally
        {
            // PATH belongs to the whole process, so it is restored even when an assertion fails.
            Environment.SetEnvironmentVariable("PATH", path);
            configuration.RibbonButtons = buttons;
        }
    }

    [Fact]
    public void TheSmartClassificationCommandsServicesExportTheActiveView()
    {
        var session = JObject.Parse(Get<ISmartDesignSessionService>().ExportView(CommandData.View));
        Assert.Equal(new[] { "Floor_Concrete on Metal Deck", "Roof", "Wall_Concrete Masonry Units" }, session["Nodes"].Select(x => (string)x["Type"]).Distinct().OrderBy(x => x));
        Assert.NotEmpty(session["Edges"]);

        // CommandData is built fresh from UiApp on each read, so changing the active view changes
        // the view passed to the next export.
        UiApp.ActiveUIDocument.ActiveView = View("Parapet Diagram");
        var library = JObject.Parse(Get<ISmartCompanyLibraryService>().ExportView(CommandData.View));
        Assert.Equal(("Parapet Diagram", "Batt Insulation", "BRICK VENEER ON CMU"),
            ((string)library["ViewName"], (string)library["ElementData"].Single()["FamilyName"], (string)library["TextData"].Single()["Text"]));
    }
}
