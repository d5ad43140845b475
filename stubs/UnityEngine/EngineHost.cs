// Part of the engine stand-in (stubs/UnityEngine): the host-facing world (frames, scenes, touches, settings) and the object lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

namespace UnityEngine
{
	/// <summary>
	/// Not Unity API: what a host program (or a test) uses to run the engine's part. One global world:
	/// scene objects, their components, coroutines, the scene table, touches and time.
	/// </summary>
	public static class EngineHost
	{
		/// <summary>
		/// Past this many nested levels, fields of serializable structs and classes get no
		/// defaults, and script fields are not copied into clones. Unity's serializer goes to ten
		/// levels.
		/// </summary>
		private const int c_maxDepth = 7;
		private const BindingFlags c_declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		private static readonly List<Component> s_components = new List<Component>();
		private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly List<Object> s_destroyQueue = new List<Object>();
		private static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<Type, Callbacks> s_callbacks = new Dictionary<Type, Callbacks>();
		private static readonly Dictionary<Type, PropertyInfo> s_isDone = new Dictionary<Type, PropertyInfo>();
		private static string s_pendingScene;
		private static bool s_inEndPhase;
		private static Touch[] s_touches = new Touch[0];
		private static int s_tapStage;
		private static Vector2 s_tapPosition;
		private static KeyCode? s_keyPressed;
		private static KeyCode? s_keyUp;

		/// <summary>When set, WWW/UnityWebRequest send every request to this scheme, host and port.</summary>
		public static string ServerUrl { get; set; }

		/// <summary>Application.persistentDataPath.</summary>
		public static string PersistentDataPath { get; set; }

		/// <summary>The folder Resources.Load reads.</summary>
		public static string ResourcesPath { get; set; }

		/// <summary>Where Debug.Log/LogWarning/LogError lines go (null = dropped).</summary>
		public static Action<string> LogHandler { get; set; }

		/// <summary>URLs given to Application.OpenURL.</summary>
		public static List<string> OpenedUrls { get; private set; }

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; set; }

		/// <summary>Name of the last scene loaded.</summary>
		public static string ActiveScene { get; private set; }

		/// <summary>What Input.touches reports.</summary>
		public static Touch[] Touches
		{
			get { return s_touches; }
		}

		static EngineHost()
		{
			PersistentDataPath = Path.Combine(Path.GetTempPath(), "ArrowPersistentData");
			ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
			OpenedUrls = new List<string>();
		}

		/// <summary>Destroys every scene object at once (no callbacks) and clears coroutines, scenes, touches and time.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects)
			{
				go.m_destroyed = true;
				foreach (Component component in go.m_components)
				{
					component.m_destroyed = true;
				}
			}
			s_objects.Clear();
			s_components.Clear();
			s_coroutines.Clear();
			s_destroyQueue.Clear();
			s_scenes.Clear();
			s_pendingScene = null;
			ActiveScene = null;
			s_touches = new Touch[0];
			s_tapStage = 0;
			s_keyPressed = null;
			s_keyUp = null;
			Time.s_frameCount = 0;
			OpenedUrls.Clear();
			QuitRequested = false;
		}

		// ---- frames ----

		/// <summary>
		/// One frame: pending scene load, Start of new components, Update, coroutines, LateUpdate,
		/// end-of-frame coroutines, queued destroys, then time advances by 1/30 s.
		/// </summary>
		public static void RunFrame()
		{
			advanceTap();
			s_keyUp = s_keyPressed;
			s_keyPressed = null;
			if (s_pendingScene != null)
			{
				loadPendingScene();
			}
			Component[] components = s_components.ToArray();
			foreach (Component component in components)
			{
				if (!component.m_started && canRun(component))
				{
					component.m_started = true;
					Callbacks callbacks = getCallbacks(component.GetType());
					if (callbacks.Start != null)
					{
						IEnumerator routine = invoke(component, callbacks.Start, null) as IEnumerator;
						MonoBehaviour behaviour = component as MonoBehaviour;
						if (routine != null && behaviour != null)
						{
							StartCoroutine(behaviour, routine);
						}
					}
				}
			}
			foreach (Component component in components)
			{
				if (component.m_started && canRun(component))
				{
					// Per frame only Update and LateUpdate run, plus Start once. FixedUpdate,
					// OnGUI and the other Unity messages that have no entry in Callbacks are never
					// called here.
					call(component, getCallbacks(component.GetType()).Update);
				}
			}
			tickCoroutines(false);
			foreach (Component component in components)
			{
				if (component.m_started && canRun(component))
				{
					call(component, getCallbacks(component.GetType()).LateUpdate);
				}
			}
			s_inEndPhase = true;
			tickCoroutines(true);
			s_inEndPhase = false;
			while (s_destroyQueue.Count > 0)
			{
				Object[] queued = s_destroyQueue.ToArray();
				s_destroyQueue.Clear();
				foreach (Object obj in queued)
				{
					DestroyNow(obj);
				}
			}
			s_objects.RemoveAll(go => go.m_destroyed);
			s_components.RemoveAll(c => c.m_destroyed);
			Time.s_frameCount++;
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++)
			{
				RunFrame();
			}
		}

		/// <summary>Runs frames until done() is true (true) or maxFrames have run (false); waits a little while a request is in flight.</summary>
		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done())
				{
					return true;
				}
				RunFrame();
				if (HttpTransfer.AnyInFlight)
				{
					Thread.Sleep(2);
				}
			}
			return done();
		}

		private static bool canRun(Component component)
		{
			if (component.m_destroyed || !component.m_awoken)
			{
				return false;
			}
			Behaviour behaviour = component as Behaviour;
			return (behaviour == null || behaviour.m_enabled) && component.m_gameObject.activeInHierarchy;
		}

		// ---- scenes ----

		/// <summary>Adds a scene to the table: build() makes what the scene file would hold. A load destroys every root not kept by DontDestroyOnLoad or HideFlags.DontSave.</summary>
		public static void RegisterScene(string name, Action build)
		{
			s_scenes[name] = build;
		}

		internal static void RequestSceneLoad(string name)
		{
			// An unknown scene name throws here; Unity logs an error instead and loads nothing.
			if (name == null || !s_scenes.ContainsKey(name))
			{
				throw new ArgumentException("Scene '" + name + "' is not in the scene table (EngineHost.RegisterScene).");
			}
			s_pendingScene = name;
		}

		private static void loadPendingScene()
		{
			string name = s_pendingScene;
			s_pendingScene = null;
			foreach (GameObject root in GetRootObjects())
			{
				if (!root.m_dontDestroyOnLoad && (root.hideFlags & HideFlags.DontSave) != HideFlags.DontSave)
				{
					DestroyNow(root);
				}
			}
			ActiveScene = name;
			// Components on active objects wake as build() adds them. So Awake on an early object
			// runs before later objects of the scene exist, while Unity calls Awake only after the
			// whole scene is loaded.
			s_scenes[name]();
		}

		/// <summary>Scene objects that have no parent.</summary>
		public static IEnumerable<GameObject> GetRootObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in s_objects)
			{
				if (!go.m_destroyed && go.m_transform.m_parent == null)
				{
					roots.Add(go);
				}
			}
			return roots;
		}

		// ---- touches and pause ----

		/// <summary>What Input.touches reports until changed.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			s_touches = touches ?? new Touch[0];
			s_tapStage = 0;
		}

		/// <summary>A tap: Began on the next frame, Ended on the one after, then no touch.</summary>
		public static void Tap(float x, float y)
		{
			s_tapPosition = new Vector2(x, y);
			s_tapStage = 1;
		}

		/// <summary>A key press (the device back key is Escape): Input.GetKeyUp reports it on the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			s_keyPressed = key;
		}

		/// <summary>The key released in this frame, if any.</summary>
		public static KeyCode? KeyUp
		{
			get { return s_keyUp; }
		}

		private static void advanceTap()
		{
			if (s_tapStage == 0)
			{
				return;
			}
			if (s_tapStage == 3)
			{
				s_touches = new Touch[0];
				s_tapStage = 0;
				return;
			}
			Touch touch = new Touch();
			touch.fingerId = 0;
			touch.position = s_tapPosition;
			touch.tapCount = 1;
			touch.phase = s_tapStage == 1 ? TouchPhase.Began : TouchPhase.Ended;
			s_touches = new Touch[] { touch };
			s_tapStage++;
		}

		/// <summary>Sends OnApplicationPause(paused) to the components of active objects.</summary>
		public static void SetPause(bool paused)
		{
			foreach (Component component in s_components.ToArray())
			{
				if (!component.m_destroyed && component.m_awoken && component.m_gameObject.activeInHierarchy)
				{
					MethodInfo method = getCallbacks(component.GetType()).OnApplicationPause;
					if (method != null)
					{
						invoke(component, method, new object[] { paused });
					}
				}
			}
		}

		// ---- lifecycle ----

		private sealed class Callbacks
		{
			public MethodInfo Awake;
			public MethodInfo OnEnable;
			public MethodInfo Start;
			public MethodInfo Update;
			public MethodInfo LateUpdate;
			public MethodInfo OnDisable;
			public MethodInfo OnDestroy;
			public MethodInfo OnApplicationPause;
		}

		private static Callbacks getCallbacks(Type type)
		{
			Callbacks callbacks;
			if (!s_callbacks.TryGetValue(type, out callbacks))
			{
				callbacks = new Callbacks();
				callbacks.Awake = findMethod(type, "Awake", 0);
				callbacks.OnEnable = findMethod(type, "OnEnable", 0);
				callbacks.Start = findMethod(type, "Start", 0);
				callbacks.Update = findMethod(type, "Update", 0);
				callbacks.LateUpdate = findMethod(type, "LateUpdate", 0);
				callbacks.OnDisable = findMethod(type, "OnDisable", 0);
				callbacks.OnDestroy = findMethod(type, "OnDestroy", 0);
				callbacks.OnApplicationPause = findMethod(type, "OnApplicationPause", 1);
				s_callbacks[type] = callbacks;
			}
			return callbacks;
		}

		/// <summary>The most derived instance method of that name and parameter count (any access).</summary>
		private static MethodInfo findMethod(Type type, string name, int parameterCount)
		{
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(c_declared))
				{
					if (method.Name == name && method.GetParameters().Length == parameterCount)
					{
						return method;
					}
				}
			}
			return null;
		}

		private static void call(Component component, MethodInfo method)
		{
			if (method != null)
			{
				invoke(component, method, null);
			}
		}

		/// <summary>Calls a script method; an exception is logged (as the engine does) and the frame goes on.</summary>
		private static object invoke(object target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				logException(e.InnerException ?? e);
				return null;
			}
		}

		private static void logException(Exception e)
		{
			Debug.LogError(e.ToString());
		}

		/// <summary>Awake (once), then OnEnable when enabled, on an active scene object.</summary>
		private static void wake(Component component)
		{
			if (component.m_destroyed)
			{
				return;
			}
			Callbacks callbacks = getCallbacks(component.GetType());
			if (!component.m_awoken)
			{
				component.m_awoken = true;
				call(component, callbacks.Awake);
			}
			Behaviour behaviour = component as Behaviour;
			if ((behaviour == null || behaviour.m_enabled) && !component.m_enableCalled && !component.m_destroyed && component.m_gameObject.activeInHierarchy)
			{
				component.m_enableCalled = true;
				call(component, callbacks.OnEnable);
			}
		}

		private static void disable(Component component)
		{
			if (component.m_enableCalled)
			{
				component.m_enableCalled = false;
				call(component, getCallbacks(component.GetType()).OnDisable);
			}
		}

		/// <summary>The object's hierarchy became active (Awake/OnEnable) or inactive (OnDisable, coroutines stop).</summary>
		internal static void OnActiveChanged(GameObject go, bool active)
		{
			if (go.m_asset)
			{
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			collectTree(go, tree, true);
			foreach (GameObject member in tree)
			{
				foreach (Component component in member.m_components.ToArray())
				{
					if (component is Transform)
					{
						continue;
					}
					if (active)
					{
						if (member.activeInHierarchy)
						{
							wake(component);
						}
					}
					else
					{
						disable(component);
						MonoBehaviour behaviour = component as MonoBehaviour;
						if (behaviour != null)
						{
							stopCoroutines(behaviour, null, true);
						}
					}
				}
			}
		}

		internal static void OnEnabledChanged(Behaviour behaviour)
		{
			GameObject go = behaviour.m_gameObject;
			if (go == null || go.m_asset || behaviour.m_destroyed || !behaviour.m_awoken || !go.activeInHierarchy)
			{
				return;
			}
			if (behaviour.m_enabled)
			{
				wake(behaviour);
			}
			else
			{
				disable(behaviour);
			}
		}

		private static void collectTree(GameObject go, List<GameObject> tree, bool activeOnly)
		{
			tree.Add(go);
			foreach (Transform child in go.m_transform.m_children.ToArray())
			{
				if (!activeOnly || child.m_gameObject.m_activeSelf)
				{
					collectTree(child.m_gameObject, tree, activeOnly);
				}
			}
		}

		// ---- components ----

		/// <summary>Adds a component: its [RequireComponent]s first, Unity's defaults for serialized fields, then Awake/OnEnable.</summary>
		internal static Component AddComponent(GameObject go, Type type, bool placeholder)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: " + type + " is not a component that can be added.");
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(type))
			{
				return replaceTransform(go, type);
			}
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type required in new Type[] { require.m_Type0, require.m_Type1, require.m_Type2 })
				{
					if (required != null && go.FindComponent(required) == null)
					{
						AddComponent(go, required, placeholder);
					}
				}
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.m_gameObject = go;
			go.m_components.Add(component);
			InitSerializedDefaults(component, type, typeof(Component), 0);
			if (placeholder)
			{
				fillPlaceholderFields(go, component);
			}
			if (!go.m_asset)
			{
				s_components.Add(component);
				if (go.activeInHierarchy)
				{
					wake(component);
				}
			}
			return component;
		}

		/// <summary>A RectTransform takes the place of the object's Transform (parent, children and position kept).</summary>
		private static Transform replaceTransform(GameObject go, Type type)
		{
			Transform old = go.m_transform;
			if (type.IsInstanceOfType(old))
			{
				return old;
			}
			Transform transform = (Transform)Activator.CreateInstance(type, true);
			transform.m_gameObject = go;
			transform.m_localPosition = old.m_localPosition;
			transform.m_localRotation = old.m_localRotation;
			transform.m_localScale = old.m_localScale;
			transform.m_parent = old.m_parent;
			if (old.m_parent != null)
			{
				List<Transform> siblings = old.m_parent.m_children;
				siblings[siblings.IndexOf(old)] = transform;
			}
			foreach (Transform child in old.m_children)
			{
				child.m_parent = transform;
				transform.m_children.Add(child);
			}
			old.m_children.Clear();
			old.m_destroyed = true;
			go.m_components[0] = transform;
			go.m_transform = transform;
			return transform;
		}

		/// <summary>GetComponent on a placeholder object: adds the type when it can be added.</summary>
		internal static Component AddPlaceholderComponent(GameObject go, Type type)
		{
			// Unity's GetComponent never adds anything and gives null for a missing type. Here
			// only an abstract, interface or non-component type gives null.
			if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type))
			{
				return null;
			}
			return AddComponent(go, type, true);
		}

		/// <summary>A blank child (itself a placeholder) of a placeholder object.</summary>
		internal static GameObject CreatePlaceholderChild(GameObject parent, string name)
		{
			GameObject child = new GameObject(name, parent.m_asset, typeof(RectTransform));
			child.m_placeholder = true;
			child.m_transform.SetParent(parent.m_transform, false);
			return child;
		}

		/// <summary>Serialized GameObject/Component fields of a component added to a placeholder get named blank children.</summary>
		private static void fillPlaceholderFields(GameObject go, Component component)
		{
			if (filledAbove(go.m_transform.m_parent, component.GetType()))
			{
				return;
			}
			foreach (FieldInfo field in serializedFields(component.GetType(), typeof(Component)))
			{
				Type type = field.FieldType;
				bool isGameObject = type == typeof(GameObject);
				if (!isGameObject && (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract))
				{
					continue;
				}
				if ((Object)field.GetValue(component) != null)
				{
					continue;
				}
				Transform child = null;
				foreach (Transform existing in go.m_transform.m_children)
				{
					if (existing.name == field.Name)
					{
						child = existing;
						break;
					}
				}
				GameObject childObject = child != null ? child.m_gameObject : CreatePlaceholderChild(go, field.Name);
				field.SetValue(component, isGameObject ? (object)childObject : childObject.GetComponent(type));
			}
		}

		/// <summary>Whether a placeholder parent carries a component of that type (its parts again would repeat without end).</summary>
		private static bool filledAbove(Transform parent, Type type)
		{
			for (Transform t = parent; t != null && t.m_gameObject.m_placeholder; t = t.m_parent)
			{
				foreach (Component other in t.m_gameObject.m_components)
				{
					if (other.GetType() == type)
					{
						return true;
					}
				}
			}
			return false;
		}

		private static bool isSerialized(FieldInfo field)
		{
			if (field.IsStatic || field.IsLiteral || field.IsInitOnly || field.IsNotSerialized)
			{
				return false;
			}
			return field.IsPublic || field.IsDefined(typeof(SerializeField), false);
		}

		private static List<FieldInfo> serializedFields(Type type, Type stop)
		{
			List<FieldInfo> fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(c_declared))
				{
					if (isSerialized(field))
					{
						fields.Add(field);
					}
				}
			}
			return fields;
		}

		private static bool isUnityEvent(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				if (t.Name == "UnityEventBase" && t.Namespace == "UnityEngine.Events")
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>A class the engine would serialize inline: [Serializable], not an engine object, not a .NET type.</summary>
		private static bool isSerializableClass(Type type)
		{
			return type.IsClass && !type.IsAbstract && type.IsSerializable && !typeof(Object).IsAssignableFrom(type)
				&& type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type);
		}

		private static object createInstance(Type type)
		{
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				return Activator.CreateInstance(type, true);
			}
			return RuntimeHelpers.GetUninitializedObject(type);
		}

		/// <summary>Unity's defaults for null serialized fields: "" strings, empty arrays/lists, constructed [Serializable] classes and UnityEvents, within [Serializable] structs too.</summary>
		internal static void InitSerializedDefaults(object target, Type type, Type stop, int depth)
		{
			foreach (FieldInfo field in serializedFields(type, stop))
			{
				Type fieldType = field.FieldType;
				if (depth < c_maxDepth && fieldType.IsValueType && !fieldType.IsPrimitive && !fieldType.IsEnum && fieldType.IsSerializable
					&& fieldType.Assembly != typeof(object).Assembly && fieldType.Assembly != typeof(Object).Assembly)
				{
					object inner = field.GetValue(target);
					InitSerializedDefaults(inner, fieldType, typeof(object), depth + 1);
					field.SetValue(target, inner);
					continue;
				}
				if (field.GetValue(target) != null)
				{
					continue;
				}
				object value = null;
				if (fieldType == typeof(string))
				{
					value = "";
				}
				else if (fieldType.IsArray && fieldType.GetArrayRank() == 1)
				{
					value = Array.CreateInstance(fieldType.GetElementType(), 0);
				}
				else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
				{
					value = Activator.CreateInstance(fieldType);
				}
				else if (isUnityEvent(fieldType) && !fieldType.IsAbstract)
				{
					value = createInstance(fieldType);
				}
				else if (depth < c_maxDepth && isSerializableClass(fieldType))
				{
					value = createInstance(fieldType);
					InitSerializedDefaults(value, fieldType, typeof(object), depth + 1);
				}
				if (value != null)
				{
					field.SetValue(target, value);
				}
			}
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object obj)
		{
			if (obj != null && !s_destroyQueue.Contains(obj))
			{
				s_destroyQueue.Add(obj);
			}
		}

		/// <summary>Destroys now: OnDisable, then OnDestroy (for awoken components), for the whole tree.</summary>
		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null)
			{
				destroyGameObject(go);
			}
			else if (component != null)
			{
				if (component is Transform)
				{
					Debug.LogError("Destroying the Transform of a GameObject is not allowed.");
					return;
				}
				disable(component);
				if (component.m_awoken)
				{
					call(component, getCallbacks(component.GetType()).OnDestroy);
				}
				finishDestroy(component);
				if (component.m_gameObject != null)
				{
					component.m_gameObject.m_components.Remove(component);
				}
			}
			else
			{
				obj.m_destroyed = true;
			}
		}

		private static void destroyGameObject(GameObject go)
		{
			List<GameObject> tree = new List<GameObject>();
			collectTree(go, tree, false);
			foreach (GameObject member in tree)
			{
				foreach (Component component in member.m_components.ToArray())
				{
					disable(component);
				}
			}
			foreach (GameObject member in tree)
			{
				foreach (Component component in member.m_components.ToArray())
				{
					if (component.m_awoken && !component.m_destroyed)
					{
						call(component, getCallbacks(component.GetType()).OnDestroy);
					}
				}
			}
			if (go.m_transform.m_parent != null)
			{
				go.m_transform.m_parent.m_children.Remove(go.m_transform);
				go.m_transform.m_parent = null;
			}
			foreach (GameObject member in tree)
			{
				member.m_destroyed = true;
				foreach (Component component in member.m_components)
				{
					finishDestroy(component);
				}
			}
		}

		private static void finishDestroy(Component component)
		{
			component.m_destroyed = true;
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				stopCoroutines(behaviour, null, true);
			}
		}

		// ---- Instantiate ----

		/// <summary>
		/// Clones a GameObject tree with its components and their serialized field values (references into the
		/// tree point at the clones), then wakes the active clones. Other objects (assets) are copied as they are.
		/// </summary>
		internal static Object Clone(Object original)
		{
			GameObject go = original as GameObject;
			Component component = original as Component;
			if (go == null && component == null)
			{
				// MemberwiseClone copies fields shallowly, so lists, arrays and nested class
				// instances are shared with the original. Unity's Instantiate gives the copy its
				// own serialized data.
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = go ?? component.m_gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject root = cloneTree(source, null, map, sources);
			root.name = source.name + "(Clone)";
			if (source.m_transform.m_parent != null)
			{
				root.m_transform.m_localPosition = source.m_transform.position;
				root.m_transform.m_localRotation = source.m_transform.rotation;
			}
			foreach (Component from in sources)
			{
				Component to = (Component)map[from];
				Behaviour behaviour = from as Behaviour;
				if (behaviour != null)
				{
					((Behaviour)to).m_enabled = behaviour.m_enabled;
				}
				copyFields(from, to, map, 0);
			}
			if (root.activeInHierarchy)
			{
				OnActiveChanged(root, true);
			}
			return go != null ? (Object)root : map[component];
		}

		private static GameObject cloneTree(GameObject source, GameObject parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			Transform from = source.m_transform;
			GameObject clone = new GameObject(source.name, false, from.GetType());
			clone.m_activeSelf = source.m_activeSelf;
			clone.layer = source.layer;
			clone.hideFlags = source.hideFlags;
			clone.m_placeholder = source.m_placeholder;
			Transform to = clone.m_transform;
			to.m_localPosition = from.m_localPosition;
			to.m_localRotation = from.m_localRotation;
			to.m_localScale = from.m_localScale;
			RectTransform rect = from as RectTransform;
			if (rect != null)
			{
				((RectTransform)to).CopyRectFrom(rect);
			}
			if (parent != null)
			{
				to.m_parent = parent.m_transform;
				parent.m_transform.m_children.Add(to);
			}
			map[source] = clone;
			map[from] = to;
			foreach (Component component in source.m_components)
			{
				if (component == from || component.m_destroyed)
				{
					continue;
				}
				Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
				copy.m_gameObject = clone;
				clone.m_components.Add(copy);
				s_components.Add(copy);
				map[component] = copy;
				sources.Add(component);
			}
			foreach (Transform child in from.m_children)
			{
				cloneTree(child.m_gameObject, clone, map, sources);
			}
			return clone;
		}

		private static bool isCoreType(Type type)
		{
			return type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)
				|| type == typeof(Transform) || type == typeof(RectTransform) || type == typeof(GameObject) || type == typeof(ScriptableObject);
		}

		/// <summary>Copies the serialized fields (every field of engine types) from one object to another.</summary>
		private static void copyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object) && !isCoreType(t); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo field in t.GetFields(c_declared))
				{
					if (field.IsLiteral || (!engine && !isSerialized(field)))
					{
						continue;
					}
					object value;
					if (copyValue(field.GetValue(from), map, engine, depth, out value))
					{
						field.SetValue(to, value);
					}
				}
			}
		}

		/// <summary>The value for the clone: objects remapped, lists/arrays/[Serializable] classes copied; false = not serialized.</summary>
		private static bool copyValue(object value, Dictionary<Object, Object> map, bool engine, int depth, out object result)
		{
			result = value;
			if (value == null)
			{
				return true;
			}
			Object obj = value as Object;
			if (obj != null || value is Object)
			{
				Object mapped;
				if (map.TryGetValue((Object)value, out mapped))
				{
					result = mapped;
				}
				return true;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || value is decimal)
			{
				return true;
			}
			if (value is Delegate)
			{
				return engine;
			}
			if (isUnityEvent(type))
			{
				// A UnityEvent reaches the clone with no listeners; Unity copies its persistent
				// listeners set in the inspector.
				result = createInstance(type);
				return true;
			}
			if (depth >= c_maxDepth)
			{
				return engine;
			}
			Array array = value as Array;
			if (array != null)
			{
				if (array.Rank != 1)
				{
					return engine;
				}
				Array arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object item;
					arrayCopy.SetValue(copyValue(array.GetValue(i), map, engine, depth + 1, out item) ? item : array.GetValue(i), i);
				}
				result = arrayCopy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList listCopy = (IList)Activator.CreateInstance(type);
				foreach (object element in (IList)value)
				{
					object item;
					listCopy.Add(copyValue(element, map, engine, depth + 1, out item) ? item : element);
				}
				result = listCopy;
				return true;
			}
			if (type.IsValueType)
			{
				if (type.Assembly == typeof(object).Assembly || type.Assembly == typeof(Object).Assembly || !type.IsSerializable)
				{
					return true;
				}
				object structCopy = RuntimeHelpers.GetUninitializedObject(type);
				copyFields(value, structCopy, map, depth + 1);
				result = structCopy;
				return true;
			}
			if (isSerializableClass(type))
			{
				object copy = createInstance(type);
				copyFields(value, copy, map, depth + 1);
				result = copy;
				return true;
			}
			if (engine)
			{
				IDictionary dictionary = value as IDictionary;
				if (dictionary != null && type.GetConstructor(Type.EmptyTypes) != null)
				{
					IDictionary dictionaryCopy = (IDictionary)Activator.CreateInstance(type);
					foreach (DictionaryEntry entry in dictionary)
					{
						dictionaryCopy[entry.Key] = entry.Value;
					}
					result = dictionaryCopy;
				}
				return true;
			}
			return false;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null.");
				return null;
			}
			if (owner.m_destroyed || owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine();
			coroutine.m_owner = owner;
			coroutine.m_routine = routine;
			coroutine.m_stack.Push(routine);
			s_coroutines.Add(coroutine);
			step(coroutine);
			return coroutine;
		}

		/// <summary>Stops the owner's coroutines: all, or the one given by handle or by routine.</summary>
		internal static void StopCoroutines(MonoBehaviour owner, Coroutine coroutine, IEnumerator routine)
		{
			if (coroutine == null && routine == null)
			{
				return;
			}
			foreach (Coroutine running in s_coroutines)
			{
				if (running.m_owner == owner && (running == coroutine || (routine != null && running.m_routine == routine)))
				{
					finish(running);
				}
			}
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			stopCoroutines(owner, null, true);
		}

		private static void stopCoroutines(MonoBehaviour owner, Coroutine coroutine, bool all)
		{
			foreach (Coroutine running in s_coroutines)
			{
				if (ReferenceEquals(running.m_owner, owner) && (all || running == coroutine))
				{
					finish(running);
				}
			}
		}

		private static void finish(Coroutine coroutine)
		{
			coroutine.m_done = true;
			coroutine.m_stack.Clear();
			coroutine.m_wait = null;
		}

		/// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
		private static void step(Coroutine coroutine)
		{
			while (!coroutine.m_done)
			{
				if (coroutine.m_stack.Count == 0)
				{
					finish(coroutine);
					return;
				}
				IEnumerator top = coroutine.m_stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					logException(e);
					finish(coroutine);
					return;
				}
				if (coroutine.m_done)
				{
					return;
				}
				if (!moved)
				{
					coroutine.m_stack.Pop();
					continue;
				}
				object current = top.Current;
				CustomYieldInstruction custom = current as CustomYieldInstruction;
				if (custom != null)
				{
					if (!custom.keepWaiting)
					{
						continue;
					}
				}
				else if (current is IEnumerator)
				{
					coroutine.m_stack.Push((IEnumerator)current);
					continue;
				}
				coroutine.m_wait = current;
				coroutine.m_waitFrame = Time.s_frameCount;
				coroutine.m_waitInEndPhase = s_inEndPhase;
				WaitForSeconds seconds = current as WaitForSeconds;
				if (seconds != null)
				{
					coroutine.m_resumeTime = Time.time + seconds.m_seconds;
				}
				return;
			}
		}

		private static bool ready(Coroutine coroutine, bool endPhase)
		{
			object wait = coroutine.m_wait;
			if (wait is WaitForEndOfFrame)
			{
				return endPhase && (coroutine.m_waitFrame < Time.s_frameCount || !coroutine.m_waitInEndPhase);
			}
			if (endPhase || coroutine.m_waitFrame >= Time.s_frameCount)
			{
				return false;
			}
			if (wait is WaitForSeconds)
			{
				return Time.time >= coroutine.m_resumeTime;
			}
			Coroutine other = wait as Coroutine;
			if (other != null)
			{
				return other.m_done;
			}
			CustomYieldInstruction custom = wait as CustomYieldInstruction;
			if (custom != null)
			{
				return !custom.keepWaiting;
			}
			if (wait is YieldInstruction)
			{
				PropertyInfo isDone = isDoneProperty(wait.GetType());
				return isDone == null || (bool)isDone.GetValue(wait, null);
			}
			return true;
		}

		private static PropertyInfo isDoneProperty(Type type)
		{
			PropertyInfo property;
			if (!s_isDone.TryGetValue(type, out property))
			{
				property = type.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public);
				if (property != null && property.PropertyType != typeof(bool))
				{
					property = null;
				}
				s_isDone[type] = property;
			}
			return property;
		}

		private static void tickCoroutines(bool endPhase)
		{
			foreach (Coroutine coroutine in s_coroutines.ToArray())
			{
				if (coroutine.m_done)
				{
					continue;
				}
				MonoBehaviour owner = coroutine.m_owner;
				if (owner.m_destroyed || !owner.m_gameObject.activeInHierarchy)
				{
					finish(coroutine);
					continue;
				}
				bool isReady;
				try
				{
					isReady = ready(coroutine, endPhase);
				}
				catch (Exception e)
				{
					logException(e);
					finish(coroutine);
					continue;
				}
				if (isReady)
				{
					step(coroutine);
				}
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		// ---- SendMessage ----

		/// <summary>Calls methodName (no parameter, or one taking value) on every component of an active object.</summary>
		internal static void SendMessage(GameObject go, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
			{
				foreach (Component component in go.m_components.ToArray())
				{
					MethodInfo method = findMessageMethod(component.GetType(), methodName, value);
					if (method != null && !component.m_destroyed)
					{
						received = true;
						invoke(component, method, method.GetParameters().Length == 0 ? null : new object[] { value });
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		private static MethodInfo findMessageMethod(Type type, string name, object value)
		{
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(c_declared))
				{
					if (method.Name != name)
					{
						continue;
					}
					ParameterInfo[] parameters = method.GetParameters();
					if (parameters.Length == 0 || (parameters.Length == 1 && (value == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(value))))
					{
						return method;
					}
				}
			}
			return null;
		}
	}
}
