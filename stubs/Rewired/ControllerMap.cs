// Stand-in for Rewired's controller maps, element maps and element assignments, with their XML form.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using UnityEngine;

namespace Rewired
{
    /// <summary>The bindings of one controller for one map category and layout.</summary>
    public class ControllerMap
    {
        internal readonly List<ActionElementMap> elements = new List<ActionElementMap>();
        internal Controller controller;

        public int categoryId { get; private set; }
        public int layoutId { get; private set; }
        public IEnumerable<ActionElementMap> AllMaps { get { return elements; } }

        public ActionElementMap GetFirstButtonMapWithAction(string actionName) { return Find(actionName, ControllerElementType.Button); }

        internal ActionElementMap Find(string p_actionName, ControllerElementType p_type)
        {
            InputAction a = ReInput.mapping.GetAction(p_actionName);
            return a == null ? null : elements.Find(e => e.actionId == a.id && e.elementType == p_type);
        }

        /// <summary>Replaces the element with the assignment's element map id, or adds a new element.</summary>
        public bool ReplaceOrCreateElementMap(ElementAssignment elementAssignment)
        {
            int i = elements.FindIndex(e => e.id == elementAssignment.elementMapId);
            if (i >= 0) elements[i].m_assignment = elementAssignment;
            else elements.Add(new ActionElementMap(elementAssignment));
            // The return value is always true, and the assignment is not validated, whereas
            // Rewired's ReplaceOrCreateElementMap returns false when it fails.
            return true;
        }

        public bool DeleteElementMap(int elementMapId) { return elements.RemoveAll(e => e.id == elementMapId) > 0; }

        public string ToXmlString()
        {
            // The XML holds only the category, the layout and each element's assignment fields as
            // attributes, which FromXml reads back. Rewired's own ToXmlString writes a fuller
            // document with more map and controller data.
            return new XElement(GetType().Name, new XAttribute("categoryId", categoryId), new XAttribute("layoutId", layoutId),
                elements.Select(e => e.ToXml())).ToString(SaveOptions.DisableFormatting);
        }

        static ControllerMap New(Controller p_controller, int p_categoryId, int p_layoutId)
        {
            ControllerMap map = p_controller is Joystick ? new JoystickMap() : new KeyboardMap();
            map.controller = p_controller;
            map.categoryId = p_categoryId;
            map.layoutId = p_layoutId;
            return map;
        }

        /// <summary>A map of layout 0 made from the configuration's bindings.</summary>
        internal static ControllerMap Create(Controller p_controller, int p_categoryId, List<InputManagerData.ElementData> p_elements)
        {
            ControllerMap map = New(p_controller, p_categoryId, 0);
            foreach (InputManagerData.ElementData d in p_elements)
            {
                int actionId = ReInput.mapping.GetAction(d.action).id;
                map.elements.Add(new ActionElementMap(d.key != KeyCode.None
                    ? new ElementAssignment(d.key, ModifierKeyFlags.None, actionId, d.pole, -1)
                    : new ElementAssignment(ControllerType.Joystick, d.type, d.element, AxisRange.Full, KeyCode.None, ModifierKeyFlags.None, actionId, d.pole, d.invert)));
            }
            return map;
        }

        internal static ControllerMap FromXml(Controller p_controller, string p_xml)
        {
            XElement x = XElement.Parse(p_xml);
            ControllerMap map = New(p_controller, (int)x.Attribute("categoryId"), (int)x.Attribute("layoutId"));
            foreach (XElement e in x.Elements()) map.elements.Add(new ActionElementMap(new ElementAssignment(p_controller.type,
                Enum.Parse<ControllerElementType>((string)e.Attribute("elementType")), (int)e.Attribute("elementIdentifierId"),
                Enum.Parse<AxisRange>((string)e.Attribute("axisRange")), Enum.Parse<KeyCode>((string)e.Attribute("keyCode")),
                Enum.Parse<ModifierKeyFlags>((string)e.Attribute("modifierKeyFlags")), (int)e.Attribute("actionId"),
                Enum.Parse<Pole>((string)e.Attribute("axisContribution")), (bool)e.Attribute("invert"))));
            return map;
        }
    }

    public class KeyboardMap : ControllerMap { }

    public class ControllerMapWithAxes : ControllerMap
    {
        public ActionElementMap GetFirstAxisMapWithAction(string actionName) { return Find(actionName, ControllerElementType.Axis); }
    }

    public class JoystickMap : ControllerMapWithAxes { }

    /// <summary>One binding of an action to a controller element.</summary>
    public class ActionElementMap
    {
        static int s_nextId;
        internal ElementAssignment m_assignment;

        internal ActionElementMap(ElementAssignment p_assignment) { id = s_nextId++; m_assignment = p_assignment; }

        public int id { get; private set; }
        public int actionId { get { return m_assignment.actionId; } }
        public Pole axisContribution { get { return m_assignment.axisContribution; } }
        public bool invert { get { return m_assignment.invert; } }
        public KeyCode keyCode { get { return m_assignment.keyboardKey; } }
        public KeyboardKeyCode keyboardKeyCode { get { return (KeyboardKeyCode)m_assignment.keyboardKey; } }
        public ControllerElementType elementType { get { return m_assignment.elementType; } }
        internal int elementIdentifierId { get { return m_assignment.elementIdentifierId; } }

        /// <summary>"Space", "Left Arrow", "Axis 1", "Button 0"...</summary>
        public string elementIdentifierName
        {
            get
            {
                // The key's KeyCode name gets a space wherever a lowercase letter is followed by a
                // capital or a digit, so LeftArrow gives "Left Arrow" and Keypad0 gives "Keypad
                // 0". Pad elements get only numbered names, not the element names Rewired takes
                // from its controller definitions.
                if (keyCode != KeyCode.None) return Regex.Replace(keyCode.ToString(), "(?<=[a-z])(?=[A-Z0-9])", " ");
                return (elementType == ControllerElementType.Axis ? "Axis " : "Button ") + elementIdentifierId;
            }
        }

        internal XElement ToXml()
        {
            ElementAssignment a = m_assignment;
            return new XElement("ActionElementMap", new XAttribute("actionId", a.actionId), new XAttribute("elementType", a.elementType),
                new XAttribute("elementIdentifierId", a.elementIdentifierId), new XAttribute("axisRange", a.axisRange),
                new XAttribute("invert", a.invert), new XAttribute("axisContribution", a.axisContribution),
                new XAttribute("keyCode", a.keyboardKey), new XAttribute("modifierKeyFlags", a.modifierKeyFlags));
        }
    }

    /// <summary>What to bind; elementMapId -1 asks for a new element map.</summary>
    public struct ElementAssignment
    {
        internal ControllerElementType elementType;
        internal int elementIdentifierId;
        internal AxisRange axisRange;
        internal KeyCode keyboardKey;
        internal ModifierKeyFlags modifierKeyFlags;
        internal int actionId;
        internal Pole axisContribution;
        internal bool invert;
        internal int elementMapId;

        /// <summary>A keyboard key.</summary>
        public ElementAssignment(KeyCode keyboardKey, ModifierKeyFlags modifierKeyFlags, int actionId, Pole axisContribution, int elementMapId)
            : this(ControllerType.Keyboard, ControllerElementType.Button, (int)keyboardKey, AxisRange.Full, keyboardKey, modifierKeyFlags, actionId, axisContribution, false, elementMapId) { }

        public ElementAssignment(ControllerType controllerType, ControllerElementType elementType, int elementIdentifierId, AxisRange axisRange, KeyCode keyboardKey, ModifierKeyFlags modifierKeyFlags, int actionId, Pole axisContribution, bool invert)
            : this(controllerType, elementType, elementIdentifierId, axisRange, keyboardKey, modifierKeyFlags, actionId, axisContribution, invert, -1) { }

        /// <summary>The controller type is the map's; it is not stored.</summary>
        public ElementAssignment(ControllerType controllerType, ControllerElementType elementType, int elementIdentifierId, AxisRange axisRange, KeyCode keyboardKey, ModifierKeyFlags modifierKeyFlags, int actionId, Pole axisContribution, bool invert, int elementMapId)
        {
            this.elementType = elementType;
            this.elementIdentifierId = elementIdentifierId;
            this.axisRange = axisRange;
            this.keyboardKey = keyboardKey;
            this.modifierKeyFlags = modifierKeyFlags;
            this.actionId = actionId;
            this.axisContribution = axisContribution;
            this.invert = invert;
            this.elementMapId = elementMapId;
        }
    }
}
