using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Lib.JSON
{
	/// <summary>
	/// A master-data record that fills itself from a JSON object and writes itself back.
	/// FromJSONObject returns the filled record (records are structs).
	/// </summary>
	public interface ISerializableJSONObject<T>
	{
		T FromJSONObject(JSONObject jobj);
		JSONObject ToJSONObject();
	}
}
