/*
 * Checks the hold'em betting rules by seating players with chosen stacks straight onto the PK
 * scene and feeding each action to the game, not the UI. Deal starts the hand. Act asserts whose
 * turn it is and which bet type results, so every scenario also pins the turn order. Pot sizes,
 * pot members and payouts are then checked against totals worked out from the stacks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The betting rules of the hold'em table, on a table of chosen players.
/// </summary>
public class PokerRuleTests : Play
{
    PokerGame game;
    List<PKPlayer> players;

    /// <summary>
    /// Seats players with these stacks on the PK scene, blinds 10 and 20, and starts a hand: the
    /// first is the dealer.
    /// </summary>
    void Deal(params long[] stacks)
    {
        Engine.LoadScene("PK");
        Engine.Frame();
        game = PokerGame.Instance;
        game.Init(10, 10, 10, 20, 40, 40, 0);
        players = stacks.Select((money, i) => new PKPlayer(i, "P" + i, "Image/Avatar/0", false, money, i + 1)).ToList();
        game.setPlayers(players);
        PokerManager.Instance.OnJoinTable(players);
        game.startGame();
    }

    /// <summary>
    /// The amount is what the player adds now, not the round total. With blinds 10 and 20, the
    /// small blind calls a 1000 all-in by adding 990. A fold passes -1.
    /// </summary>
    void Act(int id, long money, PKPlayer.PKBetType type)
    {
        Assert.Equal(id, game.getWaitingForPlayer().id);
        game.setBetMoney(id, money, (int)type);
        Assert.Equal(type, players[id].lastBetType);
    }

    [Fact]
    public void BetCallsRaisesAndFolds()
    {
        var player = new PKPlayer(0, "P", "", false, 1000, 1);
        // Money starts at 1000. A 100 call leaves 900, and a rejected amount returns NONE with
        // money unchanged. A 300 raise leaves 600 with 100 + 300 = 400 in the round. An amount of
        // 0 checks and -1 folds.
        Assert.Equal(PKPlayer.PKBetType.CALL, player.bet(20, 1000, 100, 100));
        Assert.Equal(900, player.money);
        Assert.Equal(PKPlayer.PKBetType.NONE, player.bet(100, 1000, 300, 110));
        Assert.Equal(900, player.money);
        Assert.Equal(PKPlayer.PKBetType.RAISE, player.bet(100, 1000, 300, 300));
        Assert.Equal(600, player.money);
        Assert.Equal(400, player.chipBetInRound);
        Assert.Equal(PKPlayer.PKBetType.CHECK, player.bet(100, 1000, 400, 0));
        Assert.Equal(PKPlayer.PKBetType.FOLD, player.bet(100, 1000, 400, -1));

        var shortStack = new PKPlayer(1, "S", "", false, 50, 2);
        // A stack of 50 facing 100 goes all in, and all 50 count toward the match.
        Assert.Equal(PKPlayer.PKBetType.ALLIN, shortStack.bet(20, 1000, 100, 100));
        Assert.Equal(0, shortStack.money);
        Assert.Equal(50, shortStack.chipBetInMatch);
    }

    [Fact]
    public void UnequalAllInsMakeSidePotsAndFoldedChipsStayInThePot()
    {
        // Player 0 deals, 1 and 2 post 10 and 20, and 3 acts first. Players 0, 2 and 3 each end
        // with 1000 in, and folded player 1 leaves its 10, so the one pot holds 3 × 1000 + 10 =
        // 3010.
        Deal(1000, 3000, 3000, 3000);
        Act(3, 20, PKPlayer.PKBetType.CALL);
        Act(0, 1000, PKPlayer.PKBetType.ALLIN);
        Act(1, -1, PKPlayer.PKBetType.FOLD);
        Act(2, 980, PKPlayer.PKBetType.CALL);
        Act(3, 980, PKPlayer.PKBetType.CALL);
        Assert.Equal(3, game.getCommunityCards().Count);
        Assert.Single(game.getPotList());
        Assert.Equal(3010, game.getPotList()[0].getMoney());

        // Only 2 and 3 can still bet, so their 500 each forms a second pot of 1000 that leaves out
        // all-in player 0. Player 1 is in neither member list, but its 10 stays in the first pot.
        Act(2, 500, PKPlayer.PKBetType.RAISE);
        Act(3, 500, PKPlayer.PKBetType.CALL);
        Assert.Equal(4, game.getCommunityCards().Count);
        Assert.Equal(new long[] { 3010, 1000 }, game.getPotList().Select(p => p.getMoney()));
        Assert.Equal(new[] { 0, 2, 3 }, game.getPotList()[0].getUserInPots().Select(p => p.id).OrderBy(id => id));
        Assert.Equal(new[] { 2, 3 }, game.getPotList()[1].getUserInPots().Select(p => p.id).OrderBy(id => id));
        Assert.Equal(10000, players.Sum(p => p.money) + game.getPotList().Sum(p => p.getMoney()));
    }

    [Fact]
    public void ShowdownPaysEachPotToItsBestHandsAndSplitsTies()
    {
        // Three-handed, the dealer acts first, and each player ends with 1000 in, so the pot holds
        // 3000. The three check rounds bring the flop, turn and river and end the hand.
        Deal(1000, 3000, 3000);
        Act(0, 1000, PKPlayer.PKBetType.ALLIN);
        Act(1, 990, PKPlayer.PKBetType.CALL);
        Act(2, 980, PKPlayer.PKBetType.CALL);
        for (int round = 0; round < 3; round++)
        {
            Act(1, 0, PKPlayer.PKBetType.CHECK);
            Act(2, 0, PKPlayer.PKBetType.CHECK);
        }
        Assert.False(game.isPlaying);
        Assert.Equal(5, game.getCommunityCards().Count);
        Assert.Equal(7000, players.Sum(p => p.money));
        PKPot pot = game.getPotList()[0];
        Assert.Equal(3000, pot.getMoney());
        foreach (PKPlayer winner in pot.getWinPlayers())
        {
            Assert.Equal(3000 / pot.getWinPlayers().Count, winner.winMoney);
            // A smaller cardType counts as stronger here. On equal categories,
            // comparePokerGroup(winner, other) >= 0 means the winner's five are at least as good.
            Assert.All(players, p => Assert.True(p.cardType > winner.cardType || (p.cardType == winner.cardType && PK.comparePokerGroup(winner.bestCardHands, p.bestCardHands) >= 0)));
        }

        // Under rank times 4 plus suit, a and b both hold ranks 12, 12, 10, 7, 5 and tie. c's last
        // card 17 has rank 4, so a and b split the three-way pot, and a alone takes the pot it
        // shares with c.
        var group = new PKGroup((int)PK.PokerType.Mot_Doi);
        var a = new PKPlayer(0, "A", "", false, 0, 1) { bestCardHands = new List<int> { 51, 50, 40, 30, 20 } };
        var b = new PKPlayer(1, "B", "", false, 0, 2) { bestCardHands = new List<int> { 49, 48, 41, 31, 21 } };
        var c = new PKPlayer(2, "C", "", false, 0, 3) { bestCardHands = new List<int> { 49, 48, 41, 31, 17 } };
        group.addPlayers(c);
        group.addPlayers(a);
        group.addPlayers(b);
        group.sort();
        var split = new PKPot();
        split.setUserInPots(new List<PKPlayer> { a, b, c });
        Assert.True(split.checkWinPlayer(group.getPlayers()));
        Assert.Equal(new[] { a, b }, split.getWinPlayers());
        var sidePot = new PKPot();
        sidePot.setUserInPots(new List<PKPlayer> { a, c });
        Assert.True(sidePot.checkWinPlayer(group.getPlayers()));
        Assert.Equal(new[] { a }, sidePot.getWinPlayers());
    }

    [Fact]
    public void WhenAllButOneFoldThatPlayerTakesTheWholePot()
    {
        // After raising 100, player 0 holds 4900 and collects the 130 pot for 5030, a net win of
        // the 10 + 20 blinds.
        Deal(5000, 5000, 5000);
        Act(0, 100, PKPlayer.PKBetType.RAISE);
        Act(1, -1, PKPlayer.PKBetType.FOLD);
        Act(2, -1, PKPlayer.PKBetType.FOLD);
        Assert.False(game.isPlaying);
        Assert.Equal(5030, players[0].money);
        Assert.Equal(30, players[0].winMoney);
        Assert.Equal(15000, players.Sum(p => p.money));
    }
}
