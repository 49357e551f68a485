using UnityEngine;
using System.Linq;

/// <summary>
/// This is the popup to show friendlist on highscore server.
/// </summary>
public class GUIWindowFriendsPopup : GUIWindowNameListPopupBase
{
    // MEMBERS
    private GUIBase m_parent;
    private string m_friendNamesString;

    private string m_highscoresTableName;
    private bool m_isHighscoresNewRecord;
    private int m_highscoresSubmitScore;

    /// <summary>
    /// Create new friends list popup from the loaded friend names.
    /// </summary>
    /// <param name="p_parent">Parent request GUI.</param>
    /// <param name="p_parentWindow">Parent window.</param>
    /// <param name="p_friendNamesString">
    /// Friend's name string, with "ERROR TEXT" if any error occured.
    /// </param>
    /// <param name="p_highscoresTableName">Highscores table to be submitted to.</param>
    /// <param name="p_isHighscoresNewRecord">
    /// If this is a new highscore, determines how the submit popu[ user interface looks like.
    /// </param>
    /// <param name="p_highscoresSubmitScore">Score to submit.</param>
    public GUIWindowFriendsPopup(GUIBase p_parent, GUIMyWindowBase p_parentWindow,
        string p_friendNamesString,
        string p_highscoresTableName,
        bool p_isHighscoresNewRecord, int p_highscoresSubmitScore)
        : base(p_parent, p_parentWindow, "Friends",
        new GUIWindowPopupCircleButtons.ButtonType[]{
            GUIWindowPopupCircleButtons.ButtonType.PLUS,
            GUIWindowPopupCircleButtons.ButtonType.ACCEPT
        })
    {
        // save highscore vars
        m_parent = p_parent;
        m_friendNamesString = p_friendNamesString;
        m_highscoresTableName = p_highscoresTableName;
        m_isHighscoresNewRecord = p_isHighscoresNewRecord;
        m_highscoresSubmitScore = p_highscoresSubmitScore;

        // start loading the friend list:
        StartLoading();
    }

    protected override string ButtonStyle
    {
        get { return "v3_btn_close"; }
    }

    /// <summary>
    /// Handles all loading and error messages.
    /// </summary>
    private void StartLoading()
    {
        // error => close popup
        if (WebDatabase.ResultCodes.IsAnyError(m_friendNamesString))
        {
            OnFailedToLoad("Could not load friend list!\nPlease check your internet connection!");

            // disable add friend button
            GetButton(GUIWindowPopupCircleButtons.ButtonType.PLUS).isActive = false;
            GetButton(GUIWindowPopupCircleButtons.ButtonType.PLUS).color
                = MyConst.DISABLED_COLOR;
        }
        // parse friends:
        else
        {
            // split loaded friend name list
            string[] friends;
            GUIMyButton.ButtonFunction[] deleteFuncs;

            // load friend names from database
            if (m_friendNamesString.Length > 0)
            {
                friends = m_friendNamesString.Split(new char[] { '#' });
                deleteFuncs = new GUIMyButton.ButtonFunction[friends.Length];

                for (int i = 0; i < friends.Length; i++)
                {
                    int localI = i;
                    deleteFuncs[i] = delegate()
                    {
                        // delete friend entry:
                        GUIMyButton button = m_listButtons[localI];
                        m_listTextLines[localI].color = Color.gray;
                        button.isActive = false;
                        button.color = Color.gray;

                        // delete friend in background
                        WebDatabase.RemoveFriend(m_parent, friends[localI],
                            delegate(string serverAnswer)
                            {
                                if (WebDatabase.ResultCodes.IsAnyError(serverAnswer))
                                {
                                    UtilityGUI.ShowErrorMessage(
                                        "Could not remove friend please try later!");
                                }
                                else
                                {
                                    // the name can be added again from this popup
                                    friends[localI] = null;
                                }
                            });
                    };
                }
            }
            // database has no friends => empty list
            else
            {
                friends = new string[0];
                deleteFuncs = new GUIMyButton.ButtonFunction[0];
            }

            // update friend buttons and add delete funcs
            OnLoaded(friends, deleteFuncs);

            // show add friend popup when pressing plus
            AddOnButtonFunction(GUIWindowPopupCircleButtons.ButtonType.PLUS,
                delegate()
                {
                    // update UI
                    Close();
                    GUIMyInputBox friendInputBox;
                    GUIWindowPopupCircleButtons popup
                        = UtilityGUI.ShowInputPopup(
                            m_parent, m_parentWindow, "friend's name",
                            "Add A Friend", "Add friends and fight with\nthem for the best highscores!",
                            new GUIWindowPopupCircleButtons.ButtonType[]{
                                    GUIWindowPopupCircleButtons.ButtonType.CLOSE,
                                    GUIWindowPopupCircleButtons.ButtonType.ACCEPT
                            },
                            out friendInputBox);
                    friendInputBox.mMaxLength = MyConst.MAX_NAME_LENGTH;

                    popup.AddOnButtonFunction(
                        GUIWindowPopupCircleButtons.ButtonType.ACCEPT,
                        delegate()
                        {
                            string friendName = friendInputBox.mInputText;

                            // check friend name:
                            if (friendName.Length == 0)
                            {
                                UtilityGUI.ShowErrorMessage("Please enter a valid name!");
                                backToFriendsPopup();
                                return;
                            }

                            // check if friend is in list already:
                            if (friends.Contains(friendName))
                            {
                                UtilityGUI.ShowErrorMessage(
                                    "Friend is already in the list!");
                                backToFriendsPopup();
                                return;
                            }

                            if(friendName == WebDatabase.CachedName)
                            {
                                UtilityGUI.ShowErrorMessage(
                                    "You are always your friend,\nNEVER FORGET THIS!");
                                backToFriendsPopup();
                                return;
                            }

                            GUIMyWindowPopupBase waitPopup
                                = UtilityGUI.ShowLoadingPopup(m_parent, m_parentWindow);

                            // check if friend exists in db and add to list:
                            WebDatabase.AddFriend(
                                m_parent, friendName, delegate(string serverAnswer)
                                {
                                    waitPopup.Close();

                                    if (serverAnswer != null
                                        && serverAnswer.Contains("NOT FOUND"))
                                    {
                                        UtilityGUI.ShowErrorMessage("User '"
                                            + friendName + "' not found!");
                                    }
                                    else if(serverAnswer
                                        == "ERROR: YOU ARE ALWAYS YOUR FRIEND"
                                            + "\nNEVER FORGET THIS!")
                                    {
                                        UtilityGUI.ShowErrorMessage(
                                            "You are always your friend,"
                                            + "\nNEVER FORGET THIS!");
                                    }
                                    // encountered unknown error:
                                    else if (serverAnswer == null
                                        || (serverAnswer != "OK"))
                                    {
                                        UtilityGUI.ShowErrorMessage(
                                        "Could not add friend!\nPlease check your internet connection!");
                                    }

                                    backToFriendsPopup();
                                });
                        });

                    popup.AddOnButtonFunction(
                        GUIWindowPopupCircleButtons.ButtonType.CLOSE,
                        delegate()
                        {
                            backToFriendsPopup();
                        });
                });
        }

        // show highscores
        AddOnButtonFunction(GUIWindowPopupCircleButtons.ButtonType.ACCEPT,
            delegate()
            {
                // replace this popup with the highscores popup
                m_parentWindow.SetPopup(new GUIWindowHighscoresPopup(
                    m_parent, m_parentWindow, m_highscoresTableName,
                    m_isHighscoresNewRecord, m_highscoresSubmitScore));
            });
    }

    /// <summary>
    /// Navigate back to this popup.
    /// </summary>
    private void backToFriendsPopup()
    {
        UtilityGUI.ShowFriendsPopup(
            m_parent, m_parentWindow, m_highscoresTableName,
            m_isHighscoresNewRecord, m_highscoresSubmitScore);
    }
}
