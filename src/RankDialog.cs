/*
 * Leaderboard dialog. On show it turns on the loading overlay. When Facebook is logged in, it
 * requests the app's scores from the Graph API and turns each entry into a RankData row; a frame
 * later it instantiates one RankItem per row, sorted by money with the highest first. Without a
 * login, or when the reply lacks a data array, it shows a single row for the local profile plus
 * the Facebook button. Each of these paths turns the overlay off once its rows are built, and
 * hiding destroys the items and clears the data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Facebook.Unity;
using System;
using System.Linq;

public class RankDialog : BaseDialog
{
    [Serializable]
    public class RankData
    {
        public string id;
        public string avatarUrl;
        public string nameUser;
        public long money;

        public RankData()
        {

        }

        /// <summary>
        /// Money arrives as text and is read with long.Parse, which throws on text that is not a
        /// whole number.
        /// </summary>
        public RankData(string id , string name , string avartar , string money)
        {
            this.id = id;
            this.nameUser = name;
            this.avatarUrl = avartar;
            this.money = long.Parse(money);
        }
    }

    /// <summary>
    /// Rows from the score reply; each ScoreCallback adds to it, while hiding and LoadWithoutFB
    /// clear it.
    /// </summary>
    public List<RankData> datas;

    public Transform panel;
    public Transform panelRank;
    public int gridBaseHeight;
    public int gridRowHeight;
    public RankItem item;
    public GameObject btnFB;

    /// <summary>
    /// Instantiated rows, destroyed and cleared on hide and before the profile-only row is built.
    /// </summary>
    public List<RankItem> listItem;
    bool isLoaded;

    public override void OnShow(object data)
    {
        base.OnShow(data);
        MonoSingleton<GameManager>.Instance.OnShowLoading(true);
        OnLoad();
    }

    public override void OnHide()
    {
        foreach (RankItem rankItem in listItem)
        {
            if (rankItem != null)
            {
                // The null check also skips rows already destroyed, which Unity's overloaded
                // equality reports as null.
                Destroy(rankItem.gameObject);
            }
        }
        listItem.Clear();
        datas.Clear();
        base.OnHide();
    }

    public void OnLoad()
    {
        if (MonoSingleton<FacebookScript>.Instance.IsLoggedin())
        {
            btnFB.SetActive(false);
            GetScore();
        }
        else
        {
            btnFB.SetActive(true);
            LoadWithoutFB();
            // Turned off right away, since this path builds its row without waiting a frame.
            MonoSingleton<GameManager>.Instance.OnShowLoading(false);
        }
    }

    IEnumerator LoadWithFB()
    {
        yield return new WaitForEndOfFrame();
        int index = 0;

        // sort datas
        datas = datas.OrderByDescending(x => x.money).ToList();

        // Height is row height times row count minus the base height: with gridRowHeight 80, five
        // rows and gridBaseHeight 100, it is 80*5-100 = 300.
        panelRank.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, gridRowHeight * datas.Count - gridBaseHeight);

        for (int i = 0; i < datas.Count; i++)
        {
            // index counts from 1, so the richest row is ranked 1.
            index++;
            RankItem rankItem = Instantiate(item, panelRank);
            if(rankItem != null)
            {
                rankItem.transform.localScale = Vector3.one;
                rankItem.transform.localPosition = Vector3.zero;
                rankItem.OnParseData(index , datas[i].avatarUrl , datas[i].nameUser , datas[i].money);
                listItem.Add(rankItem);
            }
        }

        yield return new WaitForEndOfFrame();
        MonoSingleton<GameManager>.Instance.OnShowLoading(false);
    }

    public void GetScore()
    {
        // Graph path for the app's scores, asking only for each entry's user and score fields.
        string query = "/" + MonoSingleton<FacebookScript>.Instance.appID + "/scores?fields=user,score";
        FB.API(query, HttpMethod.GET, new FacebookDelegate<IGraphResult>(ScoreCallback), null);
    }

    public void ScoreCallback(IGraphResult result)
    {
        Debug.Log("Score callback " + result.RawResult);
        List<object> scoreArrays;
        // Expects an object whose "data" array holds entries with user.id, user.name and score. A
        // failed request, without that array, shows the local profile alone, as without a login.
        Dictionary<string, object> rankDictionary = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
        if (rankDictionary == null || !rankDictionary.ContainsKey("data"))
        {
            LoadWithoutFB();
            MonoSingleton<GameManager>.Instance.OnShowLoading(false);
            return;
        }

        scoreArrays = (List<object>)rankDictionary["data"];

        for (int index = 0; index < scoreArrays.Count; index++)
        {
            List<string> elementsText = new List<string>();
            Dictionary<string, object> entryScoreArrays = (Dictionary<string, object>)scoreArrays[index];

            // The casts and key lookups expect each entry to hold a user object with id and name,
            // plus a score; a missing key throws here.
            Dictionary<string, object> userDic = (Dictionary<string, object>)entryScoreArrays["user"];
            string id = userDic["id"].ToString();
            string name = userDic["name"].ToString();
            // Avatar addresses are built from the user id on the Graph picture endpoint rather
            // than read from the reply.
            string url = "https://graph.facebook.com/" + id + "/picture?type=large";
            string score = entryScoreArrays["score"].ToString();

            RankData data = new RankData(id , name ,url , score);
            datas.Add(data);
        }

        // Rows are sorted and built a frame later by LoadWithFB.
        StartCoroutine(LoadWithFB());
    }

    void LoadWithoutFB()
    {
        foreach (RankItem rankItem in listItem)
        {
            if (rankItem != null)
            {
                Destroy(rankItem.gameObject);
            }
        }
        listItem.Clear();
        datas.Clear();

        RankItem rankItem1 = Instantiate(item, panelRank);


        if (rankItem1 != null)
        {
            rankItem1.transform.localScale = Vector3.one;
            rankItem1.transform.localPosition = Vector3.zero;
            rankItem1.OnParseData(1, MonoSingleton<UserProfile>.Instance.GetAvatarUrl(), MonoSingleton<UserProfile>.Instance.getNickname(), MonoSingleton<UserProfile>.Instance.getMoney());
            listItem.Add(rankItem1);
        }
    }

    /// <summary>
    /// Starts a login with no callback; the list is not reloaded here.
    /// </summary>
    public void OnClickFacebook()
    {
        isLoaded = false;
        MonoSingleton<FacebookScript>.Instance.Login(null);
    }
}
