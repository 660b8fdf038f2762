/*
 * JSON shape for saved colors: a version, default 1, and the list under "My Colors".
 */
using System.Collections.Generic;
using System.Windows.Media;
using Newtonsoft.Json;

namespace SnagitCommonDotNet.Utilities
{
    public class MyColors
    {
        public float Version { get; set; } = 1f;

        [JsonProperty("My Colors")]
        public List<Color> Colors;
    }
}
