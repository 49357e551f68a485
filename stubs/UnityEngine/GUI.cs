// Stands in for UnityEngine's immediate-mode GUI: controls are recorded per frame and answer queued clicks.
using System.Globalization;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class GUIContent
    {
        public string text { get; set; }
        public string tooltip { get; set; }

        public GUIContent(string text) : this(text, string.Empty) { }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
    }

    public static class GUI
    {
        private static GUISkin s_skin, s_defaultSkin;

        /// <summary>The current skin; null sets back the default skin.</summary>
        public static GUISkin skin
        {
            get { return s_skin ?? (s_defaultSkin ??= new GUISkin()); }
            set { s_skin = value; }
        }

        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        internal static void ResetState()
        {
            s_skin = null;
            color = Color.white;
            enabled = true;
            changed = false;
            matrix = Matrix4x4.identity;
        }

        /// <summary>
        /// The tooltip is dropped here, whereas Unity reports a hovered control's tooltip through
        /// GUI.tooltip.
        /// </summary>
        public static void Label(Rect position, GUIContent content) => Label(position, content.text, skin.label);
        public static void Label(Rect position, string text, GUIStyle style) => GuiRuntime.Add("Label", text, style, position, false, out _);

        public static void Box(Rect position, string text) => Box(position, text, skin.box);
        public static void Box(Rect position, string text, GUIStyle style) => GuiRuntime.Add("Box", text, style, position, false, out _);

        public static void DrawTexture(Rect position, Texture image) => DrawTexture(position, image, ScaleMode.StretchToFill);

        /// <summary>
        /// scaleMode is ignored here, while Unity uses it to stretch, crop or fit the image within
        /// position.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
        {
            if (image != null)
            {
                GuiRuntime.Add("Texture", image.name, null, position, false, out _);
            }
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            bool clicked = GuiRuntime.Add("Button", text, style, position, true, out _);
            changed |= clicked;
            return clicked;
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            if (GuiRuntime.Add(value ? "Toggle on" : "Toggle", text, skin.toggle, position, true, out _))
            {
                changed = true;
                return !value;
            }
            return value;
        }

        /// <summary>A clicked field takes the keyboard focus; the focused one takes the text the host types.</summary>
        public static string TextField(Rect position, string text)
        {
            int id = GuiRuntime.NextTextFieldId();
            if (Event.current.type == EventType.KeyDown && GuiRuntime.Focus == id && enabled)
            {
                text = GuiRuntime.ApplyTyping(text ?? string.Empty);
                changed = true;
            }
            if (GuiRuntime.Add("TextField", text, skin.textField, position, true, out _))
            {
                GuiRuntime.Focus = id;
            }
            return text;
        }

        /// <summary>Names only matter to FocusControl, which the game does not call.</summary>
        public static void SetNextControlName(string name) { }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            if (GuiRuntime.Add("Slider", Format(value), skin.horizontalSlider, position, true, out Vector2 at))
            {
                value = leftValue + at.x * (rightValue - leftValue);
                changed = true;
            }
            return value;
        }

        public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue)
        {
            if (GuiRuntime.Add("Scrollbar", Format(value), skin.verticalScrollbar, position, true, out Vector2 at))
            {
                float lo = Mathf.Min(topValue, bottomValue), hi = Mathf.Max(topValue, bottomValue) - size;
                value = Mathf.Clamp(topValue + at.y * (bottomValue - topValue) - size * 0.5f, lo, Mathf.Max(lo, hi));
                changed = true;
            }
            return value;
        }

        public static void BeginGroup(Rect position) => GuiRuntime.PushClip(position, position.position);
        public static void EndGroup() => GuiRuntime.PopClip();

        /// <summary>Draws a vertical scrollbar when the view is taller than the position and clips the content.</summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            // Only a vertical bar appears here, while Unity also draws a horizontal one when
            // viewRect is wider than position; this stub just clamps scrollPosition.x to that
            // extra width.
            float barWidth = 0f;
            if (viewRect.height > position.height)
            {
                barWidth = skin.verticalScrollbar.fixedWidth;
                Rect bar = new Rect(position.xMax - barWidth, position.y, barWidth, position.height);
                scrollPosition.y = VerticalScrollbar(bar, scrollPosition.y, position.height, 0f, viewRect.height);
            }
            scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0f, Mathf.Max(0f, viewRect.width - position.width + barWidth));
            scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0f, Mathf.Max(0f, viewRect.height - position.height));
            GuiRuntime.PushClip(new Rect(position.x, position.y, position.width - barWidth, position.height),
                position.position - scrollPosition - viewRect.position);
            return scrollPosition;
        }

        public static void EndScrollView() => GuiRuntime.PopClip();

        private static string Format(float value) => value.ToString("0.###", CultureInfo.InvariantCulture);
    }
}
