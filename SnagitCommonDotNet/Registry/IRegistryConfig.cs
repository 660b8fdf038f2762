/*
 * Reads and writes registry settings, with one GetValue and one SetValue overload for each item
 * enum, and checks whether a key path exists under a root.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.Registry
{
	[GenerateInteropInterface]
	public interface IRegistryConfig
	{
		bool GetValue(BoolItem item);
		int GetValue(IntItem item);
		string GetValue(StringItem item);
		void SetValue(BoolItem item, bool value);
		void SetValue(IntItem item, int value);
		void SetValue(StringItem item, string value);
		bool KeyExists(RegistryKeyPath keyPath, RegistryKeyRoot keyRoot);
	}
}
