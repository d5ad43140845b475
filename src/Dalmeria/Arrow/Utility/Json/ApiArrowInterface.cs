using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary>
	/// A server message body: read from the JSON object of a reply, written as the JSON object of a
	/// request.
	/// </summary>
	public interface ApiArrowInterface
	{
		void Read(JSONObject json);
		JSONObject ToJSONObject();
	}
}
