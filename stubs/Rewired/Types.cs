// Stand-in for Rewired's enums and its editor-made setup types (actions, map categories, layouts).
using System;

namespace Rewired
{
    public enum ControllerType { Keyboard, Joystick }
    public enum ControllerElementType { Axis, Button }
    public enum Pole { Positive, Negative }
    public enum AxisRange { Full }
    public enum ModifierKeyFlags { None }
    public enum InputActionType { Axis, Button }

    /// <summary>A keyboard key; the values are those of UnityEngine.KeyCode.</summary>
    public enum KeyboardKeyCode { None }

    [Serializable]
    public class InputAction
    {
        public int id;
        public int categoryId;
        public string name;
        public InputActionType type;
        public string descriptiveName;
        public string positiveDescriptiveName;
        public string negativeDescriptiveName;
    }

    [Serializable]
    public class InputMapCategory
    {
        public int id;
        public bool userAssignable;
    }

    public class InputLayout
    {
        public int id;
    }
}
