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
    Sprite loadedSprite;

    public void OnParseData(int index, string avaUrl, string nameUser, long money)
    {
        txtIndex.text = index.ToString();
        txtName.text = nameUser;
        txtMoney.text = UIHelper.ParseMoney(money);
        StartCoroutine(OnParseData(avaUrl));
    }

    /// <summary>
    /// The sprite covers the whole downloaded texture, with a centred pivot and 100 pixels per
    /// unit. The request is disposed and the row's earlier sprite freed.
    /// </summary>
    public IEnumerator OnParseData(string avartar)
    {
        using (WWW www = new WWW(avartar))
        {
            yield return www;
            Texture2D texture = www.texture;
            Sprite spr = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f);
            if (spr != null)
            {
                OnDestroy();
                avatar.sprite = loadedSprite = spr;
            }
        }
    }

    /// <summary>
    /// Frees the downloaded sprite and its texture, which belong to this row alone.
    /// </summary>
    void OnDestroy()
    {
        if (loadedSprite != null)
        {
            Destroy(loadedSprite.texture);
            Destroy(loadedSprite);
        }
    }
}
