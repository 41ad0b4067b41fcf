// Stand-in for the Unity 3 engine: the immediate GUI (recorded for the Player's screen print; buttons and sliders
// answer the pointer), GUITexture and GUIText (hit by the pointer), GUILayer, GUISkin and GUIStyle.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class Font : Object { }

	public class GUIStyleState { public Texture2D background; }
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public static GUIStyle none { get { return new GUIStyle(); } }
	}
	public class GUISkin : Object
	{
		public GUIStyle horizontalSlider = new GUIStyle(), horizontalSliderThumb = new GUIStyle();
	}
	public sealed class GUILayoutOption { }

	public static class GUI
	{
		public static Color color = Color.white;
		static void Draw(string what) { Host.s_Draws.Add(what); }
		// the pointer in GUI coordinates (origin top-left)
		static Vector2 Pointer { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true, 0); }
		/// <summary>
		/// This stub ignores scaleMode, alphaBlend and imageAspect and only records the draw. Unity
		/// fits the image to the rect by the scale mode.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			if (image != null) Draw("texture " + image.name + " " + position);
		}
		public static void Label(Rect position, string text) { Draw("label \"" + text + "\" " + position); }
		public static void Box(Rect position, string text) { Draw("box \"" + text + "\" " + position); }
		public static bool Button(Rect position, string text) { return Button(position, text, null); }
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Draw("button \"" + text + "\" " + position);
			return Input.GetMouseButtonUp(0) && position.Contains(Pointer);
		}
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			if (Input.GetMouseButton(0) && position.Contains(Pointer) && position.width > 0)
				value = leftValue + (rightValue - leftValue) * Mathf.Clamp01((Pointer.x - position.x) / position.width);
			Draw("slider " + value.ToString("0.##") + " " + position);
			return value;
		}
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { Host.s_Draws.Add("area " + screenRect); }
		public static void EndArea() { }
		public static void Label(string text, params GUILayoutOption[] options) { Host.s_Draws.Add("label \"" + text + "\""); }
	}

	public class GUILayer : Behaviour { }

	public class GUIElement : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public virtual Rect GetScreenRect() { return new Rect(); }
		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;
		// In screen pixels, origin bottom-left: the position is a fraction of the screen, the scale adds to the inset's size.
		public override Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			float sw = s.x * Screen.width, sh = s.y * Screen.height;
			return new Rect(p.x * Screen.width - sw * 0.5f + pixelInset.x, p.y * Screen.height - sh * 0.5f + pixelInset.y, sw + pixelInset.width, sh + pixelInset.height);
		}
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Font font;
		public Vector2 pixelOffset;
		public Material material;
		/// <summary>
		/// In this stub the text counts as 8 by 16 pixels a character whatever the font. Unity
		/// measures the text with its font.
		/// </summary>
		public override Rect GetScreenRect()
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			Vector3 p = transform.position;
			float h = 16 * lines.Length;
			return new Rect(p.x * Screen.width + pixelOffset.x, p.y * Screen.height + pixelOffset.y - h, 8 * longest, h);
		}
	}
}
