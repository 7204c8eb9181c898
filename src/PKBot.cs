/*
 * Chooses a betting action for a computer-controlled seat and sends it through
 * PokerGame.Instance.setBetMoney. Init stores the player, resets point and scores the hole cards
 * into it once. OnTurn starts a coroutine that waits a random delay, joins the hand with the
 * community cards and picks a handler by round index. RoundOne decides from the pair bonus and
 * point, while later rounds rank the best hand with PK.giveMeMyBestCards and mostly end in
 * OnRaise, which turns a threshold into a random raise, call, check or fold. Card ids give a rank
 * index as id / 4 (0 to 12) and a suit index as id % 4.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;
using System;

public class PKBot : MonoBehaviour
{

    /// <summary>
    /// The seat this bot plays; its hand and chipBetInRound drive every decision.
    /// </summary>
    private PKPlayer player;
    /// <summary>
    /// Preflop strength score built by PointCardPlayer. Example: two cards of rank index 12 in
    /// different suits score 8 + 8 + 5 (pair) + 0 (suit) + 1 (gap 0) = 22.
    /// </summary>
    private float point;
    /// <summary>
    /// Turn length in seconds; the random think delay is drawn below it.
    /// </summary>
    private float time;

    public void Init()
    {

    }

    public void Init(PKPlayer p)
    {
        player = p;
        point = 0;
        PointCardPlayer();
    }

    /// <summary>
    /// PKHub calls this on every turn, so point is rebuilt from the current hand each time.
    /// </summary>
    public void Init(PKPlayer p,float time)
    {
        player = p;
        // Must come before PointCardPlayer, which adds with +=; without the reset a reused bot
        // would stack each new hand's score onto the last.
        point = 0;
        this.time = time;
        PointCardPlayer();
    }

    public void OnTurn()
    {
        // The decision runs in a coroutine so the bot acts after a delay instead of in the frame
        // the turn starts.
        StartCoroutine(OnWaitingBet());
    }

    IEnumerator OnWaitingBet()
    {
        // Float overload of Random.Range: with a 20-second turn the bot waits between 1 and 15
        // seconds, leaving at least 5 seconds on the timer.
        float time = UnityEngine.Random.Range(1, this.time - 5);
        yield return new WaitForSeconds(time);

        int roundIndex = PokerGame.Instance.getRoundIndex();

        // Copying the hand keeps AddRange from changing player.hand; the hand's cards stay first,
        // which the pair check in RoundOne relies on.
        List<int> cards = new List<int>(player.hand);
        cards.AddRange(PokerGame.Instance.getCommunityCards());

        if (cards.Count > 0)
        {
            // Index 0 uses the preflop logic, 1 to 3 share RoundNext, and any other value takes no
            // action.
            switch (roundIndex)
            {
                case 0:
                    RoundOne(cards);
                    break;
                case 1:
                    RoundNext(cards);
                    break;
                case 2:
                    RoundNext(cards);
                    break;
                case 3:
                    RoundNext(cards);
                    break;
            }
        }
        else
        {
            Debug.Log("Eo co bai de tinh toan");
        }
    }

    /// <summary>
    /// vong 1 dua vao de sach cho nay
    /// </summary>
    /// <param name="cards"></param>
    void RoundOne(List<int> cards)
    {
        try
        {
            long minBet = PokerGame.Instance.getMinBet();
            long minRaise = PokerGame.Instance.getMinRaise();
            long maxRaise = PokerGame.Instance.getMaxRaise();

            // The first two entries are the hand's, so 5 means they share a rank. With chips
            // already in the round the bot calls; otherwise rolls 6 to 9 (40%) raise 1.5 to 4.5
            // times minRaise.
            if (getPointPairs(cards) == 5)
            {
                if (player.chipBetInRound > 0)
                {
                    PokerGame.Instance.setBetMoney(player.id, minBet, (int)PKPlayer.PKBetType.CALL);
                }
                else
                {
                    int numberCheck1 = UnityEngine.Random.Range(0, 10);
                    if (numberCheck1 >= 6)
                    {
                        PokerGame.Instance.setBetMoney(player.id, (long)(minRaise * UnityEngine.Random.Range(1.5f, 4.5f)), (int)PKPlayer.PKBetType.RAISE);
                    }
                    else
                    {
                        PokerGame.Instance.setBetMoney(player.id, minBet, (int)PKPlayer.PKBetType.CALL);
                    }
                }
            }
            else if (point >= 15)
            {
                // Strong score without a pair: call if already in, else rolls 8 or 9 (20%) raise
                // 1.5 to 2.5 times minRaise.
                if (player.chipBetInRound > 0)
                {
                    PokerGame.Instance.setBetMoney(player.id, minBet, (int)PKPlayer.PKBetType.CALL);
                }
                else
                {
                    int number = UnityEngine.Random.Range(0, 10);
                    if (number >= 8)
                    {
                        PokerGame.Instance.setBetMoney(player.id, (long)(minRaise * UnityEngine.Random.Range(1.5f, 2.5f)), (int)PKPlayer.PKBetType.RAISE);
                    }
                    else
                    {
                        PokerGame.Instance.setBetMoney(player.id, minBet, (int)PKPlayer.PKBetType.CALL);
                    }
                }
            }
            else if (point <= 4)
            {
                // Weak hands (point 4 or less) call on rolls 8 or 9 and fold otherwise, whether or
                // not chips are already in. Other scores without a pair call.
                int randomD = UnityEngine.Random.Range(0, 10);
                if (randomD >= 8)
                {
                    PokerGame.Instance.setBetMoney(player.id, minBet, (int)PKPlayer.PKBetType.CALL);
                }
                else
                {
                    PokerGame.Instance.setBetMoney(player.id, -1, (int)PKPlayer.PKBetType.FOLD);
                }
            }else
            {
                PokerGame.Instance.setBetMoney(player.id, minBet, (int)PKPlayer.PKBetType.CALL);
            }
        }
        catch (Exception e)
        {

        }
    }

    /// <summary>
    /// Later rounds: ranks the best cards among all known ones, then turns the hand type into an
    /// OnRaise threshold.
    /// </summary>
    void RoundNext(List<int> cards)
    {
        int[] array = new int[cards.Count];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = cards[i];
        }
        // At most five entries; with fewer cards the array matches their count.
        int[] highCard = new int[array.Length < 5 ? array.Length : 5];
        PK.PokerType cardType = PK.giveMeMyBestCards(highCard, array);
        // True when any card of the best combination is one of the bot's own, which selects the
        // larger raise range in OnRaise.
        bool hasInHand = isHasInHand(player.hand, highCard);
        // The enum's integer value is the threshold: with no chips yet in, OnRaise raises when a
        // roll from 0 to 9 is at least that value, so smaller values raise more often. A value of
        // 3 raises on 7 of 10 rolls.
        if (cardType < PK.PokerType.Bai_Cao)
        {
            OnRaise((int)cardType, hasInHand);
        }else if(cardType == PK.PokerType.Bai_Cao)
        {
            // Sorts in place by rank index before the validity check.
            sort(array);
            if(array == null || array.Length==0 || !isValidCards(array))
            {
                PokerGame.Instance.setBetMoney(player.id, -1, (int)PKPlayer.PKBetType.FOLD);
            }

            // Per-rank (13) and per-suit (4) tallies, filled by countCards.
            int[] cardNames = new int[13];
            for(int i = 0; i < cardNames.Length; i++)
            {
                cardNames[i] = 0;
            }
            int[] cardRates = new int[4];
            for (int i = 0; i < cardRates.Length; i++)
            {
                cardRates[i] = 0;
            }

            countCards(cardNames, cardRates, array);
            // Largest suit count; three or more cards of one suit take the random-threshold raise
            // path below.
            int maxRate = cardRates[getMax(cardRates)];

            List<int> arrStraight = new List<int>();
            // Each run of three or more consecutive ranks adds two entries, so Count >= 2 means at
            // least one run.
            countStraights(arrStraight, cardNames);

            if (maxRate >= 3)
            {
                // Here the threshold itself is random, 0 to 9, and the larger raise range is
                // always used.
                int type = UnityEngine.Random.Range(0, 10);
                OnRaise(type, true);
            }
            else if (arrStraight.Count >= 2)
            {
                int type = UnityEngine.Random.Range(0, 10);
                OnRaise(type, true);
            }
            else
            {
                // Without a draw, the bot folds 10% of the time (roll 0). Otherwise it acts with
                // Mot_Doi as the threshold and no hole-card credit.
                int randomD = UnityEngine.Random.Range(0, 10);
                if (randomD == 0)
                {
                    PokerGame.Instance.setBetMoney(player.id, -1, (int)PKPlayer.PKBetType.FOLD);
                }
                else
                {
                    OnRaise((int)PK.PokerType.Mot_Doi, false);
                }
            }
        }
    }

    /// <summary>
    /// Linear scan that returns on the first card of hightCards found in hands; false when none is
    /// found or hightCards is empty.
    /// </summary>
    bool isHasInHand(List<int> hands, int[] hightCards)
    {
        foreach(int id in hightCards)
        {
            if (hands.Contains(id))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// type is compared with a roll from 0 to 9 and isHasHand picks the larger raise range. With a
    /// positive minBet and chips already in the round, the bot just calls.
    /// </summary>
    void OnRaise(int type, bool isHasHand)
    {
        long minBet = PokerGame.Instance.getMinBet();
        long minRaise = PokerGame.Instance.getMinRaise();
        long maxRaise = PokerGame.Instance.getMaxRaise();
        if (minBet > 0)
        {
            if (player.chipBetInRound > 0)
            {
                PokerGame.Instance.setBetMoney(player.id, minBet, (int)PKPlayer.PKBetType.CALL);
            }
            else
            {
                if(player.chipBetInRound == 0)
                {
                    
                    int number = UnityEngine.Random.Range(0, 10);
                    // A roll of 0 reaches the fold branch only when type is above 0; with type 0
                    // every roll raises. Example: type 4 raises on 4 to 9, folds on 0 and calls on
                    // 1 to 3.
                    if (number >= type)
                    {
                        if (isHasHand)
                        {
                            // 2.5 to 3.5 times minRaise.
                            long betAmoun = (long)(minRaise * UnityEngine.Random.Range(2.5f, 3.5f));

                            PokerGame.Instance.setBetMoney(player.id, betAmoun, (int)PKPlayer.PKBetType.RAISE);
                        }
                        else
                        {
                            // 1 to 2.5 times minRaise, truncated to a whole amount by the cast.
                            long betAmoun = (long)(minRaise * UnityEngine.Random.Range(1f, 2.5f));
                            PokerGame.Instance.setBetMoney(player.id, betAmoun, (int)PKPlayer.PKBetType.RAISE);
                        }

                    }
                    else if(number == 0)
                    {
                        PokerGame.Instance.setBetMoney(player.id, -1, (int)PKPlayer.PKBetType.FOLD);
                    }
                    else
                    {
                        PokerGame.Instance.setBetMoney(player.id, minBet, (int)PKPlayer.PKBetType.CALL);
                    }
                }
            }
        }
        else if (minBet == 0)
        {
           
            // Nothing to call: same roll, but a 0 checks instead of folding, and other misses send
            // CALL with an amount of 0.
            int number = UnityEngine.Random.Range(0, 10);
            if (number >= type)
            {
                if (isHasHand)
                {
                    // 2.5 to 4.5 times minRaise.
                    long betAmoun = (long)(minRaise * UnityEngine.Random.Range(2.5f, 4.5f));

                    PokerGame.Instance.setBetMoney(player.id, betAmoun, (int)PKPlayer.PKBetType.RAISE);
                }
                else
                {
                    long betAmoun = (long)(minRaise * UnityEngine.Random.Range(1f, 2.5f));
                    PokerGame.Instance.setBetMoney(player.id, betAmoun, (int)PKPlayer.PKBetType.RAISE);
                }

            }
            else if (number == 0)
            {
                PokerGame.Instance.setBetMoney(player.id, 0, (int)PKPlayer.PKBetType.CHECK);
            }
            else
            {
                PokerGame.Instance.setBetMoney(player.id, minBet, (int)PKPlayer.PKBetType.CALL);
            }
        }
    }

    /// <summary>
    /// Scans rank counts for runs of consecutive present ranks and appends each run of three or
    /// more as a start index and a length. Example: ranks 4, 5 and 6 present and 7 absent add 4 and
    /// 3 when i reaches 7.
    /// </summary>
    public static void countStraights(List<int> straightArr, int[] cardNames)
    {
        int countCard = 0;
        int minValue = -1;
        
        for (int i = 0; i < cardNames.Length; i++)
        {
            if (cardNames[i] > 0)
            {
                countCard++;
                if (minValue < 0)
                {
                    minValue = i;
                }
            }
            else
            {
                if (countCard >= 3)
                {
                    straightArr.Add(minValue);
                    straightArr.Add(i - minValue);
                }
                minValue = -1;
                countCard = 0;
            }
        }
        // A run that reaches the last rank never meets an empty slot, so it is closed here with
        // length cardNames.Length - minValue.
        if (countCard >= 3)
        {
            straightArr.Add(minValue);
            straightArr.Add(cardNames.Length - minValue);
        }
    }

    /// <summary>
    /// Rank index 0 to 12 for ids 0 to 51.
    /// </summary>
    public int getPokerName(int index)
    {
        int cardName = index / 4;
        return cardName;
    }

    /// <summary>
    /// Suit index 0 to 3.
    /// </summary>
    public int getPokerType(int index)
    {
        int cardType = index % 4;
        return cardType;
    }

    /// <summary>
    /// Exchange sort by rank index only, ascending and in place; cards of equal rank keep no
    /// defined suit order.
    /// </summary>
    public void sort(int[] pokerArr)
    {
        for (int i = 0; i < pokerArr.Length - 1; i++)
        {
            for (int j = i + 1; j < pokerArr.Length; j++)
            {
                if (getPokerName(pokerArr[i]) > getPokerName(pokerArr[j]))
                {
                    int swap = pokerArr[i];
                    pokerArr[i] = pokerArr[j];
                    pokerArr[j] = swap;
                }else
                {

                }
            }
        }
    }

    /// <summary>
    /// dem so la trong bo bai cua tung quan bai, tung chat bai
    /// </summary>
    /// <param name="cardNames"></param> cac quan bai
    /// <param name="cardTypes"></param> cac chat bai
    /// <param name="pokerArr"></param> bo bai can kiem tra
    public void countCards(int[] cardNames, int[] cardTypes, int[] pokerArr)
    {
        // Returns with nothing counted on null or empty input. Otherwise counts are added, not
        // reset, so cardNames needs 13 zeroed slots and cardTypes 4.
        if(pokerArr == null || pokerArr.Length == 0)
        {
            return;
        }
        for (int i = 0; i < pokerArr.Length; i++)
        {
            int cardName = getPokerName(pokerArr[i]);
            int cardType = getPokerType(pokerArr[i]);
            cardNames[cardName]++;
            cardTypes[cardType]++;
        }
    }

    /// <summary>
    /// kiem tra tinh hop le cua bo bai
    /// </summary>
    /// <param name="pokerArr"></param>
    /// <returns></returns>
    public bool isValidCards(int[] pokerArr)
    {
        // Rejects any id outside 0 to 51 and any id seen twice; an empty array passes.
        int[] cardCheck = new int[52];
        for (int i = 0; i < cardCheck.Length; i++)
        {
            cardCheck[i] = 0;
        }
        for (int i = 0; i < pokerArr.Length; i++)
        {
            if (pokerArr[i] < 0 || pokerArr[i] >= 52)
            {
                return false; // card not in range 0-51
            }
            cardCheck[pokerArr[i]]++;
        }
        for (int i = 0; i < 52; i++)
        {
            if (cardCheck[i] > 1)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Index of the first maximum, so ties go to the lowest index; -1 for null or empty input.
    /// </summary>
    public int getMax(int[] arr)
    {
        if (arr == null || arr.Length == 0)
        {
            return -1;
        }
        int index = 0;
        int maxValue = arr[0];
        for (int i = 1; i < arr.Length; i++)
        {
            if (arr[i] > maxValue)
            {
                maxValue = arr[i];
                index = i;
            }
        }
        return index;
    }

    /// <summary>
    /// Adds the hole-card score to point: each card's rank value plus pair, same-suit and gap
    /// bonuses, each of which reads the first two cards of the hand.
    /// </summary>
    private void PointCardPlayer()
    {
        if (player == null)
        {
            return;
        }

        foreach (var t in player.hand)
        {
            point += getPointValue(t);
        }

        point += getPointPairs(player.hand);
        point += getPointSuited(player.hand);
        point += getPointBettwenTwoCard(player.hand);

    }

    /// <summary>
    /// Rank index 0 scores 10, the top of the table; indexes 1 to 9 rise in half steps from 1 to 5,
    /// and 10 to 12 score 6, 7 and 8.
    /// </summary>
    float getPointValue(int id)
    {
        int value = PK.getPokerName(id);
        float valueReturn = 0;
        switch (value)
        {
            case 0:
                valueReturn = 10;
                break;
            case 1:
                valueReturn = 1;
                break;
            case 2:
                valueReturn = 1.5f;
                break;
            case 3:
                valueReturn = 2;
                break;
            case 4:
                valueReturn = 2.5f;
                break;
            case 5:
                valueReturn = 3;
                break;
            case 6:
                valueReturn = 3.5f;
                break;
            case 7:
                valueReturn = 4;
                break;
            case 8:
                valueReturn = 4.5f;
                break;
            case 9:
                valueReturn = 5;
                break;
            case 10:
                valueReturn = 6;
                break;
            case 11:
                valueReturn = 7;
                break;
            case 12:
                valueReturn = 8;
                break;
        }

        return valueReturn;
    }

    public float getPointPairs(List<int> cards)
    {
        // 5 when the first two cards share a rank index, else 0; fewer than two cards score 0.
        float point = 0;

        if (cards.Count >= 2 && PK.getPokerName(cards[0]) == PK.getPokerName(cards[1]))
        {
            point = 5;
        }

        return point;
    }

    /// <summary>
    /// gan khong cung chat
    /// </summary>
    /// <returns></returns>
    public float getPointSuited(List<int> cards)
    {
        // 2 when the first two cards share a suit index, else 0.
        float point = 0;

        if (cards.Count >= 2 && PK.getPokerType(cards[0]) == PK.getPokerType(cards[1]))
        {
            point = 2;
        }

        return point;
    }

    /// <summary>
    /// diem bai cach nhau
    /// </summary>
    /// <returns></returns>
    public float getPointBettwenTwoCard(List<int> cards)
    {
        // Scores the distance between the first two ranks as 1 - gap, with the gap capped at 5.
        // Ranks 3 and 9 give -4, adjacent ranks 0, a pair +1.
        float point = 0;

        if (cards.Count >= 2)
        {
            List<int> listSortedCard = cards.OrderBy(x => x).ToList();
            int gap = Mathf.Abs(PK.getPokerName(cards[0]) - PK.getPokerName(cards[1]));
            if (gap > 5)
            {
                gap = 5;
            }
            point = -1 * (gap - 1);
        }

        return point;
    }
}
