/*
 * Runs the wheel mini-game. A slider sets the bet, and each sector label shows its ratio times the
 * bet. A spin is allowed only with at least 300 gold in the profile; it picks a sector by weighted
 * chance, takes the bet from the profile and starts WheelCircle, with the buttons disabled for the
 * spin. When the wheel stops, the prize of bet times the sector's ratio is added and shown, and
 * Init resets the bet, weights and slider.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WheelDialog : BaseDialog
{
    [System.Serializable]
    public class WheelItem
    {
        public Text txtValue;
        /// <summary>
        /// ratio multiplies the bet for the prize and also makes the sector rarer, since its chance
        /// weight is divided by it.
        /// </summary>
        public float ratio;
    }

    public WheelCircle circle;
    public Slider slider;
    public Text txtMoney;
    public Button spinButton;
    public Button closeButton;
    public List<WheelDialog.WheelItem> wheelItemList;

    /// <summary>
    /// Running totals of the sector weights, one per sector, searched in order by ResultWheelItem.
    /// </summary>
    List<float> wheelPercents;

    float fSumPercent;
    /// <summary>
    /// Index of the last sector whose ratio is 0, or 0 if none; it is also the result when the roll
    /// exceeds every total.
    /// </summary>
    int zeroItem;
    long currentMoney = 0;
    public long minMoney = 100;
    long prize = 0;

    public override void OnShow(object data)
    {
        base.OnShow(data);
        Init();
    }

    [ContextMenu("Init")]
    void Init()
    {
        // The sum is reset here because MakePercentNeo adds to it rather than starting from zero.
        fSumPercent = 0;
        currentMoney = minMoney;
        prize = 0;

        MakePercentNeo();
        UpdateMoneyOnWheel();
        AddListener();
    }

    void MakePercentNeo()
    {
        if (wheelPercents != null)
        {
            wheelPercents.Clear();
        }
        else
        {
            wheelPercents = new List<float>();
        }
        // Each sector starts at 100 / count and is divided by its ratio. Four sectors with ratios
        // 1, 2, 4 and 0 give weights 25, 12.5, 6.25 and 25, and totals 25, 37.5, 43.75 and 68.75.
        float percent = 100f / wheelItemList.Count;
        for (int i = 0; i < wheelItemList.Count; i++)
        {
            float tempPercent;
            if (wheelItemList[i].ratio != 0)
            {
                tempPercent = percent / wheelItemList[i].ratio;
            }
            else
            {
                zeroItem = i;
                tempPercent = percent;
            }
            fSumPercent += tempPercent;
            Debug.Log(fSumPercent);

            wheelPercents.Add(fSumPercent);
        }
    }

    int ResultWheelItem()
    {
        // The roll returns the first sector whose total reaches it: with the totals above, 40
        // gives sector 2, while 80 passes every total and gives zeroItem.
        float rand = Random.Range(0f, 100f);
        Debug.Log("rand = " + System.Math.Round(rand, 2));
        for (int i = 0; i < wheelPercents.Count; i++)
        {
            if (rand <= wheelPercents[i])
            {
                return i;
            }
        }

        return zeroItem;
    }

    void AddListener()
    {
        if (slider != null)
        {
            // The slider's top value is the balance over 300, rounded, so 3000 gold gives 10.
            slider.maxValue = Mathf.Round(MonoSingleton<UserProfile>.Instance.getMoney() / 300f);
            slider.onValueChanged.RemoveAllListeners();
            slider.onValueChanged.AddListener(delegate //change bet
            {
                float value = (float)System.Math.Round(slider.value, 2);
                // The bet is minMoney plus minMoney times the slider value rounded to two places:
                // with minMoney 100 and value 2, the bet is 300.
                currentMoney = minMoney + (long)(minMoney * value);

                txtMoney.text = UIHelper.ParseMoney(currentMoney);

                UpdateMoneyOnWheel();
            });
            // Set after the listener is added, which is then called as well, so the bet text and
            // the wheel labels follow the slider even when its value stays the same.
            slider.value = slider.maxValue * 0.2f;
            slider.onValueChanged.Invoke(slider.value);
        }
    }

    void UpdateMoneyOnWheel()
    {
        for (int i = 0; i < wheelItemList.Count; i++)
        {
            // The long cast drops any fraction from each label's value.
            wheelItemList[i].txtValue.text = UIHelper.ParseMoney((long)(wheelItemList[i].ratio * currentMoney));
        }
    }

    public void OnClickSpin()
    {
        if(MonoSingleton<UserProfile>.Instance.getMoney() < 300)
        {
            MonoSingleton<GameManager>.Instance.ShowMessageBox("Denied", "You must have at least 300 gold to spin", MESSAGETYPE.OK);
        }
        else
        {
            int targetIndex = ResultWheelItem();
            // The prize is fixed here from the current bet but added only in OnFinishSpin, while
            // the bet is taken below as the spin starts.
            prize = (long)(currentMoney * wheelItemList[targetIndex].ratio);
            Debug.Log(targetIndex);

            if (targetIndex != -1)
            {
                MonoSingleton<UserProfile>.Instance.reduceMoney(currentMoney);
                circle.targetIndex = targetIndex;
                circle.Init(OnStartSpin, OnFinishSpin);
            }
        }
    }

    void OnStartSpin()
    {
        spinButton.interactable = false;
        closeButton.interactable = false;
    }

    void OnFinishSpin()
    {
        MonoSingleton<UserProfile>.Instance.addMoney(prize);
        MonoSingleton<GameManager>.Instance.ShowMessageBox("Congratulations", "You won: " + prize, MESSAGETYPE.OK);
        // Init resets the bet to minMoney and rebuilds the weights, then the slider listener sets
        // the bet again from the new balance.
        Init();
        spinButton.interactable = true;
        closeButton.interactable = true;
    }
}
