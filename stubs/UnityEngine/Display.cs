// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): input, screen, camera, renderers,
// text and sound, written from what the game's scripts call. Nothing is drawn or heard: the host
// prints what they hold. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

		public static Touch[] touches { get; internal set; } = new Touch[0];

		public static bool GetKeyDown(KeyCode key)
		{
			return KeysDown.Contains(key);
		}

		public static float GetAxis(string axisName)
		{
			return Axes.TryGetValue(axisName, out var value) ? value : 0;
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 480;
		public static int height { get; set; } = 800;
	}

	/// <summary>An orthographic camera.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Color backgroundColor;

		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			var centre = transform.position;
			var halfWidth = orthographicSize * Screen.width / Screen.height;
			return new Vector3(centre.x + (position.x / Screen.width * 2 - 1) * halfWidth,
				centre.y + (position.y / Screen.height * 2 - 1) * orthographicSize, centre.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var centre = transform.position;
			var halfWidth = orthographicSize * Screen.width / Screen.height;
			return new Vector3(((position.x - centre.x) / halfWidth + 1) / 2 * Screen.width,
				((position.y - centre.y) / orthographicSize + 1) / 2 * Screen.height, position.z - centre.z);
		}
	}

	public class Texture : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;

		public Material()
		{
		}

		internal Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			color = source.color;
		}
	}

	public class Renderer : Component
	{
		[SerializeField] private Material _material;

		public Material material
		{
			get { return _material ?? (_material = new Material()); }
			set { _material = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		/// <summary>For the host: how many sounds this source has played.</summary>
		public int PlayCount { get; private set; }

		public void PlayOneShot(AudioClip clip)
		{
			PlayCount++;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		private Color fadeFrom = Color.white, fadeTo = Color.white;
		private float fadeStart, fadeDuration;

		public string text = "";
		public int fontSize = 14;
		public Color color = Color.white;

		/// <summary>Fades the tint drawn over the text's colour to targetColor in duration seconds.</summary>
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			fadeFrom = tint;
			if (!useAlpha) targetColor.a = fadeFrom.a;
			fadeTo = targetColor;
			fadeStart = Time.time;
			fadeDuration = duration;
		}

		/// <summary>For the host: the tint the last fade has reached.</summary>
		public Color tint
		{
			get { return fadeDuration <= 0 ? fadeTo : Color.Lerp(fadeFrom, fadeTo, (Time.time - fadeStart) / fadeDuration); }
		}
	}
}
