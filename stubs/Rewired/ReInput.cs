// Stand-in for Rewired's ReInput and its input configuration, read from Resources "Rewired/InputManager".
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace Rewired
{
    /// <summary>The game's input setup: actions, map categories, players with their keyboard maps, and the map a pad gets.</summary>
    public class InputManagerData : ScriptableObject
    {
        public List<InputAction> actions;
        public List<InputMapCategory> mapCategories;
        public List<PlayerData> players;
        public List<ElementData> joystickMap;

        [Serializable]
        public class PlayerData
        {
            public int id;
            public string name;
            public int mapCategory;
            public List<ElementData> keyboardMap;
        }

        /// <summary>One binding: a keyboard key, or else a pad element (type and number).</summary>
        [Serializable]
        public class ElementData
        {
            public string action;
            public Pole pole;
            public KeyCode key;
            public ControllerElementType type;
            public int element;
            public bool invert;
        }
    }

    /// <summary>Entry point of the input library; it sets itself up from the configuration on first use.</summary>
    public static class ReInput
    {
        static InputManagerData s_data;
        static PlayerHelper s_players;
        static ControllerHelper s_controllers;
        static MappingHelper s_mapping;

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerPreDisconnectEvent;

        /// <summary>
        /// Reading isReady runs the lazy load itself, so it is false only while the Resources asset
        /// "Rewired/InputManager" cannot be loaded. In Rewired it instead reports whether an
        /// InputManager in the scene has finished initializing.
        /// </summary>
        public static bool isReady { get { return Data != null; } }
        public static PlayerHelper players { get { Init(); return s_players; } }
        public static ControllerHelper controllers { get { Init(); return s_controllers; } }
        public static MappingHelper mapping { get { Init(); return s_mapping; } }

        internal static InputManagerData Data { get { Init(); return s_data; } }

        // Not ready (all null) while the configuration cannot be loaded.
        static void Init()
        {
            if ((object)s_data != null) return;
            InputManagerData data = (InputManagerData)Resources.Load("Rewired/InputManager");
            if (data == null) return;
            s_mapping = new MappingHelper();
            s_controllers = new ControllerHelper();
            s_players = new PlayerHelper();
            s_data = data;
            foreach (InputManagerData.PlayerData p in data.players) s_players.list.Add(new Player(p));
        }

        internal static void AddJoystick(Joystick j)
        {
            controllers.joysticks.Add(j);
            if (ControllerConnectedEvent != null) ControllerConnectedEvent(new ControllerStatusChangedEventArgs(j.id));
        }

        internal static void RemoveJoystick(Joystick j)
        {
            if (ControllerPreDisconnectEvent != null) ControllerPreDisconnectEvent(new ControllerStatusChangedEventArgs(j.id));
            foreach (Player p in players.list) p.controllers.RemoveController(j);
            controllers.joysticks.Remove(j);
        }

        public sealed class PlayerHelper
        {
            internal readonly List<Player> list = new List<Player>();

            /// <summary>All players; there is no system player.</summary>
            public IList<Player> AllPlayers { get { return list.AsReadOnly(); } }
            /// <summary>
            /// includeSystemPlayer is ignored and the list never holds a system player, whereas
            /// Rewired adds its System player to the result when the argument is true.
            /// </summary>
            public IList<Player> GetPlayers(bool includeSystemPlayer) { return AllPlayers; }
            public Player GetPlayer(int playerId) { return list.Find(p => p.id == playerId); }
            public Player GetPlayer(string playerName) { return list.Find(p => p.name == playerName); }
        }

        public sealed class ControllerHelper
        {
            internal readonly List<Joystick> joysticks = new List<Joystick>();
            readonly Keyboard m_keyboard = new Keyboard();

            public Keyboard Keyboard { get { return m_keyboard; } }
            public IList<Joystick> Joysticks { get { return joysticks.AsReadOnly(); } }
            public int joystickCount { get { return joysticks.Count; } }
            public Joystick GetJoystick(int joystickId) { return joysticks.Find(j => j.id == joystickId); }
        }

        public sealed class MappingHelper
        {
            // One layout (id 0) for every controller type.
            static readonly IList<InputLayout> s_layouts = new ReadOnlyCollection<InputLayout>(new[] { new InputLayout() });

            public IList<InputMapCategory> MapCategories { get { return s_data.mapCategories.AsReadOnly(); } }
            public IList<InputLayout> MapLayouts(ControllerType controllerType) { return s_layouts; }
            public InputAction GetAction(string actionName) { return s_data.actions.Find(a => a.name == actionName); }
            public InputMapCategory GetMapCategory(int mapCategoryId) { return s_data.mapCategories.Find(c => c.id == mapCategoryId); }
            public IEnumerable<InputAction> ActionsInCategory(int categoryId) { return s_data.actions.FindAll(a => a.categoryId == categoryId); }
        }
    }

    public class ControllerStatusChangedEventArgs : EventArgs
    {
        public ControllerStatusChangedEventArgs(int controllerId) { this.controllerId = controllerId; }

        /// <summary>The joystick id.</summary>
        public int controllerId { get; private set; }
    }
}
