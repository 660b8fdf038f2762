/*
 * Resolves the features in a directory and reports the outputs and imports it finds through two
 * events.
 */
using System;

namespace SnagitCommonDotNet.Outputs.Resolver
{
	public interface IFeatureResolver
	{
		void ResolveFeaturesInDirectory(string directory);
		event EventHandler<OutputsResolvedEventArgs> OutputsResolved;
		event EventHandler<ImportsResolvedEventArgs> ImportsResolved;
	}
}
