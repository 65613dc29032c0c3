// Stand-in for the Unity engine (UnityEngine): the player loop, for the host program only. It
// activates a built scene, steps frames (fixed steps with physics, Update, coroutines) and takes
// the touches, keys, button clicks and axes of the next frame. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Player
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Component> PendingStarts = new List<Component>();
		private static readonly List<Touch> nextTouches = new List<Touch>();
		private static readonly List<KeyCode> nextKeys = new List<KeyCode>();
		private static readonly List<Action> nextClicks = new List<Action>();
		private static double fixedTime;

		internal static int FrameCount { get; private set; }
		internal static double Now { get; private set; }

		/// <summary>Unloads what was loaded, then loads and wakes the given scene roots.</summary>
		public static void Load(params GameObject[] roots)
		{
			foreach (var g in Objects.ToList()) g.DestroyTree();
			PendingStarts.Clear();
			nextTouches.Clear();
			nextKeys.Clear();
			nextClicks.Clear();
			Input.Axes.Clear();
			Physics2D.Reset();
			Physics.Reset();
			Application.HasQuit = false;
			FrameCount = 0;
			Now = fixedTime = 0;
			foreach (var root in roots) Add(root);
			RunStarts();
		}

		internal static void Add(GameObject root)
		{
			var tree = root.Tree().ToList();
			foreach (var g in tree) g.InScene = true;
			Objects.AddRange(tree);
			foreach (var g in tree.Where(g => g.activeInHierarchy))
				foreach (var component in g.Components.ToList())
					component.Activate();
		}

		/// <summary>The live components of type T on active objects.</summary>
		internal static IEnumerable<T> Live<T>() where T : Component
		{
			return Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.Components).OfType<T>().Where(c => !c.Destroyed).ToList();
		}

		public static void Touch(Vector2 position)
		{
			nextTouches.Add(new Touch { position = position, phase = TouchPhase.Began });
		}

		public static void Press(KeyCode key)
		{
			nextKeys.Add(key);
		}

		/// <summary>A UI button's click, handled in the next frame before the Updates.</summary>
		public static void Click(Action click)
		{
			nextClicks.Add(click);
		}

		public static void SetAxis(string axisName, float value)
		{
			Input.Axes[axisName] = value;
		}

		/// <summary>Runs one frame of dt seconds.</summary>
		public static void Frame(float dt)
		{
			FrameCount++;
			Now += dt;
			Input.touches = nextTouches.ToArray();
			Input.KeysDown.UnionWith(nextKeys);
			var clicks = nextClicks.ToList();
			nextTouches.Clear();
			nextKeys.Clear();
			nextClicks.Clear();
			RunStarts();
			while (fixedTime + Time.fixedDeltaTime <= Now + 1e-6)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics2D.Step(Time.fixedDeltaTime);
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = dt;
			RunStarts();
			foreach (var click in clicks) click();
			Broadcast("Update");
			foreach (var behaviour in Live<MonoBehaviour>().Where(b => b.Enabled)) behaviour.RunCoroutines();
			Input.touches = new Touch[0];
			Input.KeysDown.Clear();
		}

		private static void RunStarts()
		{
			while (PendingStarts.Count > 0)
			{
				var component = PendingStarts[0];
				PendingStarts.RemoveAt(0);
				if (component.Destroyed || !component.Enabled || component.Started) continue;
				component.Started = true;
				component.SendMessage("Start");
			}
		}

		private static void Broadcast(string message)
		{
			foreach (var component in Live<Component>().Where(c => c.Enabled && c.Started))
				component.SendMessage(message);
		}
	}
}
