/*
 * Runs a one-shot MEF composition over a directory catalog and returns the IFeature exports it
 * found.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using ObsaDex.ExtensibilityFramework;
using ObsaDex.ExtensibilityFramework.Composition;

namespace SnagitCommonDotNet.Outputs.Resolver
{
    internal class MefWrapper
    {
        /// <summary>
        /// ComposeParts fills this field through ImportMany; the null check below covers the case
        /// where it was never set.
        /// </summary>
        [ImportMany(typeof(IFeature))]
        private IEnumerable<IFeature> _features;

        public IEnumerable<IFeature> ResolveFeaturesInDirectory(string directory)
        {
            // The catalog and container are disposed when the method returns, after the features
            // have been read into the field.
            using (var catalog = new SafeDirectoryCatalog(directory))
            using (var container = new CompositionContainer(catalog))
            {
                container.ComposeParts(this);
                return _features ?? new List<IFeature>();
            }
        }
    }
}
