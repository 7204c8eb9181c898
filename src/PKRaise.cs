/*
 * Raise picker for the local player. OnTurn gives suggestion i the amount minRaise × (i + 1), so
 * three buttons offer 1×, 2× and 3×. ParseData opens a slider bounded by the minimum and maximum
 * raise and starting at the minimum, and OnRaise sends the chosen amount, truncated to a whole
 * number, then closes the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PKRaise : MonoBehaviour
{
	public GameObject panel;
	public Slider slider;
	public Text txtMoney;

	private float min;
	private float max;
	private float money;

	public List<PKSuggestRaise> suggests;

	public void OnTurn(long minRaise, long maxRaise)
    {
		for(int i =0;i<suggests.Count;i ++)
        {
			suggests[i].OnParseData(minRaise * (i+1),maxRaise,OnClose);
        }
    }

	public void ParseData(long min, long max)
	{
		panel.SetActive(true);
		this.min = min;
		this.max = max;

		slider.minValue = min;
		slider.maxValue = max;
		slider.value = this.min;

		money = this.min;
		txtMoney.text = UIHelper.ParseMoney((long)money);
	}

	public void ChangeSlider()
	{
		// The slider's float value becomes the amount; min and max are stored as floats too, so
		// the all-in check compares like types.
		money = slider.value;
		UpdateMoney();
	}

	public void OnRaise()
	{
        // Sliding to the maximum sends ALLIN instead of RAISE. The money float compares
        // exactly with max.
        if (money == max)
        {
			PokerGame.Instance.setBetMoney(0, (long)money, (int)PKPlayer.PKBetType.ALLIN);
		}else
        {
			PokerGame.Instance.setBetMoney(0, (long)money, (int)PKPlayer.PKBetType.RAISE);
		}
		OnClose();
	}

	public void UpdateMoney()
	{
		txtMoney.text = UIHelper.ParseMoney((long)money);
	}
	public void OnClose()
	{
		panel.SetActive(false);
	}

}
