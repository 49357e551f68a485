// Stand-in for Rewired's Player with its controllers, maps and save data.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    /// <summary>One player: holds the keyboard and the pads assigned to it, each with maps of its category.</summary>
    public class Player
    {
        internal Player(InputManagerData.PlayerData p_data)
        {
            id = p_data.id;
            name = p_data.name;
            controllers = new ControllerHelper(p_data.mapCategory);
            controllers.maps.list.Add(ControllerMap.Create(ReInput.controllers.Keyboard, p_data.mapCategory, p_data.keyboardMap));
        }

        public int id { get; private set; }
        public string name { get; private set; }
        public ControllerHelper controllers { get; private set; }

        /// <summary>Sum of the action's elements on all controllers, clamped to [-1, 1].</summary>
        public float GetAxis(string actionName) { return Mathf.Clamp(Sum(actionName, false, false), -1f, 1f); }
        /// <summary>
        /// Counts elements held toward either pole, so an element bound with a negative pole also
        /// makes this true. Rewired's GetButton reports only the positive side and leaves the
        /// negative side to GetNegativeButton.
        /// </summary>
        public bool GetButton(string actionName) { return Sum(actionName, false, true) > 0f; }
        /// <summary>True on the frame the action is released.</summary>
        public bool GetButtonUp(string actionName) { return Sum(actionName, true, true) > 0f && Sum(actionName, false, true) == 0f; }

        // p_isCount: how many elements are pressed instead of the sum of their values.
        float Sum(string p_actionName, bool p_isPrevFrame, bool p_isCount)
        {
            InputAction action = ReInput.mapping.GetAction(p_actionName);
            float sum = 0f;
            if (action == null) return sum;
            foreach (ControllerMap map in controllers.maps.list)
            {
                foreach (ActionElementMap e in map.elements)
                {
                    if (e.actionId != action.id) continue;
                    float v = map.controller.GetValue(e, p_isPrevFrame);
                    sum += p_isCount ? (Mathf.Abs(v) > 0.5f ? 1f : 0f) : v;
                }
            }
            return sum;
        }

        public PlayerSaveData GetSaveData(bool userAssignableMapsOnly)
        {
            List<ControllerMapSaveData> list = new List<ControllerMapSaveData>();
            foreach (ControllerMap m in controllers.maps.list)
            {
                if (userAssignableMapsOnly && !ReInput.mapping.GetMapCategory(m.categoryId).userAssignable) continue;
                list.Add(m.controller is Joystick ? new JoystickMapSaveData(m) : new ControllerMapSaveData(m));
            }
            return new PlayerSaveData(list);
        }

        public sealed class ControllerHelper
        {
            readonly int m_mapCategory;
            internal readonly List<Joystick> joysticks = new List<Joystick>();

            internal ControllerHelper(int p_mapCategory) { m_mapCategory = p_mapCategory; maps = new MapHelper(); }

            public MapHelper maps { get; private set; }
            public int joystickCount { get { return joysticks.Count; } }
            public IList<Joystick> Joysticks { get { return joysticks.AsReadOnly(); } }

            /// <summary>Assigns a pad with the default pad map in the player's category. With removeFromOtherPlayers
            /// false other players keep it, so a pad may be shared.</summary>
            public void AddController(Controller controller, bool removeFromOtherPlayers)
            {
                Joystick j = (Joystick)controller;
                if (removeFromOtherPlayers) foreach (Player p in ReInput.players.AllPlayers) if (p.controllers != this) p.controllers.RemoveController(j);
                if (joysticks.Contains(j)) return;
                joysticks.Add(j);
                maps.list.Add(ControllerMap.Create(j, m_mapCategory, ReInput.Data.joystickMap));
            }

            public void RemoveController(Controller controller)
            {
                if (joysticks.Remove((Joystick)controller)) maps.list.RemoveAll(m => m.controller == controller);
            }

            public sealed class MapHelper
            {
                internal readonly List<ControllerMap> list = new List<ControllerMap>();

                public void ClearMaps(ControllerType controllerType, bool userAssignableOnly)
                {
                    list.RemoveAll(m => m.controller.type == controllerType && (!userAssignableOnly || ReInput.mapping.GetMapCategory(m.categoryId).userAssignable));
                }

                /// <summary>Adds maps saved with ToXmlString, each replacing the map of its category and layout.</summary>
                public int AddMapsFromXml(ControllerType controllerType, int controllerId, List<string> xmlData)
                {
                    Controller c = controllerType == ControllerType.Keyboard ? ReInput.controllers.Keyboard : (Controller)ReInput.controllers.GetJoystick(controllerId);
                    foreach (string xml in xmlData)
                    {
                        ControllerMap map = ControllerMap.FromXml(c, xml);
                        int i = list.FindIndex(m => m.controller == c && m.categoryId == map.categoryId && m.layoutId == map.layoutId);
                        if (i >= 0) list[i] = map; else list.Add(map);
                    }
                    return xmlData.Count;
                }

                public ControllerMap GetFirstMapInCategory(ControllerType controllerType, int controllerId, int categoryId)
                {
                    return list.Find(m => m.controller.type == controllerType && m.controller.id == controllerId && m.categoryId == categoryId);
                }
            }
        }
    }

    public class PlayerSaveData
    {
        internal PlayerSaveData(List<ControllerMapSaveData> p_maps) { AllControllerMapSaveData = p_maps; }

        public IEnumerable<ControllerMapSaveData> AllControllerMapSaveData { get; private set; }
    }

    public class ControllerMapSaveData
    {
        internal ControllerMapSaveData(ControllerMap p_map)
        {
            map = p_map;
            mapType = p_map.GetType();
            mapTypeString = p_map.controller.mapTypeString;
            controllerHardwareIdentifier = p_map.controller.hardwareIdentifier;
        }

        public ControllerMap map { get; private set; }
        public Type mapType { get; private set; }
        public string mapTypeString { get; private set; }
        public string controllerHardwareIdentifier { get; private set; }
    }

    public class JoystickMapSaveData : ControllerMapSaveData
    {
        internal JoystickMapSaveData(ControllerMap p_map) : base(p_map) { joystickHardwareTypeGuid = ((Joystick)p_map.controller).hardwareTypeGuid; }

        public Guid joystickHardwareTypeGuid { get; private set; }
    }
}
