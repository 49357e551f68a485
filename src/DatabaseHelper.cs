/*
 * Sits between game code and the DB store. It keeps XP and XP sum as an encrypted copy beside a
 * plain one, uploads the synchronized values as one pipe-separated string after saves, and merges
 * a downloaded string into local data. Character unlocks are decided by comparing stored strings
 * with a computed checksum. Uploads go through SaveDatabseInWeb, a DB.OnSave handler that defers
 * them to the end of the frame via a coroutine on a temporary worker. The merge can raise
 * DB.OnSave itself, sending merged data back up.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public static class DatabaseHelper {

	/// <summary>
	/// Maps a selection index to a model ID for GetModelResourcePath: index 2 gives 5 (Monkey) and
	/// index 3 gives 2 (SchoolGirl).
	/// </summary>
	public static readonly int[] SELECTED_INDEX_TO_CHARACTER_ID = new int[] { 0, 1, 5, 2, 3, 4 };

	/// <summary>
	/// Set while an upload coroutine is pending, so several SYNCHRONIZED saves in one frame start
	/// only one upload.
	/// </summary>
	private static bool s_isSaveWaitingForEndOfFrame = false;

	public static int GetXP() {
		return GetEncryptedInt(DBVars.XPEncrypted, DBVars.XP);
	}

	public static void SetXP(int p_newXP) {
		SetEncryptedInt(DBVars.XPEncrypted, DBVars.XP, p_newXP);
	}

	public static int GetXPSum() {
		return GetEncryptedInt(DBVars.XPSumEncrypted, DBVars.XPSum);
	}

	public static void SetXPSum(int p_newXPSum) {
		SetEncryptedInt(DBVars.XPSumEncrypted, DBVars.XPSum, p_newXPSum);
	}

	/// <summary>
	/// The encrypted var is authoritative; the plain var is read only while the encrypted one still
	/// holds its default. For example, XPEncrypted at int.MaxValue with XP at 120 returns 120 and
	/// stores the encrypted form of 120, so the next call takes the else branch.
	/// </summary>
	private static int GetEncryptedInt(DBVar<int> p_varEncrypted, DBVar<int> p_varPlain) {
		ObscuredInt value;
		int encryptedValue = DB.GetInt(p_varEncrypted);
		if (encryptedValue == p_varEncrypted.DefaultValue) {
			// no encrypted value yet: take over the plain one
			value = DB.GetInt(p_varPlain);
			DB.SetInt(p_varEncrypted, value.GetEncrypted());
		} else {
			value = new ObscuredInt();
			value.SetEncrypted(encryptedValue);
		}
		// ObscuredInt converts implicitly to int here, giving the decrypted value.
		return value;
	}

	/// <summary>
	/// Writes the encrypted form and then the plain value, keeping the pair equal.
	/// </summary>
	private static void SetEncryptedInt(DBVar<int> p_varEncrypted, DBVar<int> p_varPlain, int p_newValue) {
		ObscuredInt value = p_newValue;
		DB.SetInt(p_varEncrypted, value.GetEncrypted());
		DB.SetInt(p_varPlain, p_newValue);
	}

	/// <summary>
	/// Bumps Revision for every LOCAL or SYNCHRONIZED save. It uploads only for SYNCHRONIZED and
	/// only with a name/password or Facebook login. For example, three SYNCHRONIZED saves in one
	/// frame raise Revision by 3 but start one coroutine, because the flag blocks the second and
	/// third.
	/// </summary>
	public static void SaveDatabseInWeb(DBVarType p_varType) {
		if (p_varType != DBVarType.SPECIAL_1) {
			int revision = DB.GetInt(DBVars.Revision);
			DB.SetInt(DBVars.Revision, revision + 1);
			if (p_varType == DBVarType.SYNCHRONIZED && !s_isSaveWaitingForEndOfFrame) {
				if (WebDatabase.IsNamePassLogin || WebDatabase.IsFacebookLogin) {
					s_isSaveWaitingForEndOfFrame = true;
					UtilityWorkerBehaviour worker = UtilityWorkerBehaviour.GetWorker();
					worker.StartCoroutine(saveDatabaseInWebAtEndOfFrame(worker));
				}
			}
		}
	}

	/// <summary>
	/// Waiting for the frame end lets the string include every change made during that frame. The
	/// flag is cleared right after SaveAccountData is called, independent of its callback.
	/// </summary>
	private static IEnumerator saveDatabaseInWebAtEndOfFrame(UtilityWorkerBehaviour worker) {
		yield return new WaitForEndOfFrame();
		WebDatabase.SaveAccountData(worker, GetSynchronizedVarsSavedToString(), new WebDatabase.ResultCallback((string serverAnswer) => {
			// Any answer other than exactly "OK" shows the error; the temporary worker object is
			// destroyed in either case.
			if (serverAnswer != "OK") {
				UtilityGUI.ShowErrorMessage("Could not save game progress!\nPlease check your internet connection!");
			}
			Object.Destroy(worker.gameObject);
		}));
		s_isSaveWaitingForEndOfFrame = false;
	}

	/// <summary>
	/// Eleven fields in fixed order: Version, Revision, single-player character, Level, XP, XPSum,
	/// the Golem, SchoolGirl, UChar and Werewolf unlock strings, then the ads string.
	/// setSynchronizedVarsFromString reads them by the same positions. XP values go out decrypted
	/// and null strings become empty fields, e.g. "1|7|0|3|250|900|||||".
	/// </summary>
	public static string GetSynchronizedVarsSavedToString() {
		string result = DB.GetInt(DBVars.Version) + "|" + DB.GetInt(DBVars.Revision) + "|";
		result = result + DB.GetInt(DBVars.CharacterIDSinglePlayer) + "|";
		result = result + DB.GetInt(DBVars.Level) + "|";
		result = result + GetXP() + "|";
		result = result + GetXPSum() + "|";
		result = result + DB.GetString(DBVars.IsGolemUnlocked) + "|";
		result = result + DB.GetString(DBVars.IsSchoolGirlUnlocked) + "|";
		result = result + DB.GetString(DBVars.IsUCharUnlocked) + "|";
		result = result + DB.GetString(DBVars.IsWerewolfUnlocked) + "|";
		result += DB.GetString(DBVars.IsAdsRemoved);
		return result;
	}

	/// <summary>
	/// Strings with fewer than three fields are ignored, and int.Parse throws a FormatException if
	/// the version is not a number. A lower version logs an error and loads nothing. A higher
	/// version shows a message, adds 2 to its mTime and removes SaveDatabseInWeb from DB.OnSave, so
	/// later saves neither bump Revision nor upload unless it is added again.
	/// </summary>
	public static void LoadSynchronizedVarsFromString(string p_savedVarsString) {
		string[] vars = p_savedVarsString.Split(new char[] { '|' });
		if (vars.Length > 2) {
			int savedVersion = int.Parse(vars[0]);
			if (savedVersion == DBVars.SavedGameDBVersion) {
				setSynchronizedVarsFromString(vars);
			} else if (DBVars.SavedGameDBVersion > savedVersion) {
				Debug.LogError("LoadSynchronizedVarsFromString: No upgrade procedure is defined to upgrade from '" + savedVersion + "' to '" + DBVars.SavedGameDBVersion + "'!");
			} else {
				UtilityGUI.ShowErrorMessage("Saved game not loaded!\nPlease update you game!").mTime += 2f;
				DB.OnSave -= SaveDatabseInWeb;
			}
		}
	}

	/// <summary>
	/// Merges field by field. Revision and the single-player character are taken only when the
	/// server revision is higher, and Level, XP and XPSum keep the larger value. An unlock string
	/// is replaced only when the local one is not valid. isLocalDataNewer turns true whenever some
	/// field was not overwritten, equal values included, and then a SYNCHRONIZED save is raised so
	/// the merged data goes back up.
	/// </summary>
	private static void setSynchronizedVarsFromString(string[] vars) {
		bool isLocalDataNewer = false;
		int index = 1;
		int localRevision = DB.GetInt(DBVars.Revision);
		int savedRevision = int.Parse(vars[index]);
		if (localRevision < savedRevision) {
			DB.SetInt(DBVars.Revision, savedRevision);
		}
		index++;
		// localRevision still holds the value read before Revision may have been raised, so this
		// repeats the first test.
		if (localRevision < savedRevision) {
			DB.SetInt(DBVars.CharacterIDSinglePlayer, int.Parse(vars[index]));
		}
		index++;
		// Example: local Level 4 and server 3 leaves 4 and returns false, which sets
		// isLocalDataNewer.
		isLocalDataNewer = !SetIntIfGreater(DBVars.Level, int.Parse(vars[index])) || isLocalDataNewer;
		index++;
		isLocalDataNewer = !SetIntIfGreaterEncrypted(DBVars.XPEncrypted, DBVars.XP, int.Parse(vars[index])) || isLocalDataNewer;
		index++;
		isLocalDataNewer = !SetIntIfGreaterEncrypted(DBVars.XPSumEncrypted, DBVars.XPSum, int.Parse(vars[index])) || isLocalDataNewer;
		index++;
		// Strings holding only the six numeric fields stop here; the ads field is checked
		// separately after this block.
		if (index < vars.Length) {
			isLocalDataNewer = !SetStringIfNotUnlocked(DBVars.IsGolemUnlocked, vars[index]) || isLocalDataNewer;
			index++;
			isLocalDataNewer = !SetStringIfNotUnlocked(DBVars.IsSchoolGirlUnlocked, vars[index]) || isLocalDataNewer;
			index++;
			isLocalDataNewer = !SetStringIfNotUnlocked(DBVars.IsUCharUnlocked, vars[index]) || isLocalDataNewer;
			index++;
			isLocalDataNewer = !SetStringIfNotUnlocked(DBVars.IsWerewolfUnlocked, vars[index]) || isLocalDataNewer;
			index++;
		}
		if (index < vars.Length) {
			isLocalDataNewer = !SetStringIfNotUnlocked(DBVars.IsAdsRemoved, vars[index]) || isLocalDataNewer;
			index++;
		}
		if (isLocalDataNewer && DB.OnSave != null) {
			DB.OnSave(DBVarType.SYNCHRONIZED);
		}
	}

	/// <summary>
	/// Returns true only when it wrote, so an equal value returns false.
	/// </summary>
	private static bool SetIntIfGreater(DBVar<int> p_var, int p_newValue) {
		int currentValue = DB.GetInt(p_var);
		if (currentValue < p_newValue) {
			DB.SetInt(p_var, p_newValue);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Compares decrypted values and writes both copies through SetEncryptedInt.
	/// </summary>
	private static bool SetIntIfGreaterEncrypted(DBVar<int> p_varEncrypted, DBVar<int> p_varFake, int p_newValue) {
		int currentValue = GetEncryptedInt(p_varEncrypted, p_varFake);
		if (currentValue < p_newValue) {
			SetEncryptedInt(p_varEncrypted, p_varFake, p_newValue);
			return true;
		}
		return false;
	}

	/// <summary>
	/// A valid local unlock is never overwritten; otherwise the server string is stored as
	/// received, whether or not it matches the checksum.
	/// </summary>
	private static bool SetStringIfNotUnlocked(DBVar<string> p_var, string p_newValue) {
		if (!IsUnlockCheckSumValid(p_var)) {
			DB.SetString(p_var, p_newValue);
			return true;
		}
		return false;
	}

	/// <summary>
	/// -1 is the Version default for a never-stamped store. Any other mismatch only logs and leaves
	/// the data untouched.
	/// </summary>
	public static void CheckDBVersion() {
		int version = DB.GetInt(DBVars.Version);
		if (version == -1) {
			DB.SetInt(DBVars.Version, DBVars.SavedGameDBVersion);
		} else if (version != DBVars.SavedGameDBVersion) {
			if (version > DBVars.SavedGameDBVersion) {
				Debug.LogError("CheckDBVersion: Local game code version is older than the saved data!");
			} else {
				Debug.LogError("CheckDBVersion: No upgrade procedure is defined to upgrade from '" + version + "' to '" + DBVars.SavedGameDBVersion + "'!");
			}
		}
	}

	/// <summary>
	/// These three constants are the initial defaults DBVars reads for Quality, ScreenResolution
	/// and CtrlMode.
	/// </summary>
	public static int GetInitialQuality() {
		return 2;
	}

	public static int GetInitialResolution() {
		return 2;
	}

	public static int GetInitialControlMode() {
		return 3;
	}

	public static bool IsGlobalRankingUnlocked {
		// Strictly greater: an XPSum of exactly 5000 gives false.
		get { return GetXPSum() > 5000; }
	}

	public static string GetModelResourcePath(int p_modelID) {
		// IDs 0 to 5 are known; any other ID logs an error and falls back to ID 0's path.
		switch (p_modelID) {
			case 0: return "CharacterModels/SnowboardGirl";
			case 1: return "CharacterModels/Golem";
			case 2: return "CharacterModels/SchoolGirl";
			case 3: return "CharacterModels/UChar";
			case 4: return "CharacterModels/Werewolf";
			case 5: return "CharacterModels/Monkey";
			default:
				Debug.LogError("DatabaseHelper: GetModelResourcePath: Unknown Model ID '" + p_modelID + "'");
				return "CharacterModels/SnowboardGirl";
		}
	}

	/// <summary>
	/// The *Local getters can write. Once XPSum reaches the threshold, IsUnlockedLocal stores the
	/// checksum through UnlockCharacter and logs an analytics event, so reading the property may
	/// change saved data.
	/// </summary>
	public static bool IsGolemUnlockedLocal {
		get { return IsUnlockedLocal(DBVars.IsGolemUnlocked, GetNeededXPForGolem(), 1); }
	}

	public static bool IsGolemUnlocked {
		get { return IsUnlockedLocalOrByInAppPurchase(IsGolemUnlockedLocal, DBVars.IsGolemUnlocked, 1); }
	}

	public static bool IsSchoolGirlUnlockedLocal {
		get { return IsUnlockedLocal(DBVars.IsSchoolGirlUnlocked, GetNeededXPForSchoolGirl(), 2); }
	}

	public static bool IsSchoolGirlUnlocked {
		get { return IsUnlockedLocalOrByInAppPurchase(IsSchoolGirlUnlockedLocal, DBVars.IsSchoolGirlUnlocked, 2); }
	}

	public static bool IsUCharUnlockedLocal {
		get { return IsUnlockedLocal(DBVars.IsUCharUnlocked, GetNeededXPForUChar(), 3); }
	}

	public static bool IsUCharUnlocked {
		get { return IsUnlockedLocalOrByInAppPurchase(IsUCharUnlockedLocal, DBVars.IsUCharUnlocked, 3); }
	}

	public static bool IsMonkeyUnlockedLocal {
		get { return IsUnlockedLocal(DBVars.IsMonkeyUnlocked, GetNeededXPForMonkey(), 5); }
	}

	public static bool IsMonkeyUnlocked {
		get { return IsUnlockedLocalOrByInAppPurchase(IsMonkeyUnlockedLocal, DBVars.IsMonkeyUnlocked, 5); }
	}

	/// <summary>
	/// Checks the stored checksum first, so a character once unlocked stays unlocked even if XPSum
	/// later falls below the threshold.
	/// </summary>
	private static bool IsUnlockedLocal(DBVar<string> p_unlockVar, int p_neededXP, int p_modelID) {
		if (IsUnlockCheckSumValid(p_unlockVar)) {
			return true;
		}
		if (GetXPSum() >= p_neededXP) {
			UnlockCharacter(p_modelID);
			return true;
		}
		return false;
	}

	private static bool IsUnlockedLocalOrByInAppPurchase(bool p_isLocalUnlock, DBVar<string> p_unlockVar, int p_modelID) {
		return p_isLocalUnlock;
	}

	public static bool IsWerewolfUnlockedLocal {
		get { return IsUnlockedLocal(DBVars.IsWerewolfUnlocked, GetNeededXPForWerewolf(), 4); }
	}

	public static bool IsWerewolfUnlocked {
		get { return IsUnlockedLocalOrByInAppPurchase(IsWerewolfUnlockedLocal, DBVars.IsWerewolfUnlocked, 4); }
	}

	/// <summary>
	/// Thresholds are PlayerLevel.GetXPSum at levels 5, 7, 9, 11 and 14 for Golem, Monkey,
	/// SchoolGirl, UChar and Werewolf.
	/// </summary>
	public static int GetNeededXPForGolem() {
		return PlayerLevel.GetXPSum(5);
	}

	public static int GetNeededXPForMonkey() {
		return PlayerLevel.GetXPSum(7);
	}

	public static int GetNeededXPForSchoolGirl() {
		return PlayerLevel.GetXPSum(9);
	}

	public static int GetNeededXPForUChar() {
		return PlayerLevel.GetXPSum(11);
	}

	public static int GetNeededXPForWerewolf() {
		return PlayerLevel.GetXPSum(14);
	}

	/// <summary>
	/// True only when the stored string equals a checksum computed now; null or any other text
	/// gives false.
	/// </summary>
	public static bool IsUnlockCheckSumValid(DBVar<string> p_var) {
		return DB.GetString(p_var) == GetUnlockCheckSum(p_var);
	}

	/// <summary>
	/// Model 5 has no case here, so like any unknown ID it logs an error and returns null.
	/// </summary>
	public static string GetCharacterInAppPurchaseID(int p_modelID) {
		switch (p_modelID) {
			case 1: return "golem";
			case 2: return "school_girl";
			case 3: return "u_char";
			case 4: return "werewolf";
			default:
				Debug.LogError("DatabaseHelper: GetCharacterInAppPurchaseID: no in app purchase for Model ID '" + p_modelID + "'");
				return null;
		}
	}

	public static void UnlockCharacter(int p_modelID) {
		switch (p_modelID) {
			case 1:
				SetUnlockCheckSum(DBVars.IsGolemUnlocked);
				break;
			case 2:
				SetUnlockCheckSum(DBVars.IsSchoolGirlUnlocked);
				break;
			case 3:
				SetUnlockCheckSum(DBVars.IsUCharUnlocked);
				break;
			case 4:
				SetUnlockCheckSum(DBVars.IsWerewolfUnlocked);
				break;
			case 5:
				SetUnlockCheckSum(DBVars.IsMonkeyUnlocked);
				break;
			default:
				Debug.LogError("DatabaseHelper: UnlockCharacter: no in app purchase for Model ID '" + p_modelID + "'");
				break;
		}
		// Logged on every call, unknown IDs included.
		A_Analytics.Instance.LogEvent("char", "#", p_modelID);
	}

	/// <summary>
	/// The stored value depends on the var's ID, so each unlock var gets its own checksum.
	/// </summary>
	public static void SetUnlockCheckSum(DBVar<string> p_var) {
		DB.SetString(p_var, GetUnlockCheckSum(p_var));
	}

	/// <summary>
	/// Hashes the var ID with entries of the StringHolder loaded from "Missions/MissionInfo", a
	/// literal and the ninth character of the main camera's name. Three of those entries are
	/// reached through indices parsed from other entries. Changing that resource or the camera's
	/// name changes every checksum, so earlier unlocks stop validating. With no main camera, or a
	/// name shorter than nine characters, the call throws.
	/// </summary>
	private static string GetUnlockCheckSum(DBVar<string> p_var) {
		StringHolder missionInfo = (StringHolder)Resources.Load("Missions/MissionInfo");
		return WebDatabase.GetSHA1Hash(p_var.ID
			+ missionInfo.content[2]
			+ missionInfo.content[int.Parse(missionInfo.content[11])]
			+ missionInfo.content[int.Parse(missionInfo.content[13]) - int.Parse(missionInfo.content[15])]
			+ "f" + Camera.main.name[8] + "e");
	}

	/// <summary>
	/// In the Game and GameSplitScreen2Player scenes, the level GUI found in the scene supplies the
	/// name. Otherwise, or when no such GUI exists, it is the level name plus "Trick" or "Race",
	/// e.g. "level_1" with TRICK_VS gives "level_1Trick".
	/// </summary>
	public static string GetHighscoreTableName(string p_levelName, LevelLoader.GUIType p_guiType) {
		if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "GameSplitScreen2Player") {
			GUILevelBase levelGUI = Object.FindObjectOfType<GUILevelBase>();
			if (levelGUI != null) {
				return levelGUI.GetHighscoresTableName();
			}
		}
		return p_levelName + (IsTrickLevel(p_guiType) ? "Trick" : "Race");
	}

	/// <summary>
	/// Only TRICK, TRICK_COOP and TRICK_VS count; every other GUIType gets the "Race" suffix in
	/// GetHighscoreTableName.
	/// </summary>
	public static bool IsTrickLevel(LevelLoader.GUIType p_guiType) {
		return p_guiType == LevelLoader.GUIType.TRICK || p_guiType == LevelLoader.GUIType.TRICK_COOP || p_guiType == LevelLoader.GUIType.TRICK_VS;
	}
}
