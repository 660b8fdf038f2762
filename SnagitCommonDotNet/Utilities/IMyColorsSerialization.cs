/*
 * Converts MyColors to a JSON string and back.
 */
namespace SnagitCommonDotNet.Utilities
{
	public interface IMyColorsSerialization
	{
		string Serialize(MyColors myColors);
		MyColors Deserialize(string json);
	}
}
