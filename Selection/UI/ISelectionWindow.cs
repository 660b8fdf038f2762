/*
 * Abstracts a selection window: it can be shown, bound to a data context and closed, and it
 * converts rectangles, points and sizes between screen and window coordinates.
 */
using System.Windows;

namespace Selection.UI
{
    public interface ISelectionWindow
    {
        void Show();
        object DataContext { get; set; }
        void Close();
        
        Rect ScreenToWindow(Rect rectScreen);
        Point ScreenToWindow(Point ptScreen);
        Size ScreenToWindow(Size sizeScreen);
        Rect WindowToScreen(Rect rectWindow);
        Point WindowToScreen(Point ptWindow);
        Size WindowToScreen(Size sizeWindow);
    }
}
