using System.Windows.Input;

namespace SnagitCommonDotNet.Outputs
{
	/// <summary>
	/// One entry of an output's menu; a null entry stands for a separator.
	/// </summary>
	public class MenuItemVm
	{
		public string Text { get; set; }
		public object CommandParameter { get; set; }
		public ICommand Command { get; set; }
	}
}
