/*
 * Saves a level as two compressed text files, .lvl1 for the level data and .lvl2 for its meta, and
 * loads them back through a coroutine on a temporary worker object. Load starts the coroutine,
 * which reads each requested file, optionally hashes the raw text, and decompresses it into a
 * LoadedData. Once both reads are done, it passes that result to the callback and then destroys
 * the worker.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;




public static class LevelLogicLoadSave
{
    #region INNER_CLASSES
	
	/// <summary>
	/// Result of one load. A field stays null when its file was not requested, could not be read or
	/// failed to decompress, and a hash can be set while its bytes are null.
	/// </summary>
	public class LoadedData
	{
		private byte [] m_data;
		private byte [] m_meta;
		
		private string m_dataHash;
		private string m_metaHash;
		
		
		public byte [] Data
		{
			get{return m_data;}
			set{m_data = value;}
		}
		
		public byte [] Meta
		{
			get{return m_meta;}
			set{m_meta = value;}
		}

		public string DataHash
		{
			get{return m_dataHash;}
			set{m_dataHash = value;}
		}

		public string MetaHash
		{
			get{return m_metaHash;}
			set{m_metaHash = value;}
		}
	}
	
	#endregion
	
    
    
    
    
    public static string Save (byte [] p_data, byte [] p_meta, string p_fileNameWithoutExtension)
    {
		string outputText;
		
		#region COMPRESS
		
		string data = UtilityCompression.Compress (p_data);
		string meta = UtilityCompression.Compress (p_meta);
		
		// The size counts compressed characters, not bytes on disk: 1572864 characters show as
		// '1.50' MB.
		string levelSize = "Level size: '" + ((data.Length + meta.Length) / 1048576f).ToString ("0.00") + "' MB\n";		
		
		#endregion
		
		#region SAVE FILES
				
		string pathData = Urls.LOCAL_LEVEL_ROOT_FILEPATH + p_fileNameWithoutExtension + ".lvl1";
		string pathMeta = Urls.LOCAL_LEVEL_ROOT_FILEPATH + p_fileNameWithoutExtension + ".lvl2";
		
		UtilityPlatformIO.SaveToFile (pathData, data);
		UtilityPlatformIO.SaveToFile (pathMeta, meta);
		
		outputText	= "Level saved to\n'" + pathData + "' and\n'" + pathMeta + "'.\n" +
					  levelSize;
		
		#endregion
		
		return outputText;
    }
	
	/// <summary>
	/// Rewrites only the .lvl2 file and leaves the existing level data file untouched.
	/// </summary>
	public static void SaveMetaOnly (byte [] p_meta, string p_fileNameWithoutExtension)
	{
		#region COMPRESS
		
		string meta = UtilityCompression.Compress (p_meta);
		
		#endregion
		
		#region SAVE FILES
				
		string pathMeta = Urls.LOCAL_LEVEL_ROOT_FILEPATH + p_fileNameWithoutExtension + ".lvl2";
		UtilityPlatformIO.SaveToFile (pathMeta, meta);
		
		#endregion
	}
	
	/// <summary>
	/// Returns at once; the callback runs later from the coroutine and always gets a non-null
	/// LoadedData.
	/// </summary>
	public static void Load (string p_fileNameWithoutExtension, bool p_isLevelDataLoaded, bool p_isLevelMetaLoaded, bool p_isComputeFileHash, Action<LoadedData> p_onLoaded)
	{
		UtilityWorkerBehaviour worker = UtilityWorkerBehaviour.GetWorker ();
		worker.StartCoroutine (LoadRoutine (worker, p_fileNameWithoutExtension, p_isLevelDataLoaded, p_isLevelMetaLoaded, p_isComputeFileHash, p_onLoaded));
	}
	
	private static IEnumerator LoadRoutine (UtilityWorkerBehaviour p_worker, string p_fileNameWithoutExtension, bool p_isLevelDataLoaded, bool p_isLevelMetaLoaded, bool p_isComputeFileHash, Action<LoadedData> p_onLoaded)
	{
		LoadedData result = new LoadedData ();
		
		
		
		string pathData = p_fileNameWithoutExtension + ".lvl1";
		
		if (p_isLevelDataLoaded)
		{
			WWW www = new WWW (pathData);
			yield return www;
			
			if (string.IsNullOrEmpty (www.error))
			{
				string dataAsString = www.text;
				
				ParseDataString (result, pathData, dataAsString, p_isComputeFileHash);
			}
			
			else
			{
				string fileNameWithoutExtensionChanged = p_fileNameWithoutExtension.Replace ("file://", "file:///");
				pathData = fileNameWithoutExtensionChanged + ".lvl1";
				
				www = new WWW (pathData);
				yield return www;
				
				if (string.IsNullOrEmpty (www.error))
				{
					string dataAsString = www.text;
					
					ParseDataString (result, pathData, dataAsString, p_isComputeFileHash);
				}
			}
		}
		
		
		string pathMeta = p_fileNameWithoutExtension + ".lvl2";
		
		// The meta file goes through the same read, retry and parse steps as the data file, after
		// it.
		if (p_isLevelMetaLoaded)
		{
			WWW www = new WWW (pathMeta);
			yield return www;
			
			if (string.IsNullOrEmpty (www.error))
			{
				string metaAsString = www.text;
				
				ParseMetaString (result, pathMeta, metaAsString, p_isComputeFileHash);
			}
			
			else
			{
				string fileNameWithoutExtensionChanged = p_fileNameWithoutExtension.Replace ("file://", "file:///");
				pathMeta = fileNameWithoutExtensionChanged + ".lvl2";
				
				www = new WWW (pathMeta);
				yield return www;
				
				if (string.IsNullOrEmpty (www.error))
				{
					string metaAsString = www.text;
					
					ParseMetaString (result, pathMeta, metaAsString, p_isComputeFileHash);
				}
			}
		}
		
		
		
		// The callback runs even if nothing loaded, and before the worker is destroyed.
		p_onLoaded.Invoke (result);
		
		if (p_worker != null)
		{
			UnityEngine.Object.Destroy (p_worker.gameObject);
		}
	}

	private static void ParseDataString (LoadedData p_result, string p_pathData, string p_dataAsString, bool p_isComputeFileHash)
	{
		if (p_isComputeFileHash)
		{
			// The hash covers the compressed text as read, so it matches hashes of the file
			// contents rather than of the unpacked bytes.
			p_result.DataHash = WebDatabase.GetSHA1Hash (p_dataAsString);
		}
		
		try
		{
			using (Stream stream = UtilityCompression.Decompress (p_dataAsString))
			{
				// The buffer is sized from the stream length and filled by one Read call.
				p_result.Data = new byte[stream.Length];
				stream.Read (p_result.Data, 0, p_result.Data.Length);
			}
		}
		
		catch (Exception e)
		{
			Debug.LogError ("LevelLogicLoadSave: ParseDataString: decompression failed for file '" + p_pathData + "'!\n" + e.Message);
		}
	}

	private static void ParseMetaString (LoadedData p_result, string p_pathMeta, string p_metaAsString, bool p_isComputeFileHash)
	{
		if (p_isComputeFileHash)
		{
			// Set before decompression, so a meta file that fails to unpack still reports its
			// hash.
			p_result.MetaHash = WebDatabase.GetSHA1Hash (p_metaAsString);
		}
		
		try
		{
			using (Stream stream = UtilityCompression.Decompress (p_metaAsString))
			{
				p_result.Meta = new byte[stream.Length];
				stream.Read (p_result.Meta, 0, p_result.Meta.Length);
			}
		}
		
		catch (Exception e)
		{
			Debug.LogError ("LevelLogicLoadSave: LoadRoutine: decompression failed for file '" + p_pathMeta + "'!\n" + e.Message);
		}
	}
}
