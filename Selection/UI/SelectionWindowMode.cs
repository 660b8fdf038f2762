/*
 * Flag set of selection window modes in which AllInOne equals Image | Video (0x01 | 0x02 = 0x03),
 * so a mode can be tested bit by bit.
 */
using System;
using CodeGeneration;

namespace Selection.UI
{
    [Flags]
    [GenerateInteropDataObject]
    public enum SelectionWindowMode
    {
        None = 0x00,
        Image = 0x01,
        Video = 0x02,
        AllInOne = 0x03,
    }
}
