// The program's start: it does the engine's part and nothing more. It points requests at the game server
// stand-in, sets the data folder, fills the scene table, loads the first scene and runs frames, then reads
// commands (stdin or --script FILE), one a line, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using GameServer;
using UnityEngine;
using UnityEngine.UI;

namespace Arrow.Host
{
	public static class Program
	{
		private const string FIRST_SCENE = "Splash";
		private const string USAGE =
			"usage: dotnet run --project host -- [--server URL] [--server-data DIR] [--data DIR] [--script FILE] [--frames N] [--scene NAME]\n" +
			"commands: frames N | ui | click PATH | call PATH Component.Method [args] | type PATH TEXT | touch X Y |\n" +
			"          key back | scene NAME | open PREFAB-PATH Component | quit";

		private static int s_frame;
		private static string s_scene = string.Empty;
		private static int s_opened_urls;

		public static int Main(string[] args)
		{
			string server_url = null;
			string server_data = null;
			string data = Path.Combine(Path.GetTempPath(), "arrow-host");
			string script = null;
			int max_frames = 3000;
			string first_scene = FIRST_SCENE;
			for (int i = 0; i < args.Length; i++)
			{
				string value = i + 1 < args.Length ? args[i + 1] : null;
				switch (args[i])
				{
				case "--server": server_url = value; break;
				case "--server-data": server_data = value; break;
				case "--data": data = value; break;
				case "--script": script = value; break;
				case "--frames": max_frames = value != null ? int.Parse(value) : 0; break;
				case "--scene": first_scene = value; break;
				default:
					Console.WriteLine(USAGE);
					return 2;
				}
				if (value == null)
				{
					Console.WriteLine(USAGE);
					return 2;
				}
				i++;
			}

			GameServerStandIn server = null;
			if (server_url == null)
			{
				server = new GameServerStandIn();
				server.Start(server_data);
				server_url = server.Url;
				Console.WriteLine("game server stand-in at " + server.Url + " (data " + server.DataDir + ")");
			}
			Directory.CreateDirectory(data);
			EngineHost.ServerUrl = server_url;
			EngineHost.PersistentDataPath = Path.GetFullPath(data);
			EngineHost.LogHandler = delegate(string line) { Console.WriteLine("[log] " + line); };
			Scenes.Register();

			// no script and nothing on stdin: boot and run until the Title scene shows
			TextReader input = script != null ? File.OpenText(script) : Console.In;
			bool boot = script == null && (!Console.IsInputRedirected || Console.In.Peek() < 0);
			UnityEngine.SceneManagement.SceneManager.LoadScene(first_scene);
			frames(1);
			if (boot)
			{
				runUntilTitle(max_frames);
			}

			string command_line;
			while (!EngineHost.QuitRequested && (command_line = input.ReadLine()) != null)
			{
				if (!command(command_line.Trim()))
				{
					break;
				}
			}
			if (server != null)
			{
				server.Stop();
			}
			return 0;
		}

		/// <summary>
		/// Runs frames until the Title scene shows (or max_frames), printing the screen at each scene change
		/// and the lines that change (+ shown, - gone) between.
		/// </summary>
		private static void runUntilTitle(int max_frames)
		{
			string last = screen();
			for (int i = 0; i < max_frames; i++)
			{
				string scene = s_scene;
				if (!step())
				{
					return;
				}
				string now = screen();
				if (scene != s_scene)
				{
					printScreen(now);
				}
				else if (now != last)
				{
					Console.WriteLine("-- changes: scene " + s_scene + ", frame " + s_frame + " --");
					List<string> before = new List<string>(last.Split('\n'));
					List<string> after = new List<string>(now.Split('\n'));
					foreach (string line in before)
					{
						if (line.Length != 0 && !after.Contains(line))
						{
							Console.WriteLine("- " + line);
						}
					}
					foreach (string line in after)
					{
						if (line.Length != 0 && !before.Contains(line))
						{
							Console.WriteLine("+ " + line);
						}
					}
				}
				last = now;
				if (s_scene == "Title")
				{
					return;
				}
			}
			Console.WriteLine("-- no Title scene after " + max_frames + " frames --");
		}

		/// <summary>
		/// Runs n frames, printing the screen when the scene changes.
		/// </summary>
		private static void frames(int n)
		{
			for (int i = 0; i < n; i++)
			{
				string scene = s_scene;
				if (!step())
				{
					return;
				}
				if (scene != s_scene)
				{
					printScreen(screen());
				}
			}
		}

		/// <summary>
		/// One frame; false once the game has asked to quit.
		/// </summary>
		private static bool step()
		{
			try
			{
				// one frame, waiting a little while a request is in flight
				EngineHost.RunUntil(delegate { return false; }, 1);
			}
			catch (Exception e)
			{
				Console.WriteLine("!! frame " + s_frame + ": " + e);
			}
			s_frame++;
			s_scene = EngineHost.ActiveScene ?? string.Empty;
			for (; s_opened_urls < EngineHost.OpenedUrls.Count; s_opened_urls++)
			{
				Console.WriteLine("-- the game opens URL " + EngineHost.OpenedUrls[s_opened_urls] + " --");
			}
			if (EngineHost.QuitRequested)
			{
				Console.WriteLine("-- the game quits (frame " + s_frame + ") --");
				return false;
			}
			return true;
		}

		private static bool command(string line)
		{
			if (line.Length == 0 || line.StartsWith("#"))
			{
				return true;
			}
			Console.WriteLine("> " + line);
			List<string> words = split(line);
			string name = words[0];
			try
			{
				switch (name)
				{
				case "frames":
					frames(int.Parse(words[1]));
					break;
				case "ui":
					printScreen(screen());
					break;
				case "click":
					click(words[1]);
					break;
				case "call":
					call(words[1], words[2], words.GetRange(3, words.Count - 3));
					break;
				case "type":
					InputField field = (InputField)component(find(words[1]), "InputField");
					field.text = string.Join(" ", words.GetRange(2, words.Count - 2));
					Console.WriteLine("typed into " + words[1]);
					break;
				case "touch":
					EngineHost.Tap(float.Parse(words[1]), float.Parse(words[2]));
					Console.WriteLine("tap at " + words[1] + "," + words[2]);
					break;
				case "key":
					if (words[1] != "back")
					{
						throw new ArgumentException("no key " + words[1] + " (keys: back)");
					}
					// the device back key is Escape
					EngineHost.PressKey(KeyCode.Escape);
					Console.WriteLine("pressed the back key");
					break;
				case "scene":
					scene(words[1]);
					break;
				case "open":
					open(words[1], words[2]);
					break;
				case "quit":
					return false;
				default:
					Console.WriteLine("unknown command\n" + USAGE);
					break;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
			}
			return true;
		}

		/// <summary>
		/// A scene change through the game's SceneManager (fade, listeners) when it takes it, else straight
		/// through the engine; then the frames the fade takes.
		/// </summary>
		private static void scene(string name)
		{
			if (!Scenes.Has(name))
			{
				Console.WriteLine("no scene " + name + " in the scene table");
				return;
			}
			if (!Dalmeria.Arrow.Utility.Residence.SceneManager.ChangeScene(name))
			{
				UnityEngine.SceneManagement.SceneManager.LoadScene(name);
			}
			frames(15);
		}

		/// <summary>
		/// A Button's onClick, as a tap on an active, interactable button would run it.
		/// </summary>
		private static void click(string path)
		{
			GameObject go = find(path);
			Button button = (Button)component(go, "Button");
			if (!go.activeInHierarchy || !button.interactable)
			{
				Console.WriteLine(path + " is not active or not interactable");
				return;
			}
			button.onClick.Invoke();
			Console.WriteLine("clicked " + path);
		}

		/// <summary>
		/// A public method of a component, as a prefab's button or an animation event would call it.
		/// </summary>
		private static void call(string path, string component_method, List<string> args)
		{
			int dot = component_method.LastIndexOf('.');
			Component target = component(find(path), component_method.Substring(0, dot));
			string method_name = component_method.Substring(dot + 1);
			foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
			{
				ParameterInfo[] parameters = method.GetParameters();
				if (method.Name != method_name || parameters.Length != args.Count)
				{
					continue;
				}
				object[] values = new object[args.Count];
				for (int i = 0; i < args.Count; i++)
				{
					Type type = parameters[i].ParameterType;
					if (args[i] == "null" && !type.IsValueType)
					{
						values[i] = null;
						continue;
					}
					if (typeof(UnityEngine.Object).IsAssignableFrom(type))
					{
						// an object argument, as the inspector gives one: the object at that path (or its component)
						GameObject argument = find(args[i]);
						values[i] = type == typeof(GameObject) ? (object)argument : component(argument, type.Name);
						continue;
					}
					values[i] = type.IsEnum ? Enum.Parse(type, args[i]) : Convert.ChangeType(args[i], type, System.Globalization.CultureInfo.InvariantCulture);
				}
				object result = method.Invoke(target, values);
				Console.WriteLine("called " + target.GetType().Name + "." + method_name + (method.ReturnType == typeof(void) ? string.Empty : " = " + result));
				return;
			}
			throw new MissingMethodException(target.GetType().Name, method_name + " with " + args.Count + " argument(s)");
		}

		/// <summary>
		/// A prefab opened as the game opens it: Resources.Load, Instantiate, GetComponent.
		/// </summary>
		private static void open(string prefab_path, string component_name)
		{
			Type type = findType(component_name);
			GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab_path, typeof(GameObject)));
			go.GetComponent(type);
			Console.WriteLine("opened " + prefab_path + " as " + go.name + " with " + type.Name);
		}

		private static Type findType(string name)
		{
			foreach (Assembly assembly in new Assembly[] { typeof(Dalmeria.Arrow.Utility.Residence.CheckResident).Assembly, typeof(GameObject).Assembly })
			{
				foreach (Type type in assembly.GetTypes())
				{
					if ((type.Name == name || type.FullName == name) && typeof(Component).IsAssignableFrom(type))
					{
						return type;
					}
				}
			}
			throw new ArgumentException("no component class " + name);
		}

		/// <summary>
		/// The object at a hierarchy path (names joined by '/'), active ones first.
		/// </summary>
		private static GameObject find(string path)
		{
			string[] names = path.Split('/');
			for (int pass = 0; pass < 2; pass++)
			{
				foreach (GameObject root in EngineHost.GetRootObjects())
				{
					GameObject found = find(root.transform, names, 0, pass == 0);
					if (found != null)
					{
						return found;
					}
				}
			}
			throw new ArgumentException("no object " + path);
		}

		private static GameObject find(Transform t, string[] names, int index, bool active_only)
		{
			if (t.name != names[index] || (active_only && !t.gameObject.activeSelf))
			{
				return null;
			}
			if (index == names.Length - 1)
			{
				return t.gameObject;
			}
			for (int i = 0; i < t.childCount; i++)
			{
				GameObject found = find(t.GetChild(i), names, index + 1, active_only);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// A component by its class name or a base class name, without adding one (a placeholder object's GetComponent would).
		/// </summary>
		private static Component component(GameObject go, string name)
		{
			foreach (Component c in go.GetComponents<Component>())
			{
				for (Type type = c.GetType(); type != null; type = type.BaseType)
				{
					if (type.Name == name || type.FullName == name)
					{
						return c;
					}
				}
			}
			throw new ArgumentException(go.name + " has no " + name);
		}

		private static void printScreen(string text)
		{
			Console.WriteLine("-- screen: scene " + s_scene + ", frame " + s_frame + " --");
			Console.Write(text);
		}

		/// <summary>
		/// Every active object by hierarchy path, with its Text/Image/Button/InputField/Toggle values and the
		/// game's own components.
		/// </summary>
		private static string screen()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject root in EngineHost.GetRootObjects())
			{
				list(root.transform, root.name, sb);
			}
			return sb.ToString();
		}

		private static void list(Transform t, string path, StringBuilder sb)
		{
			if (!t.gameObject.activeSelf)
			{
				return;
			}
			sb.Append(path);
			foreach (Component c in t.gameObject.GetComponents<Component>())
			{
				sb.Append(describe(c));
			}
			sb.Append('\n');
			for (int i = 0; i < t.childCount; i++)
			{
				Transform child = t.GetChild(i);
				list(child, path + "/" + child.name, sb);
			}
		}

		private static string describe(Component c)
		{
			string off = c is Behaviour && !((Behaviour)c).enabled ? " (disabled)" : string.Empty;
			if (c is Text)
			{
				return "  Text \"" + ((Text)c).text.Replace("\n", "\\n") + "\"" + off;
			}
			if (c is InputField)
			{
				return "  InputField \"" + ((InputField)c).text + "\"" + off;
			}
			if (c is Toggle)
			{
				return "  Toggle " + (((Toggle)c).isOn ? "on" : "off") + off;
			}
			if (c is Button)
			{
				return "  Button" + (((Button)c).interactable ? string.Empty : " (not interactable)") + off;
			}
			if (c is Image)
			{
				Sprite sprite = ((Image)c).sprite;
				return "  Image " + (sprite != null ? sprite.name : "(none)") + off;
			}
			if (c is AudioSource && ((AudioSource)c).isPlaying)
			{
				AudioSource source = (AudioSource)c;
				return "  AudioSource " + (source.clip != null ? source.clip.name : "(none)") + " volume " + source.volume.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + (source.loop ? " loop" : string.Empty);
			}
			if (c.GetType().Assembly != typeof(GameObject).Assembly)
			{
				return "  <" + c.GetType().Name + ">" + off;
			}
			return string.Empty;
		}

		/// <summary>
		/// Words split on spaces; "double quotes" keep spaces.
		/// </summary>
		private static List<string> split(string line)
		{
			List<string> words = new List<string>();
			StringBuilder word = new StringBuilder();
			bool quoted = false;
			bool any = false;
			foreach (char ch in line)
			{
				if (ch == '"')
				{
					quoted = !quoted;
					any = true;
				}
				else if (ch == ' ' && !quoted)
				{
					if (any)
					{
						words.Add(word.ToString());
					}
					word.Length = 0;
					any = false;
				}
				else
				{
					word.Append(ch);
					any = true;
				}
			}
			if (any)
			{
				words.Add(word.ToString());
			}
			return words;
		}
	}
}
