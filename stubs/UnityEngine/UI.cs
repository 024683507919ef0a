// A plain stand-in for the Unity engine's UI: components as plain state. A Text lays out one
// quad of four vertices a character and hands them to its vertex effects.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}
}

namespace UnityEngine.UI
{
	public struct UIVertex
	{
		public Vector3 position;
	}

	public struct ColorBlock
	{
		public Color normalColor, highlightedColor, pressedColor, disabledColor;
	}

	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public Material material;
		public void SetVerticesDirty() { }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
		public TextAnchor alignment;

		/// <summary>Each character's quad, half the font size wide, after the vertex effects.</summary>
		public List<UIVertex> vertices {
			get {
				List<UIVertex> verts = new List<UIVertex>();
				float x = 0, y = 0, w = fontSize / 2f;
				foreach (char c in text) {
					foreach (Vector3 p in new[] { new Vector3(x, y), new Vector3(x + w, y), new Vector3(x, y - fontSize), new Vector3(x + w, y - fontSize) }) {
						verts.Add(new UIVertex { position = p });
					}
					x = c == '\n' ? 0 : x + w;
					y = c == '\n' ? y - fontSize : y;
				}
				foreach (BaseVertexEffect effect in gameObject.components.OfType<BaseVertexEffect>()) {
					effect.ModifyVertices(verts);
				}
				return verts;
			}
		}
	}

	public abstract class BaseVertexEffect : MonoBehaviour
	{
		protected Graphic graphic => GetComponent<Graphic>();
		public bool IsActive() => isActiveAndEnabled;
		public abstract void ModifyVertices(List<UIVertex> verts);
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		public ColorBlock colors = new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.white, disabledColor = Color.white };
	}

	public class Button : Selectable { }

	public class Toggle : Selectable
	{
		public bool isOn;
	}

	public class InputField : Selectable
	{
		public string text = "";
	}

	public class ScrollRect : MonoBehaviour { }
}
