// Replacement of the Boomlagoon JSON library, written from the calls the game's code makes.

namespace Boomlagoon.JSON
{
	/// <summary>
	/// Kind of a JSON value. OBJECT and ARRAY are the upper-case spellings some callers use.
	/// </summary>
	public enum JSONValueType
	{
		String,
		Number,
		Object,
		Array,
		Boolean,
		Null,
		OBJECT = Object,
		ARRAY = Array,
	}
}
