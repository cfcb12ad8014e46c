// Stand-in for Ookii.Dialogs' VistaFolderBrowserDialog, which no registry here serves.
// Only the members FireExamUpdate calls; it hands on to the framework's FolderBrowserDialog.
namespace Ookii.Dialogs;

using System.Windows.Forms;

public class VistaFolderBrowserDialog
{
    public string Description { get; set; } = "";

    public string SelectedPath { get; set; } = "";

    public DialogResult ShowDialog()
    {
        using var dialog = new FolderBrowserDialog { Description = Description, SelectedPath = SelectedPath };
        DialogResult result = dialog.ShowDialog();
        if (result == DialogResult.OK)
        {
            SelectedPath = dialog.SelectedPath;
        }

        return result;
    }
}
