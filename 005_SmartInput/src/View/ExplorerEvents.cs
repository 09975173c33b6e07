/*
 * What the file list tells the main window: whether there is a selection to copy or delete, and
 * the text of the status line.
 */
namespace SmartInput.View
{
    public delegate void EnableButton(bool enable);

    public delegate void SetFileInfo(string text);
}
