/*
 * Exposes a WPF ICommand that previews an effect; the implementer supplies the command object.
 */
using System.Windows.Input;

namespace SnagitCommonDotNet.EffectVms
{
	public interface IEffectPreviewer
	{
		ICommand PreviewEffectCommand { get; }
	}
}
