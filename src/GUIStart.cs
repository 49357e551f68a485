/*
 * Boot scene behaviour that runs only in the "_Start" scene. It seeds the random generator, keeps
 * the screen awake, sets up analytics and the database save hooks, and starts a persistent worker
 * that updates the physics time. It disables itself and re-enables two frames later. On Start it
 * loads the scene named in s_sceneToLoad, or "Menu" when none is set. When that load leaves the
 * start scene it registers joystick events and loads the input maps.
 */
using UnityEngine;
using Rewired;
using System.Collections;
using System;
using System.Collections.Generic;

public class GUIStart : GUIBase
{
	public static String s_sceneToLoad = null;

    protected override void BeforeSceneLoad()
	{
	}

	protected override string LoadingMessage
	{
		get { return "\n\nLOADING...\n0%\n"; }
	}

	protected override void Awake()
	{
		base.Awake();

		if (Application.loadedLevelName == "_Start")
		{
			// Disabled here and re-enabled by LateEnable after two end-of-frame waits.
			enabled = false;

			// Seeds Unity's random generator from a System.Random seed.
			UnityEngine.Random.seed = new System.Random ().Next ();

			// game specific
			Screen.sleepTimeout = SleepTimeout.NeverSleep;

			A_Analytics.SetInstance(new A_UnityAnalyticsImplementation("YOUR_UNITY_ANALYTICS_APP_ID"));

			UtilityWorkerBehaviour enableWorker = UtilityWorkerBehaviour.GetWorker();
			enableWorker.StartCoroutine(LateEnable(this, enableWorker));

			DatabaseHelper.CheckDBVersion();
			WebDatabase.SetRequestRetryHandler(WebRequestRetryHandler.Instance);
			DB.OnSave += DatabaseHelper.SaveDatabseInWeb;

			// This worker is named and kept across scene loads so the physics time coroutine keeps
			// running. The enable worker is destroyed once LateEnable finishes.
			UtilityWorkerBehaviour physicsTimeWorker = UtilityWorkerBehaviour.GetWorker();
			physicsTimeWorker.name = "UtilityPhysicsTimeWorker";
			DontDestroyOnLoad(physicsTimeWorker.gameObject);
			physicsTimeWorker.StartCoroutine(UtilityPhysicsTime.UpdateFixedTime());
		}
	}

	protected override void Start()
	{
		base.Start();

		// A requested scene is used once and cleared, so later starts fall back to "Menu".
		if (String.IsNullOrEmpty(s_sceneToLoad)) {
			LoadScene("Menu");
		} else {
			String scene = s_sceneToLoad;
			s_sceneToLoad = null;
			LoadScene(scene);
		}
	}

	private IEnumerator LateEnable(GUIStart p_gui, UtilityWorkerBehaviour p_worker)
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		p_gui.enabled = true;
		GameObject.Destroy(p_worker.gameObject);

		yield break;
	}

	protected override void ApplicationLoadLevel(String p_levelName)
	{
		// Joystick connect events and input maps are set up only when leaving the start scene.
		if (Application.loadedLevelName == "_Start")
		{
			ReInput.ControllerConnectedEvent += UtilityRewired.JoystickConnected;
			ReInput.ControllerPreDisconnectEvent += UtilityRewired.JoystickPreDisconnect;
			UtilityRewired.LoadAllMaps();
		}
        StopAllCoroutines();
		Application.LoadLevel(p_levelName);
	}
} // End of class GUIStart
