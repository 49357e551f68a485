// Stands in for the engine side of Unity's IMGUI: frame bookkeeping, clipping, click and keyboard routing.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class GuiRuntime
    {
        /// <summary>A click queued by the host (screen pixels, top-left origin) for the next pass.</summary>
        internal static Vector2? PendingClick;
        /// <summary>Text the host typed; '\b' deletes a character.</summary>
        internal static string PendingText = string.Empty;
        internal static IReadOnlyList<GuiControl> LastFrame = new List<GuiControl>();
        /// <summary>Which TextField (by drawing order) has the keyboard focus, or -1.</summary>
        internal static int Focus = -1;

        private static List<GuiControl> s_frame = new List<GuiControl>();
        private static bool s_clickTaken, s_typing;
        private static int s_textFields;
        // per open group / scroll view: the content offset in GUI space and the clip rect in screen space
        private static readonly Stack<(Vector2 offset, Rect clip)> s_clips = new Stack<(Vector2, Rect)>();

        internal static void BeginFrame()
        {
            GUI.ResetState();
            s_frame = new List<GuiControl>();
            s_clickTaken = false;
            s_textFields = 0;
            s_clips.Clear();
            bool typing = s_typing = PendingClick == null && PendingText.Length > 0;
            if (PendingClick != null)
            {
                Focus = -1;
            }
            Event.current = new Event
            {
                type = typing ? EventType.KeyDown : EventType.Repaint,
                character = typing ? PendingText[0] : '\0',
                keyCode = typing && PendingText[0] == '\b' ? KeyCode.Backspace : KeyCode.None,
                mousePosition = InputRuntime.Mouse,
            };
        }

        internal static void EndFrame()
        {
            LastFrame = s_frame;
            PendingClick = null;
            if (s_typing)
            {
                PendingText = string.Empty;
            }
        }

        internal static int NextTextFieldId() => s_textFields++;

        internal static string ApplyTyping(string text)
        {
            foreach (char c in PendingText)
            {
                text = c != '\b' ? text + c : text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
            }
            return text;
        }

        internal static void PushClip(Rect rect, Vector2 contentOffset)
        {
            Vector2 offset = s_clips.Count > 0 ? s_clips.Peek().offset : Vector2.zero;
            Rect clip = Intersect(ToScreen(new Rect(rect.position + offset, rect.size)), CurrentClip());
            s_clips.Push((offset + contentOffset, clip));
        }

        internal static void PopClip()
        {
            if (s_clips.Count > 0)
            {
                s_clips.Pop();
            }
        }

        /// <summary>
        /// Records a control and tells whether the queued click hits it: the first enabled interactive
        /// control of the pass whose visible screen rect holds the point. at is the point within the rect (0..1).
        /// </summary>
        internal static bool Add(string kind, string text, GUIStyle style, Rect rect, bool interactive, out Vector2 at)
        {
            at = Vector2.zero;
            Vector2 offset = s_clips.Count > 0 ? s_clips.Peek().offset : Vector2.zero;
            Rect full = ToScreen(new Rect(rect.position + offset, rect.size));
            Rect visible = Intersect(full, CurrentClip());
            if (visible.width <= 0f || visible.height <= 0f)
            {
                return false;
            }
            s_frame.Add(new GuiControl { Kind = kind, Text = text ?? string.Empty, Style = style?.name ?? string.Empty, ScreenRect = visible, Enabled = GUI.enabled });
            if (!interactive || !GUI.enabled || s_clickTaken || !(PendingClick is Vector2 p) || !visible.Contains(p))
            {
                return false;
            }
            s_clickTaken = true;
            at = new Vector2(Mathf.Clamp01((p.x - full.x) / full.width), Mathf.Clamp01((p.y - full.y) / full.height));
            return true;
        }

        private static Rect CurrentClip() => s_clips.Count > 0 ? s_clips.Peek().clip : new Rect(0f, 0f, Screen.width, Screen.height);

        private static Rect ToScreen(Rect r)
        {
            Vector3 a = GUI.matrix.MultiplyPoint3x4(new Vector3(r.xMin, r.yMin, 0f));
            Vector3 b = GUI.matrix.MultiplyPoint3x4(new Vector3(r.xMax, r.yMax, 0f));
            return Rect.MinMaxRect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
        }

        private static Rect Intersect(Rect a, Rect b) =>
            Rect.MinMaxRect(Mathf.Max(a.xMin, b.xMin), Mathf.Max(a.yMin, b.yMin), Mathf.Min(a.xMax, b.xMax), Mathf.Min(a.yMax, b.yMax));
    }
}
