/*
 * Shows a seat's status badge. Awake indexes the inspector-assigned models by Type name, OnStatus
 * turns on the dealer marker or the sprite for a status string, and Clear hides both.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PKStatus : MonoBehaviour
{
    public Image imgStatus;
    public GameObject dealer;
    public List<StatusModel> models;


    public Dictionary<string, StatusModel> dic;

    void Awake()
    {
        dic = new Dictionary<string, StatusModel>();
        foreach (StatusModel s in models)
        {
            // A repeated type keeps its first model.
            if (!dic.ContainsKey(s.type.ToString()))
            {
                dic.Add(s.type.ToString(), s);
            }
        }
    }
    public void OnStatus(string type)
    {
        // DEALER only shows the marker and leaves the status image as it is; an unknown string
        // changes nothing.
        if (type.Equals("DEALER"))
        {
            dealer.SetActive(true);
            return;
        }
        Sprite spr = getSpriteByType(type);
        if (spr != null)
        {
            imgStatus.gameObject.SetActive(true);
            imgStatus.sprite = spr;
        }
    }
    private Sprite getSpriteByType(string type)
    {
        if (dic.ContainsKey(type))
        {
            return dic[type].spr;
        }
        return null;
    }

    public void Clear()
    {
        imgStatus.gameObject.SetActive(false);
        dealer.SetActive(false);
    }

    /// <summary>
    /// Names match PKPlayer.PKRole and CHECK through FOLD of PKBetType, so those values' ToString()
    /// find a sprite while other names do not.
    /// </summary>
    public enum Type
    {
        PLAYER,
        DEALER,
        SMALL_BLIND,
        BIG_BLIND,
        DEALDER_BIGBLIND,
        CHECK,
        CALL,
        RAISE,
        ALLIN,
        FOLD
    };
    [System.Serializable]
    public class StatusModel
    {
        public Type type;
        public Sprite spr;
    }

    
}
