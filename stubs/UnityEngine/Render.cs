// A plain stand-in for the Unity engine: drawing and sound as plain state. Each sound started
// writes a line to the log; GUI is immediate mode, clicked and typed into by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Sprite : Object { }
	public class Font : Object { }
	public class AudioClip : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public float emissionRate;
		public bool isPlaying;

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Clear() { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public bool isPlaying;

		public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Log(string.Format("sound {0} (volume {1:0.##}, pitch {2:0.##})", clip.name, volumeScale, pitch));

		public void Play()
		{
			isPlaying = true;
			Debug.Log("music " + clip.name + " playing");
		}

		public void Pause()
		{
			isPlaying = false;
			Debug.Log("music " + clip.name + " paused");
		}
	}

	/// <summary>
	/// Immediate mode: each OnGUI pass lists its controls for the host. A Button is true when the
	/// host clicks inside it; a TextField takes focus on a click and gives back the typed text.
	/// </summary>
	public static class GUI
	{
		public struct Control
		{
			public string kind, text;
			public Rect rect;
		}

		public static readonly List<Control> controls = new List<Control>();
		/// <summary>Text the host typed, taken by the focused field.</summary>
		public static string typed;
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 offset;
		static Rect focused;

		static Rect onScreen(Rect r) => new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);

		static Rect place(string kind, Rect r, string text)
		{
			Rect screen = onScreen(r);
			controls.Add(new Control { kind = kind, text = text, rect = screen });
			return screen;
		}

		static bool clicked(Rect screen) => Input.GetMouseButton(0) && screen.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));

		/// <summary>Each OnGUI pass starts with no controls and no group open.</summary>
		internal static void NewPass()
		{
			controls.Clear();
			groups.Clear();
			offset = new Vector2();
		}

		public static void BeginGroup(Rect position)
		{
			groups.Push(offset);
			offset = new Vector2(offset.x + position.x, offset.y + position.y);
		}

		public static void EndGroup() => offset = groups.Pop();

		public static void Box(Rect position, string text) => place("Box", position, text);
		public static void Label(Rect position, string text) => place("Label", position, text);
		public static bool Button(Rect position, string text) => clicked(place("Button", position, text));

		public static string TextField(Rect position, string text, int maxLength)
		{
			Rect screen = onScreen(position);
			if (clicked(screen)) {
				focused = screen;
			}
			if (typed != null && focused.Equals(screen)) {
				text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
				typed = null;
			}
			place("TextField", position, text);
			return text;
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object { }
}
