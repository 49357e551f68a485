using System;
using System.IO;
using UnityEngine;

/// <summary>
/// A static utility class that contains level serialization- and disk access-related methods.
/// </summary>
public static class UtilityLevelSerialization
{
	public const string LEVEL_META_DATA_KEY_IS_PLAYABLE = "0";
	public const string LEVEL_META_DATA_KEY_WIDTH = "1";
	public const string LEVEL_META_DATA_KEY_LENGTH = "2";
	public const string LEVEL_META_DATA_KEY_TRICK_MODE_TIME = "3";
	public const string LEVEL_META_DATA_KEY_GOLD_SCORE = "4";
	public const string LEVEL_META_DATA_KEY_GOLD_TIME = "5";

	/// <summary>
	/// Loads an entire level with data. File hash computing is disabled for ingame level loading.
	/// </summary>
	/// <param name="p_levelName">name, no path and extension</param>
	/// <param name="p_isBuildInLevel">is a build-in (in Resources) level</param>
	/// <param name="p_isLoadLevelData">should load level data</param>
	/// <param name="p_isLoadLevelMeta">should load level meta data</param>
	/// <param name="p_onLoaded">loading complete callback</param>
	public static void LoadLevel(
		String p_levelName,
		Boolean p_isBuildInLevel,
		Boolean p_isLoadLevelData,
		Boolean p_isLoadLevelMeta,
		Action<LevelLogicLoadSave.LoadedData> p_onLoaded)
	{
		LoadLevel(
			p_levelName,
			p_isBuildInLevel,
			p_isLoadLevelData,
			p_isLoadLevelMeta,
			false,
			false,
			p_onLoaded);
	}

	/// <summary>
	/// Loads an entire level with data.
	/// </summary>
	/// <param name="p_levelName">name, no path and extension</param>
	/// <param name="p_isBuildInLevel">is a build-in (in Resources) level</param>
	/// <param name="p_isLoadLevelData">should load level data</param>
	/// <param name="p_isLoadLevelMeta">should load level meta data</param>
	/// <param name="p_isComputeFileHash">Should the SaveLoad class compute a file hash</param>
	/// <param name="p_isSupressNotFoundWarning">In some cases null value is acceptable for the data to be, this will supress the not found errors</param>
	/// <param name="p_onLoaded">loading complete callback</param>
	public static void LoadLevel(
		String p_levelName,
		Boolean p_isBuildInLevel,
		Boolean p_isLoadLevelData,
		Boolean p_isLoadLevelMeta,
		Boolean p_isComputeFileHash,
		Boolean p_isSupressNotFoundWarning,
		Action<LevelLogicLoadSave.LoadedData> p_onLoaded)
	{
		if (p_levelName == null)
		{
			Debug.LogError("UtilityLevelSerialization: p_levelName is null!");
			p_onLoaded.Invoke(null);
			return;
		}

		String levelFilePathWithoutExtension = UtilityLevelSerialization.GetFilePathWithoutExtension(p_levelName, p_isBuildInLevel, false);
		LevelLogicLoadSave.Load(
			levelFilePathWithoutExtension,
			p_isLoadLevelData,
			p_isLoadLevelMeta,
			p_isComputeFileHash,
			(LevelLogicLoadSave.LoadedData p_data) =>
		{
			if (p_isLoadLevelData && p_data.Data == null && !p_isSupressNotFoundWarning)
			{
				Debug.LogError("UtilityLevelSerialization: Level '" + p_levelName + "' not found at '" + UtilityLevelSerialization.GetFilePathData(p_levelName, p_isBuildInLevel, false) + "'!");
			}
			if (p_isLoadLevelMeta && p_data.Meta == null && !p_isSupressNotFoundWarning)
			{
				Debug.LogError("UtilityLevelSerialization: Level '" + p_levelName + "' not found at '" + UtilityLevelSerialization.GetFilePathMeta(p_levelName, p_isBuildInLevel, false) + "'!");
			}

			p_onLoaded.Invoke(p_data);
		});
	}

	/// <summary>
	/// Loads the meta data of a level. Will load meta data regardless of the isPlayable flag.
	/// </summary>
	/// <param name="p_levelName">name -> without extension, no path</param>
	/// <param name="p_isBuildInLevel">build-in level?</param>
	/// <param name="p_isSupressNotFoundWarning">supress not found warning</param>
	/// <param name="p_isLevelIconLoaded">Should the level icon be loaded</param>
	/// <param name="p_onLoaded">what to do with loaded data</param>
	public static void LoadLevelMetaOnly(
		String p_levelName,
		Boolean p_isBuildInLevel,
		Boolean p_isSupressNotFoundWarning,
		Boolean p_isLevelIconLoaded,
		Action<LE_SaveLoad.LevelMetaData> p_onLoaded)
	{
		UtilityLevelSerialization.LoadLevel(
			p_levelName,
			p_isBuildInLevel,
			false,
			true,
			false,
			p_isSupressNotFoundWarning,
			(LevelLogicLoadSave.LoadedData p_data) =>
		{
			if (p_data != null && p_data.Meta != null)
			{
				p_onLoaded.Invoke(
					UtilityLevelSerialization.LoadLevelMetaOnly(
					p_levelName,
					p_data.Meta,
					p_isLevelIconLoaded));
			}
			else
			{
				p_onLoaded.Invoke(null);
			}
		});
	}

	public static LE_SaveLoad.LevelMetaData LoadLevelMetaOnly(
		String p_levelName,
		Byte[] p_data,
		bool p_isLevelIconLoaded)
	{
		bool isLevelIconLoaded = p_isLevelIconLoaded;

		if (p_isLevelIconLoaded && GUIMyLevelPreviewTextures.GetCached(p_levelName) != null)
		{
			isLevelIconLoaded = false;
		}

		try
		{
			LE_SaveLoad.LevelMetaData metaData = LE_SaveLoad.LoadLevelMetaFromByteArray(p_data, isLevelIconLoaded);

			if (p_isLevelIconLoaded && !isLevelIconLoaded)
			{
				metaData = new LE_SaveLoad.LevelMetaData(metaData.Version, GUIMyLevelPreviewTextures.GetCached(p_levelName), metaData.GetMetaDataArray());
			}
			else if (p_isLevelIconLoaded && isLevelIconLoaded)
			{
				GUIMyLevelPreviewTextures.AddToCache(p_levelName, metaData.Icon);
			}

			return metaData;
		}
		catch (Exception e)
		{
			Debug.LogError("UtilityLevelSerialization: LoadLevelMetaOnly: level '" + p_levelName + "' has a stream error!\n" + e.Message);
			return null;
		}
	}

	/// <summary>
	/// Loads level meta from a levelname array. Calls back when all meta data has been loaded.
	/// </summary>
	/// <param name="p_levelNames">level names, no extension and no paths</param>
	/// <param name="p_isSupressNotFoundWarning">do not show not found warning</param>
	/// <param name="p_isLevelIconLoaded">Should the level icon be loaded</param>
	/// <param name="p_onMetaAllLevelsLoaded">called back when all meta data is loaded</param>
	public static void LoadAllMetaData(
		String[] p_levelNames,
		Boolean p_isSupressNotFoundWarning,
		Boolean p_isLevelIconLoaded,
		Action<LE_SaveLoad.LevelMetaData[]> p_onMetaAllLevelsLoaded)
	{
		if (p_levelNames.Length == 0)
		{
			p_onMetaAllLevelsLoaded.Invoke(new LE_SaveLoad.LevelMetaData[0]);
		}

		LE_SaveLoad.LevelMetaData[] metaAllLevels = new LE_SaveLoad.LevelMetaData[p_levelNames.Length];
		Int32 loadedLevelCount = 0;

		for (Int32 i = 0; i < p_levelNames.Length; i++)
		{
			Int32 indexCopy = i;
			
			UtilityLevelSerialization.LoadLevelMetaOnly(
				p_levelNames[i],
				false,
				p_isSupressNotFoundWarning,
				p_isLevelIconLoaded,
				(LE_SaveLoad.LevelMetaData p_metaData) =>
			{
				loadedLevelCount++;
				metaAllLevels[indexCopy] = p_metaData;

				if (loadedLevelCount == metaAllLevels.Length)
				{
					p_onMetaAllLevelsLoaded.Invoke(metaAllLevels);
				}
			});
		}
	}

	/// <summary>
	/// Makes a file path without extensions for a level.
	/// </summary>
	/// <param name="p_levelName">name (no extension, no path)</param>
	/// <param name="p_isBuildInLevel">build-in level?</param>
	/// <param name="p_isWriteAccess">Does the file path needed to be build for write access.</param>
	/// <returns>complete file path without extension</returns>
	public static String GetFilePathWithoutExtension(
		String p_levelName,
		Boolean p_isBuildInLevel,
		Boolean p_isWriteAccess)
	{
		if (p_isBuildInLevel)
		{
			return Urls.BUILD_IN_LEVEL_ROOT_URL + p_levelName;
		}
		else if (p_isWriteAccess)
		{
			return Urls.LOCAL_LEVEL_ROOT_FILEPATH + p_levelName;
		}

		return Urls.LOCAL_LEVEL_ROOT_URL + p_levelName;
	}

	/// <summary>
	/// Makes a file path with extension for the level data.
	/// </summary>
	/// <param name="p_levelName">name (no extension, no path)</param>
	/// <param name="p_isBuildInLevel">build-in level?</param>
	/// <param name="p_isWriteAccess">Does the file path needed to be build for write access.</param>
	/// <returns>complete file path with extension for level data</returns>
	public static String GetFilePathData(
		String p_levelName,
		Boolean p_isBuildInLevel,
		Boolean p_isWriteAccess)
	{
		return GetFilePathWithoutExtension(p_levelName, p_isBuildInLevel, p_isWriteAccess) + ".lvl1";
	}

	/// <summary>
	/// Makes a file path with extension for the level meta data.
	/// </summary>
	/// <param name="p_levelName">name (no extension, no path)</param>
	/// <param name="p_isBuildInLevel">build-in level?</param>
	/// <param name="p_isWriteAccess">Does the file path needed to be build for write access.</param>
	/// <returns>complete file path with extension for level meta data</returns>
	public static String GetFilePathMeta(
		String p_levelName,
		Boolean p_isBuildInLevel,
		Boolean p_isWriteAccess)
	{
		return GetFilePathWithoutExtension(p_levelName, p_isBuildInLevel, p_isWriteAccess) + ".lvl2";
	}

	/// <summary>
	/// Parses the meta values for the level data to fill. By using this option we can maintain compability
	/// for the level meta data format.
	/// </summary>
	/// <param name="p_meta">The meta data of the level</param>
	/// <param name="o_levelTime">Trick mode time in seconds. Defaults to 300 (5 minutes)</param>
	/// <param name="o_goldTime">Gold mode time in seconds. Defaults to half of the trick mode time</param>
	/// <param name="o_goldScore">Gold mode score. Defaults to 150000 (150pts)</param>
	public static void ParseLevelDataMetaValues(
		LE_SaveLoad.LevelMetaData p_meta,
		out Int32 o_levelTime, 
		out Int32 o_goldTime, 
		out Int32 o_goldScore)
	{
		o_levelTime = 300;
		o_goldTime = 150;
		o_goldScore = 150000;

		Int32 parsedLevelTime;

		if (p_meta.MetaData.ContainsKey(UtilityLevelSerialization.LEVEL_META_DATA_KEY_TRICK_MODE_TIME)
			&& Int32.TryParse(p_meta.MetaData[UtilityLevelSerialization.LEVEL_META_DATA_KEY_TRICK_MODE_TIME], out parsedLevelTime)
			&& parsedLevelTime != -1)
		{
			o_levelTime = parsedLevelTime;
		}

		if (p_meta.MetaData.ContainsKey(UtilityLevelSerialization.LEVEL_META_DATA_KEY_GOLD_TIME))
		{
			Int32 parsedGoldTime;

			if (Int32.TryParse(p_meta.MetaData[UtilityLevelSerialization.LEVEL_META_DATA_KEY_GOLD_TIME], out parsedGoldTime)
				&& parsedGoldTime != -1)
			{
				o_goldTime = parsedGoldTime;
			}
			//in case we have gold score but no gold time (can be from kodu converter) we should assume that the gold time is
			//half of the normal time
			else
			{
				o_goldTime = o_levelTime / 2;
			}
		}
		else
		{
			o_goldTime = o_levelTime / 2;
		}

		Int32 parsedGoldScore;

		if (p_meta.MetaData.ContainsKey(UtilityLevelSerialization.LEVEL_META_DATA_KEY_GOLD_SCORE)
			&& Int32.TryParse(p_meta.MetaData[UtilityLevelSerialization.LEVEL_META_DATA_KEY_GOLD_SCORE], out parsedGoldScore)
			&& parsedGoldScore != -1)
		{
			o_goldScore = parsedGoldScore;
		}
	}
}
