// Stand-in for Revit (Revit.exe): plays Revit's part for a run. Usage: RevitHost.exe <manifest.addin> <model file>,
// then lines on standard input: `run <command class name>` (an IExternalCommand of the assembly that the manifest's
// Application entry names, as a ribbon button names it), `view <view name>`, `quit`.
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

var manifestPath = Path.GetFullPath(args[0]);
// A ribbon button names a command class of the assembly that the manifest's Application entry names.
var application = XDocument.Load(manifestPath).Root.Elements("AddIn").Single(a => (string)a.Attribute("Type") == "Application");
var assembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(manifestPath), (string)application.Element("Assembly")));
Type[] types;
try
{
    types = assembly.GetTypes();
}
catch (ReflectionTypeLoadException exception)
{
    // Mono does not load the WPF window's type
    types = exception.Types;
}

var uiApplication = new UIApplication(new Application());
var uiDocument = uiApplication.OpenAndActivateDocument(args[1]);
Console.WriteLine($"{uiDocument.Document.Title}: {uiDocument.ActiveView?.Name}");

string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Trim().Split(new[] { ' ' }, 2);
    var argument = words.Length > 1 ? words[1].Trim() : "";
    switch (words[0])
    {
        case "run" when types.FirstOrDefault(type => type?.Name == argument) is { } commandType && typeof(IExternalCommand).IsAssignableFrom(commandType):
            var message = "";
            Result result;
            try
            {
                var command = (IExternalCommand)Activator.CreateInstance(commandType, nonPublic: true);
                result = command.Execute(new ExternalCommandData(uiApplication), ref message, new ElementSet());
            }
            catch (Exception exception)
            {
                // Revit reports a command that throws as failed.
                result = Result.Failed;
                message = exception.ToString();
            }
            Console.WriteLine($"{argument}: {result} {message}");
            break;
        case "view":
            var document = uiApplication.ActiveUIDocument.Document;
            var view = new FilteredElementCollector(document).OfClass(typeof(View)).Cast<View>().FirstOrDefault(v => v.Name == argument);
            if (view is null)
            {
                Console.WriteLine($"No view named {argument} in {document.Title}");
                break;
            }
            uiApplication.ActiveUIDocument.ActiveView = view;
            Console.WriteLine($"{document.Title}: {view.Name}");
            break;
        case "quit":
            return;
        default:
            Console.WriteLine("Expected: run <command class name> | view <view name> | quit");
            break;
    }
}
