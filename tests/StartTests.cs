/*
 * Walks through the first screens as a player: a guest's starting profile and its reload on the
 * next run, Facebook login that succeeds and one that fails, the daily reward calendar and the
 * notice queue. Each test gets an empty save folder, so logging in with nothing written first
 * creates a new profile.
 */
using System;
using System.Globalization;
using System.IO;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void GuestGetsAStarterProfileThatTheNextRunLoads()
    {
        Click("PlayNow");
        string name = Text("NickName");
        // Split() with no arguments splits on whitespace, so the nickname must be one of the
        // file's words.
        Assert.Contains(name, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Config/Name.txt")).Split());
        Assert.Equal("2,000,000", Text("Money"));
        Assert.Equal("Image/Avatar/0", Engine.Find<UnityEngine.UI.Image>("Avatar").sprite.name);
        // The starting 2,000,000 is saved at first login. Taking the reward below is what makes
        // the reloaded balance 2,005,000.
        Assert.Contains("\"money\":2000000", File.ReadAllText(Path.Combine(dataPath, "user.json")));
        Click("Recive");
        Click("OK");

        // Quit, Reset and loading Init act as a restart. The save folder from Play's constructor
        // is unchanged, so the next run reads the same user.json.
        Engine.Quit();
        Engine.Reset();
        Engine.LoadScene("Init");
        Click("PlayNow");
        Assert.Equal(name, Text("NickName"));
        Assert.Equal("2,005,000", Text("Money"));
    }

    [Fact]
    public void FacebookLoginOpensHomeAndAFailedOneEndsInANotice()
    {
        Click("Facebook");
        Assert.NotNull(Engine.Find<HomeScene>("HomeScene"));
        Assert.Equal("2,000,000", Text("Money"));

        Engine.Reset();
        Engine.LoadScene("Init");
        // With the failing login, Home never opens. The loading text stays up, and after 5 s it
        // gives way to a notice over the Init scene.
        FB.LoginFails = true;
        Click("Facebook");
        Assert.Null(Engine.Find<HomeScene>("HomeScene"));
        Assert.Equal("Loading...", Text("LoadingText"));
        Engine.Run(5f);
        Assert.Null(Text("LoadingText"));
        Assert.Equal("Has error occurred", Text("Notice"));
        Assert.NotNull(Engine.Find<InitScene>("InitScene"));
    }

    [Fact]
    public void DailyRewardPaysOncePerDay()
    {
        Click("PlayNow");
        Assert.Equal("Day 1", Engine.Find<DailyRewardItem>("Day#1").txtDay.text);
        Assert.True(Engine.Find<DailyRewardItem>("Day#1").panelHighLight.activeSelf);
        Assert.False(Engine.Find<DailyRewardItem>("Day#2").panelHighLight.activeSelf);
        Click("Recive");
        Assert.Equal("Reward 5000", Text("Content"));
        Assert.Equal("2,005,000", Text("Money"));
        Click("OK");
        Assert.Null(Engine.Find<DailyReward>("DailyReward"));
        Assert.Null(Engine.Find<MessageBox>("MessageBox"));

        // Gift reopens the calendar on the same day, and a second Recive is refused with the
        // balance unchanged.
        Click("Gift");
        Click("Recive");
        Assert.Equal("No more reward today, please come again tomorrow.", Text("Content"));
        Assert.Equal("2,005,000", Text("Money"));
    }

    [Fact]
    public void ALaterDayOffersTheNextDayAndResetsTheChests()
    {
        // A save stamped yesterday at index 0 and a chest four of five hands along, both written
        // before login, should move the calendar to Day 2 and zero the chest's count.
        UserProfile.Instance.SaveDailyRewardModel(new SaveDailyReward { StartDay = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), IndexDay = 0 });
        File.WriteAllText(Path.Combine(dataPath, "Chest.json"), "{\"datas\":[{\"ID\":1,\"Type\":1,\"Name\":\"Play 5 hands\",\"Current\":4,\"Total\":5,\"Money\":5000,\"isReward\":0}]}");
        Click("PlayNow");
        Assert.True(Engine.Find<DailyRewardItem>("Day#2").panelHighLight.activeSelf);
        Assert.True(Engine.Find<DailyRewardItem>("Day#1").panelRecive.activeSelf);
        Assert.Contains("\"Current\":0", File.ReadAllText(Path.Combine(dataPath, "Chest.json")));
        Assert.DoesNotContain("\"Current\":4", File.ReadAllText(Path.Combine(dataPath, "Chest.json")));
        Click("Recive");
        Assert.Equal("Reward 10000", Text("Content"));
    }

    [Fact]
    public void NoticesShownWhileOneIsOnScreenFollowAfterIt()
    {
        LoginAsGuest();
        Click("Mail");
        // Both notices carry the same text. One is still up about two seconds after the first
        // appeared, and none remains after three and a half.
        Assert.Equal("Comming soon", Text("Notice"));
        Click("CommingSoon");
        Engine.Run(1f);
        Assert.Equal("Comming soon", Text("Notice"));
        Engine.Run(1.5f);
        Assert.Null(Text("Notice"));
    }
}
