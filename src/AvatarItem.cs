/*
 * One selectable avatar cell: it loads its sprite from a Resources path, joins the dialog's toggle
 * group, and reports its path through the callback whenever its toggle turns on.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AvatarItem : MonoBehaviour
{
    public Image avatar;
    public Toggle toggle;

    string avatarUrl;

    public void Init(string avatarUrl, ToggleGroup group, Action<string> callback = null)
    {
        this.avatarUrl = avatarUrl;
        avatar.sprite = Resources.Load<Sprite>(avatarUrl);
        toggle.group = group;
        toggle.onValueChanged.AddListener(
            (bool on) =>
            {
                OnValueChagned(on, callback);
            });
    }

    public void OnValueChagned(bool on, Action<string> callback)
    {
        if (on)
        {
            // A selected cell is locked, so clicking it again cannot turn it off.
            toggle.interactable = false;
            callback(avatarUrl);
        }
        else
        {
            toggle.interactable = true;
        }
    }

    public string AvatarURL
    {
        get
        {
            return avatarUrl;
        }
    }
}
