// Replacement of the Boomlagoon JSON library, written from the calls the game's code makes.

namespace Boomlagoon.JSON
{
	/// <summary>
	/// Kind of a JSON value.
	/// </summary>
	public enum JSONValueType
	{
		String,
		Number,
		Object,
		Array,
		Boolean,
		Null,
	}
}
