// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and their life
// cycle, written from what the game's scripts call. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		private string _name;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static void Destroy(Object obj)
		{
			(obj as GameObject)?.DestroyTree();
		}

		/// <summary>
		/// A deep copy of the object (or of the game object of a component) with its components and
		/// children, put into the loaded scene at once. Public and [SerializeField] fields are copied;
		/// references inside the original point inside the copy; each copy gets its own Material.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			var source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = GameObject.CloneTree(source, null, map);
			foreach (var pair in map.Where(p => p.Key is Component))
				CopyFields(pair.Key, pair.Value, map);
			Player.Add(copy);
			return (T)map[original];
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Player.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.Components).OfType<T>().ToArray();
		}

		private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (var type = from.GetType(); type != typeof(Object); type = type.BaseType)
			{
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
					var value = field.GetValue(from);
					if (value is Material material) value = new Material(material);
					else if (value is Object o) value = map.TryGetValue(o, out var inside) ? inside : o;
					else if (value != null && !field.FieldType.IsValueType && !(value is string)) continue;
					field.SetValue(to, value);
				}
			}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> Components = new List<Component>();
		private bool _activeSelf = true;
		internal bool InScene;

		public int layer;

		/// <summary>For the host: the object was destroyed.</summary>
		public bool IsDestroyed { get; private set; }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public Transform transform { get; }

		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			var tree = Tree().ToList();
			var before = tree.Select(g => g.activeInHierarchy).ToList();
			_activeSelf = value;
			if (!InScene) return;
			for (var i = 0; i < tree.Count; i++)
			{
				if (before[i] == tree[i].activeInHierarchy) continue;
				foreach (var component in tree[i].Components.ToList())
				{
					if (value) component.Activate();
					else component.Deactivate(true);
				}
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T();
			component.gameObject = this;
			Components.Add(component);
			if (InScene && activeInHierarchy) component.Activate();
			return component;
		}

		public T GetComponent<T>()
		{
			return Components.OfType<T>().FirstOrDefault();
		}

		/// <summary>The object itself first, then its active children, depth first.</summary>
		public T GetComponentInChildren<T>()
		{
			var own = GetComponent<T>();
			if (own != null) return own;
			foreach (var child in transform.Children.Where(c => c.gameObject.activeSelf))
			{
				var found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		/// <summary>This object and all below it, parents before children.</summary>
		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (var child in transform.Children.ToList())
				foreach (var g in child.gameObject.Tree())
					yield return g;
		}

		internal void DestroyTree()
		{
			if (IsDestroyed) return;
			foreach (var g in Tree().ToList())
			{
				foreach (var component in g.Components)
				{
					component.Deactivate(true);
					if (component.Awoken) component.SendMessage("OnDestroy");
					component.Destroyed = true;
				}
				g.IsDestroyed = true;
				Player.Objects.Remove(g);
			}
			transform.parent = null;
		}

		internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { layer = source.layer, _activeSelf = source._activeSelf };
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (var component in source.Components.Where(c => !(c is Transform)))
			{
				var made = (Component)Activator.CreateInstance(component.GetType(), true);
				made.gameObject = copy;
				copy.Components.Add(made);
				map[component] = made;
			}
			foreach (var child in source.transform.Children)
				CloneTree(child.gameObject, copy.transform, map);
			copy.transform.parent = parent;
			return copy;
		}

		/// <summary>Sends a message to every component of this object.</summary>
		internal void SendToAll(string message, object argument)
		{
			foreach (var component in Components.ToList())
			{
				if (IsDestroyed) return;
				component.SendMessage(message, argument);
			}
		}
	}

	public class Component : Object
	{
		private static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();

		internal bool Awoken, Enabled, Started, Destroyed;

		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual bool IsEnabled { get { return true; } }

		/// <summary>Awake once, then OnEnable when enabled; Start waits for the next start pass.</summary>
		internal void Activate()
		{
			if (Destroyed) return;
			if (!Awoken)
			{
				Awoken = true;
				SendMessage("Awake");
			}
			if (Enabled || !IsEnabled || !gameObject.activeInHierarchy) return;
			Enabled = true;
			SendMessage("OnEnable");
			if (!Started) Player.PendingStarts.Add(this);
		}

		internal virtual void Deactivate(bool objectGoesInactive)
		{
			if (!Enabled) return;
			Enabled = false;
			SendMessage("OnDisable");
		}

		/// <summary>
		/// Calls the method of that name, private ones too, declared nearest to the object's own
		/// class, as Unity sends its messages.
		/// </summary>
		internal void SendMessage(string message, object argument = null)
		{
			if (Destroyed) return;
			var type = GetType();
			if (!Messages.TryGetValue((type, message), out var method))
			{
				for (var t = type; t != null && method == null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
				Messages[(type, message)] = method;
			}
			if (method == null) return;
			try
			{
				method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { argument });
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (!gameObject.InScene || !Awoken) return;
				if (value) Activate();
				else Deactivate(false);
			}
		}

		internal override bool IsEnabled { get { return _enabled; } }
	}

	public class MonoBehaviour : Behaviour
	{
		private readonly List<Routine> routines = new List<Routine>();

		public void StartCoroutine(IEnumerator routine)
		{
			var running = new Routine { Steps = routine };
			if (running.Advance()) routines.Add(running);
		}

		/// <summary>Resumes each coroutine whose wait is over; the player calls it after Update.</summary>
		internal void RunCoroutines()
		{
			foreach (var routine in routines.ToList())
			{
				if (Destroyed) return;
				if (routine.Due && !routine.Advance()) routines.Remove(routine);
			}
		}

		internal override void Deactivate(bool objectGoesInactive)
		{
			if (objectGoesInactive) routines.Clear();
			base.Deactivate(objectGoesInactive);
		}

		private class Routine
		{
			public IEnumerator Steps;
			private int frame;
			private double until;

			public bool Due { get { return Player.FrameCount >= frame && Player.Now >= until - 1e-6; } }

			public bool Advance()
			{
				if (!Steps.MoveNext()) return false;
				var wait = Steps.Current as WaitForSeconds;
				frame = Player.FrameCount + 1;
				until = wait == null ? 0 : Player.Now + wait.Seconds;
				return true;
			}
		}
	}

	public class WaitForSeconds
	{
		internal readonly float Seconds;

		public WaitForSeconds(float seconds)
		{
			Seconds = seconds;
		}
	}

	public class Transform : Component
	{
		private Transform _parent;
		internal readonly List<Transform> Children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				_parent?.Children.Remove(this);
				_parent = value;
				_parent?.Children.Add(this);
			}
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public int childCount { get { return Children.Count; } }

		public Transform GetChild(int index)
		{
			return Children[index];
		}

		internal Vector3 lossyScale
		{
			get
			{
				var scale = parent == null ? Vector3.one : parent.lossyScale;
				return new Vector3(scale.x * localScale.x, scale.y * localScale.y, scale.z * localScale.z);
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
		}
	}
}
