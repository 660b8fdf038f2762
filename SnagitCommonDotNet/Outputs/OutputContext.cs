/*
 * Gives outputs the host's parent window handle and a per-output preferences folder; the base
 * path, the roaming app-data directory plus Preferences\Output, is built once in the constructor,
 * and each id is appended on request.
 */
using System;
using System.IO;

using SnagitCommonDotNet.Utilities;

using ObsaDex.ExtensibilityFramework.Outputs;

namespace SnagitCommonDotNet.Outputs
{
	public class OutputContext : IOutputContext
	{
		private readonly ParentHandleProvider _handleProvider;
		private readonly string _outputPrefsDir;

		public OutputContext(ParentHandleProvider handleProvider, ISnagitPaths snagitPaths)
		{
			_handleProvider = handleProvider;

			string roamingSnagitDir = snagitPaths.AppDataRoamingSnagitDirectory;
			string prefDir = Path.Combine(roamingSnagitDir, "Preferences");
			_outputPrefsDir = Path.Combine(prefDir, "Output");
		}

		public IntPtr GetParentWindowHwnd()
		{
			return _handleProvider.Handle;
		}

		public string GetPreferencesDirectory(string id)
		{
			// For id "abc" this returns the base path plus "abc"; the folder is neither checked
			// nor created here.
			return Path.Combine(_outputPrefsDir, id);
		}
	}
}
