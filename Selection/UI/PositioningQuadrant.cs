/*
 * Names a corner quadrant used for positioning, and NoQuadrant marks that none applies.
 */
namespace Selection.UI
{
    internal enum PositioningQuadrant
    {
        NoQuadrant,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    };
}
