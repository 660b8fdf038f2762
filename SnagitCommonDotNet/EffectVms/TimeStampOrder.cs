/*
 * Orders the time and date parts of a stamp, or keeps just one of them.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.EffectVms
{
	[GenerateInteropDataObject]
	public enum TimeStampOrder
	{
		TimeThenDate,
		TimeOnly,
		DateThenTime,
		DateOnly
	}
}
