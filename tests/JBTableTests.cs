/*
 * Plays one round of the 21-point table through the UI as the seat-0 player. It logs in as a
 * guest, loads the JB scene, draws one card and stands, then lets seats 1 and 2 take their timed
 * turns until the round ends and every seat shows a result.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JBTableTests : Play
{
    JBGame Game
    {
        get { return JBGame.Instance; }
    }

    /// <summary>
    /// Reads the fill of a seat's turn-timer border. The asserts take a value strictly inside
    /// 0.01..0.99 as that seat's countdown running, and 0 as no turn.
    /// </summary>
    static float Turn(int seat)
    {
        return Engine.Find<HubTimer>("Timer" + seat).imgBorder.fillAmount;
    }

    [Fact]
    public void PlayerDrawsAndStandsAndTheRoundEndsAtTheHost()
    {
        LoginAsGuest();
        Engine.LoadScene("JB");
        Engine.Run(0.1f);
        Assert.Equal(UserProfile.Instance.getNickname(), Text("Name0"));
        Assert.Equal("0", Text("Chips0"));
        Assert.NotNull(Text("Name1"));
        Assert.NotNull(Text("Name2"));
        Assert.Null(Text("Name3"));

        Engine.Run(1.5f);
        Assert.True(Game.isPlaying);
        Assert.All(Game.getPlayers(), p => Assert.Equal(2, p.hand.Count));
        Assert.All(Game.getPlayers(), p => Assert.NotNull(Engine.Find<Image>("Cards" + p.id)));
        Assert.InRange(Turn(0), 0.01f, 0.99f);

        // Engine.Click returns null when the press succeeds. The raw call is used rather than
        // Click so that the new card count is checked before any game time passes.
        Assert.Null(Engine.Click("Draw"));
        Assert.Equal(3, Game.getJBPlayerById(0).hand.Count);
        Assert.NotNull(Engine.Find<Image>("CardBack"));
        Engine.Run(0.5f);
        Assert.Null(Engine.Find<Image>("CardBack"));
        Click("Stand");
        Assert.Equal(0f, Turn(0));
        Assert.InRange(Turn(1), 0.01f, 0.99f);

        Engine.Run(5f);
        Assert.Equal(2, Game.getJBPlayerById(1).hand.Count);
        Assert.InRange(Turn(2), 0.01f, 0.99f);
        Engine.Run(5.5f);
        Assert.False(Game.isPlaying);
        for (int seat = 0; seat < 3; seat++)
        {
            Assert.Equal(0f, Turn(seat));
            Assert.NotNull(Engine.Find<JBResult>("Result" + seat));
        }
        // At the end, seat 0's shown slot is still empty while seat 2's two cards are turned up.
        // Each sprite name is built from the card id, so id 13 gives Cards/4_1.
        Assert.Null(Engine.Find<Image>("Shown0a").sprite);
        JBPlayer bot = Game.getJBPlayerById(2);
        Assert.Equal("Cards/" + (bot.hand[0] / 4 + 1) + "_" + bot.hand[0] % 4, Engine.Find<Image>("Shown2a").sprite.name);
        Assert.Equal("Cards/" + (bot.hand[1] / 4 + 1) + "_" + bot.hand[1] % 4, Engine.Find<Image>("Shown2b").sprite.name);
    }
}
