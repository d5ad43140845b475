// Part of the engine stand-in (stubs/UnityEngine): Android Java bridge. There is no Java VM here: calls do nothing and return default.
namespace UnityEngine
{
	/// <summary>A Java object handle; every call does nothing and returns default (a blank handle where a
	/// Java object is asked for, so call chains don't break).</summary>
	public class AndroidJavaObject : System.IDisposable
	{
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public void Call(string methodName, params object[] args)
		{
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return blank<ReturnType>(methodName);
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return blank<ReturnType>(methodName);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return blank<FieldType>(fieldName);
		}

		private static T blank<T>(string name)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject(name);
			}
			return default(T);
		}

		public void Dispose()
		{
		}
	}

	/// <summary>A Java class handle; see AndroidJavaObject.</summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	public delegate void AndroidJavaRunnable();
}
