/*
 * Generates random opponent data and loads or saves the player's profile. Awake keeps the
 * singleton alive across scene loads and caches names read from a text resource split on
 * whitespace. Random picks from that cache name both opponents and new players. The player record
 * round-trips as JSON in a file under the persistent data path, and a default profile is used when
 * the file is absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class Helper : MonoSingleton<Helper>
{
    private List<string> names;
    private const string DEFAULT_AVATAR = "Image/Avatar/0";

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Must run before any name is picked; while names is null, GetRandomName returns null.
        names = GetNameList();
    }

    private List<string> GetNameList()
    {
        if (names != null)
        {
            return names;
        }
        var nameText = Resources.Load<TextAsset>("Config/Name").ToString();
        return new List<string>(nameText.Split(new char[] { '\t', '\n', ' ', '\r' }, StringSplitOptions.RemoveEmptyEntries));
    }

    private string GetRandomName()
    {
        if (names != null && names.Count > 0)
        {
            // The integer overload excludes its upper bound, so the index stays within 0 to Count
            // minus 1.
            return names[UnityEngine.Random.Range(0, names.Count)];
        }
        return null;
    }

    public List<AIInfo> GetAIList(int count)
    {
        var AIList = new List<AIInfo>();
        for (int i = 0; i < count; ++i) {
            AIList.Add(GetAIInfo());
        }
        return AIList;
    }

    public AIInfo GetAIInfo()
    {
        // Example: a buy-in of 1000 gives a bankroll drawn from 750 to 3000, truncated to long.
        var minMoney = MonoSingleton<UserProfile>.Instance.moneyBuyin * 0.75f;
        var maxMoney = MonoSingleton<UserProfile>.Instance.moneyBuyin * 3f;
        return new AIInfo(GetRandomName(), "Image/Avatar/" + UnityEngine.Random.Range(0, 6), (long)UnityEngine.Random.Range(minMoney, maxMoney), 0);
    }

    public void SaveUserInfo(UserInfo saveUser)
    {
        string filePath = Application.persistentDataPath + "//user.json";
        string jsonString = JsonUtility.ToJson(saveUser);
        File.WriteAllText(filePath, jsonString);
    }

    public UserInfo GetNewUserInfo()
    {
        return new UserInfo(0, GetRandomName(), DEFAULT_AVATAR, 2000000, 1, 0);
    }

    public UserInfo GetOldUserInfo()
    {
        string filePath = Application.persistentDataPath + "//user.json";
        string jsonString = File.Exists(filePath) ? File.ReadAllText(filePath) : null;
        if (jsonString != null)
        {
            Debug.Log("old user");
            return JsonUtility.FromJson<UserInfo>(jsonString);
        }
        else
        {
            Debug.Log("new user");
            return GetNewUserInfo();
        }
    }

}
