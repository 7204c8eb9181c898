/*
 * Checks the hand rules with no scene loaded: the best five of seven hold'em cards, comparing two
 * hands by category and kickers, the special straight, 21-point types and points, and the daily
 * reward model's day index. Each helper turns readable test data into card ids, and the three rule
 * sets number their cards differently.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

/// <summary>
/// The hand rules that both tables rest on, and the daily reward calendar.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Hold'em card ids: rank 0 ("2") to 12 ("A") times 4, plus the suit s, c, d, h as 0..3.
    /// </summary>
    static int[] Cards(string hand)
    {
        // Each card is its rank letter's index times 4 plus its suit's index, so Ts is 8 × 4 + 0 =
        // 32 and Ah is 12 × 4 + 3 = 51. A letter found in neither string adds -1 in its place.
        return hand.Split(' ').Select(c => "23456789TJQKA".IndexOf(c[0]) * 4 + "scdh".IndexOf(c[1])).ToArray();
    }

    [Theory]
    [InlineData("As Ks Qs Js Ts 2c 3d", PK.PokerType.Thung_Pha_Sanh, "Ts Js Qs Ks As")]
    [InlineData("Ah Kh Qh Jh Th 2c 3d", PK.PokerType.Thung_Pha_Sanh, "Th Jh Qh Kh Ah")]
    [InlineData("5h 6h 7h 8h 9h Kc 2d", PK.PokerType.Sanh_Dong_Chat, "5h 6h 7h 8h 9h")]
    [InlineData("9s 9c 9d 9h Kd 3c 2s", PK.PokerType.Tu_Qui, "9h 9d 9c 9s Kd")]
    [InlineData("Qs Qc Qd 4h 4s Ac 2d", PK.PokerType.Cu_Lu, "Qd Qc Qs 4h 4s")]
    [InlineData("Kc Jc 8c 5c 3c 2c Ad", PK.PokerType.Thung, "Kc Jc 8c 5c 3c")]
    [InlineData("4d 5s 6c 7h 8d 9c Ks", PK.PokerType.Sanh, "5s 6c 7h 8d 9c")]
    [InlineData("As 2c 3d 4h 5s 9c Kd", PK.PokerType.Sanh, "As 2c 3d 4h 5s")]
    [InlineData("7s 7c 7d Ks 9h 4c 2d", PK.PokerType.Xam_Chi, "7d 7c 7s Ks 9h")]
    [InlineData("Js Jc 5d 5h Ac 8d 3s", PK.PokerType.Hai_Doi, "Jc Js 5h 5d Ac")]
    [InlineData("Ts Th 2c 5d 9s Kh 3c", PK.PokerType.Mot_Doi, "Th Ts Kh 9s 5d")]
    [InlineData("As Jd 9c 7h 5s 3d 2c", PK.PokerType.Bai_Cao, "As Jd 9c 7h 5s")]
    public void BestFiveOfSevenCards(string seven, PK.PokerType type, string best)
    {
        int[] bestCards = new int[5];
        Assert.Equal(type, PK.giveMeMyBestCards(bestCards, Cards(seven)));
        // The arrays are compared element by element, so the order of the best five is part of the
        // rule; an ace-low run, for example, is listed ace first.
        Assert.Equal(Cards(best), bestCards);
    }

    /// <summary>
    /// PKRule's card ids: rank 3 to 14 (ace) times 4, plus the suit.
    /// </summary>
    static List<int> Ranks(params int[] rankSuits)
    {
        var cards = new List<int>();
        for (int i = 0; i < rankSuits.Length; i += 2)
        {
            // Values come in rank, suit pairs, so Ranks(13, 0, 13, 1) gives 52 and 53.
            cards.Add(rankSuits[i] * 4 + rankSuits[i + 1]);
        }
        return cards;
    }

    [Fact]
    public void ComparePokerByCategoryThenKickers()
    {
        var order = new List<int> { 0, 0 };
        var flush = Ranks(3, 2, 6, 2, 9, 2, 11, 2, 13, 2, 4, 0, 8, 1);
        var straight = Ranks(5, 0, 6, 1, 7, 2, 8, 3, 9, 0, 12, 0, 3, 1);
        Assert.Equal(1, PKRule.comparePoker(flush, straight, order));
        // order receives the two hands' categories in argument order. The result is 1, -1 or 0
        // when the first hand is better, worse or equal.
        Assert.Equal(new List<int> { Poker.FLUSH, Poker.STRAIGHT }, order);
        Assert.Equal(-1, PKRule.comparePoker(Ranks(5, 0, 6, 1, 7, 2, 8, 3, 9, 0, 12, 0, 3, 1), Ranks(3, 2, 6, 2, 9, 2, 11, 2, 13, 2, 4, 0, 8, 1), order));

        var kingsAceKicker = Ranks(13, 0, 13, 1, 14, 2, 9, 3, 7, 0, 5, 1, 3, 2);
        var kingsQueenKicker = Ranks(13, 2, 13, 3, 12, 0, 9, 1, 7, 2, 5, 3, 3, 0);
        Assert.Equal(1, PKRule.comparePoker(kingsAceKicker, kingsQueenKicker, order));
        Assert.Equal(new List<int> { Poker.ONE_PAIR, Poker.ONE_PAIR }, order);

        var sameRanks = Ranks(13, 2, 13, 3, 14, 0, 9, 1, 7, 2, 5, 3, 3, 0);
        // These hands differ only in suits, and suits do not break the tie.
        Assert.Equal(0, PKRule.comparePoker(Ranks(13, 0, 13, 1, 14, 2, 9, 3, 7, 0, 5, 1, 3, 2), sameRanks, order));
    }

    [Fact]
    public void SpecialStraightCountsAceAndPigLow()
    {
        var result = new List<int>();
        Assert.True(Poker.hasStraightSpecial(Ranks(3, 0, 4, 1, 5, 2, 9, 3, 11, 0, 14, 1, 15, 2), result));
        // Cards 12, 17 and 22 come back unchanged. Rank 15 suit 2 (62) returns as 10, and the ace
        // of suit 1 (57) returns as 5, that is, ranks 2 and 1.
        Assert.Equal(new List<int> { 22, 17, 12, 10, 5 }, result);
    }

    /// <summary>
    /// 21-point card ids: rank 0 (ace) to 12 (king) times 4, plus the suit.
    /// </summary>
    static List<int> JBCards(params int[] ranks)
    {
        // Each card's suit is its position mod 4, so repeated ranks still give distinct ids.
        return ranks.Select((rank, i) => rank * 4 + i % 4).ToList();
    }

    [Fact]
    public void JBTypeByCardCount()
    {
        int point = -1;
        Assert.Equal(JB.JBType.FIVE, JB.getType(JBCards(0, 1, 2, 3, 4), ref point));
        Assert.Equal(JB.JBType.AA, JB.getType(JBCards(0, 0), ref point));
        Assert.Equal(JB.JBType.KA, JB.getType(JBCards(0, 12), ref point));
        Assert.Equal(-1, point);

        Assert.Equal(JB.JBType.POINT, JB.getType(JBCards(3, 4, 0), ref point));
        // The expected points fit an ace counting 11 in 4 + 5 + A = 20 and 1 in 9 + 5 + A = 15.
        // Five cards worth 10 + 10 + 10 + 10 + 9 = 49 make a POINT hand, not FIVE.
        Assert.Equal(20, point);
        Assert.Equal(JB.JBType.POINT, JB.getType(JBCards(8, 4, 0), ref point));
        Assert.Equal(15, point);
        Assert.Equal(JB.JBType.POINT, JB.getType(JBCards(9, 10, 11, 12, 8), ref point));
        Assert.Equal(49, point);
        Assert.Equal(JB.JBType.ERROR, JB.getType(JBCards(5), ref point));
    }

    static SaveDailyReward Save(int daysAgo, int index)
    {
        return new SaveDailyReward { StartDay = DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), IndexDay = index };
    }

    [Fact]
    public void DailyRewardMovesOnOnANewDayOnly()
    {
        CheckDailyReward daily = CheckDailyReward.GetInstance();
        daily.DailyRewardModel = Save(1, 2);
        // Assigning a save from yesterday moves IndexDay on at once, from 2 to 3. Check then
        // returns true on both calls and stamps today as StartDay.
        Assert.Equal(3, daily.DailyRewardModel.IndexDay);
        Assert.True(daily.Check());
        Assert.True(daily.Check());
        Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), daily.DailyRewardModel.StartDay);

        daily.DailyRewardModel = Save(0, 2);
        Assert.Equal(2, daily.DailyRewardModel.IndexDay);
        Assert.False(daily.Check());

        daily.DailyRewardModel = Save(1, 6);
        // A save from yesterday at index 6 wraps to 0.
        Assert.Equal(0, daily.DailyRewardModel.IndexDay);
    }
}
