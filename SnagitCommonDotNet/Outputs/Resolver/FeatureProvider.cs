using System.Collections.Generic;
using System.Linq;
using ObsaDex.ExtensibilityFramework;
using ObsaDex.ExtensibilityFramework.Composition;
using ObsaDex.ExtensibilityFramework.Outputs;

namespace SnagitCommonDotNet.Outputs.Resolver
{
    /// <summary>
    /// The features resolved so far, from any thread.
    /// </summary>
    internal class FeatureProvider : IFeatureProvider
    {
        private readonly List<IFeature> _features = new List<IFeature>();

        /// <summary>
        /// Where features ask for their context, such as the output context.
        /// </summary>
        public IAppContextProvider AppContextProvider { get; set; }

        /// <summary>Each output is handed the context provider as it is added.</summary>
        public void AddFeatures(IEnumerable<IFeature> features)
        {
            lock (_features)
            {
                _features.AddRange(features);
            }
            foreach (var output in features.OfType<ObsaDexOutput>())
            {
                output.AppContextProvider = AppContextProvider;
            }
        }

        public IEnumerable<T> GetModules<T>()
        {
            lock (_features)
            {
                return _features.OfType<T>().ToList();
            }
        }
    }
}
