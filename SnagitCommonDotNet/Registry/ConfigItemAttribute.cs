using System;
using Microsoft.Win32;

namespace SnagitCommonDotNet.Registry
{
	/// <summary>
	/// Where a setting is stored: the value name (which may differ from the member's name), its
	/// kind, its default, and the hive and key that hold it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class ConfigItemAttribute : Attribute
	{
		public ConfigItemAttribute(string valueName, RegistryValueKind valueKind, object defaultValue, RegistryKeyRoot keyRoot, RegistryKeyPath keyPath, bool flag = false)
		{
			ValueName = valueName;
			ValueKind = valueKind;
			DefaultValue = defaultValue;
			KeyRoot = keyRoot;
			KeyPath = keyPath;
		}

		public string ValueName { get; }
		public RegistryValueKind ValueKind { get; }
		public object DefaultValue { get; }
		public RegistryKeyRoot KeyRoot { get; }
		public RegistryKeyPath KeyPath { get; }
	}
}
