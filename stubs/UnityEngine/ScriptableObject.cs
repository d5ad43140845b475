// Part of the engine stand-in (stubs/UnityEngine): data asset base class.
using System;

namespace UnityEngine
{
	/// <summary>Data object that is not attached to a GameObject.</summary>
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject obj = (ScriptableObject)Activator.CreateInstance(type, true);
			EngineHost.InitSerializedDefaults(obj, obj.GetType(), typeof(ScriptableObject), 0);
			return obj;
		}
	}
}
