/*
 * A class marked for interop data object generation that carries a single list of strings.
 */
using System.Collections.Generic;
using CodeGeneration;

namespace SnagitCommonDotNet.Outputs
{
    [GenerateInteropDataObject]
    public class StringListContainer
    {
        public List<string> Values { get; set; }
    }
}
