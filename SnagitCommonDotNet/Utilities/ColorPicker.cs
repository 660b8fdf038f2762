using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace SnagitCommonDotNet.Utilities
{
	/// <summary>
	/// What the color pickers share: the mode they open in and the person's own colors.
	/// </summary>
	public static class ColorPicker
	{
		private static List<Color> _myColorsSwatches = new List<Color>();

		public static ColorPickerMode DefaultMode { get; private set; }

		/// <summary>
		/// Raised whenever My Colors change.
		/// </summary>
		public static event EventHandler MyColorsSwatchesChanged;

		public static IEnumerable<Color> MyColorsSwatches => _myColorsSwatches;

		public static void SetDefaultMode(ColorPickerMode mode)
		{
			DefaultMode = mode;
		}

		public static void SetMyColors(List<Color> colors)
		{
			_myColorsSwatches = new List<Color>(colors);
			MyColorsSwatchesChanged?.Invoke(null, EventArgs.Empty);
		}
	}
}
