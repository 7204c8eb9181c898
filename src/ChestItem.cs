/*
 * Shows one chest in a list with its name, money and a highlight once it is ready, plus a live
 * minutes:seconds countdown for CHEST_1 chests. ParseData fills the view and starts the countdown
 * from Total minus Current. Update ticks the countdown each frame and marks the chest complete at
 * zero. The reward button hands the model to Chest.Instance and destroys this item when that call
 * returns true.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine.UI;

public class ChestItem : MonoBehaviour
{
    public ChestModel data;
    public Text txtName;
    public Text txtGold;
    public Text txtTxtTime;
    public Image imgIcon;
    public GameObject panelHighLight;

    public List<IconModel> icons;

    float time;
    public void ParseData(ChestModel model)
    {
        data = model;

        txtName.text = model.Name;
        txtGold.text = UIHelper.ParseMoney(model.Money);
        if (model.Current >= model.Total)
        {
            panelHighLight.SetActive(true);
        }
        else
        {
            panelHighLight.SetActive(false);
        }

        if (model.Type == (int)ChestType.CHEST_1)
        {
            txtTxtTime.gameObject.SetActive(true);
            // Remaining time is in seconds: Total 300 and Current 120 give 180, shown as 3:0.
            time = model.Total - model.Current;
        }
        else
        {
            txtTxtTime.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (data.Type != (int)ChestType.CHEST_1)
            return;

        time -= Time.deltaTime;
        if (time <= 0)
        {
            time = 0;
            // Checking the highlight makes the completion step run once rather than on every frame
            // after the timer ends.
            if (!panelHighLight.activeInHierarchy)
            {
                data.Current = data.Total;
                panelHighLight.SetActive(true);
            }
        }
        // The cast applies before the division, so 125.7 seconds becomes 125, giving 2 minutes and
        // 5 seconds; seconds are not zero-padded.
        int minutes = (int)time / 60;
        int seconds = (int)time % 60;
        txtTxtTime.text = minutes + ":" + seconds;
    }

    public void ParseIcon(Sprite sprite)
    {
        imgIcon.sprite = sprite;
    }

    public void OnClickReward()
    {
        if (Chest.Instance.OnRewardChest(data))
        {
            GameObject.Destroy(this.gameObject);
        }
    }

    [System.Serializable]
    public class IconModel
    {
        public ChestType type;
        public Sprite spr;
    }
}

[System.Serializable]
public class ChestModel
{
    public int ID = 0;
    public int Type = 0;
    public string Name;
    public int Current = 0;
    public int Total = 0;
    public int Money = 0;
    public int isReward = 0;

    public virtual void getData() { }
}
