/*
 * A suggested-raise button: OnParseData shows an amount and enables the button only when that
 * amount is within maxMoney. A click sends the amount as a RAISE through PokerGame and then runs
 * the close callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class PKSuggestRaise : MonoBehaviour
{
    public delegate void OnCloseRaise();

    private Button bt;
    private Text txtMoney;
    private long money;
    public OnCloseRaise callBack;



    private void Awake()
    {
        bt = GetComponent<Button>();
        txtMoney = GetComponentInChildren<Text>();
        if (bt != null)
        {
            bt.onClick.AddListener(OnClick);
        }
    }

    public void OnParseData(long money, long maxMoney, OnCloseRaise callback)
    {
        // A disabled suggestion keeps the previous money value, though the label shows the new
        // amount.
        if (money > maxMoney)
        {
            bt.interactable = false;
        }
        else
        {
            this.money = money;
            bt.interactable = true;
        }
        callBack = callback;
        txtMoney.text = UIHelper.ParseMoney(money);

    }

    public void OnClick()
    {
        PokerGame.Instance.setBetMoney(0, money, (int)PKPlayer.PKBetType.RAISE, false);
        if (callBack != null)
        {
            callBack();
        }
        
    }
}
