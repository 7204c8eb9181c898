/*
 * Shows a seat's nickname, money and avatar, keeping copies of the three values so OnClick can
 * open the other-player dialog with them. OnWin lifts the canvas sorting order to 6 and Clear sets
 * it back to 2. OnEffectAddMoney shows a floating "+ amount" label.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PKInfo : MonoBehaviour
{
	public Text txtNickname;
	public Text txtMoney;
	public Image imgAvartar;
	public Text txtAddMoney;
	public Canvas canvas;

	private long money;
	private string avartar = string.Empty;
	private string nickname = string.Empty;
	public void ParseData(string nickName, long money, string avartar)
	{
		this.money = money;
		this.avartar = avartar;
		this.nickname = nickName;
		txtNickname.text = nickName;
		ParseMoney(money);
		ParseAvartar(avartar);
	}

	public void ParseAvartar(string avartar)
	{
		// avartar is a Resources path, loaded as a sprite.
		imgAvartar.sprite = Resources.Load<Sprite>(avartar);
	}

	public void ParseMoney(long money)
	{
		this.money = money;
		txtMoney.text = UIHelper.ParseMoney(money);
	}

	public void OnClick()
	{
		var info = GameManager.Instance.OnShowDialog<OtherInfoDialog>("GUI/Dialogs/OtherInfo", null);
		InfoDialog.InfoModel infoModel = new InfoDialog.InfoModel();
		infoModel.avartar = avartar;
		infoModel.nickName = nickname;
		infoModel.money = money;
		info.OnParseData(infoModel);
	}

	public void OnWin()
	{
		if(canvas != null)
		{
			canvas.sortingOrder = 6;
		}
	}

	public void Clear()
	{
		if (canvas != null)
		{
			canvas.sortingOrder = 2;
		}
	}

	public void OnEffectAddMoney(long money)
	{
		txtAddMoney.transform.parent.gameObject.SetActive(true);
		// Starts from y 0 each time, then rises 150 units over 2 s and hides when done.
		txtAddMoney.transform.parent.localPosition = new Vector3(txtAddMoney.transform.parent.localPosition.x, 0, 0);
		txtAddMoney.text = "+ " + UIHelper.ParseMoney(money);
		txtAddMoney.transform.parent.DOLocalMoveY(txtAddMoney.transform.parent.localPosition.y + 150f, 2f).OnComplete(() => {
			txtAddMoney.transform.parent.gameObject.SetActive(false);
			// Keeps the parent's own x. The next call sets y to 0 again anyway.
			txtAddMoney.transform.parent.localPosition = new Vector3(txtAddMoney.transform.parent.localPosition.x, txtAddMoney.transform.localPosition.y + 150f);
		});
	}
}
