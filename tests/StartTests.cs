using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void GuestGetsAStarterProfileThatTheNextRunLoads()
    {
        Click("PlayNow");
        string name = Text("NickName");
        Assert.Contains(name, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Config/Name.txt")).Split());
        Assert.Equal("2,000,000", Text("Money"));
        Assert.Equal("Image/Avatar/0", Engine.Find<UnityEngine.UI.Image>("Avatar").sprite.name);
        Assert.Contains("\"money\":2000000", File.ReadAllText(Path.Combine(dataPath, "user.json")));

        UserProfile.Instance.addMoney(-500);
        Engine.Quit();
        Engine.Reset();
        Engine.LoadScene("Init");
        Click("PlayNow");
        Assert.Equal(name, Text("NickName"));
        Assert.Equal("1,999,500", Text("Money"));
    }
}
