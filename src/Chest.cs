/*
 * Tracks progress toward chest rewards and pays them out when claimed. Progress is loaded from a
 * saved JSON file, or from a bundled resource when no save exists. The Check methods each take one
 * chest type and move forward the first unfinished entry by ID, returning it once it reaches its
 * total. OnUpDatePlayMatch and OnUpdatePlayWin collect those returned entries into the pending
 * list and light the highlight panel. OnClickOpenChest shows the pending entries together with the
 * next unclaimed entry of each type. Progress is written to disk only in ResetReward and
 * OnRewardChest.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class Chest : MonoSingleton<Chest>
{
    public GameObject panelHighLight;
    public const string path = "";
    public Chestdata datas = null;
    public Dictionary<ChestType, List<ChestModel>> dic = null;
    /// <summary>
    /// Seconds since Start or since the last time-played chest was completed, added up each frame
    /// and cut to whole seconds when read.
    /// </summary>
    private float timeCurrent = 0;

    /// <summary>
    /// Chests whose condition is met but that have not been claimed yet; entries are added at most
    /// once and removed on claim.
    /// </summary>
    public List<ChestModel> chests = new List<ChestModel>();
    /// <summary>
    /// Rebuilt on every OnClickOpenChest to hold the lowest-ID unclaimed chest of each type, for
    /// display next to the pending ones.
    /// </summary>
    public List<ChestModel> temp = new List<ChestModel>();

    private void Start()
    {
        timeCurrent = 0;
    }
    private void Update()
    {
        timeCurrent += Time.deltaTime;
    }

    private void OnEnable()
    {
        // Each enable reloads data from disk, so any in-memory progress that was not saved is
        // replaced.
        dic = new Dictionary<ChestType, List<ChestModel>>();
        OnLoadData();
    }

    private void OnLoadData()
    {
        string dataFile = string.Empty;
        // A saved file takes priority over the bundled defaults, so progress and claims carry over
        // between sessions.
        if (System.IO.File.Exists(Application.persistentDataPath + "/Chest.json"))
        {
            dataFile = System.IO.File.ReadAllText(Application.persistentDataPath + "/Chest.json");
        }
        else
        {
            TextAsset jsonData = Resources.Load<TextAsset>("Chests");
            if (jsonData == null)
            {
                Debug.LogError("Load Chest data failed!");
                // When the resource is missing, datas keeps its previous value, which is null on
                // the first load.
                return;
            }
            dataFile = jsonData.text;
        }

        datas = JsonUtility.FromJson<Chestdata>(dataFile);
    }

    private void SaveData()
    {
        string json = JsonUtility.ToJson(datas);
        System.IO.File.WriteAllText(Application.persistentDataPath + "/Chest.json", json);
    }

    public void ResetReward()
    {
        // If the resource can't be loaded, the current data is reset instead of the defaults.
        TextAsset jsonData = Resources.Load<TextAsset>("Chests");
        if (jsonData != null)
        {
            datas = JsonUtility.FromJson<Chestdata>(jsonData.text);
        }

        foreach (ChestModel chest in datas.datas)
        {
            chest.isReward = 0;
            chest.Current = 0;
        }

        SaveData();
    }

    private ChestModel CheckPlayMatch(int match)
    {
        // Holds the same ChestModel objects as datas.datas, so changes made through this list also
        // change the stored data.
        List<ChestModel> playMatch = new List<ChestModel>();
        foreach (ChestModel chest in datas.datas)
        {
            if (chest.Type == (int)ChestType.PLAY_MATCH)
            {
                playMatch.Add(chest);
            }
        }

        for (int i = 0; i < playMatch.Count; i++)
        {
            // Drops only entries that are both claimed and complete; a claimed entry below its
            // total stays eligible.
            if (playMatch[i].isReward == 1 && playMatch[i].Current >= playMatch[i].Total)
            {
                playMatch.RemoveAt(i);
                i--;
            }
        }


        // Example: PLAY_MATCH entries with ID 3 (Current 4, Total 5) and ID 7. A call with match 1
        // raises ID 3 to 5, which reaches its total, so ID 3 is returned. While it stays
        // unclaimed, later calls keep raising it and keep returning it.
        playMatch = playMatch.OrderBy(x => x.ID).ToList();
        if (playMatch.Count > 0)
        {
            playMatch[0].Current += match;
            if (playMatch[0].Current >= playMatch[0].Total)
            {
                ChestModel model = playMatch[0];

                if (ChangeData(model))
                {
                    Debug.LogError("Thay the thanh cong");
                }
                return model;
            }
        }
        return null;
    }

    /// <summary>
    /// Finds the stored entry with the same ID and copies Current into it; returns false when no ID
    /// matches.
    /// </summary>
    private bool ChangeData(ChestModel model)
    {
        foreach (ChestModel chest in datas.datas)
        {
            if (chest.ID == model.ID)
            {
                chest.Current = model.Current;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The model leaves the pending list before the condition check, so a refused claim also
    /// removes it from chests.
    /// </summary>
    public bool OnRewardChest(ChestModel model)
    {
        if (chests.Contains(model))
        {
            chests.Remove(model);
        }

        foreach (ChestModel chest in datas.datas)
        {
            if (chest.ID == model.ID)
            {
                // An entry whose progress is below its total can't be claimed; the user is shown a
                // message and the claim fails.
                if (chest.Current < chest.Total)
                {
                    GameManager.Instance.ShowMessageBox("Please complete the reward's condition.");
                    return false;
                }

                chest.isReward = 1;

                // Saving happens before the money is added, so the claim flag reaches disk even if
                // a later step fails.
                SaveData();

                UserProfile.Instance.addMoney(chest.Money);
                GameManager.Instance.ShowMessageBox("Yes! This reward is your.");

                // The highlight stays on only while other pending chests remain.
                panelHighLight.SetActive(chests.Count > 0);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Works the same way as CheckPlayMatch but on PLAY_WIN entries.
    /// </summary>
    private ChestModel CheckPlayWin(int match)
    {
        List<ChestModel> playMatch = new List<ChestModel>();
        foreach (ChestModel chest in datas.datas)
        {
            if (chest.Type == (int)ChestType.PLAY_WIN)
            {
                playMatch.Add(chest);
            }
        }

        for (int i = 0; i < playMatch.Count; i++)
        {
            if (playMatch[i].isReward == 1 && playMatch[i].Current >= playMatch[i].Total)
            {
                playMatch.RemoveAt(i);
                i--;
            }
        }

        playMatch = playMatch.OrderBy(x => x.ID).ToList();
        if (playMatch.Count > 0)
        {
            playMatch[0].Current += match;
            if (playMatch[0].Current >= playMatch[0].Total)
            {
                ChestModel model = playMatch[0];

                if (ChangeData(model))
                {
                    Debug.LogError("Thay the thanh cong");
                }
                return model;
            }
        }

        return null;
    }

    public ChestModel CheckLogin()
    {
        // Fixed login value; the check below passes because temp is set to 9 here.
        int temp = 9;

        List<ChestModel> login = new List<ChestModel>();
        foreach (ChestModel chest in datas.datas)
        {
            if (chest.Type == (int)ChestType.LOG_IN)
            {
                login.Add(chest);
            }
        }

        for (int i = 0; i < login.Count; i++)
        {
            if (login[i].isReward == 1 && login[i].Current >= login[i].Total)
            {
                login.RemoveAt(i);
                i--;
            }
        }

        if (temp != -1)
        {
            login = login.OrderBy(x => x.ID).ToList();
            if (login.Count > 0)
            {
                // Picks the lowest-ID remaining login entry whose Total equals 9 and fills it.
                // Example: login entries with totals 1, 9 and 9 give the first entry with total 9.
                foreach(ChestModel model in login)
                {
                    if(model.Total == temp)
                    {
                        model.Current = temp;

                        if (ChangeData(model))
                        {
                            Debug.LogError("Thay the thanh cong");
                        }
                        return model;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the CHEST_1 entries and sets Current from the play timer instead of adding to it.
    /// </summary>
    public ChestModel CheckTimePlay()
    {
        List<ChestModel> timePl = new List<ChestModel>();
        foreach (ChestModel chest in datas.datas)
        {
            if (chest.Type == (int)ChestType.CHEST_1)
            {
                timePl.Add(chest);
            }
        }

        for (int i = 0; i < timePl.Count; i++)
        {
            if (timePl[i].isReward == 1 && timePl[i].Current >= timePl[i].Total)
            {
                timePl.RemoveAt(i);
                i--;
            }
        }

        timePl = timePl.OrderBy(x => x.ID).ToList();
        if (timePl.Count > 0)
        {
            // Example: Total 300 and timeCurrent 301.7 give Current 301. The entry is returned and
            // the timer restarts from 0.
            timePl[0].Current = (int)timeCurrent;
            if (timePl[0].Current >= timePl[0].Total)
            {
                ChestModel model = timePl[0];

                timeCurrent = 0;

                if (ChangeData(model))
                {
                    Debug.LogError("Thay the thanh cong");
                }
                return model;
            }
        }

        return null;
    }

    public bool CheckCard()
    {

        return false;
    }

    public void OnClear()
    {

    }

    /// <summary>
    /// Runs once per started hand: moves play-match progress forward by one and also checks the
    /// login chest. Any entry that is returned lights the panel and joins the pending list once.
    /// </summary>
    public void OnUpDatePlayMatch()
    {
        ChestModel model = CheckPlayMatch(1);
        if (model != null)
        {
            Debug.LogError("Co the nhan duoc qua");
            panelHighLight.SetActive(true);

            if (!chests.Contains(model))
            {
                chests.Add(model);
            }
        }

        ChestModel model1 = CheckLogin();
        if (model1 != null)
        {
            Debug.LogError("Co the nhan duoc qua");
            panelHighLight.SetActive(true);

            if (!chests.Contains(model1))
            {
                chests.Add(model1);
            }
        }
    }

    public void OnUpdatePlayWin()
    {
        ChestModel model = CheckPlayWin(1);
        if (model != null)
        {
            Debug.LogError("Co the nhan duoc qua");
            panelHighLight.SetActive(true);

            if (!chests.Contains(model))
            {
                chests.Add(model);
            }
        }
    }

    public void OnClickOpenChest()
    {
        GetItemChest();
        // Pending chests come first, then one next-unclaimed chest per type.
        List<ChestModel> models = new List<ChestModel>(chests);
        models.AddRange(temp);

        GameManager.Instance.OnShowDialog<ChestDialog>("GUI/Game/PK/Chest", models);
    }

    private void GetItemChest()
    {
        // Unclaimed entries of each type are collected below; only the lowest ID of each type is
        // shown.
        temp = new List<ChestModel>();

        List<ChestModel> playMatch = new List<ChestModel>();
        List<ChestModel> login = new List<ChestModel>();
        List<ChestModel> chest1 = new List<ChestModel>();
        List<ChestModel> playWin = new List<ChestModel>();
        List<ChestModel> chest3 = new List<ChestModel>();

        foreach (ChestModel chest in datas.datas)
        {
            if (chest.isReward == 1)
                continue;
            if (chest.Type == (int)ChestType.PLAY_MATCH)
            {
                playMatch.Add(chest);
            }

            if (chest.Type == (int)ChestType.LOG_IN)
            {
                login.Add(chest);
            }

            if (chest.Type == (int)ChestType.PLAY_WIN)
            {
                playWin.Add(chest);
            }

            if (chest.Type == (int)ChestType.CHEST_1)
            {
                chest1.Add(chest);
            }

            if (chest.Type == (int)ChestType.CHEST_3)
            {
                chest3.Add(chest);
            }
        }

        // The time-played entry's Current is refreshed from the timer so the dialog shows
        // up-to-date progress.
        chest1 = chest1.OrderBy(x => x.ID).ToList();
        if (chest1.Count > 0 && !temp.Contains(chest1[0]))
        {
            chest1[0].Current = (int)timeCurrent;
            temp.Add(chest1[0]);
        }

        playWin = playWin.OrderBy(x => x.ID).ToList();
        if (playWin.Count > 0 && !temp.Contains(playWin[0]))
        {
            temp.Add(playWin[0]);
        }

        playMatch = playMatch.OrderBy(x => x.ID).ToList();
        if (playMatch.Count > 0 && !temp.Contains(playMatch[0]))
        {
            temp.Add(playMatch[0]);
        }

        chest3 = chest3.OrderBy(x => x.ID).ToList();
        if (chest3.Count > 0 && !temp.Contains(chest3[0]))
        {
            temp.Add(chest3[0]);
        }

        login = login.OrderBy(x => x.ID).ToList();
        if (login.Count > 0 && !temp.Contains(login[0]))
        {
            temp.Add(login[0]);
        }
    }

    /// <summary>
    /// JsonUtility serializes an object's fields, not a bare list, so the chest list is wrapped in
    /// this class.
    /// </summary>
    [Serializable]
    public class Chestdata
    {
        public List<ChestModel> datas;

        public Chestdata()
        {
            datas = new List<ChestModel>();
        }
    }
}
