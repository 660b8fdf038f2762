using System.Windows.Input;

namespace SnagitCommonDotNet.Utilities
{
	/// <summary>
	/// One button of a custom message box; set before the box is shown.
	/// </summary>
	public class ButtonVm
	{
		public string Text { get; set; }
		public bool IsCancel { get; set; }
		public bool IsDefault { get; set; }
		public ICommand ClickedCommand { get; set; }
	}
}
