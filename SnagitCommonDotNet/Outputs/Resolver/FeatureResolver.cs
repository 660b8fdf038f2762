/*
 * Finds output and import features in a directory on a background task, adds them to the feature
 * provider and announces the outputs and the imports through separate events. The resolver also
 * serves as the provider's app-context source and hands out the output context when asked. Both
 * events are raised on the worker thread, so handlers that touch the UI must marshal to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObsaDex.ExtensibilityFramework;
using ObsaDex.ExtensibilityFramework.Composition;
using ObsaDex.ExtensibilityFramework.Outputs;
using ObsaDex.ExtensibilityFramework.Outputs.Import;

namespace SnagitCommonDotNet.Outputs.Resolver
{
    public class OutputsResolvedEventArgs : EventArgs
    {
        public OutputsResolvedEventArgs(List<ObsaDexOutput> outputs)
        {
            Outputs = outputs;
        }

        public List<ObsaDexOutput> Outputs { get; }
    }

    public class ImportsResolvedEventArgs : EventArgs
    {
        public ImportsResolvedEventArgs(List<ObsaDexImport> imports)
        {
            Imports = imports;
        }

        public List<ObsaDexImport> Imports { get; }
    }

    internal class FeatureResolver : IFeatureResolver, IAppContextProvider
    {
        private readonly IOutputContext _outputContext;
        private readonly IFeatureProvider _featureProvider;
        /// <summary>
        /// Serialises AddFeatures, because each ResolveFeaturesInDirectory call starts its own task
        /// and several scans can finish at once.
        /// </summary>
        private readonly object _featureLock = new object();

        public event EventHandler<OutputsResolvedEventArgs> OutputsResolved;
        public event EventHandler<ImportsResolvedEventArgs> ImportsResolved;

        public FeatureResolver(IOutputContext outputContext, IFeatureProvider featureProvider)
        {
            _outputContext = outputContext;
            _featureProvider = featureProvider;
            // Registers this instance with the provider so that features can ask it for contexts
            // through GetContext.
            _featureProvider.AppContextProvider = this;
        }

        public void ResolveFeaturesInDirectory(string directory)
        {
            // Returns at once without returning the task, so callers learn of results only through
            // the two events.
            Task.Factory.StartNew(() =>
            {
                ResolveFeatures(directory);
            });
        }

        private void ResolveFeatures(string directory)
        {
            // Each scan uses a new MefWrapper and therefore its own composition container, so a
            // scan returns only the features found in its own directory.
            var mefWrapper = new MefWrapper();
            var resolvedFeatures = mefWrapper.ResolveFeaturesInDirectory(directory).ToList();

            lock (_featureLock)
            {
                _featureProvider.AddFeatures(resolvedFeatures);
            }

            // An event fires only when its group is non-empty. A feature that is neither an output
            // nor an import is still added to the provider, but neither event reports it.
            var outputs = resolvedFeatures.OfType<ObsaDexOutput>().ToList();
            if (outputs.Any())
            {
                OutputsResolved?.Invoke(this, new OutputsResolvedEventArgs(outputs));
            }

            var imports = resolvedFeatures.OfType<ObsaDexImport>().ToList();
            if (imports.Any())
            {
                ImportsResolved?.Invoke(this, new ImportsResolvedEventArgs(imports));
            }
        }

        /// <summary>
        /// Only IOutputContext is supported; any other requested type yields default(T), which is
        /// null for interface and class types.
        /// </summary>
        public T GetContext<T>() where T : IAppContext
        {
            if (typeof(T) == typeof(IOutputContext))
                return (T)_outputContext;

            return default(T);
        }
    }
}
