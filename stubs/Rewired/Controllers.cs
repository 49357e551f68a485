// Stand-in for Rewired's controllers: the keyboard (read from UnityEngine.Input) and game pads the host simulates.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Rewired
{
    public abstract class Controller
    {
        public int id { get; protected set; }
        public string name { get; protected set; }
        public string hardwareIdentifier { get; protected set; }
        public string mapTypeString { get { return type + "Map"; } }
        internal abstract ControllerType type { get; }

        /// <summary>Value of a bound element this frame or the frame before: an axis reading, or ±1 for a pressed button by its pole.</summary>
        internal abstract float GetValue(ActionElementMap p_element, bool p_isPrevFrame);

        internal static float ButtonValue(bool p_isDown, ActionElementMap p_element)
        {
            return p_isDown ? (p_element.axisContribution == Pole.Positive ? 1f : -1f) : 0f;
        }
    }

    public sealed class Keyboard : Controller
    {
        // Keyboard keys only: the mouse and joystick key codes start at Mouse0.
        static readonly KeyCode[] s_keys = Enum.GetValues<KeyCode>().Where(k => k > KeyCode.None && k < KeyCode.Mouse0).Distinct().ToArray();

        internal Keyboard() { id = 0; name = "Keyboard"; hardwareIdentifier = "Keyboard"; }

        internal override ControllerType type { get { return ControllerType.Keyboard; } }

        /// <summary>The keys held down now.</summary>
        public ControllerPollingInfo[] PollForAllKeys()
        {
            return s_keys.Where(Input.GetKey).Select(k => new ControllerPollingInfo { success = true, keyboardKey = k, elementType = ControllerElementType.Button, elementIdentifierId = (int)k }).ToArray();
        }

        internal override float GetValue(ActionElementMap p_element, bool p_isPrevFrame)
        {
            KeyCode k = p_element.keyCode;
            bool isDown = p_isPrevFrame ? Input.GetKeyUp(k) || (Input.GetKey(k) && !Input.GetKeyDown(k)) : Input.GetKey(k);
            return ButtonValue(isDown, p_element);
        }
    }

    /// <summary>A simulated game pad with AXES axes (positive is right/up) and BUTTONS buttons.</summary>
    public sealed class Joystick : Controller
    {
        internal const int AXES = 4, BUTTONS = 16;
        // axes first, then buttons (0 or 1); m_next is what the host set, m_cur/m_prev this and the last read frame
        internal readonly float[] m_next = new float[AXES + BUTTONS];
        float[] m_cur = new float[AXES + BUTTONS], m_prev = new float[AXES + BUTTONS];
        int m_frame = -1;

        internal Joystick(int p_id, string p_name)
        {
            id = p_id;
            name = p_name;
            hardwareIdentifier = p_name;
            hardwareTypeGuid = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(p_name)));
        }

        internal override ControllerType type { get { return ControllerType.Joystick; } }

        /// <summary>Derived from the name, so it is the same on every connect.</summary>
        public Guid hardwareTypeGuid { get; private set; }

        /// <summary>The first button held down now.</summary>
        public ControllerPollingInfo PollForFirstButton()
        {
            int i = Array.FindIndex(State(false), AXES, v => v != 0f);
            return i < 0 ? default(ControllerPollingInfo) : new ControllerPollingInfo { success = true, elementType = ControllerElementType.Button, elementIdentifierId = i - AXES };
        }

        /// <summary>The first axis pushed more than half way now, with its direction.</summary>
        public ControllerPollingInfo PollForFirstAxis()
        {
            float[] s = State(false);
            int i = Array.FindIndex(s, 0, AXES, v => Mathf.Abs(v) > 0.5f);
            return i < 0 ? default(ControllerPollingInfo) : new ControllerPollingInfo { success = true, elementType = ControllerElementType.Axis, elementIdentifierId = i, axisPole = s[i] < 0f ? Pole.Negative : Pole.Positive };
        }

        internal override float GetValue(ActionElementMap p_element, bool p_isPrevFrame)
        {
            float[] s = State(p_isPrevFrame);
            if (p_element.elementType == ControllerElementType.Axis) return s[p_element.elementIdentifierId] * (p_element.invert ? -1f : 1f);
            return ButtonValue(s[AXES + p_element.elementIdentifierId] != 0f, p_element);
        }

        // Takes the host's values when a new frame is first read.
        float[] State(bool p_isPrevFrame)
        {
            if (m_frame != Time.frameCount)
            {
                m_frame = Time.frameCount;
                float[] t = m_prev;
                m_prev = m_cur;
                m_cur = t;
                Array.Copy(m_next, m_cur, m_cur.Length);
            }
            return p_isPrevFrame ? m_prev : m_cur;
        }
    }

    public struct ControllerPollingInfo
    {
        public bool success;
        public KeyCode keyboardKey;
        public ControllerElementType elementType;
        public int elementIdentifierId;
        public Pole axisPole;
    }

    /// <summary>Host-facing: plugs, unplugs and operates simulated pads. Changes are seen from the next frame on.</summary>
    public static class HostPads
    {
        static int s_nextId;

        /// <summary>Plugs in a pad; returns its joystick id.</summary>
        public static int Connect(string name)
        {
            Joystick j = new Joystick(s_nextId++, name);
            ReInput.AddJoystick(j);
            return j.id;
        }

        public static void Disconnect(int id) { ReInput.RemoveJoystick(Get(id)); }
        public static void SetButton(int id, int button, bool down) { Get(id).m_next[Joystick.AXES + Check(button, Joystick.BUTTONS)] = down ? 1f : 0f; }
        public static void SetAxis(int id, int axis, float value) { Get(id).m_next[Check(axis, Joystick.AXES)] = value; }

        static int Check(int p_index, int p_count)
        {
            if (p_index < 0 || p_index >= p_count) throw new ArgumentOutOfRangeException("index", "0.." + (p_count - 1));
            return p_index;
        }

        static Joystick Get(int p_id)
        {
            Joystick j = ReInput.controllers.GetJoystick(p_id);
            if (j == null) throw new ArgumentException("no pad with id " + p_id);
            return j;
        }
    }
}
