using System.Windows;

namespace Selection.UI
{
    /// <summary>
    /// What the caller allows in this selection, and which kind of selection it starts.
    /// </summary>
    public class SelectionWindowSettings
    {
        public bool IsScrollingSelectionAllowed { get; set; }
        public bool IsRegionSelectionAllowed { get; set; } = true;
        public bool IsGuidelinesAllowed { get; set; }

        /// <summary>Empty unless the selection is a box of this size.</summary>
        public Size FixedRegionSize { get; set; } = Size.Empty;
        public bool IsFreehandSelection { get; set; }
        public bool IsMultiRegionSelection { get; set; }
    }
}
