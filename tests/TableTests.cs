/*
 * Plays the hold'em table through its UI as seat 0, with bots at seats 1 to 4. SitDown logs in
 * when needed and buys in. RunUntil only lets game time pass, while PlayUntil also checks or calls
 * on each of the player's turns to keep hands going. MyTurn is the shared test for a live turn,
 * and the tests compare PokerGame state with on-screen labels. Game time passes only through
 * Engine.Run: 0.1 s per step in the loops and 0.5 s per Click.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TableTests : Play
{
    PokerGame Game
    {
        get { return PokerGame.Instance; }
    }

    /// <summary>
    /// Seat id 0 is the human player. The lookup gives null once that player has left the table.
    /// </summary>
    PKPlayer Me
    {
        get { return Game.getPKPlayerById(0); }
    }

    void SitDown(long buyIn)
    {
        // NextRunWithGold already leaves the player on Home, so the login is skipped there.
        if (Engine.Find<HomeScene>("HomeScene") == null)
        {
            LoginAsGuest();
        }
        Click("PlayNow");
        // Engine.Slide returns null on success. The chosen amount is taken out of the profile
        // balance, as the 10000 - 5000 check later shows.
        Assert.Null(Engine.Slide("Amount", buyIn));
        Click("BuyIn");
    }

    /// <summary>
    /// Runs game time in small steps until the condition holds.
    /// </summary>
    static void RunUntil(Func<bool> condition, float seconds = 120f)
    {
        // The condition is checked before each 0.1 s step, so one that already holds costs no
        // time. Past the limit, the final assert fails the test.
        for (float t = 0; t < seconds && !condition(); t += 0.1f)
        {
            Engine.Run(0.1f);
        }
        Assert.True(condition());
    }

    bool MyTurn()
    {
        // All four checks must hold. The Fold button check shows the controls are actually on
        // screen, not just that the game points at seat 0.
        return Game.isPlaying && Game.isCounting && Game.playerCurrent == 0 && Engine.Find<Button>("Fold") != null;
    }

    /// <summary>
    /// Checks or calls on each of the player's turns until the condition holds.
    /// </summary>
    void PlayUntil(Func<bool> condition, float seconds = 600f)
    {
        for (float t = 0; t < seconds && !condition(); t += 0.1f)
        {
            if (MyTurn())
            {
                // Engine.Click lets only 0.1 s pass per step. Once the bet is in, the Fold button
                // goes and MyTurn turns false.
                Assert.Null(Engine.Click(Game.getMinBet() == 0 ? "Check" : "Call"));
            }
            Engine.Run(0.1f);
        }
        Assert.True(condition());
    }

    long TableChips()
    {
        // Adds each stack to what that player has put in this hand; the total stays fixed while
        // chips move into the pot.
        return Game.getPlayers().Sum(p => p.money + p.chipBetInMatch);
    }

    [Fact]
    public void TableSeatsThePlayerWithBotsAndDealsAHand()
    {
        SitDown(50000);
        Assert.Equal(UserProfile.Instance.getNickname(), Text("Name0"));
        Assert.Equal("50,000", Text("Chips0"));
        string[] names = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Config/Name.txt")).Split();
        for (int i = 1; i <= 4; i++)
        {
            Assert.Contains(Text("Name" + i), names);
            Assert.StartsWith("Image/Avatar/", Engine.Find<Image>("Avatar" + i).sprite.name);
            Assert.Equal(UIHelper.ParseMoney(Game.getPKPlayerById(i).money), Text("Chips" + i));
        }
        Assert.False(Game.isPlaying);

        Engine.Run(6f);
        Assert.True(Game.isPlaying);
        Assert.NotNull(Engine.Find<Image>("Dealer0"));
        // With seat 0 as dealer, seats 1 and 2 post the blinds, 5000 and 10000 here.
        Assert.Equal("SMALL_BLIND", Engine.Find<Image>("Badge1").sprite.name);
        Assert.Equal("BIG_BLIND", Engine.Find<Image>("Badge2").sprite.name);
        Assert.Equal(5000, Game.getPKPlayerById(1).chipBetInRound);
        Assert.Equal(10000, Game.getPKPlayerById(2).chipBetInRound);
        Assert.Equal("10,000", Text("BetChips2"));
        Assert.All(Game.getPlayers(), p => Assert.Equal(2, p.hand.Count));
        Assert.Equal("Cards/" + (Me.hand[0] / 4 + 1) + "_" + Me.hand[0] % 4, Engine.Find<Image>("Hole1").sprite.name);
        Assert.Equal("Cards/" + (Me.hand[1] / 4 + 1) + "_" + Me.hand[1] % 4, Engine.Find<Image>("Hole2").sprite.name);
        // With only two hole cards, the call gets a two-slot buffer, and the label shows those two
        // cards' category.
        PK.PokerType type = PK.giveMeMyBestCards(new int[2], Me.hand.ToArray());
        Assert.Equal(PK.getCardTypeByType(type), Text("HandType"));
        float fill = Engine.Find<PKTimer>("Timer" + Game.playerCurrent).imgBorder.fillAmount;
        Assert.InRange(fill, 0.01f, 0.99f);
    }

    [Fact]
    public void BotsActOnTheirTurnsAndTheirSeatsShowIt()
    {
        SitDown(50000);
        PKPlayer bot = null;
        string printed = Printed(() =>
        {
            // The condition both finds and stores the first bot that has acted. The run then goes
            // on 0.2 s longer, still inside the captured console output.
            RunUntil(() => (bot = Game.getPlayers().FirstOrDefault(p => p.id != 0 && p.lastBetType != PKPlayer.PKBetType.NONE)) != null);
            Engine.Run(0.2f);
        });
        // The badge sprite is named after the bet type, and a sound line with the same name must
        // have been printed.
        Assert.Equal(bot.lastBetType.ToString(), Engine.Find<Image>("Badge" + bot.id).sprite.name);
        Assert.Equal(UIHelper.ParseMoney(bot.money), Text("Chips" + bot.id));
        if (bot.chipBetInRound > 0)
        {
            Assert.Equal(UIHelper.ParseMoney(bot.chipBetInRound), Text("BetChips" + bot.id));
        }
        Assert.Contains("sound: Sounds/" + bot.lastBetType, printed);
    }

    /// <summary>
    /// At a bot's next turn on the flop, gives it two hole cards and three board cards, with a first
    /// roll of 0: a bot with a draw then raises, and one without folds.
    /// </summary>
    PKPlayer.PKBetType BotOnTheFlop(params int[] cards)
    {
        // Waits for a bot's turn on the flop within 0.5 s of its timer starting, then swaps in the
        // given hole and board cards.
        PlayUntil(() => Game.isCounting && Game.getRoundIndex() == 1 && Game.playerCurrent != 0 && Game.timeRemain > Game.getTimeOut() - 0.5f);
        PKPlayer bot = Game.getPKPlayerById(Game.playerCurrent);
        bot.hand.Clear();
        bot.hand.AddRange(cards.Take(2));
        Game.getCommunityCards().Clear();
        Game.getCommunityCards().AddRange(cards.Skip(2));
        // Seeds Unity's random with the first seed below 100 whose System.Random returns 0 from
        // Next(0, 10). The expected outcome relies on the bot's first roll being that 0.
        UnityEngine.Random.InitState(Enumerable.Range(0, 100).First(seed => new System.Random(seed).Next(0, 10) == 0));
        RunUntil(() => Game.playerCurrent != bot.id || !Game.isPlaying, 10);
        return bot.lastBetType;
    }

    [Fact]
    public void BotsRaiseOnAFlushOrAStraightDraw()
    {
        SitDown(1000000);
        Assert.Equal(PKPlayer.PKBetType.RAISE, BotOnTheFlop(0, 28, 44, 13, 38));
        Assert.Equal(PKPlayer.PKBetType.RAISE, BotOnTheFlop(13, 18, 23, 44, 0));
    }

    [Fact]
    public void ALonePlayerGetsBotsAndTheHandStarts()
    {
        SitDown(50000);
        // ToList copies the bots first, because the loop removes them from the list it would
        // otherwise be enumerating.
        foreach (PKPlayer bot in Game.getPlayers().Where(p => p.id != 0).ToList())
        {
            Game.getPlayers().Remove(bot);
            PokerManager.Instance.players[bot.id].OnLeaveTable(bot);
            PokerManager.Instance.players.Remove(bot.id);
        }
        // The countdown's roll then adds at least one bot.
        UnityEngine.Random.InitState(Enumerable.Range(0, 100).First(seed => new System.Random(seed).Next(0, 4) > 0));
        RunUntil(() => Game.isPlaying, 10);
        Assert.True(Game.getPlayers().Count > 1);
    }

    [Fact]
    public void PlayerActsOnceWithEachControl()
    {
        SitDown(1000000);
        var done = new List<string>();
        // Uses each of five controls on its own turn, picked by what that turn offers. Call or
        // Check comes first when it fits the amount owed, then Suggest1, then the slider, and Fold
        // last.
        while (done.Count < 5)
        {
            RunUntil(MyTurn, 300);
            long money = Me.money;
            long call = Game.getMinBet();
            if (!done.Contains("Call") && call > 0)
            {
                // The call label joins the raw number, as in CALL 10000, unlike the
                // comma-formatted chip labels.
                Assert.Equal("CALL " + call, Text("CallChips"));
                Assert.Null(Engine.Find<Button>("Check"));
                Click("Call");
                Assert.Equal(PKPlayer.PKBetType.CALL, Me.lastBetType);
                Assert.Equal(money - call, Me.money);
                done.Add("Call");
            }
            else if (!done.Contains("Check") && call == 0)
            {
                Assert.Null(Engine.Find<Button>("Call"));
                Click("Check");
                Assert.Equal(PKPlayer.PKBetType.CHECK, Me.lastBetType);
                Assert.Equal(money, Me.money);
                done.Add("Check");
            }
            else if (!done.Contains("Suggest1"))
            {
                long raise = Game.getMinRaise();
                Assert.Equal(UIHelper.ParseMoney(raise), Text("SuggestChips1"));
                Click("Suggest1");
                Assert.Equal(PKPlayer.PKBetType.RAISE, Me.lastBetType);
                Assert.Equal(money - raise, Me.money);
                done.Add("Suggest1");
            }
            else if (!done.Contains("RaiseBet"))
            {
                Click("Raise");
                long max = Game.getMaxRaise();
                // Sliding to the maximum raise turns the bet into an ALLIN, and the slider closes
                // with the turn.
                Assert.Null(Engine.Slide("RaiseSlider", max));
                Assert.Equal(UIHelper.ParseMoney(max), Text("RaiseChips"));
                Click("RaiseBet");
                Assert.Null(Engine.Find<Slider>("RaiseSlider"));
                Assert.Equal(PKPlayer.PKBetType.ALLIN, Me.lastBetType);
                done.Add("RaiseBet");
            }
            else
            {
                Click("Fold");
                Assert.Equal(PKPlayer.PKBetType.FOLD, Me.lastBetType);
                Assert.Equal(money, Me.money);
                done.Add("Fold");
            }
            Assert.Null(Engine.Find<Button>("Fold"));
        }
    }

    [Fact]
    public void TurnTimerChecksOrFoldsThePlayer()
    {
        SitDown(1000000);
        RunUntil(MyTurn);
        Assert.True(Game.getMinBet() > 0);
        // 10.5 s without a press outlasts the turn timer. With a bet to call the player is folded;
        // later, with nothing to call, the player is checked.
        Engine.Run(10.5f);
        Assert.Equal(PKPlayer.PKBetType.FOLD, Me.betType);

        RunUntil(() => MyTurn() && Game.getMinBet() == 0, 300);
        Engine.Run(10.5f);
        Assert.Equal(PKPlayer.PKBetType.CHECK, Me.lastBetType);
    }

    [Fact]
    public void HandGoesThroughFlopTurnAndRiverToAShowdown()
    {
        SitDown(1000000);
        long chips = 0;
        var boards = new List<int>();
        // Checks or calls through hands until one reaches five board cards with two or more
        // players still in. The chip total is taken as each hand starts.
        while (true)
        {
            RunUntil(() => Game.isPlaying, 60);
            chips = TableChips();
            while (Game.isPlaying)
            {
                RunUntil(() => MyTurn() || !Game.isPlaying);
                // Records the board size at each of the player's turns, so the flop and turn must
                // show up somewhere across the hands played.
                boards.Add(Game.getCommunityCards().Count);
                if (Game.isPlaying)
                {
                    Click(Game.getMinBet() == 0 ? "Check" : "Call");
                }
            }
            if (Game.getCommunityCards().Count == 5 && Game.getPlayers().Count(p => p.betType != PKPlayer.PKBetType.FOLD) > 1)
            {
                break;
            }
        }
        Assert.Contains(3, boards);
        Assert.Contains(4, boards);
        // When the hand is over, every bet has been paid out, so stacks alone match the count
        // taken at its start.
        Assert.Equal(chips, Game.getPlayers().Sum(p => p.money));

        Engine.Run(0.8f);
        List<PKPlayer> winners = Game.getPlayers().Where(p => p.winMoney > 0).ToList();
        Assert.NotEmpty(winners);
        foreach (PKPlayer p in Game.getPlayers().Where(p => p.betType != PKPlayer.PKBetType.FOLD))
        {
            Assert.Equal(PK.getCardTypeByType((PK.PokerType)p.cardType), Text("ShownType" + p.id));
        }
        foreach (PKPot pot in Game.getPotList())
        {
            PKPlayer best = pot.getWinPlayers()[0];
            foreach (PKPlayer p in pot.getUserInPots())
            {
                // A smaller cardType counts as stronger, so no player in a pot may beat that pot's
                // first winner.
                Assert.True(p.cardType > best.cardType || (p.cardType == best.cardType && PK.comparePokerGroup(best.bestCardHands, p.bestCardHands) >= 0));
            }
        }
        Assert.NotNull(Engine.Find<Text>("WinnerBanner" + winners[0].id));
        Assert.Equal("+ " + UIHelper.ParseMoney(winners[0].winMoney), Text("Won" + winners[0].id));
        Assert.NotNull(Engine.Find<Image>("ChipItem"));
        int[] best5 = new int[5];
        Assert.Equal(PK.getCardTypeByType(PK.giveMeMyBestCards(best5, Me.hand.Concat(Game.getCommunityCards()).ToArray())), Text("HandType"));
    }

    [Fact]
    public void NextHandsMoveTheDealerAndSeatOnlyPlayersWithChips()
    {
        // Leaves 10000 in the profile, and the 5000 buy-in halves it.
        NextRunWithGold(10000);
        SitDown(5000);
        Assert.Equal(5000, UserProfile.Instance.getMoney());

        RunUntil(() => Game.isPlaying);
        Assert.NotNull(Engine.Find<Image>("Dealer0"));
        PlayUntil(() => !Game.isPlaying);
        PlayUntil(() => Game.isPlaying);
        // After a hand, the dealer button moves from seat 0 to the lowest bot id still seated.
        Assert.Null(Engine.Find<Image>("Dealer0"));
        Assert.NotNull(Engine.Find<Image>("Dealer" + Game.getPlayers().Where(p => p.id > 0).Min(p => p.id)));

        // Plays until the player's remaining 5000 is bought in automatically, emptying the
        // profile. By then fewer than five players remain, and each has chips.
        PlayUntil(() => Text("Notice") == "Auto Buyin 5000");
        Assert.Equal(0, UserProfile.Instance.getMoney());
        Assert.Equal(5000, Me.money);
        Assert.True(Game.getPlayers().Count < 5);
        Assert.All(Game.getPlayers(), p => Assert.True(p.money > 0));

        // With the profile empty, the next refusal removes the player from the table.
        PlayUntil(() => Text("Content") == "Not enough money!");
        Assert.Null(Me);
        Assert.Null(Text("Name0"));
    }

    [Fact]
    public void MenuQuitsToHomeWithTheChipsOrStays()
    {
        SitDown(50000);
        Click("Menu");
        Click("Help");
        Assert.Equal("Comming soon", Text("Notice"));
        Click("Menu");
        Click("CardType");
        Assert.StartsWith("Royal Flush", Text("CardTypes"));
        Click("Close");
        Assert.Null(Text("CardTypes"));

        Click("Menu");
        Click("Home");
        Assert.Equal("Are you sure want to quit?", Text("Content"));
        Click("No");
        Assert.NotNull(Engine.Find<PokerScene>("PokerScene"));

        Click("Home");
        // Confirming the quit prints a line containing interstitial, and the home balance is back
        // at the full starting 2,000,000.
        Assert.Contains("interstitial", Printed(() => Click("Yes")));
        Assert.NotNull(Engine.Find<HomeScene>("HomeScene"));
        Assert.Equal("2,000,000", Text("Money"));
    }

    [Fact]
    public void SeatInfoShowsThatPlayer()
    {
        SitDown(50000);
        Click("Seat2");
        PKPlayer bot = Game.getPKPlayerById(2);
        Assert.Equal(bot.nickname, Text("NickName"));
        // This money label shows the plain number, without the separators used on Home.
        Assert.Equal(bot.money.ToString(), Text("Money"));
        Assert.Equal(bot.avartar, Engine.Find<Image>("Avatar").sprite.name);
    }

    [Fact]
    public void ChestsCountHandsAndWinsAndPayWhenComplete()
    {
        SitDown(1000000);
        Assert.Null(Text("ChestReady"));
        RunUntil(() => Game.isPlaying);
        // The chest marker appears once a hand is under way, and that first hand already counts
        // toward Play 5 hands.
        Assert.Equal("ready", Text("ChestReady"));
        Click("Chest");
        ChestItem[] rows = { Engine.Find<ChestItem>("ChestRow#1"), Engine.Find<ChestItem>("ChestRow#2"), Engine.Find<ChestItem>("ChestRow#3"), Engine.Find<ChestItem>("ChestRow#4"), Engine.Find<ChestItem>("ChestRow#5") };
        // Rows are looked up by number 1 to 5. Distinct drops repeated names, so the four names
        // cover whichever rows exist.
        Assert.Equal(new[] { "Log in today", "Play 5 hands", "Play 5 minutes", "Win 3 hands" }, rows.Where(r => r != null).Select(r => r.data.Name).Distinct().OrderBy(n => n).ToArray());
        int login = Array.FindIndex(rows, r => r != null && r.data.Name == "Log in today") + 1;
        int hands = Array.FindIndex(rows, r => r != null && r.data.Name == "Play 5 hands") + 1;
        Assert.Equal(1, Engine.Find<ChestItem>("ChestRow#" + hands).data.Current);

        long money = UserProfile.Instance.getMoney();
        Click("Reward#" + hands);
        Assert.Equal("Please complete the reward's condition.", Text("Content"));
        Click("OK");
        Click("Reward#" + login);
        Assert.Equal("Yes! This reward is your.", Text("Content"));
        Assert.Equal(money + 3000, UserProfile.Instance.getMoney());
        Click("OK");
        // rows was filled before the claim, so this holds only if the claimed row now compares
        // equal to null.
        Assert.True(rows[login - 1] == null);
        Click("Close");

        // Plays for up to 3000 s until the win chest counts one. CheckTimePlay must leave that
        // count unchanged.
        PlayUntil(() => Chest.Instance.datas.datas.Any(c => c.Type == (int)ChestType.PLAY_WIN && c.Current > 0), 3000);
        ChestModel wins = Chest.Instance.datas.datas.First(c => c.Type == (int)ChestType.PLAY_WIN);
        int won = wins.Current;
        Chest.Instance.CheckTimePlay();
        Assert.Equal(won, wins.Current);
        Assert.True(Chest.Instance.datas.datas.First(c => c.Type == (int)ChestType.CHEST_1).Current > 0);

        Click("Chest");
        ChestItem timeChest = Enumerable.Range(1, 5).Select(i => Engine.Find<ChestItem>("ChestRow#" + i)).First(r => r != null && r.data.Type == (int)ChestType.CHEST_1);
        Assert.Matches("^[0-9]+:[0-9]+$", timeChest.txtTxtTime.text);
        // Five minutes of game time brings the time chest's m:s countdown to 0:0 and highlights
        // it, and claiming it then pays 5000.
        Engine.Run(300f);
        Assert.Equal("0:0", timeChest.txtTxtTime.text);
        Assert.True(timeChest.panelHighLight.activeSelf);
        money = UserProfile.Instance.getMoney();
        // The Reward number is the row number whose item is the same object as timeChest.
        Click("Reward#" + (Enumerable.Range(1, 5).First(i => Engine.Find<ChestItem>("ChestRow#" + i) == timeChest)));
        Assert.Equal(money + 5000, UserProfile.Instance.getMoney());
    }
}
