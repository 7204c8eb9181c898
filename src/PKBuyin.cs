/*
 * Buy-in dialog: ParseData sets the slider range and starting amount, OnChange mirrors the slider
 * value into the label, and OnBuyIn stores that amount on the profile, deducts it and loads the PK
 * scene. Until ParseData runs, money is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class PKBuyin : BaseDialog
{
    public Text txtMin;
    public Text txtMax;
    public Slider slider;
    public Text txtMoney;

    private long min;
    private long max;
    private long money;
    public override void OnShow(object data)
    {
        base.OnShow(data);
       
        
    }

    public override void OnHide()
    {
        base.OnHide();
       
    }
    public void OnChange()
    {
        money = (long)slider.value;
        txtMoney.text = UIHelper.ParseMoney(money);
    }

    public void ParseData(long min, long max)
    {
        this.min = min;
        this.max = max;
        slider.minValue = this.min;
        slider.maxValue = this.max;
        // Starts at max / 2, and Unity's Slider clamps it into the range.
        slider.value = this.max / 2f;
        txtMin.text = "Min: " + UIHelper.ParseMoney(this.min);
        txtMax.text = "Max: " + UIHelper.ParseMoney(this.max);
        money = (long)slider.value;
        txtMoney.text = UIHelper.ParseMoney(money);
    }

    public void OnBuyIn()
    {
        UserProfile.Instance.moneyBuyin = money;
        UserProfile.Instance.addMoney(-money);
        GameManager.Instance.OnLoadScene("PK", null);
    }

}
