/*
 * Sets up Google Play Games services when the component starts. It builds a default client
 * configuration, registers and activates the Play Games platform, asks for sign-in if the player
 * is not yet authenticated and, when InternetChecker reports a connection, requests the player's
 * own score. Static helpers report a score, open the platform's leaderboard screen and load the
 * top scores. GetLeaderboardScore writes its result into the shared static mStatus text.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GooglePlayGame : MonoBehaviour
{
    public static string mStatus; 

    // Use this for initialization
    void Start()
    {
        //init play game services
        PlayGamesClientConfiguration config =  new PlayGamesClientConfiguration.Builder().Build();
        // InitializeInstance comes before Activate so the platform is built with this
        // configuration. Activate makes Play Games the handler behind Unity's Social API, which
        // SignIn and AddSorceToLeaderboard use.
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
        //login
        if (!PlayGamesPlatform.Instance.IsAuthenticated())
            SignIn();
        Debug.Log("SIGN IN");

        // Authentication is requested either way; only the score request depends on the connection
        // check.
        if (InternetChecker.Instance.hasInternet)
            GetHighScore();
    }
    
    void SignIn()
    {       
        Social.localUser.Authenticate((bool success) =>
        {
           
        });
    }

    public void SignOut()
    {
     
    }

    /// <summary>
    /// Goes through Unity's Social API, which reaches Play Games once Start has activated the
    /// platform.
    /// </summary>
    public static void AddSorceToLeaderboard(string leaderboardId, long score)
    {
        Social.ReportScore(score, leaderboardId, (bool success) =>
        {
            
        });
    }

    public static void ShowLeaderboardUI()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
    }
    public static void GetHighScore()
    {
        // Asks for a single all-time score from the social collection, centred on the player.
        PlayGamesPlatform.Instance.LoadScores("YOUR_LEADERBOARD_ID",
             LeaderboardStart.PlayerCentered,
             1, LeaderboardCollection.Social,
             LeaderboardTimeSpan.AllTime,
             (data) =>
             {
             });

    }

    public static void GetLeaderboardScore()
    {
        PlayGamesPlatform.Instance.LoadScores(
          "YOUR_LEADERBOARD_ID",
          LeaderboardStart.TopScores,
          100,
          LeaderboardCollection.Public,
          LeaderboardTimeSpan.AllTime,
          (data) => {
              // Loads the top 100 public all-time scores and builds one line per score. For
              // example, scores "120" and "90" with a player value of 120 give "Leaderboard:\n
              // 120\n 90\nValue 120".
              mStatus = "Leaderboard:\n " + string.Join("\n ", System.Array.ConvertAll(data.Scores, score => score.formattedValue)) + "\nValue " + data.PlayerScore.value;
          });
    }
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
