/*
 * Player holds a seat's profile and money, and PKPlayer adds per-hand betting state.
 * chipBetInRound counts chips put in during the current betting round and chipBetInMatch counts
 * them across the hand. bet checks one action and moves chips from money into both counters.
 * newGame resets the hand, onNewRound clears only the round counter, and setSB or setBB post a
 * blind by overwriting the counters, so they belong right after newGame.
 */
using System.Collections.Generic;
using UnityEngine;


public class Player
{
    public int id;
    public string nickname;
    public string avartar;
    public bool isPlaying;
    public List<PKCard> cards;
    public long money;
    public long moneyBeforeMatch;
    public long winMoney;
    public int position;
    public int rank;
    public float time;

    public Player()
    {
    }
    public Player(int id, string nickname, string avartar, bool isPlaying)
    {
        this.id = id;
        this.nickname = nickname;
        this.avartar = avartar;
        this.isPlaying = isPlaying;
    }
}


public class PKPlayer : Player
{
    public enum PKBetType
    {
        NONE,
        CHECK,
        CALL,
        RAISE,
        ALLIN,
        FOLD,
        FORCE_FOLD,
        ERROR = -1
    }

    public enum PKRole
    {
        PLAYER,
        DEALER,
        SMALL_BLIND,
        BIG_BLIND,
        DEALDER_BIGBLIND
    }
    public PKRole status;
    public long chipBetInMatch;
    public long chipBetInRound;
    public PKBetType lastBetType;
    public PKBetType betType;
    /// <summary>
    /// Holds a PK.PokerType as an int, starting at ERROR.
    /// </summary>
    public int cardType;
    /// <summary>
    /// Only newGame creates this list; the constructor leaves it null.
    /// </summary>
    public List<int> hand;
    public List<int> bestCardHands = new List<int>(); //best hande card
    public PKPlayer(int id, string nickname, string avartar, bool isPlaying, long money, int position)
    {
        this.id = id;
        this.nickname = nickname;
        this.avartar = avartar;
        this.isPlaying = isPlaying;
        this.money = money;
        this.position = position;
        rank = -1;
        this.status = PKRole.PLAYER;
        this.chipBetInMatch = 0;
        this.chipBetInRound = 0;
        this.moneyBeforeMatch = this.money;
        this.cardType = (int)PK.PokerType.ERROR;
        this.cards = new List<PKCard>();
        this.betType = PKBetType.NONE;
        this.bestCardHands = new List<int>();
        lastBetType = this.betType;
    }

    public void start()
    {

    }

    /// <summary>
    /// Handles one action and returns its type. The player's round total after this call is
    /// measured against previousBet: equal is a call, and above it is a raise when the total is at
    /// least previousBet + raiseRange. maxBet caps the chips added, applied after money does.
    /// Negative folds and zero checks, neither moving chips. NONE means the amount was rejected and
    /// nothing was deducted. Every path copies the result into lastBetType.
    /// </summary>
    public PKBetType bet(long raiseRange, long maxBet, long previousBet, long newBetMoney)
    {
        if (newBetMoney < 0)
        {
            this.betType = PKBetType.FOLD;
            lastBetType = betType;
            return PKBetType.FOLD;
        }
        else if (newBetMoney == 0)
        {
            this.betType = PKBetType.CHECK;
            lastBetType = betType;
            return PKBetType.CHECK;
        }
        else
        {
            if (newBetMoney > money)
            {
                newBetMoney = money;
            }

            if (newBetMoney > maxBet)
            {
                newBetMoney = maxBet;
            }

            // With previousBet 100 and chipBetInRound 20, newBetMoney 80 calls and leaves
            // chipBetInRound at 100. Using the last chip makes it ALLIN instead.
            if (newBetMoney + chipBetInRound == previousBet)
            {
                money -= newBetMoney;
                chipBetInMatch += newBetMoney;
                chipBetInRound += newBetMoney;
                if (money == 0)
                {
                    betType = PKBetType.ALLIN;
                }
                else
                {
                    betType = PKBetType.CALL;
                }
                lastBetType = betType;
                return betType;
            }
            else if(newBetMoney + chipBetInRound > previousBet)
            {
                // A total short of the minimum raise is accepted only as an all-in or when it
                // equals maxBet. With previousBet 100 and raiseRange 100, a total of 150 is
                // rejected and 200 is a raise.
                if(newBetMoney + chipBetInRound < previousBet + raiseRange)
                {
                    if(newBetMoney ==  money)
                    {
                        money -= newBetMoney;
                        chipBetInMatch += newBetMoney;
                        chipBetInRound += newBetMoney;
                        betType = PKBetType.ALLIN;
                        lastBetType = betType;
                        return PKBetType.ALLIN;
                    }
                    if (newBetMoney + chipBetInRound == maxBet)
                    {
                        money -= newBetMoney;
                        chipBetInMatch += newBetMoney;
                        chipBetInRound += newBetMoney;
                        betType = PKBetType.RAISE;
                        lastBetType = betType;
                        return PKBetType.RAISE;
                    }
                    this.betType = PKBetType.NONE;
                    lastBetType = betType;
                    return PKBetType.NONE;
                }
                if(newBetMoney > maxBet)
                {
                    newBetMoney = maxBet;
                }
                if(newBetMoney == money)
                {
                    betType = PKBetType.ALLIN;
                }
                else
                {
                    betType = PKBetType.RAISE;
                }
                money -= newBetMoney;
                chipBetInMatch += newBetMoney;
                chipBetInRound += newBetMoney;
                lastBetType = betType;
                return betType;
            }
            else
            {
                // Below previousBet only an all-in, short of the call, is allowed.
                if(newBetMoney == money)
                {
                    money -= newBetMoney;
                    chipBetInMatch += newBetMoney;
                    chipBetInRound += newBetMoney;
                    betType = PKBetType.ALLIN;
                    lastBetType = betType;
                    return PKBetType.ALLIN;
                }
                this.betType = PKBetType.NONE;
                lastBetType = betType;
                return PKBetType.NONE;
            }
        }
    }



    /// <summary>
    /// Replaces the stack with the given amount instead of adding to it.
    /// </summary>
    public void addChip(long money)
    {
        this.money = money;
    }

    /// <summary>
    /// ALLIN and FOLD survive into the next round, and any other type returns to NONE.
    /// </summary>
    public void onNewRound()
    {
        this.chipBetInRound = 0;
        if (this.betType != PKBetType.ALLIN && this.betType != PKBetType.FOLD)
        {
            this.betType = PKBetType.NONE;
        }
    }
    /// <summary>
    /// Snapshots the current stack into moneyBeforeMatch before the new hand.
    /// </summary>
    public void newGame()
    {
        this.betType = PKBetType.NONE;
        moneyBeforeMatch = money;
        chipBetInMatch = 0;
        chipBetInRound = 0;
        status = PKRole.PLAYER;
        winMoney = 0;
        cardType = (int)PK.PokerType.ERROR;
        rank = -1;
        cards = new List<PKCard>();
        hand = new List<int>();
        lastBetType = betType;
    }

    /// <summary>
    /// The blind leaves money and replaces, rather than adds to, both counters. betType stays NONE.
    /// </summary>
    public void setSB(long minStake)
    {
        this.money -= minStake;
        chipBetInMatch = minStake;
        chipBetInRound = minStake;
        betType = PKBetType.NONE;
        lastBetType = betType;
    }

    public void setBB(long maxStake)
    {
        this.money -= maxStake;
        chipBetInMatch = maxStake;
        chipBetInRound = maxStake;
        betType = PKBetType.NONE;
        lastBetType = betType;
    }
}
