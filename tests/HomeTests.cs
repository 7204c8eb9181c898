/*
 * Drives the home screen through the Play helpers, either after a guest login that starts with
 * 2,000,000 gold or after NextRunWithGold sets a low balance. Each test clicks named buttons and
 * reads named texts, then checks what is shown and what is stored: the profile and the avatar
 * written to user.json, rank rows built from the FB scores, the wheel's bet and payout after
 * running game time, the shop, share and ad buttons by their printed output, and the buy-in that
 * opens the poker table.
 */
using System.IO;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeTests : Play
{
    [Fact]
    public void InfoShowsTheProfileAndItsAvatarCanBeChanged()
    {
        LoginAsGuest();
        Click("Info");
        Assert.Equal(Text("NickName#1"), Text("NickName#2"));
        Assert.Equal("2000000", Text("Money#1"));
        Assert.Equal("LV: 0", Text("Level"));
        Assert.Equal("Total Match: 0", Text("TotalMatch"));
        // The avatar sprite is named after its Resources path, and a new guest gets index 0.
        Assert.Equal("Image/Avatar/0", Engine.Find<Image>("Avatar#1").sprite.name);

        Click("Avatar");
        Assert.NotNull(Engine.Find<Toggle>("AvatarItem#12"));
        Assert.True(Engine.Find<Toggle>("AvatarItem#1").isOn);
        // Pressing OK with the selection unchanged still writes user.json, and avatarUrl keeps
        // Image/Avatar/0.
        Click("OK");
        Assert.Contains("\"avatarUrl\":\"Image/Avatar/0\"", File.ReadAllText(Path.Combine(dataPath, "user.json")));

        Click("Avatar");
        // Item numbers run one above the avatar index, so AvatarItem#6 gives Image/Avatar/5.
        // Turning it on turns AvatarItem#1 off through their toggle group.
        Assert.Null(Engine.Toggle("AvatarItem#6"));
        Assert.False(Engine.Find<Toggle>("AvatarItem#1").isOn);
        Click("OK");
        Assert.Contains("\"avatarUrl\":\"Image/Avatar/5\"", File.ReadAllText(Path.Combine(dataPath, "user.json")));
        Assert.Equal("Image/Avatar/5", Engine.Find<Image>("Avatar#1").sprite.name);
        // After OK, both avatar images show the new sprite, not only the one in the dialog.
        Assert.Equal("Image/Avatar/5", Engine.Find<Image>("Avatar#2").sprite.name);
    }

    [Fact]
    public void RankListsTheProfileAloneOrTheSignInScores()
    {
        LoginAsGuest();
        Click("Rank");
        Assert.Equal("1", Text("Rank"));
        Assert.Equal(Text("NickName"), Text("Name"));
        Assert.Equal("2,000,000", Text("Gold"));
        Assert.Null(Text("LoadingText"));
        Click("Facebook");
        Assert.True(FB.IsLoggedIn);
        Click("Close");

        // The friend's 3,000,000 is above the player's 2,000,000, so the friend fills row 1 and
        // the player drops to rank 2.
        FB.Scores["42"] = ("Friend", 3000000);
        UserProfile.Instance.SaveUserInfo();
        Click("Rank");
        Assert.Null(Engine.Find<Button>("Facebook"));
        Assert.Null(Text("LoadingText"));
        Assert.Equal("Friend", Text("Name#1"));
        Assert.Equal("3,000,000", Text("Gold#1"));
        Assert.Equal("2", Text("Rank#2"));
        Assert.Equal("2,000,000", Text("Gold#2"));

        FacebookScript facebook = FacebookScript.Instance;
        facebook.GetScore();
        facebook.GetPlayerScore();
        // The friend's id comes before the local user, and each PlayerDict entry holds the score
        // as a string at index 0.
        Assert.Equal(new[] { "42", FB.LocalUserId }, facebook.ListUserID);
        Assert.Equal("3000000", facebook.PlayerDict["42"][0]);

        Click("Close");
        // When the API fails, the list falls back to the profile alone at rank 1.
        FB.ApiFails = true;
        Click("Rank");
        Assert.Null(Text("LoadingText"));
        Assert.Equal("1", Text("Rank"));
        Assert.Equal("2,000,000", Text("Gold"));
    }

    [Fact]
    public void WheelTakesTheBetAndPaysTheSlotItStopsOn()
    {
        LoginAsGuest();
        Click("Wheel");
        string bet = Text("BetGold");
        Click("Close");
        Click("Wheel");
        Assert.Equal(bet, Text("BetGold"));
        Assert.Equal(bet, Text("Slot2"));
        // Sliding the bet to 9 makes it 1,000, and the slot texts follow the bet, with Slot7
        // showing 5,000.
        Assert.Null(Engine.Slide("Bet", 9));
        Assert.Equal("1,000", Text("BetGold"));
        Assert.Equal("5,000", Text("Slot7"));
        Click("Spin");
        // The bet is taken before the wheel turns: 2,000,000 − 1,000 = 1,999,000. Spin and Close
        // stay disabled until the wheel stops.
        Assert.Equal("1,999,000", Text("Money"));
        Assert.False(Engine.Find<Button>("Spin").interactable);
        Assert.False(Engine.Find<Button>("Close").interactable);
        // Advances 30 seconds of game time at the fixed step, which is long enough for the wheel
        // to stop.
        Engine.Run(30f);
        WheelCircle circle = Engine.Find<WheelCircle>("Circle");
        Assert.Equal(WheelCircle.CircleState.STOPPED, circle.state);
        // Slots sit 45 degrees apart, and the angle is read back wrapped into [0, 360), compared
        // to 3 decimals.
        Assert.Equal(circle.targetIndex * 45f, circle.transform.localEulerAngles.z, 3);
        float ratio = Engine.Find<WheelDialog>("Wheel").wheelItemList[circle.targetIndex].ratio;
        // The payout is bet × ratio cut to a whole number. For example, a ratio of 1.5 pays 1500,
        // which leaves 2,000,500 gold.
        Assert.Equal("You won: " + (long)(1000 * ratio), Text("Content"));
        Assert.Equal(UIHelper.ParseMoney(1999000 + (long)(1000 * ratio)), Text("Money"));
        Assert.True(Engine.Find<Button>("Spin").interactable);
    }

    [Fact]
    public void WheelDeniesASpinUnder300Gold()
    {
        // 299 is one gold under the spin minimum, so the spin is refused and the money stays
        // unchanged.
        NextRunWithGold(299);
        Click("Wheel");
        Click("Spin");
        Assert.Equal("Denied", Text("Title"));
        Assert.Equal("299", Text("Money"));
    }

    [Fact]
    public void ShopShareAndAdsButtons()
    {
        LoginAsGuest();
        Click("Shop");
        Assert.Equal("Shop", Text("ShopTitle"));
        Click("Close");
        Assert.Null(Text("ShopTitle"));

        Assert.False(FB.IsLoggedIn);
        // The first Share only logs in and prints nothing. The second prints the share link.
        Assert.Equal(string.Empty, Printed(() => Click("Share")));
        Assert.True(FB.IsLoggedIn);
        Assert.Contains("facebook: share https://play.google.com/store/apps/details?id=com.example.pokeroffline", Printed(() => Click("Share")));

        Assert.Contains("reward video", Printed(() => Click("Video")));
        Assert.Contains("interstitial", Printed(() => Click("TestVideo")));
        Assert.Contains("interstitial", Printed(() => Click("Friend")));
    }

    [Fact]
    public void BuyInTakesTheAmountAndOpensTheTable()
    {
        LoginAsGuest();
        Click("PlayNow");
        Assert.Equal("Min: 100", Text("Min"));
        Assert.Equal("Max: 2,000,000", Text("Max"));
        Assert.Equal("1,000,000", Text("BuyInGold"));
        Assert.Null(Engine.Slide("Amount", 50000));
        Assert.Equal("50,000", Text("BuyInGold"));
        Click("BuyIn");
        Assert.Equal(50000, UserProfile.Instance.moneyBuyin);
        // 2,000,000 − 50,000 bought in leaves 1,950,000.
        Assert.Equal(1950000, UserProfile.Instance.getMoney());
        Assert.NotNull(Engine.Find<PokerScene>("PokerScene"));
    }

    [Fact]
    public void PlayNeedsAThousandGold()
    {
        // 999 is one under the 1,000 needed, so only a notice shows and no buy-in dialog opens.
        NextRunWithGold(999);
        Click("PlayNow");
        Assert.Equal("You have not enough money.", Text("Notice"));
        Assert.Null(Engine.Find<PKBuyin>("BuyIn"));
    }
}
