/*
 * Loads the game's Play Games leaderboard into UI text fields. It shows the global board on start
 * or from GlobalBoard, and the friends-only board from SocialBoard. Each load creates a fresh
 * leaderboard object and shows a loading message. On success it passes the board to
 * LoadUsersAndDisplay, which fetches the profiles of the score owners and writes the title and one
 * line per score. On failure it shows a failure message instead. ShowLeaderboard opens the
 * platform's own leaderboard screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class LeaderBoard : MonoBehaviour {
    /// <summary>
    /// Holds the most recently created board; each load replaces it.
    /// </summary>
    ILeaderboard leaderBoard;
    public Text leaderboardText;
    public Text leaderboardTitle;
    public Text leaderBoardType; 

	// Use this for initialization
	void Start () {
        LoadGlobalLeaderboard();

    }

    public void GlobalBoard()
    {
        LoadGlobalLeaderboard();
    }

    public void SocialBoard()
    {
        LoadSocialLeaderboard();
    }

    public void LoadGlobalLeaderboard()
    {
        
        leaderboardText.text = "Leaderboard loading";
       
        leaderBoard = PlayGamesPlatform.Instance.CreateLeaderboard();
        // The callback uses this local copy, so it displays the board it loaded even if a later
        // load has replaced the field.
        ILeaderboard board = leaderBoard;
        leaderBoard.id = "YOUR_LEADERBOARD_ID";
        leaderBoard.userScope = UserScope.Global;
        // The result arrives in a callback, and the loading message stays until then.
        leaderBoard.LoadScores((ok) =>
        {
            if (ok)
            {
                LoadUsersAndDisplay(board);
            }
            else
            {
                leaderboardText.text = "Can't Load Leaderboard";
            }
        });
    }

    public void LoadSocialLeaderboard()
    {
       
        leaderboardText.text = "Leaderboard loading";
        
        leaderBoard = PlayGamesPlatform.Instance.CreateLeaderboard();
        ILeaderboard board = leaderBoard;
        leaderBoard.id = "YOUR_LEADERBOARD_ID";
        // Same as the global load except that the scope is limited to friends.
        leaderBoard.userScope = UserScope.FriendsOnly;
        leaderBoard.LoadScores((ok) =>
        {
            if (ok)
            {
                LoadUsersAndDisplay(board);
            }
            else
            {
                leaderboardText.text = "Can't Load Leaderboard";
            }
        });
    }

    // Update is called once per frame
    void Update () {
	
	}
    void Temp(bool result)
    {
        ShowLeaderboard();
    }

    public void ShowLeaderboard() { 
        PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
    }

    /// <summary>
    /// Works in two asynchronous stages: the scores already loaded on lb supply the user ids, then
    /// Social.LoadUsers resolves them to profiles before any text is written.
    /// </summary>
    internal void LoadUsersAndDisplay(ILeaderboard lb)
    {
      
        // get the user ids
        List<string> userIds = new List<string>();
        foreach (IScore score in lb.scores)
        {
            userIds.Add(score.userID);
        }

        Social.LoadUsers(userIds.ToArray(), (users) =>
        {
            leaderboardTitle.text = lb.title;
            string status = string.Empty;
            leaderboardText.text = status;
           
            //loop
            foreach (IScore score in lb.scores)
            {
                leaderboardText.text = string.Empty;
                //name
                IUserProfile user = FindUser(users, score.userID);
                // Each score adds a newline, then the user name (or "**unk_" plus the id when no
                // profile matched), three tabs and the formatted score. For example, user "Ann"
                // with "500" adds "\nAnn\t\t\t500", so the text begins with a blank line.
                status += "\n" + (user != null ? user.userName : "**unk_" + score.userID + "**") + "\t\t\t" + score.formattedValue;
            }
            // The text is set once here, after all lines are built, which overrides the clearing
            // done inside the loop.
            leaderboardText.text = status;
        });
    }

    /// <summary>
    /// Linear search that returns the first profile whose id equals userid, or null if none does.
    /// </summary>
    private IUserProfile FindUser(IUserProfile[] users, string userid)        
    {
        foreach (var user in users)
        {
            if (user.id == userid)
            {
                return user;
            }
        }
        return null;
    }
}
