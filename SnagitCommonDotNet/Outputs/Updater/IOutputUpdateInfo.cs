/*
 * Update info for one output id: a fixed current version, plus a settable latest version and
 * update state.
 */
using System;

namespace SnagitCommonDotNet.Outputs.Updater
{
	public interface IOutputUpdateInfo
	{
		string Id { get; }
		Version CurrentVersion { get; }
		Version LatestAvailableVersion { get; set; }
		UpdateState CurrentUpdateState { get; set; }
	}
}
