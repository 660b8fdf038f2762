/*
 * Two color replacement modes, Replace and Swap, marked with GenerateInteropDataObject.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.EffectVms
{
    [GenerateInteropDataObject]
    public enum ColorReplacementMode
    {
        Replace,
        Swap
    }
}
