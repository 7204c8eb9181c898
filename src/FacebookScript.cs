/*
 * Wraps the Facebook SDK in one scene object that persists across scene loads. Start initializes
 * the SDK once and creates the score collections. Public methods then log in, share, send invites,
 * and read or post scores through Graph API calls. Score reads are asynchronous: GetScore and
 * GetPlayerScore only send the request, and ScoreCallback fills PlayerDict and ListUserID when the
 * reply arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Facebook.Unity;
using Facebook.MiniJSON;

public class FacebookScript : MonoSingleton<FacebookScript>
{
    public string appID = "YOUR_FACEBOOK_APP_ID";
    public string InviteLink;
    bool callonce;

    public Dictionary<string, List<string>> PlayerDict;
    public List<string> ListUserID;
    void Start()
    {
        // The flag is read through the singleton instance. If it is already set, this object is a
        // later copy and destroys itself, so only the first object stays alive.
        if (!MonoSingleton<FacebookScript>.Instance.callonce)
        {
            callonce = true;
            DontDestroyOnLoad(this.gameObject);
            InitFacebook();
            // The collections are created only on the surviving object, and ScoreCallback writes
            // into them without checking them for null.
            PlayerDict = new Dictionary<string, List<string>>();
            ListUserID = new List<string>();
        }
        else
        {
            Destroy(this.gameObject);
        }

    }

    void InitFacebook()
    {
        FB.Init(onInitComplete, onHideUnity);
    }

    static void onHideUnity(bool isUnityShown)
    {
    }

    static void onInitComplete()
    {
        Debug.Log("Init Facebook Completely");
    }


    /// Login
    public void Login(FacebookDelegate<ILoginResult> callback = null)
    {
        var perms = new List<string>() { "public_profile", "email", "user_friends" };
        // Read and publish permissions are requested in two separate calls. The supplied callback,
        // or HandleResult (which only logs an error), receives each result.
        FB.LogInWithReadPermissions(perms, callback != null ? callback : HandleResult);
        perms = new List<string>() { "publish_actions" };
        FB.LogInWithPublishPermissions(perms, callback != null ? callback : HandleResult);
    }

    public bool IsLoggedin()
    {
        return FB.IsLoggedIn;
    }

    public void HandleResult(IResult result)
    {
        if (result.Error != null)
        {
            Debug.Log(result.Error);
            return;
        }
    }

    [ContextMenu("get list friend")]
    public void GetFriendsPlayingThisGame()
    {
        string query = "/me/friends";
        // The reply is parsed and logged but not stored.
        FB.API(query, HttpMethod.GET, delegate(IGraphResult result)
        {
            var dict = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
            Debug.Log(result.RawResult);
        });
    }

    /// Share to facebook
    public void Share()
    {
        if (FB.IsLoggedIn)
        {
            FB.FeedShare(string.Empty,
            new System.Uri("https://play.google.com/store/apps/details?id=com.example.pokeroffline"), "Poker offline",
            "This is an awesome game! check this out",string.Empty, null, string.Empty, null);
            Debug.Log("Fb logged in");
        }
        else
	    {
            // Share is not retried after this login finishes, so the caller must call Share again.
            Login();
	    }
    }

    public void Invite()
    {
        FB.Mobile.AppInvite(
           new System.Uri(InviteLink),
           null, null);
    }

    public Dictionary<string, List<string>> GetPlayerScore()
    {
        string query = "/" + appID + "/scores?fields=user,score";
        FB.API(query, HttpMethod.GET, ScoreCallback, null);
        // This returns the dictionary as it is before ScoreCallback runs, so new scores appear
        // only on a later read.
        return PlayerDict;
    }
    public void GetScore()
    {
        // Get scores
        string query = "/" + appID + "/scores?fields=user,score";
        FB.API(query, HttpMethod.GET, ScoreCallback, null);
    }

    public void ScoreCallback(IGraphResult result)
    {
        Debug.Log("Score callback " + result.RawResult);
        // Expects a "data" array whose entries each carry user.id and score. A failed request
        // has no such array and changes nothing.
        var dict = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
        if (dict == null || !dict.ContainsKey("data"))
        {
            Debug.Log(result.Error);
            return;
        }
        // These casts throw if "data" is not a list or an entry lacks a user, an id or a score.
        // For example, an entry with user id "42" and score 100 stores ["100", picture URL of 42]
        // under "42".
        List<object> scoresList = (List<object>)dict["data"];
        foreach (object score in scoresList)
        {
            var entry = new List<string>();
            var user = (Dictionary<string, object>)((Dictionary<string, object>)score)["user"];
            string userId = user["id"].ToString();
            string url = "https://graph.facebook.com/" + userId + "/picture?type=large";
            entry.Add(((Dictionary<string, object>)score)["score"].ToString());
            entry.Add(url);
            // A user already listed keeps one entry and gets the new score.
            if (!PlayerDict.ContainsKey(userId))
            {
                // ListUserID gains each user id once, in the order the ids first arrive.
                ListUserID.Add(userId);
            }
            // Index 0 holds the score and index 1 holds the profile picture URL.
            PlayerDict[userId] = entry;

        }
        DebugScore();
    }



    public void SetScore(string score)
    {
        var scoreData = new Dictionary<string, string>();
        scoreData["score"] = score;
        FB.API("/me/scores", HttpMethod.POST, delegate(IGraphResult result)
        {
            Debug.Log("Set score result: " + result.RawResult);
        }, scoreData);
    }

    /// <summary>
    /// Like the string overload, this posts the score as a text field, and the reply is only
    /// logged.
    /// </summary>
    public void SetScore(long score)
    {
        var scoreData = new Dictionary<string, string>();
        scoreData["score"] = score.ToString();
        FB.API("/me/scores", HttpMethod.POST, delegate(IGraphResult result)
        {
            Debug.Log("Set score result: " + result.RawResult);
        }, scoreData);
    }

    void DebugScore()
    {
        // Each user id is logged, followed by its score and picture URL.
        foreach (KeyValuePair<string, List<string>> kvp in PlayerDict)
        {
            Debug.Log(kvp.Key);
            foreach (string value in kvp.Value)
            {
                Debug.Log(value);
            }
        }
    }
}
