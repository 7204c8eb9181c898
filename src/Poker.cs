/*
 * Holds card and category constants and the static detectors that find poker combinations in lists
 * of integer card codes. In each code, code / 4 is the rank, from JACK 11 up to ACE 14 and PIG 15,
 * and code % 4 is the suit. The detectors need the list sorted ascending and walk it by position,
 * tracking where runs of equal or consecutive ranks start and end. Each has-detector clears
 * result, fills it with the chosen cards strongest first, and returns whether the combination
 * exists. The plain ones keep one card per pair or trips for comparison; the V2 ones keep every
 * card. An instance wraps a single PKCard.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Poker
{
    /// <summary>
    /// Card ranks as stored in code / 4; PIG ranks above ACE.
    /// </summary>
    public const int JACK = 11;

    public const int QUEEN = 12;

    public const int KING = 13;

    public const int ACE = 14;

    public const int PIG = 15;

    /// <summary>
    /// Category codes, where a smaller number is a stronger hand; comparePoker relies on this.
    /// </summary>
    public const int ROYAL_FLUSH = 1;

    public const int STRAIGHT_FLUSH = 2;

    public const int FOUR_OF_KIND = 3;

    public const int FULL_HOUSE = 4;

    public const int FLUSH = 5;

    public const int STRAIGHT = 6;

    public const int THREE_OF_KIND = 7;

    public const int TWO_PAIR = 8;

    public const int ONE_PAIR = 9;

    public const int HIGH_CARD = 10;

    /// <summary>
    /// getValue and setValue pass straight through to this card.
    /// </summary>
    public PKCard card;

    public Poker(int num, int suit)
    {
        card = new PKCard(num, suit);
    }

    public Poker(int value)
    {
        card = new PKCard(value);
    }

    public int getValue()
    {
        return card.getValue();
    }

    public void setValue(int value)
    {
        card.setValue(value);
    }

    private static Poker[] convertIntegerToBTCard(List<int> cards)
    {
        Poker[] tt = new Poker[cards.Count];
        for (int i = 0; i < cards.Count; i++)
        {
            tt[i] = new Poker(cards[i]);
        }
        return tt;
    }
    /// <summary>
    /// A code packs rank * 4 + suit, so 57 is rank 14 (ACE) with suit 1.
    /// </summary>
    private static int getNumOfCard(int card)
    {
        return card / 4;
    }

    private static int getSuitOfCard(int card)
    {
        return card % 4;
    }

    /// <summary>
    /// Index i of the result is the rank of cards[i], so positions line up with the input.
    /// </summary>
    private static List<int> getNumArray(List<int> cards)
    {
        List<int> nums = new List<int>();
        for (int i = 0; i < cards.Count; i++)
        {
            nums.Add(getNumOfCard(cards[i]));
        }
        return nums;
    }

    /// <summary>
    /// Finds five consecutive distinct ranks in the sorted list bs and adds them to result from
    /// highest to lowest, taking the highest run; result is not cleared here. Each step must be
    /// exactly one rank, so a duplicate breaks a run and callers dedupe first. A null bs gives
    /// false.
    /// </summary>
    public static bool checkStraight(List<int> bs, List<int> result)
    {
        bool streight = false;
        if (bs != null)
        {
            List<int> nums = getNumArray(bs);
            // PIG can play low: with a PIG on top, ranks 3, 4, 5, 6 at the bottom and a fifth rank
            // that is not 7, a run of four plus the PIG counts. A 7 in fifth place skips this,
            // leaving the general scan to find at least 3 to 7.
            if (nums[nums.Count - 1] == PIG && nums[0] == 3 && nums[1] == 4 && nums[2] == 5 && nums[3] == 6 && nums[4] != 7)
            {
                // end walks down from just below the PIG; start marks the bottom of the current
                // run and i its top, which moves to end - 1 whenever a step is not exactly one
                // rank.
                int end = nums.Count - 2;
                int start = nums.Count - 2;
                int i = nums.Count - 2;
                for (; end > 0; end--)
                {
                    if (nums[end] - 1 == nums[end - 1])
                    {
                        start = end - 1;
                    }
                    else
                    {
                        i = end - 1;
                    }
                    // Example: ranks 3,4,5,6,PIG end with start 0 and i 3, so result is 6,5,4,3
                    // then the PIG.
                    if (i - start == 3 && nums[i] - nums[start] == 3)
                    {
                        for (int c = i; c >= start; c--)
                        {
                            result.Add(bs[c]);
                        }
                        result.Add(bs[bs.Count - 1]);
                        streight = true;
                        break;
                    }
                }
                return streight;
            }
            // General scan over all cards with the same bookkeeping, needing a span of five.
            // Example: ranks 2,5,6,7,8,9,11 reach i1 5 and start1 1, yielding 9,8,7,6,5.
            int end1 = nums.Count - 1;
            int start1 = nums.Count - 1;
            int i1 = nums.Count - 1;
            for (; end1 > 0; end1--)
            {
                if (nums[end1] - 1 == nums[end1 - 1])
                {
                    start1 = end1 - 1;
                }
                else
                {
                    i1 = end1 - 1;
                }
                if (i1 - start1 == 4 && nums[i1] - nums[start1] == 4)
                {
                    for (int c1 = i1; c1 >= start1; c1--)
                    {
                        result.Add(bs[c1]);
                    }
                    streight = true;
                    break;
                }
            }
        }
        return streight;
    }

    /// <summary>
    /// Runs the straight check on the suit holding five or more cards. When no suit has that many,
    /// getArraySameSuit gives null and checkStraight returns false. Exceptions are logged through
    /// Debug.Log and reported as no match.
    /// </summary>
    public static bool hasStraightFlush(List<int> bs, List<int> result)
    {
        try
        {
            result.Clear();
            List<int> cards = getArraySameSuit(bs);
            return checkStraight(cards, result);
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
        return false;
    }

    /// <summary>
    /// Buckets cards by code % 4, keeping input order within each bucket. Returns a copy of the
    /// first bucket, in suit order 0 to 3, that holds at least five cards, or null if none does.
    /// </summary>
    public static List<int> getArraySameSuit(List<int> bs)
    {
        List<List<int>> suit = new List<List<int>>();
        List<int> spade = new List<int>();
        List<int> club = new List<int>();
        List<int> heart = new List<int>();
        List<int> diamond = new List<int>();
        foreach (int b in bs)
        {
            if (b % 4 == 0)
            {
                spade.Add(b);
            }
            if (b % 4 == 1)
            {
                club.Add(b);
            }
            if (b % 4 == 2)
            {
                heart.Add(b);
            }
            if (b % 4 == 3)
            {
                diamond.Add(b);
            }
        }
        suit.Add(spade);
        suit.Add(club);
        suit.Add(heart);
        suit.Add(diamond);
        foreach (List<int> or in suit)
        {
            if (or.Count >= 5)
            {
                List<int> se = new List<int>();
                for (int i = 0; i < or.Count; i++)
                {
                    se.Add(or[i]);
                }
                return se;
            }
        }
        return null;
    }

    /// <summary>
    /// Reads result from hasStraightFlush, which lists the run high to low. The hand is royal when
    /// the top card is a PIG (code 60 or more) and the next is an ACE (codes 56 to 59). An empty or
    /// short result throws and is reported as false.
    /// </summary>
    public static bool checkRoyalFlush(List<int> bs, List<int> result)
    {
        try
        {
            if (result[0] >= PIG * 4 && (result[1] >= ACE * 4 && result[1] <= ACE * 4 + 3))
            {
                return true;
            }
        }
        catch (Exception)
        {
        }
        return false;
    }

    /// <summary>
    /// Scans upward: end marks where the current run of equal ranks starts and index how far it
    /// reaches, so index - end == 3 means four equal ranks. Example: ranks 5,5,5,5,9 reach this at
    /// start 2, adding the four 5s and then 9 as the kicker. The kicker is the highest card not
    /// already in result; with only four cards none is added, and the method still returns true.
    /// </summary>
    public static bool hasFourOfKind(List<int> bs, List<int> result)
    {
        try
        {
            result.Clear();
            List<int> nums = getNumArray(bs);
            int start = 0;
            int end = 0;
            int index = 0;
            for (; start < nums.Count - 1; start++)
            {
                if (nums[start + 1] == nums[start])
                {
                    index = start + 1;
                }
                else
                {
                    end = start + 1;
                }
                if (index - end == 3)
                {
                    for (int b = end; b <= index; b++)
                    {
                        result.Add(bs[b]);
                    }
                    for (int b = nums.Count - 1; b >= 0; b--)
                    {
                        if (!result.Contains(bs[b]))
                        {
                            result.Add(bs[b]);
                            break;
                        }
                    }
                    return true;
                }
            }
        }
        catch (Exception)
        {
        }
        return false;
    }

    /// <summary>
    /// Scans down from the top, so the highest trips are found first, and adds only the
    /// lowest-placed card of them as a representative; result is not cleared. Example: ranks
    /// 4,7,7,7,9 move index to 3 and start to 1, adding bs[1].
    /// </summary>
    public static bool checkThreeCard(List<int> bs, List<int> result)
    {
        List<int> nums = getNumArray(bs);
        int end = nums.Count - 1;
        int start = end;
        int index = end;
        for (; end > 0; end--)
        {
            if (nums[end] == nums[end - 1])
            {
                start = end - 1;
            }
            else
            {
                index = end - 1;
            }
            if (index - start == 2)
            {
                result.Add(bs[start]);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Works on a copy of bs1; result ends as [trips card, highest kicker, next kicker], each
    /// kicker of a rank not yet in result. Returns false when fewer than two other ranks exist.
    /// </summary>
    public static bool checkThreeOfKind(List<int> bs1, List<int> result)
    {
        try
        {
            result.Clear();
            List<int> bs = new List<int>(bs1);
            bool check = checkThreeCard(bs, result);
            if (check)
            {
                List<int> nums = getNumArray(bs);
                int index = nums.Count - 1;
                int count = 0;
                while (index >= 0)
                {
                    if (!checkCardExist(bs[index], result))
                    {
                        result.Add(bs[index]);
                        count++;
                    }
                    index--;
                    if (count == 2)
                    {
                        return true;
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        return false;
    }

    /// <summary>
    /// Matches by rank, not by code, so it asks whether result already holds a card of this rank;
    /// an empty result gives false.
    /// </summary>
    public static bool checkCardExist(int card, List<int> result)
    {
        foreach (int n in result)
        {
            if (card / 4 == n / 4)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// After the highest trips, scans down for two equal cards of another rank. a marks the lower
    /// card of a qualifying pair and b moves to index - 1 on any step that does not qualify, so b -
    /// a == 1 means a pair sits right below a break. A second set of trips also serves as the pair.
    /// Example: ranks 3,3,8,8,8 reach a 0 with b 1 and add bs[0], giving [8, 3].
    /// </summary>
    public static bool hasFullHouse(List<int> bs1, List<int> result)
    {
        try
        {
            result.Clear();
            List<int> bs = new List<int>(bs1);
            bool check = checkThreeCard(bs, result);
            if (check)
            {
                List<int> nums = getNumArray(bs);
                int index = nums.Count - 1;
                int a = index;
                int b = index;
                for (; index > 0; index--)
                {
                    if (nums[index] == nums[index - 1] && !checkCardExist(bs[index], result))
                    {
                        a = index - 1;
                    }
                    else
                    {
                        b = index - 1;
                    }
                    if (b - a == 1)
                    {
                        result.Add(bs[a]);
                        return true;
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        return false;
    }

    /// <summary>
    /// Keeps the first card of each rank, which in sorted input is the one with the lowest suit
    /// code, so duplicates cannot break a run. Five distinct ranks are needed before checkStraight
    /// runs.
    /// </summary>
    public static bool hasStraight(List<int> bs1, List<int> result)
    {
        try
        {
            result.Clear();
            List<int> bs = new List<int>(bs1);
            List<int> tempRest = new List<int>();
            foreach (int b in bs)
            {
                if (!checkCardExist(b, tempRest))
                {
                    tempRest.Add(b);
                }
            }
            if (tempRest.Count < 5)
            {
                return false;
            }
            List<int> rests = new List<int>();
            for (int i = 0; i < tempRest.Count; i++)
            {
                rests.Add(tempRest[i]);
            }
            return checkStraight(rests, result);
        }
        catch (Exception)
        {
        }
        return false;
    }

    /// <summary>
    /// Expects sorted input. Cards above KING count low (ACE as 1, PIG as 2) and go in front of the
    /// other cards, in place of the top ones, before the straight check.
    /// </summary>
    public static bool hasStraightSpecial(List<int> bs, List<int> result)
    {
        try
        {
            List<int> nums = getNumArray(bs);
            List<int> temp = new List<int>();
            List<int> ss = new List<int>();
            int k = 0;
            // Subtracting 52, which is 13 ranks of four codes, drops ACE to rank 1 and PIG to rank
            // 2 with the suit unchanged. Example: ranks 3,4,5,ACE,PIG become 1,2,3,4,5, which
            // hasStraight accepts.
            for (int i = nums.Count - 1; i > 0; i--)
            {
                if (nums[i] > KING)
                {
                    temp.Add(bs[i] - 52);
                    k++;
                }
            }
            int j = 0;
            for (int i = k - 1; i >= 0; i--)
            {
                ss.Add(temp[i]);
                j++;
            }
            ss.AddRange(bs.GetRange(0, bs.Count - j));
            return hasStraight(ss, result);
        }
        catch (Exception)
        {
        }
        return false;
    }

    /// <summary>
    /// Takes the five highest cards of the suit holding five or more, reading its list from the
    /// end, so result runs high to low for sorted input.
    /// </summary>
    public static bool hasFlush(List<int> bs1, List<int> result)
    {
        try
        {
            result.Clear();
            List<int> bs = bs1;
            if (bs1[bs1.Count - 1] >= PIG * 4)
            {
                bs = new List<int>(bs1);
            }
            List<int> cards = getArraySameSuit(bs);
            if (cards != null && cards.Count >= 5)
            {
                for (int i = cards.Count - 1; i >= 0; i--)
                {
                    result.Add(cards[i]);
                    if (result.Count == 5)
                    {
                        return true;
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        return false;
    }

    /// <summary>
    /// Scans down for the two highest pairs, adding one card of each, higher pair first. After
    /// taking a pair, i and start jump to end so its remaining cards cannot form another pair;
    /// trips or quads therefore count once. Example: ranks 3,5,5,9,9 add bs[4] then bs[2].
    /// </summary>
    public static bool getTwoPair(List<int> bs, List<int> result)
    {
        List<int> nums = getNumArray(bs);
        int end = nums.Count - 1;
        int start = nums.Count - 1;
        int i = nums.Count - 1;
        while (end > 0)
        {
            if (nums[end] == nums[end - 1])
            {
                start = end - 1;
            }
            else
            {
                i = end - 1;
            }
            if (i - start == 1)
            {
                result.Add(bs[i]);
                i = end;
                start = end;
            }
            end--;
            if (result.Count == 2)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Result is [higher pair card, lower pair card, kicker], where the kicker is the highest card
    /// of a third rank at index 1 or above; with none it returns false.
    /// </summary>
    public static bool hasTwoPair(List<int> bs1, List<int> result)
    {
        try
        {
            result.Clear();
            if (getTwoPair(bs1, result))
            {
                for (int i = bs1.Count - 1; i > 0; i--)
                {
                    if (!checkCardExist(bs1[i], result))
                    {
                        result.Add(bs1[i]);
                        return true;
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        return false;
    }

    /// <summary>
    /// Scans upward, so unlike the other detectors it takes the lowest pair; index tracks the top
    /// of the run and start its bottom. Example: ranks 2,6,6,9 stop at end 1 and add bs[2].
    /// </summary>
    public static bool getOnePair(List<int> bs, List<int> result)
    {
        List<int> nums = getNumArray(bs);
        int end = 0;
        int start = 0;
        int index = 0;
        for (; end < nums.Count - 1; end++)
        {
            if (nums[end + 1] == nums[end])
            {
                index = end + 1;
            }
            else
            {
                start = end + 1;
            }
            if (index - start == 1)
            {
                result.Add(bs[index]);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Result is [pair card, three highest cards of other ranks], four in all; false if fewer than
    /// three other ranks sit at index 1 or above.
    /// </summary>
    public static bool hasOnePair(List<int> bs1, List<int> result)
    {
        try
        {
            result.Clear();
            List<int> bs = bs1;
            if (bs1[bs1.Count - 1] >= PIG * 4)
            {
                bs = new List<int>(bs1);
            }
            if (getOnePair(bs, result))
            {
                for (int i = bs.Count - 1; i > 0; i--)
                {
                    if (!checkCardExist(bs[i], result))
                    {
                        result.Add(bs[i]);
                    }
                    if (result.Count == 4)
                    {
                        return true;
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        return false;
    }

    /// <summary>
    /// Adds every card from the top down to index 2, leaving out the two lowest, so seven cards
    /// give the five highest. Returns true on every path.
    /// </summary>
    public static bool hasHightCard(List<int> bs1, List<int> result)
    {
        try
        {
            result.Clear();
            List<int> bs = new List<int>(bs1);
            for (int i = bs.Count - 1; i > 1; i--)
            {
                result.Add(bs[i]);
            }
            return true;
        }
        catch (Exception)
        {
        }
        return true;
    }

    /// <summary>
    /// Like hasOnePair but with both pair cards, giving five cards.
    /// </summary>
    public static bool hasOnePairV2(List<int> bs1, List<int> result)
    {
        try
        {
            result.Clear();
            List<int> bs = bs1;
            if (bs1[bs1.Count - 1] >= PIG * 4)
            {
                bs = new List<int>(bs1);
            }
            if (getOnePairV2(bs, result))
            {
                for (int i = bs.Count - 1; i > 0; i--)
                {
                    if (!checkCardExist(bs[i], result))
                    {
                        result.Add(bs[i]);
                    }
                    if (result.Count == 5)
                    {
                        return true;
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        return false;
    }

    /// <summary>
    /// Same scan as getOnePair, adding both cards of the lowest pair.
    /// </summary>
    public static bool getOnePairV2(List<int> bs, List<int> result)
    {
        List<int> nums = getNumArray(bs);
        int end = 0;
        int start = 0;
        int index = 0;
        for (; end < nums.Count - 1; end++)
        {
            if (nums[end + 1] == nums[end])
            {
                index = end + 1;
            }
            else
            {
                start = end + 1;
            }
            if (index - start == 1)
            {
                result.Add(bs[index - 1]);
                result.Add(bs[index]);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Like hasTwoPair but with all four pair cards, five cards in total.
    /// </summary>
    public static bool hasTwoPairV2(List<int> bs1, List<int> result)
    {
        try
        {
            result.Clear();
            if (getTwoPairV2(bs1, result))
            {
                for (int i = bs1.Count - 1; i > 0; i--)
                {
                    if (!checkCardExist(bs1[i], result))
                    {
                        result.Add(bs1[i]);
                        return true;
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        return false;
    }

    /// <summary>
    /// Same scan as getTwoPair, adding both cards of each pair and stopping at four.
    /// </summary>
    public static bool getTwoPairV2(List<int> bs, List<int> result)
    {
        List<int> nums = getNumArray(bs);
        int end = nums.Count - 1;
        int start = nums.Count - 1;
        int i = nums.Count - 1;
        while (end > 0)
        {
            if (nums[end] == nums[end - 1])
            {
                start = end - 1;
            }
            else
            {
                i = end - 1;
            }
            if (i - start == 1)
            {
                result.Add(bs[i - 1]);
                result.Add(bs[i]);
                i = end;
                start = end;
            }
            end--;
            if (result.Count == 4)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Like checkThreeOfKind but with all three trips cards, five in total.
    /// </summary>
    public static bool hasThreeOfKindV2(List<int> bs1, List<int> result)
    {
        try
        {
            result.Clear();
            List<int> bs = new List<int>(bs1);
            bool check = getThreeCardV2(bs, result);
            if (check)
            {
                List<int> nums = getNumArray(bs);
                int index = nums.Count - 1;
                int count = 0;
                while (index >= 0)
                {
                    if (!checkCardExist(bs[index], result))
                    {
                        result.Add(bs[index]);
                        count++;
                    }
                    index--;
                    if (count == 2)
                    {
                        return true;
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        return false;
    }

    /// <summary>
    /// Same scan as checkThreeCard, adding all three cards of the highest trips.
    /// </summary>
    public static bool getThreeCardV2(List<int> bs, List<int> result)
    {
        List<int> nums = getNumArray(bs);
        int end = nums.Count - 1;
        int start = end;
        int index = end;
        for (; end > 0; end--)
        {
            if (nums[end] == nums[end - 1])
            {
                start = end - 1;
            }
            else
            {
                index = end - 1;
            }
            if (index - start == 2)
            {
                result.Add(bs[start]);
                result.Add(bs[start + 1]);
                result.Add(bs[start + 2]);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Like hasFullHouse but keeps all three trips cards and both pair cards.
    /// </summary>
    public static bool hasFullHouseV2(List<int> bs1, List<int> result)
    {
        try
        {
            result.Clear();
            List<int> bs = new List<int>(bs1);
            bool check = getThreeCardV2(bs, result);
            if (check)
            {
                List<int> nums = getNumArray(bs);
                int index = nums.Count - 1;
                int a = index;
                int b = index;
                for (; index > 0; index--)
                {
                    if (nums[index] == nums[index - 1] && !checkCardExist(bs[index], result))
                    {
                        a = index - 1;
                    }
                    else
                    {
                        b = index - 1;
                    }
                    if (b - a == 1)
                    {
                        result.Add(bs[a]);
                        result.Add(bs[a + 1]);
                        return true;
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        return false;
    }
}
