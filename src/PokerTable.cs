/*
 * Sets up a single-player table: stakes come from the profile's buy-in, and the main player and
 * bots are seated in free slots 0 to 5. After short delays it starts each hand, first filling some
 * empty seats with bots. Each start also moves play-match chest progress forward and deals the
 * cards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PokerTable : MonoSingleton<PokerTable>
{
   

    void Start()
    {
        // Example: a buy-in of 5000 gives a bet of 50, so ante and big blind are 5000, minimum and
        // current bet 10000 and maximum bet 50000.
        long ante = getBetMoney() * 100;
        long bigBlind = ante;
        long minBet = ante * 2;
        long maxBet = ante * 10;
        long currentBet = minBet;
        PokerGame.Instance.Init(ante, 10, bigBlind, minBet, maxBet, currentBet, 0);

        OnJoinRoom();
    }

    /// <summary>
    /// Divides the buy-in by a power of ten based on its size. Example: 250 gives 25 and 5000 gives
    /// 50. A value below 100 falls to the last branch and gives 0.
    /// </summary>
    int getBetMoney()
    {
        long money = UserProfile.Instance.moneyBuyin;

        int bet = 0;

        if (money >= 100 && money < 1000)
        {
            bet = (int)(money / 10);
        }
        else if (money >= 1000 && money < 10000)
        {
            bet = (int)(money / 100);
        }
        else if (money >= 10000 && money < 100000)
        {
            bet = (int)(money / 1000);
        }
        else if (money >= 100000 && money < 1000000)
        {
            bet = (int)(money / 10000);
        }
        else if (money >= 1000000 && money < 10000000)
        {
            bet = (int)(money / 100000);
        }
        else
            bet = (int)(money / 1000000);

        return bet;
    }

    public void OnJoinRoom()
    {
        // The ID 0 given here is replaced by OnJoinTable with the first free seat.
        PKPlayer player = new PKPlayer(0, UserProfile.Instance.getNickname(), UserProfile.Instance.GetAvatarUrl(), false, UserProfile.Instance.moneyBuyin, 1);
        List<AIInfo> ai = Helper.Instance.GetAIList(4);

        OnJoinTable(player);

        for (int i = 0; i < ai.Count; i++)
        {
            PKPlayer p = new PKPlayer(-1, ai[i].name, ai[i].avatarUrl, false, ai[i].money, -1);
            OnJoinTable(p);
        }

        StartCoroutine(WaitJoinTable());
    }

    IEnumerator WaitJoinTable()
    {
        yield return new WaitForSeconds(1f);
        StartGame();
    }

    public void StartGame()
    {
        StartCoroutine(OnCountingStart());
    }
    

    IEnumerator OnCountingStart()
    {
        yield return new WaitForSeconds(3f);
        // count is read before the bots are added; the start check below counts again after
        // topping up.
        int count = PokerGame.Instance.getPlayers().Count;
        if (count < 5)
        {
            // The upper bound is exclusive. Example: with 2 players, 0 to 2 bots are added; with 4
            // players, none are added.
            List<AIInfo> ai = Helper.Instance.GetAIList(UnityEngine.Random.Range(0, 5 - count));
            for (int i = 0; i < ai.Count; i++)
            {
                PKPlayer player = new PKPlayer(-1, ai[i].name, ai[i].avatarUrl , false, ai[i].money, -1);
                OnJoinTable(player);
            }
        }

        // A hand starts only with at least two seated players.
        if (PokerGame.Instance.getPlayers().Count > 1)
        {
            PokerGame.Instance.startGame();
            Chest.Instance.OnUpDatePlayMatch();
            PokerManager.Instance.DealtCard();
        }
    }

    public void OnJoinTable(PKPlayer player)
    {

        // Takes the first free seat; the player's ID is the seat index and the position is one
        // higher. If all six seats are taken, the player is not added.
        for (int i = 0; i <= 5; i++)
        {
            if (isPosition(i))
            {
                player.position = i + 1;
                player.id = i;
                PokerGame.Instance.AddPlayer(player);
                PokerManager.Instance.OnJoinTable(player);
                break;
            }
        }
    }

    /// <summary>
    /// A seat is free when no seated player has that ID.
    /// </summary>
    bool isPosition(int pos)
    {
        foreach (PKPlayer player in PokerGame.Instance.getPlayers())
        {
            if (player.id == pos)
                return false;
        }
        return true;
    }
}
