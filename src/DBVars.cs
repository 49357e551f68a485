/*
 * Declares the persistent game values as typed DBVars, each with a storage key, a default and a
 * type. SYNCHRONIZED is the type DatabaseHelper uploads and merges, LOCAL values stay on the
 * device, and the revision counter has its own SPECIAL_1 type. Fixed values are static fields
 * created when the class initializes. Per-level and per-table values come from helper methods that
 * build keys by adding suffixes to a level or table name.
 */
using UnityEngine;
using System.Collections.Generic;

public static class DBVars {

	/// <summary>
	/// Compared with the stored Version by DatabaseHelper.CheckDBVersion and with the first field
	/// of a downloaded save string. A downloaded string with a lower version is not loaded, and one
	/// with a higher version turns off web saving.
	/// </summary>
	public const int SavedGameDBVersion = 1;

	/// <summary>
	/// Save counter: SaveDatabseInWeb adds one for every LOCAL or SYNCHRONIZED save and does
	/// nothing for SPECIAL_1. The merge adopts the server's single-player character only when the
	/// server revision is higher.
	/// </summary>
	public static readonly DBVar<int> Revision = DBVarCreator.GetOrCreateInt(DBVarType.SPECIAL_1, "r", 1);

	/// <summary>
	/// -1 marks a store that has never been stamped; CheckDBVersion replaces it with
	/// SavedGameDBVersion.
	/// </summary>
	public static readonly DBVar<int> Version = DBVarCreator.GetOrCreateInt(DBVarType.SYNCHRONIZED, "g0", -1);
	public static readonly DBVar<int> CharacterIDSinglePlayer = DBVarCreator.GetOrCreateInt(DBVarType.SYNCHRONIZED, "g1", 0);
	public static readonly DBVar<int> Level = DBVarCreator.GetOrCreateInt(DBVarType.SYNCHRONIZED, "g2", 1);
	public static readonly DBVar<int> XP = DBVarCreator.GetOrCreateInt(DBVarType.SYNCHRONIZED, "g3", 0);
	public static readonly DBVar<int> XPSum = DBVarCreator.GetOrCreateInt(DBVarType.SYNCHRONIZED, "g4", 0);
	/// <summary>
	/// int.MaxValue is the no-encrypted-copy-yet marker. When GetEncryptedInt sees it, it reads the
	/// plain XP or XPSum var instead and writes that value's encrypted form here.
	/// </summary>
	public static readonly DBVar<int> XPEncrypted = DBVarCreator.GetOrCreateInt(DBVarType.SYNCHRONIZED, "g5", int.MaxValue);
	public static readonly DBVar<int> XPSumEncrypted = DBVarCreator.GetOrCreateInt(DBVarType.SYNCHRONIZED, "g6", int.MaxValue);

	/// <summary>
	/// An unlock string counts only when it equals DatabaseHelper's checksum for that var, so the
	/// null default and any other text both mean locked.
	/// </summary>
	public static readonly DBVar<string> IsAdsRemoved = DBVarCreator.GetOrCreateString(DBVarType.SYNCHRONIZED, "u0", null);
	public static readonly DBVar<string> IsGolemUnlocked = DBVarCreator.GetOrCreateString(DBVarType.SYNCHRONIZED, "u1", null);
	public static readonly DBVar<string> IsSchoolGirlUnlocked = DBVarCreator.GetOrCreateString(DBVarType.SYNCHRONIZED, "u2", null);
	public static readonly DBVar<string> IsUCharUnlocked = DBVarCreator.GetOrCreateString(DBVarType.SYNCHRONIZED, "u3", null);
	public static readonly DBVar<string> IsWerewolfUnlocked = DBVarCreator.GetOrCreateString(DBVarType.SYNCHRONIZED, "u4", null);
	/// <summary>
	/// IsAllUnlocked and IsMonkeyUnlocked are not among the fields GetSynchronizedVarsSavedToString
	/// writes, which covers u0 to u4 only.
	/// </summary>
	public static readonly DBVar<string> IsAllUnlocked = DBVarCreator.GetOrCreateString(DBVarType.SYNCHRONIZED, "u5", null);
	public static readonly DBVar<string> IsMonkeyUnlocked = DBVarCreator.GetOrCreateString(DBVarType.SYNCHRONIZED, "u6", null);

	/// <summary>
	/// LOCAL from here on, so none of these values are part of the uploaded string.
	/// </summary>
	public static readonly DBVar<int> FinishedLevelCount = DBVarCreator.GetOrCreateInt(DBVarType.LOCAL, "u00", 0);
	public static readonly DBVar<bool> IsGolemUnlockNotified = DBVarCreator.GetOrCreateBool(DBVarType.LOCAL, "u01", false);
	public static readonly DBVar<bool> IsSchoolGirlUnlockNotified = DBVarCreator.GetOrCreateBool(DBVarType.LOCAL, "u02", false);
	public static readonly DBVar<bool> IsUCharUnlockNotified = DBVarCreator.GetOrCreateBool(DBVarType.LOCAL, "u03", false);
	public static readonly DBVar<bool> IsWerewolfUnlockNotified = DBVarCreator.GetOrCreateBool(DBVarType.LOCAL, "u04", false);
	public static readonly DBVar<bool> IsMonkeyUnlockNotified = DBVarCreator.GetOrCreateBool(DBVarType.LOCAL, "u06", false);

	public static readonly DBVar<int> LastSavedRevision = DBVarCreator.GetOrCreateInt(DBVarType.LOCAL, "lr", 0);
	public static readonly DBVar<bool> HasRated = DBVarCreator.GetOrCreateBool(DBVarType.LOCAL, "lg1", false);
	public static readonly DBVar<bool> IsFacebookLiked = DBVarCreator.GetOrCreateBool(DBVarType.LOCAL, "lg2", false);
	public static readonly DBVar<string> AccountName = DBVarCreator.GetOrCreateString(DBVarType.LOCAL, "lg3", string.Empty);
	public static readonly DBVar<string> AccountPass = DBVarCreator.GetOrCreateString(DBVarType.LOCAL, "lg4", string.Empty);
	public static readonly DBVar<bool> IsSynchronizeVisited = DBVarCreator.GetOrCreateBool(DBVarType.LOCAL, "lg5", false);
	public static readonly DBVar<float> OverallPlaytime = DBVarCreator.GetOrCreateFloat(DBVarType.LOCAL, "lg6", 0f);

	/// <summary>
	/// These defaults are the constants DatabaseHelper returns (2, 2 and 3), evaluated once when
	/// DBVars initializes.
	/// </summary>
	public static readonly DBVar<int> Quality = DBVarCreator.GetOrCreateInt(DBVarType.LOCAL, "s1", DatabaseHelper.GetInitialQuality());
	public static readonly DBVar<int> ScreenResolution = DBVarCreator.GetOrCreateInt(DBVarType.LOCAL, "s2", DatabaseHelper.GetInitialResolution());
	public static readonly DBVar<bool> IsShadowsEnabled = DBVarCreator.GetOrCreateBool(DBVarType.LOCAL, "s3", true);
	public static readonly DBVar<int> CtrlMode = DBVarCreator.GetOrCreateInt(DBVarType.LOCAL, "s4", DatabaseHelper.GetInitialControlMode());
	public static readonly DBVar<float> CtrlSizeJoystick = DBVarCreator.GetOrCreateFloat(DBVarType.LOCAL, "s5", 0.85f);
	public static readonly DBVar<bool> CtrlIsJoystickRight = DBVarCreator.GetOrCreateBool(DBVarType.LOCAL, "s6", false);
	public static readonly DBVar<float> CtrlSizeButtons = DBVarCreator.GetOrCreateFloat(DBVarType.LOCAL, "s7", 0.5f);
	public static readonly DBVar<bool> CtrlIsButtonsSimple = DBVarCreator.GetOrCreateBool(DBVarType.LOCAL, "s8", true);
	public static readonly DBVar<bool> CtrlIsButtonsRight = DBVarCreator.GetOrCreateBool(DBVarType.LOCAL, "s9", false);
	public static readonly DBVar<float> CtrlTiltSensitivity = DBVarCreator.GetOrCreateFloat(DBVarType.LOCAL, "s10", 0.5f);
	/// <summary>
	/// Keys are not in declaration order (s13 comes before s11); each value is identified by its
	/// key string, not its position.
	/// </summary>
	public static readonly DBVar<bool> CtrlIsAlwaysAccelerate = DBVarCreator.GetOrCreateBool(DBVarType.LOCAL, "s13", true);
	public static readonly DBVar<float> VolumeGeneral = DBVarCreator.GetOrCreateFloat(DBVarType.LOCAL, "s11", 0.75f);
	public static readonly DBVar<float> VolumeMusic = DBVarCreator.GetOrCreateFloat(DBVarType.LOCAL, "s12", 0.6f);

	public static readonly DBVar<bool> ForceAdsNextRun = DBVarCreator.GetOrCreateBool(DBVarType.LOCAL, "ddd01", false);

	/// <summary>
	/// Shipped values for LevelHash, keyed exactly as LevelHash builds its key: the level name plus
	/// "HM" for meta or "H" otherwise.
	/// </summary>
	private static readonly Dictionary<string, string> s_initialLevelHashes = new Dictionary<string, string> {
		{ "level_1HM", "834768e5a48d56179b9c5bca21b79ccb1df94d28" },
		{ "level_1H", "f652d6febd09b5c3d2ca64fdfc1a6007d70fe6da" },
		{ "level_2HM", "bbeebb05288c62cec4dcf69bd4e676741622bad4" },
		{ "level_2H", "311a1db16d58d021124504bb8c2dbdc0e5b99773" },
		{ "level_3HM", "584b029edefef2d6de3e15fa6def6e84ef4370ef" },
		{ "level_3H", "bbbf81f7dcfa017258776cd22096f95bf4cc6284" },
		{ "level_4HM", "2878bdbd083b583a842e6428b834047c6c294d4c" },
		{ "level_4H", "41075b12945a6a042c339e2d21310d56628bc5f5" },
		{ "MountainExtreme_1HM", "e200afd912bcc071ab08a42f761c6a1a410576a0" },
		{ "MountainExtreme_1H", "2dc8d890d40036c8dcb859a30c3b77f52e941351" },
		{ "MountainExtreme_2HM", "435df9c6f9c6a3c283e17acfede153c4fa3aadf0" },
		{ "MountainExtreme_2H", "03d57a4d70ad404ef2facedac050680bae75aacd" }
	};

	/// <summary>
	/// Key is the table name, "S", the index, "S". For example, table "level_1Race" with index 2
	/// gives "level_1RaceS2S", with a default of -1.
	/// </summary>
	public static DBVar<int> LocalScore(string pHighscoresTableName, int pLocalScoreIndex) {
		return DBVarCreator.GetOrCreateInt(DBVarType.LOCAL, pHighscoresTableName + "S" + pLocalScoreIndex + "S", -1);
	}

	public static DBVar<string> LocalReplay(string pHighscoresTableName) {
		return DBVarCreator.GetOrCreateString(DBVarType.LOCAL, pHighscoresTableName + "R", null);
	}

	/// <summary>
	/// Keyed by the level name rather than a table name, with suffix "F".
	/// </summary>
	public static DBVar<bool> IsLevelFinished(string pLevelName) {
		return DBVarCreator.GetOrCreateBool(DBVarType.LOCAL, pLevelName + "F", false);
	}

	public static DBVar<int> Medals(string pHighscoresTableName) {
		return DBVarCreator.GetOrCreateInt(DBVarType.LOCAL, pHighscoresTableName + "MM", 0);
	}

	/// <summary>
	/// For a key in s_initialLevelHashes, the first call registers it with the shipped hash and its
	/// result is discarded; the returned var comes from the second lookup. For example, ("level_2",
	/// false) gives "level_2H", which is in the table. ("myLevel", true) gives "myLevelHM", which
	/// is not, so only the null-default lookup runs.
	/// </summary>
	public static DBVar<string> LevelHash(string pLevelName, bool pIsMeta) {
		string key = pLevelName + (pIsMeta ? "HM" : "H");
		string initialHash;
		// built-in levels get their shipped hash as the initial value
		if (s_initialLevelHashes.TryGetValue(key, out initialHash)) {
			DBVarCreator.GetOrCreateString(DBVarType.LOCAL, key, initialHash);
		}
		return DBVarCreator.GetOrCreateString(DBVarType.LOCAL, key, null);
	}

	/// <summary>
	/// default(EPlayers) is the enum's zero value and maps to the synchronized "g1" var. Every
	/// other player gets a LOCAL key of "g1_" plus the enum name, so only the zero value's choice
	/// is uploaded.
	/// </summary>
	public static DBVar<int> CharacterID(EPlayers pPlayer) {
		if (pPlayer != default(EPlayers)) {
			return DBVarCreator.GetOrCreateInt(DBVarType.LOCAL, "g1_" + pPlayer.ToString(), 0);
		}
		return CharacterIDSinglePlayer;
	}
}
