/*
 * Tracks usage events under a group, optionally with a number, and can fetch a reach-out message
 * and force a data sync.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.Trackerbird
{
	[GenerateInteropController]
	public interface ITrackerbirdController
	{
		void TrackEventUnderGroup(TrackerGroup trackerGroup, TrackerEvent trackerEvent);
		void TrackEventUnderGroupNum(TrackerGroup trackerGroup, TrackerEvent trackerEvent, double num);
		string GetNextManualReachOutMessage();
		void ForceDataSync();
	}
}
