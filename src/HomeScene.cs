/*
 * Drives the home screen. On Start it fills the nickname, money and avatar from the UserProfile
 * singleton, registers for money updates and loads the daily reward model. Most button handlers
 * play the "BT" sound and then either open a dialog prefab by its resources path through
 * GameManager, show a notice or show an ad. Play Now opens the poker buy-in dialog only when the
 * profile holds enough money.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeScene : BaseScene
{
    public Text txtNickName;
    public Text txtMoney;
    public Image avatar;

    void Start()
    {
        OnLoadScene();
        MonoSingleton<UserProfile>.Instance.LoadDailyRewardModel();
    }

    public override void OnLoadScene(object data = null)
    {
        base.OnLoadScene(data);
        OnLoadProfile();
    }

    public void OnLoadProfile()
    {       
        txtNickName.text = MonoSingleton<UserProfile>.Instance.getNickname();
        txtMoney.text = UIHelper.ParseMoney(MonoSingleton<UserProfile>.Instance.getMoney());
        OnParseAvatar(MonoSingleton<UserProfile>.Instance.GetAvatarUrl());
        // Registers OnParseMoney so later money changes in the profile update the label; each call
        // to OnLoadProfile calls AddUpdateMoney again.
        MonoSingleton<UserProfile>.Instance.AddUpdateMoney(OnParseMoney);
    }

    public void OnParseMoney(long money)
    {
        txtMoney.text = UIHelper.ParseMoney(money);
    }

    public void OnClickInfo()
    {
        MonoSingleton<SoundManager>.Instance.OnPlaySound("BT");
        // Hands OnParseAvatar to GameManager with the info dialog, as a callback that takes an
        // avatar string.
        MonoSingleton<GameManager>.Instance.OnShowDialog<UserInfoDialog>("GUI/Dialogs/UserInfo" , OnParseAvatar);
    }

    public void OnClickRank()
    {
        MonoSingleton<SoundManager>.Instance.OnPlaySound("BT");
        MonoSingleton<GameManager>.Instance.OnShowDialog<RankDialog>("GUI/Dialogs/Rank");
    }

    public void OnClickMail()
    {
        MonoSingleton<SoundManager>.Instance.OnPlaySound("BT");
        MonoSingleton<GameManager>.Instance.ShowNotification("Comming soon");
    }

    public void OnClickGift()
    {
        MonoSingleton<SoundManager>.Instance.OnPlaySound("BT");
        MonoSingleton<GameManager>.Instance.OnShowDialog<DailyReward>("GUI/Dialogs/DailyReward");
    }

    public void OnClickVideo()
    {
        #region ADS
        MonoSingleton<AdManager>.Instance.ShowRewardVideo();
        #endregion
    }

    public void OnClickTestVideo()
    {
        AppLovin.ShowInterstitial();
    }

    public void OnClickFriend()
    {
        AppLovin.ShowInterstitial();
    }

    public void OnClickShare()
    {
        MonoSingleton<FacebookScript>.Instance.Share();
    }


    public void OnClickWheel()
    {
        MonoSingleton<SoundManager>.Instance.OnPlaySound("BT");
        MonoSingleton<GameManager>.Instance.OnShowDialog<WheelDialog>("GUI/MiniGame/Wheel");
    }

    public void OnClickShop()
    {
        MonoSingleton<SoundManager>.Instance.OnPlaySound("BT");
        MonoSingleton<GameManager>.Instance.OnShowDialog<iAPDialog>("GUI/Dialogs/iAP");
    }

    public void OnPlayNow()
    {
        MonoSingleton<SoundManager>.Instance.OnPlaySound("BT");
        // A balance of 999 gets the notice below; with 1000 or more the buy-in dialog opens and is
        // given a buy-in of 100 along with the full balance.
        if(MonoSingleton<UserProfile>.Instance.getMoney() >= 1000)
        {
            PKBuyin pKBuyinDialog = MonoSingleton<GameManager>.Instance.OnShowDialog<PKBuyin>("GUI/Game/PK/BuyIn");
            long buyIn = 100;
            pKBuyinDialog.ParseData(buyIn, MonoSingleton<UserProfile>.Instance.getMoney());
        }
        else
        {
            MonoSingleton<GameManager>.Instance.ShowNotification("You have not enough money.");
        }
    }

    public void OnCommingSoon()
    {
        MonoSingleton<SoundManager>.Instance.OnPlaySound("BT");
        MonoSingleton<GameManager>.Instance.ShowNotification("Comming soon");
    }

    public void OnParseAvatar(string avatarUrl)
    {
        // The avatar string is treated as a Resources path; Resources.Load returns null for a
        // missing sprite, which leaves the image without a sprite.
        avatar.sprite = Resources.Load<Sprite>(avatarUrl);
    }
}
