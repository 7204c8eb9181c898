/*
 * Daily login reward dialog with one item per configured day. Past days are marked received, and
 * today's day is highlighted while its reward is still unclaimed. Claiming saves the model held by
 * CheckDailyReward, shows the day's amount, adds it to the profile and turns the daily flag off.
 * Item objects are destroyed when the dialog hides.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class SaveDailyReward {
    public string StartDay;
    public int IndexDay;
}

public class DailyReward : BaseDialog {

    public List<DailyData> datas;
    public Transform panel;
    public Transform panelDaily;
    public DailyRewardItem item;
    public List<DailyRewardItem> listItem;
    int indexDay = -1;

    [Serializable]
	public class DailyData {
		public int day;
		public long money;
		public bool isDaily;
        public bool isReward;
	}

    public override void OnShow(object data)
    {
        base.OnShow(data);
        indexDay = UserProfile.Instance.getIndexDaily();
        OnLoad();
    }

    public override void OnHide()
    {
        for (int i = 0; i < listItem.Count; i++) {
            // Entries that are already destroyed compare equal to null in Unity, so they are
            // skipped.
            if(listItem[i] != null)
                GameObject.Destroy(listItem[i].gameObject);
        }
        base.OnHide();
    }

    public void OnLoad()
    {
        if (datas == null)
        {
            return;
        }

        for(int i = 0; i < datas.Count; i++)
        {
            DailyRewardItem it = GameObject.Instantiate<DailyRewardItem>(item, panelDaily);
            if (it != null)
            {
                it.transform.localScale = Vector3.one;
                it.transform.localPosition = Vector3.zero;
                bool newDaily = false;
                // Only today's entry is highlighted, and only while the profile still reports a
                // reward to collect.
                if(i == UserProfile.Instance.getIndexDaily() && UserProfile.Instance.getIsDaily()) {
                    newDaily = true;
                }
                bool isRew = false;
                // Received marks cover earlier days plus today once claimed. For example, index 2
                // with the reward pending marks days 0 and 1 and highlights day 2.
                if(i < UserProfile.Instance.getIndexDaily()) {
                    isRew = true;
                } else if (i == UserProfile.Instance.getIndexDaily()) {
                    if(!UserProfile.Instance.getIsDaily())
                        isRew = true;
                }
                it.OnParseData(datas[i].day, datas[i].money, newDaily, isRew);
                listItem.Add(it);
            }
            
        }
    }

    public void OnClickRecive()
    {
        if (UserProfile.Instance.getIsDaily()) {
            UserProfile.Instance.SaveDailyRewardModel(CheckDailyReward.GetInstance().DailyRewardModel);
            // The amount is read by today's index before turnOffDaily runs, and the dialog closes
            // when the message box is confirmed.
            GameManager.Instance.ShowMessageBox("Reward " + datas[UserProfile.Instance.getIndexDaily()].money, MESSAGETYPE.OK, OnCloseDialog);
            UserProfile.Instance.addMoney(datas[UserProfile.Instance.getIndexDaily()].money);
            UserProfile.Instance.turnOffDaily();
        } else {
            GameManager.Instance.ShowMessageBox("No more reward today, please come again tomorrow.", MESSAGETYPE.OK, OnCloseDialog);
        }
    }

}
