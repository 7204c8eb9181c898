using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One leaderboard row: rank number, name, formatted money and an avatar downloaded from a URL.
/// </summary>
public class RankItem : MonoBehaviour
{
    public Text txtIndex;
    public Image avatar;
    public Text txtName;
    public Text txtMoney;

    public void OnParseData(int index, string avaUrl, string nameUser, long money)
    {
        txtIndex.text = index.ToString();
        txtName.text = nameUser;
        txtMoney.text = UIHelper.ParseMoney(money);
        StartCoroutine(OnParseData(avaUrl));
    }

    /// <summary>
    /// The sprite covers the whole downloaded texture, with a centred pivot and 100 pixels per
    /// unit.
    /// </summary>
    public IEnumerator OnParseData(string avartar)
    {
        WWW www = new WWW(avartar);
        yield return www;
        Sprite spr = Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f), 100f);
        if (spr != null)
        {
            avatar.sprite = spr;
        }
    }
}
