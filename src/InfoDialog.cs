/*
 * Player profile dialog that fills its name, avatar, money, level and match count from an
 * InfoModel; subclasses decide where the model comes from.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class InfoDialog : BaseDialog
{

    public InfoModel model;
    public Text txtNickName;
    public Image imgAvartar;
    public Text txtMoney;
    public Text txtLevel;
    public Text txtTotalMatch;

    public virtual void OnParseData(InfoModel model)
    {
        this.model = model;
        // avartar holds a Resources path to the sprite.
        imgAvartar.sprite = Resources.Load<Sprite>(model.avartar);
        txtNickName.text = model.nickName;
        // Money is shown raw here, not through UIHelper.ParseMoney.
        txtMoney.text = model.money.ToString();
        txtLevel.text = "LV: " + model.level;
        txtTotalMatch.text = "Total Match: " + model.totalMatch;
    }

    [System.Serializable]
    public class InfoModel
    { 
        public int id;
        public string nickName;
        public string avartar;
        public long money;
        public int level;
        public int totalMatch;
    }
}
