using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The 7-day login calendar: which day (index 0..6) the player is on and whether today brings a new
/// reward.
/// </summary>
public class CheckDailyReward
{
    private const string DATE_FORMAT = "yyyy-MM-dd";
    private const int DAYS = 7;

    private static CheckDailyReward instance;

    private SaveDailyReward dailyRewardModel;
    private bool isNewDay;

    public static CheckDailyReward GetInstance()
    {
        if (instance == null)
        {
            instance = new CheckDailyReward();
        }
        return instance;
    }

    /// <summary>
    /// Setting a loaded save brings it to today: on a later date the index moves to the next day,
    /// back to 0 after the last, and the start day becomes today.
    /// </summary>
    public SaveDailyReward DailyRewardModel
    {
        get
        {
            return dailyRewardModel;
        }
        set
        {
            dailyRewardModel = value;
            DateTime startDay = DateTime.ParseExact(value.StartDay, DATE_FORMAT, CultureInfo.InvariantCulture);
            isNewDay = DateTime.Today > startDay;
            if (isNewDay)
            {
                dailyRewardModel.IndexDay = (dailyRewardModel.IndexDay + 1) % DAYS;
                dailyRewardModel.StartDay = Today();
            }
        }
    }

    private static string Today()
    {
        return DateTime.Today.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
    }

    public void UpdateFirstPlay()
    {
        dailyRewardModel = new SaveDailyReward { StartDay = Today(), IndexDay = 0 };
        isNewDay = true;
    }

    /// <summary>
    /// The gold of the current day, from the day table of the DailyReward dialog.
    /// </summary>
    public int GetCoin()
    {
        DailyReward table = Resources.Load<DailyReward>("GUI/Dialogs/DailyReward");
        return (int)table.datas[dailyRewardModel.IndexDay].money;
    }

    public bool Check()
    {
        return isNewDay;
    }
}
