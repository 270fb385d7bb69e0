// Part of the stand-in engine that replaces Unity here: the immediate-mode GUI, recorded into Engine.DrawList.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState();
		public RectOffset padding = new RectOffset(), overflow = new RectOffset();
		public int fontSize;
		public Vector2 contentOffset;
		public TextAnchor alignment;
		public bool wordWrap;
	}

	/// <summary>
	/// Unity's GUISkin carries a style for each control and a font; this one has none.
	/// </summary>
	public class GUISkin : Object { }

	public static class GUI
	{
		struct Scroll { public Vector2 offset; public Rect clip; }

		static Stack<Scroll> scrolls = new Stack<Scroll>();
		static GUISkin defaultSkin = new GUISkin();
		internal static Vector2? click; // pending click, top-left screen coordinates

		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin;
		/// <summary>
		/// Kept but never used to order drawing, unlike Unity, where the scripts with lower
		/// GUI.depth draw on top.
		/// </summary>
		public static int depth;

		internal static void Reset() { click = null; defaultSkin = new GUISkin(); BeginBehaviour(); }

		// Unity starts each OnGUI call with an identity matrix and the default skin.
		internal static void BeginBehaviour()
		{
			matrix = Matrix4x4.identity;
			skin = defaultSkin;
			depth = 0;
			scrolls.Clear();
		}

		// The bounding box on screen of a GUI rect, after the scroll offsets and GUI.matrix.
		static Rect ToScreen(Rect r)
		{
			if (scrolls.Count > 0) { r.x += scrolls.Peek().offset.x; r.y += scrolls.Peek().offset.y; }
			float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
			foreach (Vector2 corner in new[] { new Vector2(r.x, r.y), new Vector2(r.xMax, r.y), new Vector2(r.x, r.yMax), new Vector2(r.xMax, r.yMax) })
			{
				Vector3 p = matrix.MultiplyPoint3x4(new Vector3(corner.x, corner.y, 0));
				minX = Math.Min(minX, p.x); minY = Math.Min(minY, p.y);
				maxX = Math.Max(maxX, p.x); maxY = Math.Max(maxY, p.y);
			}
			return new Rect(minX, minY, maxX - minX, maxY - minY);
		}

		static Rect Record(string kind, Rect r, string text, GUIStyle style, Texture texture)
		{
			Rect screen = ToScreen(r);
			Engine.DrawList.Add(new DrawCall { Kind = kind, Screen = screen, Text = text, Style = style?.name, Texture = texture?.name ?? style?.normal.background?.name });
			return screen;
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Rect screen = Record("button", position, text, style, null);
			if (click == null || !screen.Contains(click.Value)) return false;
			if (scrolls.Count > 0 && !scrolls.Peek().clip.Contains(click.Value)) return false;
			click = null;
			return true;
		}

		public static void Label(Rect position, string text, GUIStyle style) { Record("label", position, text, style, null); }
		public static void DrawTexture(Rect position, Texture image) { Record("texture", position, null, null, image); }

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Rect clip = ToScreen(position);
			if (scrolls.Count > 0) clip = Intersect(clip, scrolls.Peek().clip);
			Vector2 outer = scrolls.Count > 0 ? scrolls.Peek().offset : Vector2.zero;
			scrolls.Push(new Scroll { offset = outer + new Vector2(position.x, position.y) - scrollPosition, clip = clip });
			// The position comes back unchanged: unlike Unity, no scrollbars are drawn and neither
			// dragging nor the wheel ever scrolls.
			return scrollPosition;
		}

		public static void EndScrollView() { if (scrolls.Count > 0) scrolls.Pop(); }

		static Rect Intersect(Rect a, Rect b)
		{
			float x = Math.Max(a.x, b.x), y = Math.Max(a.y, b.y);
			return new Rect(x, y, Math.Max(0, Math.Min(a.xMax, b.xMax) - x), Math.Max(0, Math.Min(a.yMax, b.yMax) - y));
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			Matrix4x4 t = Matrix4x4.TRS(new Vector3(pivot.x, pivot.y, 0), Quaternion.identity, Vector3.one);
			Matrix4x4 back = Matrix4x4.TRS(new Vector3(-pivot.x, -pivot.y, 0), Quaternion.identity, Vector3.one);
			Matrix4x4 r = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(angle, new Vector3(0, 0, 1)), Vector3.one);
			GUI.matrix = t * r * back * GUI.matrix;
		}
	}
}
