// Stand-in for the Revit API (AdWindows.dll): TaskDialog, shown on the console (text and numbered buttons on standard output, the chosen number read from standard input).
namespace Autodesk.Windows;

public class TaskDialogButton
{
    public TaskDialogButton(int id, string text)
    {
        Id = id;
        Text = text;
    }

    public int Id { get; }
    public string Text { get; }
}

public class TaskDialog
{
    public string ContentText { get; set; }
    public List<TaskDialogButton> Buttons { get; } = new();

    // The chosen button's id; -1 when closed without a choice.
    public int Show()
    {
        if (!string.IsNullOrEmpty(ContentText))
            Console.WriteLine(ContentText);
        if (Buttons.Count == 0)
            return -1;

        foreach (var button in Buttons)
            Console.WriteLine($"  {button.Id}: {button.Text}");
        while (true)
        {
            Console.Write("> ");
            var line = Console.ReadLine();
            if (line is null)
                return -1;
            if (int.TryParse(line.Trim(), out var id) && Buttons.Any(b => b.Id == id))
                return id;
        }
    }
}
