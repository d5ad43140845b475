/*
 * Extension methods that read one typed value from a Boomlagoon JSONObject by key without throwing
 * when the key is missing. Each type has a pair of overloads: the short one passes a default
 * (empty string, zero, false, or a new empty object or array) to the long one. The long one looks
 * the key up with GetValue and returns false with that default when the key is absent. The object,
 * boolean and array readers also return false when the stored value has another type, while the
 * string and number readers take the value as it is.
 */
using System;

namespace Dalmeria.Arrow.Utility.Lib.JSON
{
	public static class JSONTryGetExtensionMethods
	{
		public static bool TryGetString(this Boomlagoon.JSON.JSONObject json, string key, out string result)
		{
			return TryGetString(json, key, out result, string.Empty);
		}
		public static bool TryGetString(this Boomlagoon.JSON.JSONObject json, string key, out string result, string failed_value)
		{
			// A missing key gives a null value. This string reader does not check the value's
			// Type, so a non-string entry still returns true with whatever Str holds.
			Boomlagoon.JSON.JSONValue value = json.GetValue(key);
			if (value == null)
			{
				result = failed_value;
				return false;
			}
			result = value.Str;
			return true;
		}
		public static bool TryGetFloat(this Boomlagoon.JSON.JSONObject json, string key, out float result)
		{
			return json.TryGetFloat(key, out result, 0.0f);
		}
		public static bool TryGetFloat(this Boomlagoon.JSON.JSONObject json, string key, out float result, float failed_value)
		{
			Boomlagoon.JSON.JSONValue value = json.GetValue(key);
			if (value == null)
			{
				result = failed_value;
				return false;
			}
			// The double from Number is narrowed to float, so large or very precise values lose
			// digits. The value's Type is not checked.
			result = (float)value.Number;
			return true;
		}
		public static bool TryGetNumber(this Boomlagoon.JSON.JSONObject json, string key, out double result)
		{
			return json.TryGetNumber(key, out result, 0.0);
		}
		public static bool TryGetNumber(this Boomlagoon.JSON.JSONObject json, string key, out double result, double failed_value)
		{
			Boomlagoon.JSON.JSONValue value = json.GetValue(key);
			if (value == null)
			{
				result = failed_value;
				return false;
			}
			result = value.Number;
			return true;
		}
		public static bool TryGetInt(this Boomlagoon.JSON.JSONObject json, string key, out int result)
		{
			return json.TryGetInt(key, out result, 0);
		}
		public static bool TryGetInt(this Boomlagoon.JSON.JSONObject json, string key, out int result, int failed_value)
		{
			Boomlagoon.JSON.JSONValue value = json.GetValue(key);
			if (value == null)
			{
				result = failed_value;
				return false;
			}
			// When Str is empty the value comes from Number, and the cast truncates toward zero,
			// so 3.9 gives 3. Otherwise Str is parsed, so "42" gives 42, while "4x" or digits
			// beyond the int range return false with failed_value.
			if (String.IsNullOrEmpty(value.Str))
			{
				result = (int)value.Number;
				return true;
			}
			if (!int.TryParse(value.Str, out result))
			{
				result = failed_value;
				return false;
			}
			return true;
		}
		public static bool TryGetLong(this Boomlagoon.JSON.JSONObject json, string key, out long result)
		{
			return json.TryGetLong(key, out result, 0);
		}
		public static bool TryGetLong(this Boomlagoon.JSON.JSONObject json, string key, out long result, long failed_value)
		{
			Boomlagoon.JSON.JSONValue value = json.GetValue(key);
			if (value == null)
			{
				result = failed_value;
				return false;
			}
			// Same rule as TryGetInt but with the 64-bit range: an empty Str means Number is cast,
			// otherwise long.TryParse decides.
			if (String.IsNullOrEmpty(value.Str))
			{
				result = (long)value.Number;
				return true;
			}
			if (!long.TryParse(value.Str, out result))
			{
				result = failed_value;
				return false;
			}
			return true;
		}
		public static bool TryGetObject(this Boomlagoon.JSON.JSONObject json, string key, out Boomlagoon.JSON.JSONObject result)
		{
			// A fresh empty JSONObject is built on every call, so a caller can fill the default
			// without affecting other calls.
			return json.TryGetObject(key, out result, new Boomlagoon.JSON.JSONObject());
		}
		public static bool TryGetObject(this Boomlagoon.JSON.JSONObject json, string key, out Boomlagoon.JSON.JSONObject result, Boomlagoon.JSON.JSONObject failed_value)
		{
			Boomlagoon.JSON.JSONValue value = json.GetValue(key);
			if (value == null)
			{
				result = failed_value;
				return false;
			}
			// A key that holds a non-object, such as a string, fails the same way as a missing
			// key.
			if (value.Type != Boomlagoon.JSON.JSONValueType.Object)
			{
				result = failed_value;
				return false;
			}
			result = value.Obj;
			return true;
		}
		public static bool TryGetBoolean(this Boomlagoon.JSON.JSONObject json, string key, out bool result)
		{
			return json.TryGetBoolean(key, out result, false);
		}
		public static bool TryGetBoolean(this Boomlagoon.JSON.JSONObject json, string key, out bool result, bool failed_value)
		{
			Boomlagoon.JSON.JSONValue value = json.GetValue(key);
			if (value == null)
			{
				result = failed_value;
				return false;
			}
			// Only a real JSON boolean counts, so a string "true" or the number 1 returns false
			// with failed_value.
			if (value.Type != Boomlagoon.JSON.JSONValueType.Boolean)
			{
				result = failed_value;
				return false;
			}
			result = value.Boolean;
			return true;
		}
		public static bool TryGetArray(this Boomlagoon.JSON.JSONObject json, string key, out Boomlagoon.JSON.JSONArray result)
		{
			return json.TryGetArray(key, out result, new Boomlagoon.JSON.JSONArray());
		}
		public static bool TryGetArray(this Boomlagoon.JSON.JSONObject json, string key, out Boomlagoon.JSON.JSONArray result, Boomlagoon.JSON.JSONArray failed_value)
		{
			Boomlagoon.JSON.JSONValue value = json.GetValue(key);
			if (value == null)
			{
				result = failed_value;
				return false;
			}
			// On a type mismatch the caller gets failed_value, which the short overload sets to a
			// new empty JSONArray.
			if (value.Type != Boomlagoon.JSON.JSONValueType.Array)
			{
				result = failed_value;
				return false;
			}
			result = value.Array;
			return true;
		}
	}
}
