/*
 * Reports a single registration state as a bool.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.FeatureSwitch
{
	[GenerateInteropController]
	public interface IIdentityController
	{
		bool IsRegistered();
	}
}
