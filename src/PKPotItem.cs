/*
 * Shows one pot's amount and keeps it until Clear.
 */
using UnityEngine;
using UnityEngine.UI;

public class PKPotItem : MonoBehaviour
{
	public Text txtMoney;

	private long money;
	public void ParseData(long money)
	{
		this.money = money;
		txtMoney.text = UIHelper.ParseMoney(money);
	}

	public void Clear()
	{
		money = 0;
		txtMoney.text = string.Empty;
	}
}
