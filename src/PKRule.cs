/*
 * Ranks and compares poker hands given as lists of integer card codes, where code / 4 is the rank
 * and code % 4 the suit. comparePoker sorts each hand in place. It then has getPokerOrder classify
 * the hand by trying the Poker detectors from the strongest category down. Equal categories are
 * settled by comparing the ranks of the cards each detector picked. pickBestHand instead calls the
 * detector for a category already known, using the V2 detectors, which return every card of the
 * combination.
 */
using System.Collections.Generic;
using UnityEngine;


public class PKRule
{

    public PKRule()
    {
    }


    /// <summary>
    /// Sorts in place into ascending code order by swapping any later, smaller element into
    /// position i, in O(n²) steps. Since rank is code / 4, this also orders by rank, with suit
    /// codes 0 to 3 ordering equal ranks. Every Poker detector scans by position and needs this
    /// order.
    /// </summary>
    public static void sort(List<int> cards)
    {
        for (int i = 0; i < cards.Count; i++)
        {
            for (int j = i + 1; j < cards.Count; j++)
            {
                if (cards[i] > cards[j])
                {
                    int temp = cards[i];
                    cards[i] = cards[j];
                    cards[j] = temp;
                }
            }
        }
    }

    /// <summary>
    /// Returns the first category that matches, trying from ROYAL_FLUSH (1) down to HIGH_CARD (10),
    /// so a hand holding both a flush and a pair reports FLUSH. bs must already be sorted. Each
    /// detector clears result first, so afterwards result holds only the cards picked by the
    /// detector that matched.
    /// </summary>
    public static int getPokerOrder(List<int> bs, List<int> result)
    {
        if (Poker.hasStraightFlush(bs, result))
        {
            // checkRoyalFlush reads the run that hasStraightFlush just left in result, so it must
            // run right after it.
            if (Poker.checkRoyalFlush(bs, result))
            {
                return Poker.ROYAL_FLUSH;
            }
            return Poker.STRAIGHT_FLUSH;
        }
        if (Poker.hasFourOfKind(bs, result))
        {
            return Poker.FOUR_OF_KIND;
        }
        if (Poker.hasFullHouse(bs, result))
        {
            return Poker.FULL_HOUSE;
        }
        if (Poker.hasFlush(bs, result))
        {
            return Poker.FLUSH;
        }
        if (Poker.hasStraight(bs, result))
        {
            return Poker.STRAIGHT;
        }
        if (Poker.checkThreeOfKind(bs, result))
        {
            return Poker.THREE_OF_KIND;
        }
        if (Poker.hasTwoPair(bs, result))
        {
            return Poker.TWO_PAIR;
        }
        if (Poker.hasOnePair(bs, result))
        {
            return Poker.ONE_PAIR;
        }
        // hasHightCard returns true on every path, so this branch ends the chain.
        if (Poker.hasHightCard(bs, result))
        {
            return Poker.HIGH_CARD;
        }
        return Poker.HIGH_CARD;
    }

    /// <summary>
    /// Returns 1 when bs1 is stronger, -1 when bs2 is, and 0 on a full tie. Both lists are sorted
    /// in place, so the caller sees its hands reordered. order must already hold at least two
    /// elements; it receives the two category codes. Example: a FLUSH (5) against ONE_PAIR (9)
    /// gives p1 &lt; p2 and returns 1.
    /// </summary>
    public static int comparePoker(List<int> bs1, List<int> bs2, List<int> order)
    {
        sort(bs1);
        sort(bs2);
        List<int> listPick1 = new List<int>();
        List<int> listPick2 = new List<int>();
        int p1 = getPokerOrder(bs1, listPick1);
        int p2 = getPokerOrder(bs2, listPick2);
        order[0] = p1;
        order[1] = p2;
        // Category codes fall as strength rises, so the smaller code wins.
        if (p1 < p2)
        {
            return 1;
        }
        if (p1 > p2)
        {
            return -1;
        }
        // Equal categories are compared by rank only (card / 4), position by position over the
        // picked cards, which the detectors store strongest first. Suits never break a tie, and
        // two ROYAL_FLUSH hands fall through to 0.
        if (p1 == p2)
        {
            if (p1 == Poker.STRAIGHT_FLUSH)
            {
                // A straight flush pick starts with the top card of its run, so the first rank
                // decides.
                if (listPick1[0] / 4 > listPick2[0] / 4)
                {
                    return 1;
                }
                if (listPick1[0] / 4 < listPick2[0] / 4)
                {
                    return -1;
                }
            }
            else if (p1 == Poker.FOUR_OF_KIND)
            {
                // Picks are the four cards of one rank followed by a kicker.
                for (int i = 0; i < listPick1.Count; i++)
                {
                    if (listPick1[i] / 4 > listPick2[i] / 4)
                    {
                        return 1;
                    }
                    if (listPick1[i] / 4 < listPick2[i] / 4)
                    {
                        return -1;
                    }
                }
            }
            else if (p1 == Poker.FULL_HOUSE)
            {
                // Picks are [a trips card, a pair card], so the trips rank decides before the
                // pair.
                for (int i = 0; i < listPick1.Count; i++)
                {
                    if (listPick1[i] / 4 > listPick2[i] / 4)
                    {
                        return 1;
                    }
                    if (listPick1[i] / 4 < listPick2[i] / 4)
                    {
                        return -1;
                    }
                }
            }
            else if (p1 == Poker.FLUSH)
            {
                // Flush picks are five suited cards from high to low.
                for (int i = 0; i < listPick1.Count; i++)
                {
                    if (listPick1[i] / 4 > listPick2[i] / 4)
                    {
                        return 1;
                    }
                    if (listPick1[i] / 4 < listPick2[i] / 4)
                    {
                        return -1;
                    }
                }
            }
            else if (p1 == Poker.STRAIGHT)
            {
                // result[0] is the top card of the run; for the straight where PIG plays low, that
                // is the 6.
                if (listPick1[0] / 4 > listPick2[0] / 4)
                {
                    return 1;
                }
                if (listPick1[0] / 4 < listPick2[0] / 4)
                {
                    return -1;
                }
            }
            else if (p1 == Poker.THREE_OF_KIND)
            {
                // Picks are [one trips card, two kickers].
                for (int i = 0; i < listPick1.Count; i++)
                {
                    if (listPick1[i] / 4 > listPick2[i] / 4)
                    {
                        return 1;
                    }
                    if (listPick1[i] / 4 < listPick2[i] / 4)
                    {
                        return -1;
                    }
                }
            }
            else if (p1 == Poker.TWO_PAIR)
            {
                // Picks are [higher pair, lower pair, kicker].
                for (int i = 0; i < listPick1.Count; i++)
                {
                    if (listPick1[i] / 4 > listPick2[i] / 4)
                    {
                        return 1;
                    }
                    if (listPick1[i] / 4 < listPick2[i] / 4)
                    {
                        return -1;
                    }
                }
            }
            else if (p1 == Poker.ONE_PAIR)
            {
                // Picks are [pair, three kickers]. Example: two pairs of 9s with K and Q as first
                // kickers are decided at i = 1.
                for (int i = 0; i < listPick1.Count; i++)
                {
                    if (listPick1[i] / 4 > listPick2[i] / 4)
                    {
                        return 1;
                    }
                    if (listPick1[i] / 4 < listPick2[i] / 4)
                    {
                        return -1;
                    }
                }
            }
            else if (p1 == Poker.HIGH_CARD)
            {
                // With seven cards, hasHightCard picks five, so four are compared here.
                for (int i = 0; i < listPick1.Count - 1 /* Chọn 4 lá lớn*/; i++)
                {
                    if (listPick1[i] / 4 > listPick2[i] / 4)
                    {
                        return 1;
                    }
                    if (listPick1[i] / 4 < listPick2[i] / 4)
                    {
                        return -1;
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Fills a new list with the full combination for the given category; ROYAL_FLUSH reuses the
    /// straight flush search. An unknown order yields an empty list. cards is not sorted here, and
    /// the detectors read it by position, so it must arrive in ascending order.
    /// </summary>
    public static List<int> pickBestHand(List<int> cards, int order)
    {
        List<int> result = new List<int>();
        switch (order)
        {
            case Poker.HIGH_CARD:
                Poker.hasHightCard(cards, result);
                break;
            case Poker.ONE_PAIR:
                Poker.hasOnePairV2(cards, result);
                break;
            case Poker.TWO_PAIR:
                Poker.hasTwoPairV2(cards, result);
                break;
            case Poker.THREE_OF_KIND:
                Poker.hasThreeOfKindV2(cards, result);
                break;
            case Poker.STRAIGHT:
                Poker.hasStraight(cards, result);
                break;
            case Poker.FLUSH:
                Poker.hasFlush(cards, result);
                break;
            case Poker.FULL_HOUSE:
                Poker.hasFullHouseV2(cards, result);
                break;
            case Poker.FOUR_OF_KIND:
                Poker.hasFourOfKind(cards, result);
                break;
            case Poker.STRAIGHT_FLUSH:
                Poker.hasStraightFlush(cards, result);
                break;
            case Poker.ROYAL_FLUSH:
                Poker.hasStraightFlush(cards, result);
                break;
            default:
                break;
        }
        List<int> copy = new List<int>();
        for (int i = 0; i < result.Count; i++)
        {
            copy.Add(result[i]);
        }
        return copy;
    }

}
