/*
 * Avatar picker dialog: on show it builds a grid of avatar toggles and selects the one matching
 * the profile's stored avatar. It then tracks whichever toggle the player turns on. Confirming
 * writes that choice to the profile, passes it to the callback taken from the dialog's data, and
 * closes the dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class AvatarDialog : BaseDialog
{
    public AvatarItem avatarPrefab;
    public Transform panel;
    public ToggleGroup toggleGroup;
    string currentAvatarUrl;

    List<AvatarItem> avatars;
    Action<string> callback;

    public override void OnShow(object data)
    {
        base.OnShow(data);
        Init();
    }

    public void ParseAvatar()
    {
        // Items are created only on the first show, and later shows reuse them, so the panel never
        // gets duplicates.
        if (avatars == null)
        {
            avatars = new List<AvatarItem>();
            for (int i = 0; i < 12; i++)
            {
                AvatarItem item = GameObject.Instantiate(avatarPrefab, panel);
                // The loop builds Resources paths from Image/Avatar/0 to Image/Avatar/11.
                item.Init("Image/Avatar/" + i, toggleGroup, SetCurrentAvatarUrl);
                avatars.Add(item);
            }
        }
    }

    public void SetCurrentAvatarUrl(string url)
    {
        currentAvatarUrl = url;
    }

    public void OnClickOK()
    {
        UserProfile.Instance.SetAvatarUrl(currentAvatarUrl);
        if (callback != null)
        {
            callback(currentAvatarUrl);
        }
        this.OnCloseDialog();
    }

    public void Init()
    {
        ParseAvatar();
        CheckCurrentAvatar();
        this.callback = (Action<string>)data;
    }

    public void CheckCurrentAvatar()
    {
        for (int i = 0; i < avatars.Count; i++)
        {
            if (avatars[i].AvatarURL.Equals(UserProfile.Instance.GetAvatarUrl())) 
            {
                avatars[i].toggle.isOn = true;
                // Setting isOn raises onValueChanged only when the value changes, so this explicit
                // call still records the URL when the toggle was already on.
                avatars[i].toggle.onValueChanged.Invoke(true);
                break;
            }
        }
    }
}
