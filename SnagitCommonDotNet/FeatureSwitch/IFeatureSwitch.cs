/*
 * Is handed the switch controller and the identity controller by setter, and is told when the
 * switches change.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.FeatureSwitch
{
	[GenerateInteropInterface]
	public interface IFeatureSwitch
	{
        void SetFsController(IFeatureSwitchController controller);
        void SetIdentityFsController(IIdentityController controller);
	    void OnFeatureSwitchesUpdated();
	}
}
