using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

using UnityEngine;

using Debug = UnityEngine.Debug;

/////////////////////////////////////////////////////////////////////////////////////////
//	web service call functions

public static class WebDatabase {

    public static string GlobalRankTableName {
        get { return "GlobalRankingTable"; }
    }

    /// <summary>
    /// Generates the SHA1 hash.
    /// </summary>
    /// <returns>SHA1 hash.</returns>
    /// <param name="text">Input string.</param>
    public static string GetSHA1Hash(string text) {

        byte[] bytes;
        string hash = null, cur;

        bytes = Encoding.UTF8.GetBytes(text);
        HashAlgorithm sha = new SHA1Managed();

        bytes = sha.ComputeHash(bytes);

        for (int i = 0; i < bytes.Length; i++) {

            cur = Convert.ToString(bytes[i], 16);

            if (cur.Length == 1) {
                cur = "0" + cur;
            }

            hash += cur;
        }

		return hash;
    }

    /// <summary>
    /// Reads an entry of the web service configuration resource.
    /// </summary>
    /// <returns>The string.</returns>
    /// <param name="pIndex">The entry index.</param>
    static string Secret(int pIndex) {
        return ((StringHolder)Resources.Load("Missions/MissionInfo")).content[pIndex];
    }
    
    #region Web access service functions

    static UnityEngine.WWW s_latestActiveWWW;
    static string[] s_lastUploadedFilesContent;
    static string s_accessToken;
    static string s_cachedName;
    static string s_cachedPassword;
    static IWebRequestRetryHandler s_retryHandler;

    /// <summary>
    /// Gets the progress.
    /// </summary>
    /// <value>The progress.</value>
    public static float Progress {
        get {
            if (s_latestActiveWWW != null) {

                if (s_latestActiveWWW.isDone == false) {
                    return s_latestActiveWWW.progress;
                }
                else {
                    s_latestActiveWWW = null;
                }
            }

            if (s_progress == -1) {
                return 1;
            }
            else {
                return s_progress;
            }
        }
    }

    /// <summary>
    /// Gets the upload progress.
    /// </summary>
    /// <value>The upload progress.</value>
    public static float UploadProgress {
        get {
            if (s_latestActiveWWW != null) {

                if (s_latestActiveWWW.isDone == false) {
                    return s_latestActiveWWW.uploadProgress;
                }
                else {
                    s_latestActiveWWW = null;
                }
            }

            if (s_progress == -1) {
                return 1;
            }
            else {
                return s_progress;
            }
        }
    }

    /// <summary>
    /// Gets the last uploaded files content.
    /// </summary>
    /// <value>The last uploaded files content.</value>
    public static string[] LastUploadedFilesContent {
        get { return s_lastUploadedFilesContent; }
    }

    /// <summary>
    /// Removes the last uploaded files content.
    /// </summary>
    public static void RemoveLastUploadedFilesContent() {
        s_lastUploadedFilesContent = null;
    }

    /// <summary>
    /// Gets the cached name.
    /// </summary>
    /// <value>The cached name.</value>
    public static string CachedName {
        get { return s_cachedName; }
    }

    public static bool IsFacebookLogin {
        get {
            return (s_cachedName != null && s_accessToken != null && s_cachedPassword == null);
        }
    }

    public static bool IsNamePassLogin {
        get {
            return (s_cachedName != null && s_accessToken == null && s_cachedPassword != null);
        }
    }

    /// <summary>
    /// Updates the cached account name.
    ///     Useful, otherwise next submit action will use old user name again or next login fails
    /// </summary>
    /// <param name="pName"></param>
    public static void UpdateCachedAccountName(string pName)
    {
        s_cachedName = pName;
    }
    
    /// <summary>
    /// Caches the account facebook.
    /// </summary>
    /// <param name="pAccessToken">Set to null to use username and password interface.</param>
    /// <param name="pName">Name.</param>
    public static void CacheAccountFacebook(string pName, string pAccessToken) {
        s_accessToken = pAccessToken;
        s_cachedName = pName;
        s_cachedPassword = null;
    }

    /// <summary>
    /// Caches the account.
    /// </summary>
    /// <param name="pName">Name.</param>
    /// <param name="pPassword">Password.</param>
    public static void CacheAccountNamePass(string pName, string pPassword) {
        s_accessToken = null;
        s_cachedName = pName;
        s_cachedPassword = pPassword;
    }

    /// <summary>
    /// Clears the cached login data.
    /// </summary>
    public static void ClearCachedLoginData() {
        s_accessToken = null;
        s_cachedName = null;
        s_cachedPassword = null;
    }

    /// <summary>
    /// Sets the request retry handler.
    /// </summary>
    /// <param name="p_handler"></param>
    public static void SetRequestRetryHandler(IWebRequestRetryHandler p_handler) {

        s_retryHandler = p_handler;
    }

    /// <summary>
    /// Checks if account exists.
    /// </summary>
    /// <param name="pWorker">Worker.</param>
    /// <param name="pName">Name.</param>
    public static void CheckIfAccountExists(MonoBehaviour pWorker, string pName, ResultCallback pCallback) {

        pWorker.StartCoroutine(WebCall(4, pName, null, null, null, null, -1, null, -1, -1, null, null, pCallback, false, false));
    }

    public static void CheckIfLevelExists(MonoBehaviour pWorker, string pLevelName, ResultCallback pCallback) {

        pWorker.StartCoroutine(WebCall(22, pLevelName, null, null, null, null, -1, null, -1, -1, null, null, pCallback, false, false));
    }

    /// <summary>
    /// Create the FB account if it does not exist.
    /// </summary>
    /// <param name="pWorker">Worker.</param>
    /// <param name="pAccessToken">Facebook access token.</param>
    public static void CreateAccount(MonoBehaviour pWorker, string pAccessToken, ResultCallback pCallback) {

        pWorker.StartCoroutine(WebCall(5, "#CREATE FACEBOOK#", null, "#NO PASS#", pAccessToken, "undefined", -1, null, -1, -1, null, null, pCallback, false, false));
    }

    /// <summary>
    /// Create account with user name and password if the name is not already existing.
    /// </summary>
    /// <param name="pWorker">Worker.</param>
    /// <param name="pName">Name.</param>
    /// <param name="pPassword">Password.</param>
    /// <param name="pEmail">Email.</param>
    public static void CreateAccount(MonoBehaviour pWorker, string pName, string pPassword, string pEmail, ResultCallback pCallback) {

        pWorker.StartCoroutine(WebCall(5, pName, null, pPassword, null, pEmail, -1, null, -1, -1, null, null, pCallback, false, false));
    }

    /// <summary>
    /// Move account from user name and password to facebook login.
    /// </summary>
    /// <param name="pWorker">Worker.</param>
    /// <param name="pAccessToken">Facebook access token.</param>
    public static void MoveAccountToFB(MonoBehaviour pWorker, string pAccessToken, ResultCallback pCallback) {

        pWorker.StartCoroutine(WebCall(16, s_cachedName, null, s_cachedPassword, pAccessToken, null, -1, null, -1, -1, null, null, pCallback, false, false));
    }

    /// <summary>
    /// Loads the facebook account data when it exist.
    /// </summary>
    /// <param name="pWorker">Worker.</param>
    /// <param name="pAccessToken">Access token.</param>
    public static void LoadAccountData(MonoBehaviour pWorker, string pAccessToken, ResultCallback pCallback) {

        pWorker.StartCoroutine(WebCall(1, "#LOAD FACEBOOK#", null, "#LOAD FACEBOOK#", pAccessToken, null, -1, null, -1, -1, null, null, pCallback, false, false));
    }

    /// <summary>
    /// Loads the account data.
    /// </summary>
    /// <param name="pWorker">Worker.</param>
    /// <param name="pName">Name.</param>
    /// <param name="pPassword">Password.</param>
    public static void LoadAccountData(MonoBehaviour pWorker, string pName, string pPassword, ResultCallback pCallback) {

        pWorker.StartCoroutine(WebCall(1, pName, null, pPassword, null, null, -1, null, -1, -1, null, null, pCallback, false, false));
    }

    public static void SaveAccountData(MonoBehaviour pWorker, string pSavedGame, ResultCallback pCallback)
    {
        if (s_accessToken != null)
            pWorker.StartCoroutine(WebCall(3, "#SAVE FACEBOOK#", pSavedGame, "#SAVE FACEBOOK#", s_accessToken, null, -1, null, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/true, /*Always Use Latest*/true));
        else if (s_cachedName != null && s_cachedPassword != null)
            pWorker.StartCoroutine(WebCall(3, s_cachedName, pSavedGame, s_cachedPassword, null, null, -1, null, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/true, /*Always Use Latest*/true));
        else
            UtilityGUI.ShowErrorMessage("Saving account failed\nno cached login data!");
    }

    public static void SubmitScore(MonoBehaviour pWorker, int pScore, string pTableName, ResultCallback pCallback)
    {
        if (s_accessToken != null)
            pWorker.StartCoroutine(WebCall(6, "#SAVE FACEBOOK#", null, "#SAVE FACEBOOK#", s_accessToken, null, pScore, pTableName, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/true, /*Always Use Latest*/false));
        else if (s_cachedName != null && s_cachedPassword != null)
            pWorker.StartCoroutine(WebCall(6, s_cachedName, null, s_cachedPassword, null, null, pScore, pTableName, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/true, /*Always Use Latest*/false));
        else
            UtilityGUI.ShowErrorMessage("Submit score failed\nno cached login data!");
    }

    public static void GetScore(MonoBehaviour pWorker, string pTableName, ResultCallback pCallback)
    {
        if (s_accessToken != null)
            pWorker.StartCoroutine(WebCall(7, "#LOAD FACEBOOK#", null, "#LOAD FACEBOOK#", s_accessToken, null, -1, pTableName, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/false, /*Always Use Latest*/false));
        else if (s_cachedName != null && s_cachedPassword != null)
            pWorker.StartCoroutine(WebCall(7, s_cachedName, null, s_cachedPassword, null, null, -1, pTableName, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/false, /*Always Use Latest*/false));
        else
            pWorker.StartCoroutine(WebCall(7, "#NO LOGIN#", null, null, null, null, -1, pTableName, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/false, /*Always Use Latest*/false));
    }

    public static void GetFriends(MonoBehaviour pWorker, ResultCallback pCallback)
    {
        if (s_accessToken != null)
            pWorker.StartCoroutine(WebCall(8, "#LOAD FACEBOOK#", null, "#LOAD FACEBOOK#", s_accessToken, null, -1, null, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/false, /*Always Use Latest*/false));
        else if (s_cachedName != null && s_cachedPassword != null)
            pWorker.StartCoroutine(WebCall(8, s_cachedName, null, s_cachedPassword, null, null, -1, null, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/false, /*Always Use Latest*/false));
        else
            UtilityGUI.ShowErrorMessage("Get friends failed\nno cached login data!");
    }

    public static void AddFriend(MonoBehaviour pWorker, string pFriendName, ResultCallback pCallback)
    {
        if (s_accessToken != null)
            pWorker.StartCoroutine(WebCall(9, "#SAVE FACEBOOK#", pFriendName, "#SAVE FACEBOOK#", s_accessToken, null, -1, null, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/false, /*Always Use Latest*/false));
        else if (s_cachedName != null && s_cachedPassword != null)
            pWorker.StartCoroutine(WebCall(9, s_cachedName, pFriendName, s_cachedPassword, null, null, -1, null, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/false, /*Always Use Latest*/false));
        else
            UtilityGUI.ShowErrorMessage("Add friend failed\nno cached login data!");
    }

    public static void RemoveFriend(MonoBehaviour pWorker, string pFriendName, ResultCallback pCallback)
    {
        if (s_accessToken != null)
            pWorker.StartCoroutine(WebCall(10, "#SAVE FACEBOOK#", pFriendName, "#SAVE FACEBOOK#", s_accessToken, null, -1, null, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/false, /*Always Use Latest*/false));
        else if (s_cachedName != null && s_cachedPassword != null)
            pWorker.StartCoroutine(WebCall(10, s_cachedName, pFriendName, s_cachedPassword, null, null, -1, null, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/false, /*Always Use Latest*/false));
        else
            UtilityGUI.ShowErrorMessage("Remove friend failed\nno cached login data!");
    }

    public static void GetServerMessage(MonoBehaviour pWorker, ResultCallback pCallback)
    {
        pWorker.StartCoroutine(WebCall(17, null, null, null, null, null, -1, null, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/false, /*Always Use Latest*/false));
    }

    public static void TakeOfferInServerMessage(MonoBehaviour pWorker, int pOfferID, string pLanguageID, string pEmail, ResultCallback pCallback)
    {
        if (s_accessToken != null)
            pWorker.StartCoroutine(WebCall(18, pOfferID.ToString(), pLanguageID, null, s_accessToken, /*Additional parameter*/pEmail, -1, null, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/false, /*Always Use Latest*/false));
        else
            UtilityGUI.ShowErrorMessage("Take offer failed\nworks only with Facebook Login!");
    }

    /// <summary>
    /// Gets the list of all replays.
    /// </summary>
    /// <param name="pWorker">Worker.</param>
    /// <param name="pTableName">Table name.</param>
    /// <param name="pCallback">Callback.</param>
    public static void GetReplaysList(MonoBehaviour pWorker, string pTableName, ResultCallback pCallback)
    {
        if (s_accessToken != null)
            pWorker.StartCoroutine(WebCall(19, "#LOAD FACEBOOK#", null, null, s_accessToken, null, -1, pTableName, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/false, /*Always Use Latest*/false));
        else if (s_cachedName != null && s_cachedPassword != null)
            pWorker.StartCoroutine(WebCall(19, s_cachedName, null, s_cachedPassword, null, null, -1, pTableName, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/false, /*Always Use Latest*/false));
        else
            pWorker.StartCoroutine(WebCall(19, null, null, null, null, null, -1, pTableName, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/false, /*Always Use Latest*/false));
    }

    /// <summary>
    /// Gets the replay of spezified player.
    /// </summary>
    /// <param name="pWorker">Worker.</param>
    /// <param name="pPlayerName">Player name.</param>
    /// <param name="pCallback">Callback.</param>
    public static void GetReplay(MonoBehaviour pWorker, string pTableName, string pPlayerName, int pScore, ResultCallback pCallback)
    {
        pWorker.StartCoroutine(WebCall(20, pPlayerName, null, null, null, null, pScore, pTableName, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/false, /*Always Use Latest*/false));
    }

    /// <summary>
    /// Submites the replay.
    /// </summary>
    /// <param name="pWorker">Worker.</param>
    /// <param name="pTableName">Table name.</param>
    /// <param name="pReplayData">Replay data.</param>
    /// <param name="pScore">Score.</param>
    /// <param name="pCallback">Callback.</param>
    public static void SubmitReplay(MonoBehaviour pWorker, string pTableName, string pReplayData, int pScore, ResultCallback pCallback)
    {
        if (s_accessToken != null)
            pWorker.StartCoroutine(WebCall(21, "#LOAD FACEBOOK#", pReplayData, "#LOAD FACEBOOK#", s_accessToken, null, pScore, pTableName, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/true, /*Always Use Latest*/false));
        else if (s_cachedName != null && s_cachedPassword != null)
            pWorker.StartCoroutine(WebCall(21, s_cachedName, pReplayData, s_cachedPassword, null, null, pScore, pTableName, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/true, /*Always Use Latest*/false));
        else
            UtilityGUI.ShowErrorMessage("Submit replay failed\nno cached login data!");
    }

    public static void ReportPlayOffline(MonoBehaviour pWorker, string pTableName, ResultCallback pCallback)
    {
        pWorker.StartCoroutine(WebCall(28, null, null, null, null, null, -1, pTableName, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/false, /*Always Use Latest*/false));
    }

    public static void ReportLevelDownload(MonoBehaviour pWorker, string pLevelName, ResultCallback pCallback)
    {
        pWorker.StartCoroutine(WebCall(27, pLevelName, null, null, null, null, -1, null, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/false, /*Always Use Latest*/false));
    }

    public static void GetLevelData(MonoBehaviour pWorker, string pLevelName, ResultCallback pCallback)
    {
        pWorker.StartCoroutine(WebCall(26, pLevelName, null, null, null, null, -1, null, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/false, /*Always Use Latest*/false));
    }

    public static void GetLevelMeta(MonoBehaviour pWorker, string pLevelName, ResultCallback pCallback)
    {
        pWorker.StartCoroutine(WebCall(25, pLevelName, null, null, null, null, -1, null, -1, -1, null, null, pCallback, /*Use Auto Resume Upload*/false, /*Always Use Latest*/false));
    }

    public static void GetLevelList(MonoBehaviour pWorker, int pSortMode, int pOffset, ResultCallback pCallback)
    {
        pWorker.StartCoroutine(WebCall(24, null, null, null, null, null, -1, null, pSortMode, pOffset, null, null, pCallback, /*Use Auto Resume Upload*/false, /*Always Use Latest*/false));
    }

    public static void UploadLevel(MonoBehaviour pWorker, string pLevelName, int pTrickLevelTime, int pLevelWidth, int pLevelLength, string pFilePathData, string pFilePathMeta, ResultCallback pCallback)
    {
        pWorker.StartCoroutine(WebCall(23, pLevelName, null, null, null, null, pTrickLevelTime, null, pLevelWidth, pLevelLength,
            new string[] { "lvl1", "lvl2" } /* important for backend to distinguish between lvl1 and lvl2!!! */,
            new string[] { pFilePathData, pFilePathMeta }, pCallback, /*Use Auto Resume Upload*/false, /*Always Use Latest*/false));
    }

    #endregion

    #region Private web service functions

    static float s_progress = -1;

    /// <summary>
    /// Web the call.
    /// </summary>
    /// <returns>The call.</returns>
    /// <param name="pFunction">The web service function: the index of its endpoint path.</param>
    /// <param name="pName">P name.</param>
    /// <param name="pSavedGame">P saved game.</param>
    /// <param name="pPassword">P password.</param>
    /// <param name="pFBAccessToken">P FB access token.</param>
    /// <param name="pEmail">P email.</param>
    /// <param name="pScore">P score.</param>
    /// <param name="pTableName">P table name.</param>
    /// <param name="pAdditionalInteger1"></param>
    /// <param name="pAdditionalInteger2"></param>
    /// <param name="pFileNames">P file names.</param>
    /// <param name="pFilePathes">P file pathes.</param>
    static IEnumerator WebCall(
        int pFunction, string pName, string pSavedGame, string pPassword, string pFBAccessToken,
        string pEmail, int pScore, string pTableName, int pAdditionalInteger1, int pAdditionalInteger2,
        string[] pFileNames, string[] pFilePathes, ResultCallback pCallback,
        bool pIsRetryOn, bool pIsUseLatest) {

        if ((pFileNames != null && pFilePathes == null) || (pFileNames == null && pFilePathes != null) ||
            (pFileNames != null && pFilePathes != null && pFileNames.Length != pFilePathes.Length)) {
            Debug.LogError("WebDatabase: WebCall: pFileNames.Length != pFilePathes.Length!");
            pCallback(null);
            yield break;
        }

        s_progress = 0;

        WWWForm form = new WWWForm();

        if (pName != null) {
            form.AddField("name", pName);
        }

        if (pSavedGame != null) {
            form.AddField("saved_game", pSavedGame);
        }

        if (pPassword != null) {
            pPassword = GetSHA1Hash(pPassword);
            form.AddField("pass_hash", pPassword);
        }

        if (pFBAccessToken != null) {
            form.AddField("access_token", pFBAccessToken);
        }

        if (pEmail != null) {
            form.AddField("email", pEmail);
        }

        if (pScore != -1) {
            form.AddField("score", pScore);
        }

        if (pTableName != null) {
            form.AddField("table_name", pTableName);
        }

        if (pAdditionalInteger1 != -1) {
            form.AddField("int1", pAdditionalInteger1);
        }

        if (pAdditionalInteger2 != -1) {
            form.AddField("int2", pAdditionalInteger2);
        }

        form.AddField("token", GetSHA1Hash(
            (pName != null ? pName : string.Empty)
            + (pSavedGame != null ? pSavedGame : string.Empty)
            + (pPassword != null ? pPassword : string.Empty)
            + (pFBAccessToken != null ? pFBAccessToken : string.Empty)
            + (pEmail != null ? pEmail : string.Empty)
            + (pScore != -1 ? pScore.ToString() : string.Empty)
            + (pTableName != null ? pTableName : string.Empty)
            + (pAdditionalInteger1 != -1 ? pAdditionalInteger1.ToString() : string.Empty)
            + (pAdditionalInteger2 != -1 ? pAdditionalInteger2.ToString() : string.Empty)
            + Secret(2) + Secret(int.Parse(Secret(11))) + Secret(int.Parse(Secret(13)) - int.Parse(Secret(15))) + "f" + Camera.main.name[8] + "e"
            ));

        if (pFileNames != null && pFilePathes != null) {

            s_lastUploadedFilesContent = new string[pFileNames.Length];

            for (int i = 0; i < pFileNames.Length; ++i) {

                // do not overwrite pFilePathes because we need it for resume later!
                WWW localFileWWW = new WWW("file:///" + pFilePathes[i]);

                yield return localFileWWW;

                if (!(String.IsNullOrEmpty(localFileWWW.error))) {

                    Debug.LogError("WebDatabase: WebCall: could not upload file. Open file error: " + localFileWWW.error);
                    localFileWWW.Dispose();
                    s_lastUploadedFilesContent = null;
                    pCallback(null);
                    yield break;
                }
                else {
                    form.AddBinaryData(pFileNames[i], localFileWWW.bytes, pFilePathes[i], "text/plain");
                    s_lastUploadedFilesContent[i] = localFileWWW.text;
                    localFileWWW.Dispose();
                }
            }
        }

        WWW www = new WWW(Secret(0) + Secret(pFunction), form);
        s_latestActiveWWW = www;
        yield return www;
        s_latestActiveWWW = null;
        s_progress = -1; // back to last Progress()

        if (String.IsNullOrEmpty(www.error) == false) {
            Debug.LogError(www.url + " error: " + www.error);
            pCallback(null);

            if (pIsRetryOn&& s_retryHandler!=null)
                s_retryHandler.Retry(www.url, form, pIsUseLatest);
        }
        else {
            pCallback(www.text);
        }

        www.Dispose();
    }

    #endregion
    #region ResultCodes

    /// <summary>
    /// A set of code that the server must return.
    /// All codes that begin with ERROR: describe harmfull errors.
    /// ERROR_XXX are errors that the player (or as the player) can correct themself, so hand those codes back to an ResultCallback.
    /// ERROR: are all critical errors, show some dialogues to the player.
    /// </summary>
    public static class ResultCodes {

        public const string OK = "OK";
        public const string NEW_RECORD = "NEW RECORD";
        public const string FAILED = "FAILED";
        public const string EXISTS = "EXISTS";
        public const string ERROR_PREFIX = "ERROR:";

        public const string ERROR_TABLE_NOT_FOUND = ERROR_PREFIX + " TABLE NOT FOUND!";
        public const string ERROR_WRONG_PASSWORD = ERROR_PREFIX + " WRONG PASSWORD!";
        public const string ERROR_NO_EMAIL_PERMISSION = ERROR_PREFIX + " NO EMAIL PERMISSION!";

        /// <summary>
        /// Checks whether the server answer is missing, a failure or any error code.
        /// </summary>
        /// <param name="serverAnswer"></param>
        /// <returns></returns>
        public static bool IsAnyError(string serverAnswer)
        {
            return serverAnswer == null || serverAnswer == FAILED || serverAnswer.StartsWith(ERROR_PREFIX);
        }
    }

    #endregion

    public delegate void ResultCallback(string serverAnswer);
}
