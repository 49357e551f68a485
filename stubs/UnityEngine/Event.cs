// Stands in for UnityEngine's Event: the stand-in runs one OnGUI pass a frame (Repaint, or KeyDown while typing).
namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12 }

    public class Event
    {
        public static Event current { get; internal set; } = new Event();

        public EventType type { get; set; } = EventType.Repaint;
        public KeyCode keyCode { get; set; }
        public char character { get; set; }
        /// <summary>Mouse position in GUI pixels, top-left origin.</summary>
        public Vector2 mousePosition { get; set; }
        public int button { get; set; }
        public bool isKey => type == EventType.KeyDown || type == EventType.KeyUp;
        public bool isMouse => type <= EventType.MouseDrag;

        public void Use() => type = EventType.Used;
    }
}
