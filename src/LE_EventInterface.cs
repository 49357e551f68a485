/*
 * Holds static, game-wide event hooks that editor code raises and game code subscribes to, plus
 * per-name click handlers for two sets of extra buttons. Named handlers live in two dictionaries
 * keyed by button name. The private helpers combine or strip multicast delegates and drop a key
 * once its last handler is gone. Because everything is static, subscriptions persist until
 * UnregisterAll clears them.
 */
using System;
using System.Collections.Generic;

public static class LE_EventInterface {
	public static EventHandler<LE_CollectMetaDataEvent> OnCollectMetaDataBeforeSave;
	public static EventHandler<LE_SaveEvent> OnSave;
	public static EventHandler<LE_LoadEvent> OnLoad;
	public static EventHandler OnChangeLevelData;
	public static EventHandler<LE_ObjectPlacedEvent> OnObjectPlaced;
	public static EventHandler<LE_ObjectDragEvent> OnObjectDragged;
	public static EventHandler<LE_TerrainCreatedEvent> OnTerrainCreated;

	/// <summary>
	/// Maps a button name to the multicast delegate of all handlers added for it, with
	/// case-sensitive keys under the default string comparer.
	/// </summary>
	private static Dictionary<string, EventHandler> s_onAdditionalLevelTabButton = new Dictionary<string, EventHandler>();
	private static Dictionary<string, EventHandler> s_onLeftMenuButton = new Dictionary<string, EventHandler>();

	/// <summary>
	/// Nulls every event and empties both button dictionaries, so no previously added handler is
	/// called afterwards.
	/// </summary>
	public static void UnregisterAll() {
		OnCollectMetaDataBeforeSave = null;
		OnSave = null;
		OnLoad = null;
		OnChangeLevelData = null;
		OnObjectPlaced = null;
		OnObjectDragged = null;
		OnTerrainCreated = null;

		s_onAdditionalLevelTabButton.Clear();
		s_onLeftMenuButton.Clear();
	}

	public static void LevelDataChanged(object p_object) {
		if (OnChangeLevelData != null) {
			OnChangeLevelData.Invoke(p_object, EventArgs.Empty);
		}
	}

	public static void AddAdditionalLevelTabButtonHandler(string p_buttonName, EventHandler p_handlerToAdd) {
		AddAdditionalButtonHandler(s_onAdditionalLevelTabButton, p_buttonName, p_handlerToAdd);
	}

	public static void RemoveAdditionalLevelTabButtonHandler(string p_buttonName, EventHandler p_handlerToRemove) {
		RemoveAdditionalButtonHandler(s_onAdditionalLevelTabButton, p_buttonName, p_handlerToRemove);
	}

	public static void OnAdditionalLevelTabButtonClick(string p_buttonName, object p_object) {
		OnAdditionalButtonClick(s_onAdditionalLevelTabButton, p_buttonName, p_object);
	}

	public static void AddAdditionalLeftMenuButtonHandler(string p_buttonName, EventHandler p_handlerToAdd) {
		AddAdditionalButtonHandler(s_onLeftMenuButton, p_buttonName, p_handlerToAdd);
	}

	public static void RemoveAdditionalLeftMenuButtonHandler(string p_buttonName, EventHandler p_handlerToRemove) {
		RemoveAdditionalButtonHandler(s_onLeftMenuButton, p_buttonName, p_handlerToRemove);
	}

	public static void OnAdditionalLeftMenuButtonClick(string p_buttonName, object p_object) {
		OnAdditionalButtonClick(s_onLeftMenuButton, p_buttonName, p_object);
	}

	/// <summary>
	/// Delegates are immutable, so += builds a new delegate that must be written back into the
	/// dictionary; adding the same handler twice makes it run twice per click.
	/// </summary>
	private static void AddAdditionalButtonHandler(Dictionary<string, EventHandler> p_handlers, string p_buttonName, EventHandler p_handlerToAdd) {
		EventHandler eventHandler;
		if (p_handlers.TryGetValue(p_buttonName, out eventHandler)) {
			if (eventHandler != null) {
				eventHandler += p_handlerToAdd;
				p_handlers[p_buttonName] = eventHandler;
			} else {
				p_handlers[p_buttonName] = p_handlerToAdd;
			}
		} else {
			p_handlers.Add(p_buttonName, p_handlerToAdd);
		}
	}

	private static void RemoveAdditionalButtonHandler(Dictionary<string, EventHandler> p_handlers, string p_buttonName, EventHandler p_handlerToRemove) {
		EventHandler eventHandler;
		// Removing a handler that was never added leaves the delegate unchanged. Removing the last
		// one gives null, and the key is then deleted so click lookups miss it.
		if (p_handlers.TryGetValue(p_buttonName, out eventHandler) && eventHandler != null) {
			eventHandler -= p_handlerToRemove;

			if (eventHandler != null) {
				p_handlers[p_buttonName] = eventHandler;
			} else {
				p_handlers.Remove(p_buttonName);
			}
		}
	}

	private static void OnAdditionalButtonClick(Dictionary<string, EventHandler> p_handlers, string p_buttonName, object p_object) {
		EventHandler eventHandler;
		// A name with no handlers is silently ignored.
		if (p_handlers.TryGetValue(p_buttonName, out eventHandler) && eventHandler != null) {
			eventHandler(p_object, EventArgs.Empty);
		}
	}
}
