/*
 * Lets callers create selection windows without depending on a concrete window class.
 */
namespace Selection.UI
{
    public interface ISelectionWindowFactory
    {
        ISelectionWindow CreateSelectionWindow();
    }
}
