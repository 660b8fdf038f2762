/*
 * Answers, as a bool, whether each of two features is switched on.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.FeatureSwitch
{
	[GenerateInteropController]
	public interface IFeatureSwitchController
	{
		bool WebAssemblyEnabled();
		bool IsExemplarInpaintEnabled();
	}
}
