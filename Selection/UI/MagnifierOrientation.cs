/*
 * Tells which way a magnifier is oriented: top-down or bottom-up.
 */
namespace Selection.UI
{
    public enum MagnifierOrientation
    {
        TopDown = 0,
        BottomUp = 1,
    }
}
