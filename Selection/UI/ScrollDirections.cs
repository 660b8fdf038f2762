/*
 * Flag set of scroll directions in which Both equals Vertical | Horizontal (0x01 | 0x02 = 0x03),
 * so each bit can be tested separately.
 */
using System;
using CodeGeneration;

namespace Selection.UI
{
    [Flags]
    [GenerateInteropDataObject]
    public enum ScrollDirections
    {
        None = 0x00,
        Vertical = 0x01,
        Horizontal = 0x02,
        Both = 0x03,
    }
}
