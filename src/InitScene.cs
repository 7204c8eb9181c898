/*
 * Start screen whose two buttons show the loading overlay and then load the user either as a guest
 * or through Facebook. The "Home" scene loads once UserProfile calls back. Load first waits for
 * the end of the frame, so a frame is drawn with the overlay shown before loading starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InitScene : BaseScene
{
    public void OnClickPlayNow()
    {
        MonoSingleton<GameManager>.Instance.OnShowLoading(true);
        StartCoroutine(Load(true, () =>
        {
            MonoSingleton<GameManager>.Instance.OnLoadScene("Home");
        }));
    }

    public void OnClickFb()
    {
        MonoSingleton<GameManager>.Instance.OnShowLoading(true);
        StartCoroutine(Load(false, () =>
        {
            MonoSingleton<GameManager>.Instance.OnLoadScene("Home");
        }));
    }

    IEnumerator Load(bool guest , System.Action callback)
    {
        yield return new WaitForEndOfFrame();
        if (guest)
        {
            MonoSingleton<UserProfile>.Instance.LoadUserAsGuest(callback);
        }
        else
        {
            MonoSingleton<UserProfile>.Instance.LoadUserAsFacebook(callback);
        }
    }
}
