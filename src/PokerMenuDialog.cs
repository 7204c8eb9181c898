/*
 * In-game poker menu that slides its panel down from y 710 to 350 on show and back up before
 * hiding. Home asks for a yes/no confirmation. On quit, the main player's table money goes back to
 * the profile, the Home scene loads and an interstitial ad is shown.
 */
using DG.Tweening;
using UnityEngine;

public class PokerMenuDialog : BaseDialog
{
    public Transform panel;
    public override void OnShow(object data)
    {
        base.OnShow(data);
        panel.localPosition = new Vector3(panel.localPosition.x , 710 , 0);
        panel.DOLocalMoveY(350, 0.2f);
    }

    public override void OnHide()
    {
        // base.OnHide is deferred until the slide-out tween completes.
        panel.DOLocalMoveY(710, 0.2f).OnComplete(() => {
            base.OnHide();
        });
    }

    public void OnClickHome()
    {
        MonoSingleton<SoundManager>.Instance.OnPlaySound("BT");
        MonoSingleton<GameManager>.Instance.ShowMessageBox("Are you sure want to quit?", 
            MESSAGETYPE.YES_NO, OnQuit);
    }

    private void OnQuit()
    {
        PKPlayer pKPlayer = MonoSingleton<PokerGame>.Instance.getMainPlayer();
        // Without a main player nothing is credited, but Home loads in both cases.
        if (pKPlayer != null)
        {
            MonoSingleton<UserProfile>.Instance.addMoney(pKPlayer.money);
            MonoSingleton<GameManager>.Instance.OnLoadScene("Home");
        }
        else
        {
            MonoSingleton<GameManager>.Instance.OnLoadScene("Home");
        }
        MonoSingleton<AdManager>.Instance.ShowInterstitial();
    }

    public void OnClickHelp()
    {
        OnCloseDialog();
        MonoSingleton<GameManager>.Instance.ShowNotification("Comming soon");
    }

    public void OnClickCardType()
    {
        OnCloseDialog();
        MonoSingleton<SoundManager>.Instance.OnPlaySound("BT");
        MonoSingleton<GameManager>.Instance.OnShowDialog<PokerCardTypeDialog>("GUI/Game/PK/CardType");
    }
}
