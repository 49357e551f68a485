using UnityEngine;

public static class Urls
{
	public const string LEVEL_DATA_FILE_EXTENSION = ".lvl1";
    public const string LEVEL_META_FILE_EXTENSION = ".lvl2";

    private static string STREAMING_ASSETS_URL
	{
		get{ return "file://" + Application.streamingAssetsPath + "/"; }
	}

	public static string BUILD_IN_LEVEL_ROOT_URL 
	{
		get { return STREAMING_ASSETS_URL + "BuildInLevels/"; }
	}

    public static string LOCAL_LEVEL_ROOT_FILEPATH
    {
        get { return Application.persistentDataPath + "/"; }
    }

    public static string LOCAL_LEVEL_ROOT_URL
    {
        get { return "file://" + LOCAL_LEVEL_ROOT_FILEPATH; }
    }

    public static string MUSIC_PLAYLIST_URL
    {
        get { return STREAMING_ASSETS_URL + "music/index.html"; }
    }
}
