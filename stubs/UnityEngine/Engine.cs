// Stand-in for the Unity engine: the player loop on game time, the messages sent by reflection,
// the typed commands and the printed lines of what a player sees and hears.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Timer
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double due;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Timer> timers = new List<Timer>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool loaded;
		internal static double clock;
		private static long frameCount;
		internal const float FrameTime = 1 / 50f;

		internal static void Log(string text)
		{
			if (loaded)
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:0.00}] {1}", clock, text));
		}

		internal static string Number(float value) => value.ToString("0.###", CultureInfo.InvariantCulture);

		// Calls a message the way Unity does: found by name on the type or a base type, private too.
		internal static void Send(object target, string name)
		{
			if (!methods.TryGetValue((target.GetType(), name), out var method))
			{
				for (var type = target.GetType(); type != null && method == null; type = type.BaseType)
					method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[(target.GetType(), name)] = method;
			}
			if (method != null)
				Catch(() => method.Invoke(target, null));
		}

		// An exception in a script is printed and the game goes on, as in Unity.
		internal static void Catch(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				Log("exception " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
			}
		}

		internal static void Wake(MonoBehaviour behaviour)
		{
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				Send(behaviour, "Awake");
			}
			if (behaviour.isActiveAndEnabled && !behaviour.destroyed)
				Send(behaviour, "OnEnable");
		}

		internal static void Activate(GameObject gameObject)
		{
			if (!loaded || !gameObject.activeInHierarchy)
				return;
			foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
				if (gameObject.activeInHierarchy)
					Wake(behaviour);
			foreach (var child in gameObject.transform.children.ToArray())
				Activate(child.gameObject);
		}

		/// <summary>
		/// Coroutines here keep running when their owner's object is deactivated or the owner is
		/// destroyed, unlike Unity, which stops them.
		/// </summary>
		internal static void Step(Coroutine coroutine)
		{
			Catch(() =>
			{
				coroutines.Remove(coroutine);
				if (!coroutine.routine.MoveNext() || coroutine.stopped)
					return;
				object current = coroutine.routine.Current;
				coroutine.endOfFrame = current is WaitForEndOfFrame;
				coroutine.wake = clock + Math.Max(current is WaitForSeconds wait ? wait.seconds : 0, FrameTime / 2);
				coroutines.Add(coroutine);
			});
		}

		// The scene is loaded: every object that is active gets Awake and OnEnable.
		public static void Load()
		{
			loaded = true;
			foreach (var gameObject in objects.Where(gameObject => gameObject.transform.parent == null).ToArray())
				Activate(gameObject);
		}

		private static void Frame()
		{
			clock = ++frameCount / 50.0;
			var behaviours = objects.SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>()).ToArray();
			foreach (var behaviour in behaviours)
				if (behaviour.awoken && !behaviour.started && behaviour.isActiveAndEnabled && !behaviour.destroyed)
				{
					behaviour.started = true;
					Send(behaviour, "Start");
				}
			foreach (var behaviour in behaviours)
				if (behaviour.started && behaviour.isActiveAndEnabled && !behaviour.destroyed)
					Send(behaviour, "Update");
			foreach (var timer in timers.Where(timer => timer.due <= clock + 1e-4).OrderBy(timer => timer.due).ToArray())
				if (timers.Remove(timer))
					Send(timer.owner, timer.method);
			foreach (var coroutine in coroutines.Where(coroutine => !coroutine.endOfFrame && coroutine.wake <= clock + 1e-4).ToArray())
				Step(coroutine);
			foreach (var component in objects.SelectMany(gameObject => gameObject.components).ToArray())
			{
				(component as Animator)?.Advance(FrameTime);
				(component as AudioSource)?.Advance(FrameTime);
			}
			foreach (var coroutine in coroutines.Where(coroutine => coroutine.endOfFrame).ToArray())
				Step(coroutine);
			Input.down = Input.up = null;
		}

		// Loads the scene, then runs the typed commands, one a line, until the input ends.
		public static void Run(TextReader input)
		{
			Load();
			string line;
			while ((line = input.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(' ', 2);
				string argument = words.Length > 1 ? words[1].Trim() : "";
				switch (words[0])
				{
				case "wait":
					for (long frames = (long)Math.Round(double.Parse(argument, CultureInfo.InvariantCulture) / FrameTime); frames > 0; frames--)
						Frame();
					break;
				case "key":
					Input.down = Enum.Parse<KeyCode>(argument, true);
					Frame();
					Input.up = Enum.Parse<KeyCode>(argument, true);
					Frame();
					break;
				case "click":
					Pointer(argument, true, true);
					break;
				case "down":
					Pointer(argument, true, false);
					break;
				case "up":
					Pointer(argument, false, true);
					break;
				case "show":
					Show();
					break;
				case "quit":
					return;
				case "":
					break;
				default:
					Console.WriteLine("unknown command: " + line);
					break;
				}
			}
		}

		private static void Pointer(string name, bool down, bool up)
		{
			var target = objects.FirstOrDefault(gameObject => gameObject.name == name && !gameObject.destroyed);
			if (target == null || !OnScreen(target))
			{
				Console.WriteLine(name + " is not on screen");
				return;
			}
			var data = new PointerEventData();
			foreach (var component in target.components.ToArray())
			{
				if (down)
				{
					Catch(() => (component as IPointerEnterHandler)?.OnPointerEnter(data));
					Catch(() => (component as IPointerDownHandler)?.OnPointerDown(data));
				}
				if (up)
					Catch(() => (component as IPointerUpHandler)?.OnPointerUp(data));
			}
			var button = target.GetComponent<Button>();
			if (up && button != null && button.interactable && button.enabled)
				Catch(() => button.onClick.Invoke());
			if (up)
				foreach (var component in target.components.ToArray())
					Catch(() => (component as IPointerExitHandler)?.OnPointerExit(data));
		}

		private static bool OnScreen(GameObject gameObject)
		{
			for (var transform = gameObject.transform; transform != null; transform = transform.parent)
				if (transform.GetComponent<Canvas>() is Canvas canvas && !canvas.enabled)
					return false;
			return gameObject.activeInHierarchy;
		}

		// Prints every object a player sees, with what is seen of it.
		private static void Show()
		{
			Log("show");
			foreach (var gameObject in objects.Where(gameObject => gameObject.transform.parent == null))
				Show(gameObject);
		}

		private static void Show(GameObject gameObject)
		{
			if (!gameObject.activeSelf || gameObject.GetComponent<Canvas>() is Canvas canvas && !canvas.enabled)
				return;
			var seen = gameObject.components.Select(component => component.Describe()).Where(text => text != null).ToArray();
			if (seen.Length > 0)
				Console.WriteLine("  " + gameObject.name + ": " + string.Join(", ", seen));
			foreach (var child in gameObject.transform.children)
				Show(child.gameObject);
		}
	}

	public static class Time
	{
		/// <summary>
		/// Always 0.02 s in this stub, unlike Unity, where it is the measured time of the last
		/// frame.
		/// </summary>
		public static float deltaTime => Engine.FrameTime;
		public static float time => (float)Engine.clock;
		/// <summary>
		/// Follows the game clock in this stub, unlike Unity, where it is real time since the
		/// player started.
		/// </summary>
		public static float realtimeSinceStartup => (float)Engine.clock;
	}

	public static class Input
	{
		internal static KeyCode? down, up;

		public static bool GetKeyDown(KeyCode key) => down == key;
		public static bool GetKeyUp(KeyCode key) => up == key;
	}

	public static class Debug
	{
		/// <summary>
		/// Messages logged before the scene is loaded are dropped, since Engine.Log prints only
		/// after Load; Unity prints them.
		/// </summary>
		public static void Log(object message) => Engine.Log("log " + message);
	}

	public static class Application
	{
		public static void Quit()
		{
			Engine.Log("quit");
			Environment.Exit(0);
		}

		// No browser and no network here: the address is printed.
		public static void OpenURL(string url) => Engine.Log("open URL " + url);
	}

	public static class Screen
	{
		/// <summary>
		/// This stub only stores the value; Unity applies it to the device's screen dimming.
		/// </summary>
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}
}
