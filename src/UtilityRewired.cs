using System;
using System.Collections.Generic;
using UnityEngine;

public static class UtilityRewired
{
	const string playerPrefsBaseKey = "s100";

	public static System.Action s_onUsedJoystickDisconnect;
	public static System.Action s_onUsedJoystickReconnect;

	private static List<DisconnectedJoystick> s_disconnectedJoysticks = new List<DisconnectedJoystick>();

	/// <summary>
	/// Called when a new joystick is connected. Should make the function for auto assignment cleaner.
	/// </summary>
	/// <param name="p_args">Parameters.</param>
	public static void JoystickConnected(Rewired.ControllerStatusChangedEventArgs p_args)
	{
		//if queued joysticks are being saved, try reassigning them first
		while (s_disconnectedJoysticks.Count > 0)
		{
			Int32[] previousPlayerIDs = s_disconnectedJoysticks[0].PlayerIDs;

			Boolean isReconnectSuccesful = false;

			//reassign the newly connected joystick to the players that were using it previously
			//also make sure that the player slot is empty before assigning a joystick to it
			for (Int32 i = 0; i < previousPlayerIDs.Length; i++)
			{
				Rewired.Player p = Rewired.ReInput.players.GetPlayer(previousPlayerIDs[i]);

				if (p != null && p.controllers.joystickCount == 0)
				{
					Rewired.Joystick j = Rewired.ReInput.controllers.GetJoystick(p_args.controllerId);

					if (j != null)
					{
						p.controllers.AddController(j, false);

						isReconnectSuccesful = true;
					}
				}
			}

			s_disconnectedJoysticks.RemoveAt(0);

			if (isReconnectSuccesful)
			{
				//the key maps may contain a new joystick profile for the reattached controller so we need
				//to reload the key maps
				UtilityRewired.LoadAllMaps();

				if (s_onUsedJoystickReconnect != null)
				{
					s_onUsedJoystickReconnect();
				}

				return;
			}
		}
	}

	/// <summary>
	/// Called before a joystick is disconnected.
	/// If the joystick was used by a player, the player id's are registered and the player is notified later.
	/// </summary>
	/// <param name="p_args">Parameters.</param>
	public static void JoystickPreDisconnect(Rewired.ControllerStatusChangedEventArgs p_args)
	{
		//when a joystick is disconnected, we need to look through the player
		//controller assignments and see which players have been using the
		//controller's maps. we need to unassign those so that if a user reconnects
		//a controller and starts pressing buttons, it doesn't - as a new behavior -
		//reassign the player's controls from the previously used controller to that of the one
		//that has been just connected

		List<Int32> playerIDs = new List<Int32>();

		foreach (Rewired.Player p in Rewired.ReInput.players.AllPlayers)
		{
			foreach (Rewired.Joystick j in p.controllers.Joysticks)
			{
				if (j.id == p_args.controllerId)
				{
					playerIDs.Add(p.id);
				}
			}
		}

		if (playerIDs.Count > 0)
		{
			s_disconnectedJoysticks.Add(new DisconnectedJoystick(playerIDs.ToArray()));

			if (s_onUsedJoystickDisconnect != null)
			{
				s_onUsedJoystickDisconnect();
			}
		}
	}

	/// <summary>
	/// Loads the key bindings, which have been saved with SaveAllMaps.
	/// Should be called on awake & when controllers are plugged in.
	/// </summary>
	public static void LoadAllMaps()
	{
		if (!Rewired.ReInput.isReady)
		{
			Debug.LogError("UtilityRewired: LoadAllMaps: Rewired input was not ready!");
			return;
		}

		IList<Rewired.Player> allPlayers = Rewired.ReInput.players.AllPlayers;

		for (Int32 i = 0; i < allPlayers.Count; ++i)
		{
			Rewired.Player p = allPlayers[i];

			List<String> keyboardDefaultXmls = GetAllControllerMapsXml(p, true, Rewired.ControllerType.Keyboard, Rewired.ReInput.controllers.Keyboard);
			List<List<String>> joystickDefaultXmls = new List<List<String>>();
			Boolean hasAtLeastOneJoystick = false;

			foreach (Rewired.Joystick j in p.controllers.Joysticks)
			{
				List<String> joyXml = GetAllControllerMapsXml(p, true, Rewired.ControllerType.Joystick, j);
				joystickDefaultXmls.Add(joyXml);

				if (joyXml.Count > 0) hasAtLeastOneJoystick = true;
			}

			if (keyboardDefaultXmls.Count > 0)
			{
				p.controllers.maps.ClearMaps(Rewired.ControllerType.Keyboard, true);
			}

			p.controllers.maps.AddMapsFromXml(
				Rewired.ControllerType.Keyboard,
				0, //it has id 0, otherwise there would be no ReInput.controllers.Keyboard at the first place
				keyboardDefaultXmls);

			if (hasAtLeastOneJoystick)
			{
				p.controllers.maps.ClearMaps(Rewired.ControllerType.Joystick, true);
			}

			Int32 index = 0;
			foreach (Rewired.Joystick j in p.controllers.Joysticks)
			{
				p.controllers.maps.AddMapsFromXml(
					Rewired.ControllerType.Joystick,
					j.id,
					joystickDefaultXmls[index]);
				index++;
			}
		}
	}

	public static void SaveAllMaps()
	{
		IList<Rewired.Player> allPlayers = Rewired.ReInput.players.AllPlayers;

		for (Int32 i = 0; i < allPlayers.Count; ++i)
		{
			Rewired.Player p = allPlayers[i];
			Rewired.PlayerSaveData playerSaveData = p.GetSaveData(true); // get Player save data

			foreach (Rewired.ControllerMapSaveData map in playerSaveData.AllControllerMapSaveData)
			{
				String PlayerPrefsKey = UtilityRewired.GetControllerMapPlayerPrefsKey(p, map);
				UnityEngine.PlayerPrefs.SetString(PlayerPrefsKey, map.map.ToXmlString());
			}
		}

		UnityEngine.PlayerPrefs.Save();
	}

	private static List<String> GetAllControllerMapsXml(
		Rewired.Player player,
		bool userAssignableMapsOnly,
		Rewired.ControllerType controllerType,
		Rewired.Controller controller)
	{
		List<String> xmlList = new List<String>();

		IList<Rewired.InputMapCategory> mapCategories = Rewired.ReInput.mapping.MapCategories;

		for (Int32 i = 0; i < mapCategories.Count; ++i)
		{
			Rewired.InputMapCategory cat = mapCategories[i];

			if (userAssignableMapsOnly && !cat.userAssignable) continue;

			IList<Rewired.InputLayout> controllerMapLayouts = Rewired.ReInput.mapping.MapLayouts(controllerType);
			for (Int32 j = 0; j < controllerMapLayouts.Count; j++)
			{
				Rewired.InputLayout layout = controllerMapLayouts[j];

				String xml = GetControllerMapXml(player, controllerType, cat.id, layout.id, controller);
				if (xml == String.Empty) continue; // player has no assignment for this controller map

				xmlList.Add(xml);
			}
		}

		return xmlList;
	}

	/// <summary>
	/// Gets the controller map XML of a player that has been saved to player prefs.
	/// </summary>
	/// <returns>The saved controller map XML, or an empty string if nothing has been saved.</returns>
	/// <param name="player">The player which data to get.</param>
	/// <param name="controllerType">Probably keyboard/controller/custom.</param>
	/// <param name="categoryId">What action category this binding belongs to, in our case default</param>
	/// <param name="layoutId">The layout of the controller map</param>
	/// <param name="controller">The current controller: the joystick i.e.</param>
	private static String GetControllerMapXml(Rewired.Player player, Rewired.ControllerType controllerType, int categoryId, int layoutId, Rewired.Controller controller)
	{
		String key = UtilityRewired.GetBasePlayerPrefsKey(player);
		key += "&dT=ControllerMap";
		key += ("&cMT=" + controller.mapTypeString);
		key += ("&cId=" + categoryId + "&lId=" + layoutId);
		key += ("&hId=" + controller.hardwareIdentifier);

		if (controllerType == Rewired.ControllerType.Joystick)
		{
			Rewired.Joystick j = (Rewired.Joystick)controller;
			key += ("&hGuid=" + j.hardwareTypeGuid.ToString());
		}

		if (!UnityEngine.PlayerPrefs.HasKey(key))
		{
			return String.Empty;
		}

		return UnityEngine.PlayerPrefs.GetString(key);
	}

	private static String GetControllerMapPlayerPrefsKey(Rewired.Player player, Rewired.ControllerMapSaveData saveData)
	{
		String key = UtilityRewired.GetBasePlayerPrefsKey(player);
		key += "&dT=ControllerMap";
		key += ("&cMT=" + saveData.mapTypeString);
		key += ("&cId=" + saveData.map.categoryId + "&lId=" + saveData.map.layoutId);
		key += ("&hId=" + saveData.controllerHardwareIdentifier);

		if (saveData.mapType == typeof(Rewired.JoystickMap))
		{
			key += ("&hGuid=" + ((Rewired.JoystickMapSaveData)(saveData)).joystickHardwareTypeGuid.ToString());
		}

		return key;
	}

	private static String GetBasePlayerPrefsKey(Rewired.Player player)
	{
		String key = UtilityRewired.playerPrefsBaseKey;
		key += "&pN=" + player.name;
		return key;
	}

	private class DisconnectedJoystick
	{
		public DisconnectedJoystick(Int32[] p_playerIDs)
		{
			this.PlayerIDs = p_playerIDs;
		}

		public Int32[] PlayerIDs
		{
			get;
			private set;
		}
	}
}
