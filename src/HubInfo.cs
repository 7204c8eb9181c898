/*
 * Shows one player's nickname, money and avatar on a seat panel and keeps copies of them, so that
 * clicking the panel opens the other-player info dialog with the same values. OnWin raises the
 * panel's canvas sorting order to 6 and Clear drops it back to 2. OnEffectAddMoney floats a "+
 * amount" label up 150 units over two seconds with DOTween, then hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HubInfo : MonoBehaviour
{
    public Text txtNickname;
    public Text txtMoney;
    public Image imgAvartar;
    public Text txtAddMoney;
    public Canvas canvas;

    /// <summary>
    /// Copies of the last shown values, read by OnClick to build the info model; ParseMoney also
    /// keeps money current.
    /// </summary>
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
        imgAvartar.sprite = Resources.Load<Sprite>(avartar);
    }

    public void ParseMoney(long money)
    {
        this.money = money;
        txtMoney.text = UIHelper.ParseMoney(money);
    }

    public void OnClick()
    {
        OtherInfoDialog otherInfoDialog = MonoSingleton<GameManager>.Instance.OnShowDialog<OtherInfoDialog>("GUI/Dialogs/OtherInfo");

        InfoDialog.InfoModel infoModel = new InfoDialog.InfoModel();
        infoModel.avartar = this.avartar;
        infoModel.nickName = this.nickname;
        infoModel.money = this.money;

        otherInfoDialog.OnParseData(infoModel);
    }

    public void OnWin()
    {
        // The canvas is optional; without one, OnWin and Clear do nothing.
        if(canvas!= null)
        {
            canvas.sortingOrder = 6;
        }
    }

    public void Clear()
    {
        if(canvas != null)
        {
            canvas.sortingOrder = 2;
        }
    }

    public void OnEffectAddMoney(long money)
    {
        txtAddMoney.transform.parent.gameObject.SetActive(true);
        // Resets the label's parent to y 0 before each effect, so repeated calls start from the
        // same height rather than from wherever the last tween left it.
        txtAddMoney.transform.parent.localPosition = new Vector3(txtAddMoney.transform.parent.localPosition.x, 0, 0);
        txtAddMoney.text = "+ " + UIHelper.ParseMoney(money);
        // The target is computed when the tween starts, so from y 0 the label moves to y 150.
        txtAddMoney.transform.parent.DOLocalMoveY(txtAddMoney.transform.parent.localPosition.y + 150, 2f).OnComplete(() =>
        {
            txtAddMoney.transform.parent.gameObject.SetActive(false);
            txtAddMoney.transform.parent.localPosition = new Vector3(txtAddMoney.transform.parent.localPosition.x, txtAddMoney.transform.localPosition.y + 150);
        });
    }
}
