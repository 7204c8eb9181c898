/*
 * Info dialog for the local player: on show it fills the view from UserProfile, with level and
 * match count fixed at 0, and keeps the callback passed as its data. Picking an avatar opens
 * AvatarDialog with OnParseAvatar as its callback, which updates the image and forwards the URL.
 */
using UnityEngine;
using System;

public class UserInfoDialog : InfoDialog
{
    Action<string> callback;
    public override void OnShow(object data)
    {
        base.OnShow(data);
        InfoModel model = new InfoModel
        {
            avartar = UserProfile.Instance.GetAvatarUrl(),
            nickName = UserProfile.Instance.getNickname(),
            money = UserProfile.Instance.getMoney(),
            level = 0,
            totalMatch = 0
        };

        this.OnParseData(model);
        this.callback = (Action<string>)data;
    }

    public void OnClickAvatar()
    {
        GameManager.Instance.OnShowDialog<AvatarDialog>("GUI/Dialogs/Avatar", new Action<string>(OnParseAvatar));
    }

    public void OnParseAvatar(string avatarUrl)
    {
        imgAvartar.sprite = Resources.Load<Sprite>(avatarUrl);
        this.callback(avatarUrl);
    }

    public void OnClickRank()
    {

    }
}
