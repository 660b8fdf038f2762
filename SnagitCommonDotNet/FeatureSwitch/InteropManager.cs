using System;

namespace SnagitCommonDotNet.FeatureSwitch
{
	/// <summary>
	/// Keeps the controllers the host hands over and answers feature-switch queries from them.
	/// The container makes a new instance each time, so what it keeps is static.
	/// </summary>
	public class InteropManager : IFeatureSwitch
	{
		private static IFeatureSwitchController _fsController;
		private static IIdentityController _identityController;

		/// <summary>
		/// Raised when the host says the switches changed.
		/// </summary>
		public static event EventHandler FeatureSwitchesUpdated;

		public void SetFsController(IFeatureSwitchController controller)
		{
			_fsController = controller;
		}

		public void SetIdentityFsController(IIdentityController controller)
		{
			_identityController = controller;
		}

		public void OnFeatureSwitchesUpdated()
		{
			FeatureSwitchesUpdated?.Invoke(null, EventArgs.Empty);
		}

		/// <summary>
		/// The switch named by its FeatureSwitchConstants key; off while the host has handed over
		/// no controller, and for keys it doesn't answer.
		/// </summary>
		public static bool IsFeatureEnabled(string feature)
		{
			switch (feature)
			{
				case FeatureSwitchConstants.FEATURE_WEB_ASSEMBLY:
					return _fsController?.WebAssemblyEnabled() ?? false;
				case FeatureSwitchConstants.FEATURE_MAGIC_WAND:
					return _fsController?.IsExemplarInpaintEnabled() ?? false;
				default:
					return false;
			}
		}

		/// <summary>
		/// Whether the identity service has the product registered; false until the host answers.
		/// </summary>
		public static bool IsRegistered => _identityController?.IsRegistered() ?? false;
	}
}
