// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI, with touches as its mouse and a record of what is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text;
        public GUIContent(string text) => this.text = text;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) => fontSize = other.fontSize;
        /// <summary>
        /// The size here is a fixed 12 pixels a character by 24 high; Unity measures the text in
        /// the style's font.
        /// </summary>
        public Vector2 CalcSize(GUIContent content) => new Vector2(content.text.Length * 12, 24);
    }

    public class GUISkin
    {
        public GUIStyle box = new GUIStyle(), button = new GUIStyle(), label = new GUIStyle(), window = new GUIStyle();
        /// <summary>
        /// Any name gives the label style here; Unity looks the style up by its name.
        /// </summary>
        public GUIStyle GetStyle(string styleName) => label;
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);
        public static readonly GUISkin skin = new GUISkin();
        public static readonly List<string> Drawn = new List<string>();
        static Vector2 corner;

        static void Draw(string kind, Rect position, string text) => Drawn.Add($"{kind} \"{text}\" at {position}");

        public static void Box(Rect position, string text, GUIStyle style) => Draw("Box", position, text);

        public static void Label(Rect position, GUIContent content, GUIStyle style) => Draw("Label", position, content.text);

        /// <summary>True in the frame a touch ends inside the rect, in GUI coordinates (origin top-left).</summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Draw("Button", position, text);
            return Input.touches.Any(t => t.phase == TouchPhase.Ended
                && position.Contains(new Vector2(t.position.x - corner.x, Screen.height - t.position.y - corner.y)));
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
        {
            Draw("Window", clientRect, text);
            corner = new Vector2(clientRect.x, clientRect.y);
            func(id);
            corner = Vector2.zero;
            return clientRect;
        }
    }
}
