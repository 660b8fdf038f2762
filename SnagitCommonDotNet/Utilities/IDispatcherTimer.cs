/*
 * A timer with an Interval, Start, Stop and a Tick event, which can also be switched through
 * IsEnabled.
 */
using System;

namespace SnagitCommonDotNet.Utilities
{
	public interface IDispatcherTimer
	{
		bool IsEnabled { get; set; }
		TimeSpan Interval { get; set; }
		event EventHandler Tick;
		void Start();
		void Stop();
	}
}
