/*
 * One day cell of the daily reward list, showing its day label, formatted money, a today highlight
 * and a received mark.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardItem : MonoBehaviour {
    public Text txtDay;
    public Text txtMoney;
    public GameObject panelHighLight;
    public GameObject panelRecive;

    public void OnParseData (int day, long money, bool isDaily, bool isReward) {
        txtDay.text = "Day " + day;
        txtMoney.text = UIHelper.ParseMoney(money);
        panelHighLight.SetActive(isDaily);
        panelRecive.SetActive(isReward);
	}

}
