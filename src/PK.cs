/*
 * Evaluates poker hands from card ids 0 to 51, where id / 4 is the rank (0 lowest, 12 the Ace) and
 * id % 4 the suit. giveMeMyBestCards is the entry point: it validates the cards, sorts them in
 * place, tallies ranks and suits with countCards, then tries hand types in a fixed order using
 * getHighestStraight and getHighestFourOfKinds, writing the five chosen cards into the caller's
 * highCards. comparePokerGroup orders two card groups rank by rank, and the count helpers read
 * pairs, sets and straight runs from a rank tally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PK
{
    /// <summary>
    /// Rank of a card id, 0 to 12 for valid ids: 49 / 4 = 12.
    /// </summary>
    public static int getPokerName(int index)
    {
        return index / 4;
    }
    /// <summary>
    /// Suit of a card id, 0 to 3: 49 % 4 = 1.
    /// </summary>
    public static int getPokerType(int index)
    {
        return index % 4;
    }


    /// <summary>
    /// Compares rank only, position by position, and the first difference decides: -1 if cardFirst
    /// is lower, 1 if higher, 0 if every rank matched. A position past the end of the shorter group
    /// counts as -1, so ranks [12,11] against [12] return 1 at index 1.
    /// </summary>
    public static int comparePokerGroup(int[] cardFirst, int[] cardSecond)
    {
        int maxLength = Mathf.Max(cardFirst.Length, cardSecond.Length);
        for (int j = 0; j < maxLength; j++)
        {
            int first = j >= cardFirst.Length ? -1 : getPokerName(cardFirst[j]);
            int second = j >= cardSecond.Length ? -1 : getPokerName(cardSecond[j]);

            if (first < second)
            {
                return -1;
            }
            else if (first > second)
            {
                return 1;
            }
        }
        return 0;
    }

    public static int comparePokerGroup(List<int> cardFirst, List<int> cardSecond)
    {
        int maxLength = Mathf.Max(cardFirst.Count, cardSecond.Count);
        for (int j = 0; j < maxLength; j++)
        {
            int first = j >= cardFirst.Count ? -1 : getPokerName(cardFirst[j]);
            int second = j >= cardSecond.Count ? -1 : getPokerName(cardSecond[j]);

            if (first < second)
            {
                return -1;
            }
            else if (first > second)
            {
                return 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// True only when every id is 0 to 51 and none repeats; an empty array passes.
    /// </summary>
    private static bool isValidCards(int[] cards)
    {
        List<int> checkCard=new List<int>();
        foreach (int id in cards)
        {
            if (id < 0 || id > 51 || checkCard.Contains(id))
            {
                return false;
            }
            checkCard.Add(id);
        }
        return true;
    }
    /// <summary>
    /// Sorts in place with the highest id first. Because id = rank * 4 + suit, ranks come out
    /// descending and equal ranks are ordered by descending suit, which later steps rely on when
    /// they take cards from the front.
    /// </summary>
    private static void sort(int[] pokerArr)
    {
        for (int i = 0; i < pokerArr.Length - 1; i++)
        {
            for (int j = i + 1; j < pokerArr.Length; j++)
            {
                if (pokerArr[i] < pokerArr[j])
                {
                    int tmp = pokerArr[i];
                    pokerArr[i] = pokerArr[j];
                    pokerArr[j] = tmp;
                }
            }
        }
    }

    /// <summary>
    /// Adds to the caller's tallies without resetting them; cardNames needs 13 slots and cardTypes
    /// 4. Null or empty input leaves both unchanged.
    /// </summary>
    public static void countCards(int[] cardNames, int[] cardTypes, int[] pokerArr)
    {
        if (pokerArr == null || pokerArr.Length == 0)
        {
            return;
        }
        foreach (int i in pokerArr)
        {
            int name = getPokerName(i);
            int type = getPokerType(i);
            cardNames[name]++;
            cardTypes[type]++;
        }
    }

    /// <summary>
    /// Returns the index of the largest value, or -1 for null or empty input. The scan runs from
    /// the end and replaces only on a strictly larger value, so ties go to the highest index:
    /// [2,5,5,1] returns 2.
    /// </summary>
    private static int getMax(int[] arr)
    {
        if (arr == null || arr.Length == 0)
        {
            return -1;
        }
        int max = arr.Length - 1;
        int numMax = arr[max];
        for (int i = max - 1; i >= 0; i--)
        {
            if (arr[i] > numMax)
            {
                numMax = arr[i];
                max = i;
            }
        }
        return max;
    }

    /// <summary>
    /// With no suit of five cards, returns the most common suit; with one such suit, that suit.
    /// With several, it walks matrix positions 13 down to 1, and wherever some but not all
    /// remaining suits hold that position it drops the ones that lack it, returning the first
    /// survivor. Each matrix row must reach index 13.
    /// </summary>
    private static int getMaxFlush(int[] suitCount, bool[][] matrix)
    {
        int max = getMax(suitCount);
        if (suitCount[max] < 5)
        {
            return max;
        }
        List<int> suits = new List<int>();
        for (int i = 0; i < 4; i++)
        {
            if (suitCount[i] > 4)
            {
                suits.Add(i);
            }
        }
        if (suits.Count == 1)
        {
            return suits[0];
        }
        for (int i = 13; i > 0; i--)
        {
            if (suits.Count < 2)
            {
                break;
            }
            List<int> missHighCard = new List<int>();
            for (int j = 0; j < suits.Count; j++)
            {
                if (!matrix[suits[j]][i])
                {
                    missHighCard.Add(suits[j]);
                }
            }
            if (missHighCard.Count < suits.Count)
            {
                foreach (int suit in missHighCard)
                {
                    if (suits.Contains(suit))
                    {
                        suits.Remove(suit);
                    }
                }
            }

        }
        return suits[0];
    }

    /// <summary>
    /// Copies all of from into the start of to, which must be at least as long.
    /// </summary>
    private static void copyArray(int[] from, int[] to)
    {
        Array.Copy(from, to, from.Length);
    }

    /// <summary>
    /// Returns one card per rank for the highest straight, in ascending order so result[4] is the
    /// top card, or null when arr has fewer than five cards or holds no straight.
    /// </summary>
    public static int[] getHighestStraight(int[] arr)
    {
        if (arr.Length < 5)
        {
            return null;
        }
        int[] result = new int[5];
        int[] checkArray = new int[13];
        foreach (int i in arr)
        {
            int name = getPokerName(i);
            checkArray[name]++;
        }
        // Counts consecutive present ranks from the Ace down and stops at five. If it never stops,
        // count is the run ending at rank 0, so 4 means ranks 0 to 3 are present and rank 4 is
        // not.
        int count = 0;
        for (int i = checkArray.Length - 1; i >= 0; i--)
        {
            if (checkArray[i] > 0)
            {
                count++;
            }
            else
            {
                count = 0;
            }
            if (count == 5)
            {
                break;
            }
        }

        // Four in a row ending at the bottom plus an Ace means the wheel; the Ace goes in
        // result[0] as the low card.
        if (count == 4 && checkArray[12] > 0)
        {
            // Ranks 0 to 3 go into result[1] to result[4], each taken as the first matching card
            // in arr.
            for (int i = 3; i >= 0; i--)
            {
                for (int j = 0; j < arr.Length; j++)
                {
                    if (getPokerName(arr[j]) == i)
                    {
                        result[i + 1] = arr[j];
                        break;
                    }
                }
            }
            for (int j = 0; j < arr.Length; j++)
            {
                if (getPokerName(arr[j]) == 12)
                {
                    result[0] = arr[j];
                    break;
                }
            }
            return result;
        }
        // Collects the cards from the top rank down, filling result from index 4 toward 0. A gap
        // resets the run unless it falls below rank 4, where too few ranks remain. Ranks 10 to 5
        // present put ranks 6 to 10 into result[0] to result[4].
        count = 0;
        for (int i = checkArray.Length - 1; i >= 0; i--)
        {
            if (checkArray[i] > 0)
            {
                count++;
                for (int j = arr.Length - 1; j >= 0; j--)
                {
                    if (getPokerName(arr[j]) == i)
                    {
                        result[5 - count] = arr[j];
                        break;
                    }
                }
                if (count == 5)
                {
                    return result;
                }
            }
            else
            {
                if (i < 4)
                {
                    break;
                }
                count = 0;
                result = new int[5];
            }

        }
        if (count == 4 && getPokerName(result[1]) == 0 && checkArray[12] > 0)
        {
            result[4] = result[3];
            result[3] = result[2];
            result[2] = result[1];
            result[1] = result[0];
            for (int j = arr.Length - 1; j >= 0; j--)
            {
                if (getPokerName(arr[j]) == 12)
                {
                    result[0] = arr[j];
                    break;
                }
            }
            return result;
        }

        return null;
    }

    /// <summary>
    /// Finds the highest rank held exactly four times and returns those four cards at indexes 0 to
    /// 3. Index 4 holds the largest other id as the kicker, or -1 if arr has no other card. Returns
    /// null when no rank is held four times.
    /// </summary>
    public static int[] getHighestFourOfKinds(int[] arr)
    {
        int[] checkArray = new int[13];
        foreach (int i in arr)
        {
            int name = getPokerName(i);
            checkArray[name]++;
        }
        int fourOfKind = -1;
        for (int i = checkArray.Length - 1; i >= 0; i--)
        {
            if (checkArray[i] == 4)
            {
                fourOfKind = i;
                break;
            }
        }
        if (fourOfKind > -1)
        {
            int[] result = new int[5];
            result[4] = -1;
            int count = 0;
            checkArray[fourOfKind] = 0;
            foreach (int i in arr)
            {
                int name = getPokerName(i);
                if (name == fourOfKind)
                {
                    result[count] = i;
                    count++;
                }
                else if (result[4] < i)
                {
                    result[4] = i;
                    continue;
                }
            }
            return result;

        }
        return null;
    }

    /// <summary>
    /// Returns ERROR for null, empty, out-of-range or duplicate cards. pokerArr comes back sorted
    /// in place. highCards needs five slots, and the high-card path copies highCards.Length cards,
    /// so pokerArr must be at least that long. Checks run flush family, four of a kind, full house,
    /// straight, three of a kind, pairs, then high card, and the first match wins.
    /// </summary>
    public static PokerType giveMeMyBestCards(int[] highCards, int[] pokerArr)
    {
        PokerType type = PokerType.ERROR;
        if (pokerArr == null || pokerArr.Length == 0 || !isValidCards(pokerArr))
        {
            return type;
        }
        sort(pokerArr);
        int[] tmp;
        int[] cardNames = new int[13];
        for (int i = 0; i < cardNames.Length; i++)
        {
            cardNames[i] = 0;
        }
        int[] cardTypes = new int[4];
        for (int i = 0; i < cardTypes.Length; i++)
        {
            cardTypes[i] = 0;
        }
        countCards(cardNames, cardTypes, pokerArr);
        // On a tie getMax returns the higher suit index.
        int max = getMax(cardTypes);
        if (cardTypes[max] >= 5)
        {
            // The suit's cards stay in descending order and are tested for a straight before
            // falling back to a plain flush of the top five.
            int[] tmpArr = new int[cardTypes[max]];
            int count = 0;
            foreach (int i in pokerArr)
            {
                int t = getPokerType(i);
                if (t == max)
                {
                    tmpArr[count] = i;
                    count++;
                }
            }
            tmp = getHighestStraight(tmpArr);
            if (tmp != null)
            {
                copyArray(tmp, highCards);
                // Royal when the straight's top card, the last one, is an Ace, in any suit.
                if (getPokerName(tmp[4]) == 12)
                {
                    return PokerType.Thung_Pha_Sanh;
                }
                else
                {
                    return PokerType.Sanh_Dong_Chat;
                }
            }
            Array.Copy(tmpArr, highCards, 5);
            return PokerType.Thung;
        }
        tmp = getHighestFourOfKinds(pokerArr);
        if (tmp != null)
        {
            copyArray(tmp, highCards);
            return PokerType.Tu_Qui;
        }

        // Ranks are scanned from the Ace down. The first set of three becomes firstThree and a
        // lower one fills firstPair, which makes a full house. Pairs fill firstPair and then
        // secondPair, and any further pair is ignored. Ranks 9,9,9,4,4,4,12 give firstThree 9 and
        // firstPair 4.
        int firstThree = -1;
        int firstPair = -1;
        int secondPair = -1;
        for (int i = cardNames.Length - 1; i >= 0; i--)
        {
            if (cardNames[i] == 3)
            {
                if (firstThree < i)
                {
                    firstThree = i;
                }
                else
                {
                    firstPair = i;
                }
            }
            else if (cardNames[i] == 2)
            {
                if (firstPair == -1)
                {
                    firstPair = i;
                }
                else if (secondPair == -1)
                {
                    secondPair = i;
                }
            }
        }
        if (firstThree > -1 && firstPair > -1)
        {
            // The three cards go in first, then pair cards until five are placed. The break stops
            // a second set of three from writing a sixth card.
            int count = 0;
            foreach (int i in pokerArr)
            {
                int ct = getPokerName(i);
                if (ct == firstThree)
                {
                    highCards[count] = i;
                    count++;
                }
            }
            foreach (int i in pokerArr)
            {
                int ct = getPokerName(i);
                if (ct == firstPair)
                {
                    highCards[count] = i;
                    count++;
                    if (count == 5)
                    {
                        break;
                    }
                }
            }
            return PokerType.Cu_Lu;
        }
        tmp = getHighestStraight(pokerArr);
        if (tmp != null)
        {
            copyArray(tmp, highCards);
            return PokerType.Sanh;
        }

        if (firstThree > -1)
        {
            int count = 0;
            foreach (int i in pokerArr)
            {
                int t = getPokerName(i);
                if (t == firstThree)
                {
                    highCards[count] = i;
                    count++;
                }
            }
            for (int i = 0; i < pokerArr.Length && count < highCards.Length; i++)
            {
                if (getPokerName(pokerArr[i]) != firstThree)
                {
                    highCards[count] = pokerArr[i];
                    count++;
                }
            }
            return PokerType.Xam_Chi;
        }
        if (firstPair > -1)
        {
            int count = 0;
            type = PokerType.Mot_Doi;
            if (secondPair > -1)
            {
                type = PokerType.Hai_Doi;
            }
            // The higher pair comes first because pokerArr is sorted. A secondPair of -1 matches
            // no card, because every rank is 0 or more.
            foreach (int i in pokerArr)
            {
                int t = getPokerName(i);
                if (t == firstPair || t == secondPair)
                {
                    highCards[count] = i;
                    count++;
                }
            }
            for (int i = 0; i < pokerArr.Length && count < highCards.Length; i++)
            {
                int ct = getPokerName(pokerArr[i]);
                if (ct != firstPair && ct != secondPair)
                {
                    highCards[count] = pokerArr[i];
                    count++;
                }
            }
            return type;
        }
        Array.Copy(pokerArr, highCards, highCards.Length);
        return PokerType.Bai_Cao;
    }

    /// <summary>
    /// A smaller value means a stronger hand, going by the labels getCardTypeByType gives. ERROR is
    /// -1 and is also the reset value of PKPlayer.cardType.
    /// </summary>
    public enum PokerType
    {
        Thung_Pha_Sanh,
        Sanh_Dong_Chat,
        Tu_Qui,
        Cu_Lu,
        Thung,
        Sanh,
        Xam_Chi,
        Hai_Doi,
        Mot_Doi,
        Bai_Cao,
        ERROR = -1
    };

    /// <summary>
    /// ERROR maps to "Win", and any value not listed gives an empty string.
    /// </summary>
    public static string getCardTypeByType(PokerType type)
    {
        string typeName = string.Empty;
        switch (type)
        {
            case PokerType.Bai_Cao:
                typeName = "Hight card";
                break;
            case PokerType.Cu_Lu:
                typeName = "Full House";
                break;
            case PokerType.Hai_Doi:
                typeName = "Two pairs";
                break;
            case PokerType.Mot_Doi:
                typeName = "One pairs";
                break;
            case PokerType.Sanh:
                typeName = "Straight";
                break;
            case PokerType.Sanh_Dong_Chat:
                typeName = "Straight Flush";
                break;
            case PokerType.Thung:
                typeName = "Flush";
                break;
            case PokerType.Thung_Pha_Sanh:
                typeName = "Royal Flush";
                break;
            case PokerType.Tu_Qui:
                typeName = "Four of a kind";
                break;
            case PokerType.Xam_Chi:
                typeName = "Three of a kind";
                break;
            case PokerType.ERROR:
                typeName = "Win";
                break;

        }
        return typeName;
    }

    /// <summary>
    /// Counts tally entries equal to num: a tally [0,2,1,2] with num 2 gives 2.
    /// </summary>
    public static int countNum(int num, int[] cardNames)
    {
        int result = 0;
        foreach (int i in cardNames)
        {
            if (i == num)
            {
                result++;
            }
        }
        return result;
    }

    /// <summary>
    /// countNum matches exactly, so a rank held four times is not counted as a pair.
    /// </summary>
    public static int countPairs(int[] cardNames)
    {
        return countNum(2, cardNames);
    }

    public static int countThreeOfKinds(int[] cardNames)
    {
        return countNum(3, cardNames);
    }

    public static int countFourOfKinds(int[] cardNames)
    {
        return countNum(4, cardNames);
    }

    /// <summary>
    /// Scans ranks upward and appends each run of five or more present ranks as a start rank
    /// followed by a length. A run reaching the Ace is closed after the loop with length 13 -
    /// start. Ranks 2 to 8 present, with 9 absent, add 2 and 7.
    /// </summary>
    public static void countStraights(List<int> straightArr, int[] cardNames)
    {
        int count = 0;
        int start = -1;
        for (int i = 0; i < cardNames.Length; i++)
        {
            if (cardNames[i] > 0)
            {
                count++;
                if (start < 0)
                {
                    start = i;
                }
            }
            else
            {
                if (count >= 5)
                {
                    straightArr.Add(start);
                    straightArr.Add(i - start);
                }
                start = -1;
                count = 0;
            }
        }
        if (count >= 5)
        {
            straightArr.Add(start);
            straightArr.Add(cardNames.Length - start);
        }
    }

}
