using System;
using System.ComponentModel;
using System.Reflection;
using Microsoft.Win32;

namespace SnagitCommonDotNet.Registry
{
	/// <summary>
	/// Reads and writes each item in the hive and key its ConfigItem names, and gives the item's
	/// default when the value is absent. Bools are stored as DWORDs, nonzero meaning true.
	/// </summary>
	public class RegistryConfigImpl : IRegistryConfig
	{
		public bool GetValue(BoolItem item) => Convert.ToInt32(Read(item)) != 0;

		public int GetValue(IntItem item) => Convert.ToInt32(Read(item));

		public string GetValue(StringItem item) => Convert.ToString(Read(item));

		public void SetValue(BoolItem item, bool value) => Write(item, value ? 1 : 0);

		public void SetValue(IntItem item, int value) => Write(item, value);

		public void SetValue(StringItem item, string value) => Write(item, value);

		public bool KeyExists(RegistryKeyPath keyPath, RegistryKeyRoot keyRoot)
		{
			using (var key = Hive(keyRoot).OpenSubKey(KeyName(keyPath)))
			{
				return key != null;
			}
		}

		private static object Read(Enum item)
		{
			var config = ConfigOf(item);
			using (var key = Hive(config.KeyRoot).OpenSubKey(KeyName(config.KeyPath)))
			{
				return key?.GetValue(config.ValueName) ?? config.DefaultValue;
			}
		}

		private static void Write(Enum item, object value)
		{
			var config = ConfigOf(item);
			using (var key = Hive(config.KeyRoot).CreateSubKey(KeyName(config.KeyPath)))
			{
				key.SetValue(config.ValueName, value, config.ValueKind);
			}
		}

		private static ConfigItemAttribute ConfigOf(Enum item)
		{
			return item.GetType().GetField(item.ToString()).GetCustomAttribute<ConfigItemAttribute>();
		}

		private static RegistryKey Hive(RegistryKeyRoot keyRoot)
		{
			return keyRoot == RegistryKeyRoot.HKLM ? Microsoft.Win32.Registry.LocalMachine : Microsoft.Win32.Registry.CurrentUser;
		}

		private static string KeyName(RegistryKeyPath keyPath)
		{
			return typeof(RegistryKeyPath).GetField(keyPath.ToString()).GetCustomAttribute<DescriptionAttribute>().Description.TrimEnd('\\');
		}
	}

	/// <summary>
	/// The same settings for code that has no container at hand.
	/// </summary>
	public static class RegistryConfig
	{
		private static readonly RegistryConfigImpl Config = new RegistryConfigImpl();

		public static string GetValue(StringItem item) => Config.GetValue(item);

		public static bool GetValue(BoolItem item) => Config.GetValue(item);

		public static void SetValue(BoolItem item, bool value) => Config.SetValue(item, value);
	}
}
