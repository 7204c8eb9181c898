/*
 * Shows a poker table on screen by linking each player ID to a seat hub and passing deal, turn,
 * community-card, pot and finish events to those hubs. The finish path is a chain of coroutines.
 * It shows each winner in turn, clears the table, handles players who have run out of money, shows
 * an interstitial ad and asks PokerTable to start the next hand. The 52 card sprites are loaded on
 * Awake, keyed by card number, for lookup through getCardById.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class PokerManager : MonoSingleton<PokerManager>
{

    public PKCommunityCard cardCommunity;
    public List<PKHub> hubs;
    public PKPots pots;
    /// <summary>
    /// Maps PKPlayer.id to the hub seat that shows that player; key 0 is expected to be the main
    /// player's PKMainHub.
    /// </summary>
    public Dictionary<int, PKHub> players;
    public GameObject panelWin;
    /// <summary>
    /// Card sprites keyed 0 to 51; a card whose sprite failed to load has no entry.
    /// </summary>
    private Dictionary<int, Sprite> spriteCards;
    public GameObject chip;

    void Awake()
    {
        StartCoroutine(OnLoadCard());
    }

    public void start()
    {
        AdManager.Instance.ShowInterstitial();
    }

    /// <summary>
    /// Hubs are assigned by list position here. A duplicate ID is skipped, but its index is still
    /// used, so that hub stays empty.
    /// </summary>
    public void OnJoinTable(List<PKPlayer> player)
    {
        players = new Dictionary<int, PKHub>();
        for (int i = 0; i < player.Count; i++)
        {
            if (!players.ContainsKey(player[i].id))
            {
                players.Add(player[i].id, hubs[i]);
                hubs[i].OnJoinTable(player[i]);
            }
        }
    }

    /// <summary>
    /// The hub index equals player.id, so every ID must be a valid index into hubs. PokerTable
    /// gives out seat IDs 0 to 5.
    /// </summary>
    public void OnJoinTable(PKPlayer player)
    {
        if (players == null)
            players = new Dictionary<int, PKHub>();
        if (!players.ContainsKey(player.id))
        {
            players.Add(player.id, hubs[player.id]);
            hubs[player.id].OnJoinTable(player);
        }
    }


    public void DealtCard()
    {
        cardCommunity.Clear();
        foreach (PKHub pkHub in players.Values)
        {
            // Each hub is reset with the game's current data for the user it shows.
            pkHub.OnStartGame(PokerGame.Instance.getPKPlayerById(pkHub.userId));
        }

        StartCoroutine(OnWaitingDealtCard());
    }

    public void OnTurn(PKPlayer player, float time)
    {
        if (players.ContainsKey(player.id))
        {
            players[player.id].OnTurn(player, time);
        }
    }

    public void OnEndTurn(PKPlayer player, long addBet)
    {
        if (players.ContainsKey(player.id))
        {
            players[player.id].OnEndTurn(player, addBet);
        }
    }

    public void OnOpenCommunityCard(List<int> cards)
    {
        cardCommunity.OnOpenCard(cards);
        StartCoroutine(OnFinishCommunity());
    }

    /// <summary>
    /// Waits one second for the cards to be revealed, then updates the main player's hand type. Bet
    /// displays are cleared for all players; status is kept for players who folded or went all-in,
    /// so those labels stay visible.
    /// </summary>
    IEnumerator OnFinishCommunity()
    {
        yield return new WaitForSeconds(1f);
        GetCardTypeMainHub();
        foreach (PKPlayer player in PokerGame.Instance.getPlayers())
        {
            if (players.ContainsKey(player.id))
            {
                var pkHub = players[player.id];
                if (player.betType != PKPlayer.PKBetType.FOLD &&
                    player.betType != PKPlayer.PKBetType.ALLIN)
                {
                    pkHub.status.Clear();
                }
                pkHub.bet.Clear();

            }
        }
    }
    
    public void OnPots(List<PKPot> pots)
    {
        this.pots.CreatPots(pots);
    }

    public void OnFinish(List<PKPot> pots, List<PKPlayer> players)
    {
        StartCoroutine(OnWaitingFinish(pots, players));
    }

    /// <summary>
    /// Timing: wait to the end of the frame, show every player's result, wait one second, then show
    /// the winners one by one, three seconds each. Before the next winner is shown, the previous
    /// winner's info and highlight are cleared. Example: two winners take about seven seconds
    /// before the table is cleared.
    /// </summary>
    IEnumerator OnWaitingFinish(List<PKPot> pots, List<PKPlayer> players)
    {
        yield return new WaitForEndOfFrame();

        foreach (PKPlayer player in players)
        {
            if (this.players.ContainsKey(player.id))
            {
                this.players[player.id].OnFinish(player);
            }
        }

        yield return new WaitForSeconds(1f);

        panelWin.SetActive(true);
        PKHub tempHub = null;
        foreach (PKPlayer player in players)
        {           
            if(this.players.ContainsKey(player.id) && player.winMoney > 0)
            {
                if(tempHub != null)
                {
                    tempHub.info.Clear();
                    if (tempHub.result != null)
                        tempHub.result.OnClearWin();
                }
                cardCommunity.OnHighLight(player.bestCardHands);
                this.players[player.id].OnWin(player.winMoney);

                // Chips fly from the pot to the winner's info panel.
                StartCoroutine(OnChip(this.pots.transform, this.players[player.id].info.transform));
                tempHub = this.players[player.id];
                yield return new WaitForSeconds(3f);
            }
        }
        StartCoroutine(OnWaitingClearTable(players));
    }

    /// <summary>
    /// The parameter named chip is the start point; this.chip is the prefab. Six chips are taken
    /// from the "Chip" pool 0.1 s apart, and each moves for 0.4 s and goes back to the pool when it
    /// arrives.
    /// </summary>
    IEnumerator OnChip(Transform chip, Transform target)
    {
        for (int i = 0; i < 6; i++)
        {
            var pool = PathologicalGames.PoolManager.Pools["Chip"];
            var tempChip = pool.Spawn(this.chip, chip.transform.position, Quaternion.identity);
            tempChip.transform.DOMove(target.position, 0.4f).OnComplete(() =>
            {
                pool.Despawn(tempChip);
            });
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Three seconds after the winners are shown, the table is cleared. After two more seconds,
    /// players are seated or removed, an ad is shown and the next hand is started.
    /// </summary>
    IEnumerator OnWaitingClearTable(List<PKPlayer> players)
    {
        yield return new WaitForSeconds(3f);

        panelWin.SetActive(false);
        foreach (PKHub pkHub in this.players.Values)
        {
            pkHub.OnClear();
        }

        cardCommunity.Clear();
        pots.Clear();

        yield return new WaitForSeconds(2f);
        OnStandPlayer(players);
        AdManager.Instance.ShowInterstitial();


        PokerTable.Instance.StartGame();
    }

    /// <summary>
    /// Loops over a copy so players can be removed from the game's list during the loop. Bots with
    /// no money leave. The main player buys in again from the profile money if there is any, and
    /// otherwise leaves with a message.
    /// </summary>
    void OnStandPlayer(List<PKPlayer> players)
    {
        List<PKPlayer> temp = new List<PKPlayer>(players);

        foreach (PKPlayer player in temp)
        {
            if (player.money <= 0)
            {
                if (player != PokerGame.Instance.getMainPlayer())
                {
                    PokerGame.Instance.getPlayers().Remove(player);
                    if (this.players.ContainsKey(player.id))
                    {
                        this.players[player.id].OnLeaveTable(player);
                        this.players.Remove(player.id);
                    }
                }
                else
                {
                    if (UserProfile.Instance.getMoney() > 0)
                    {
                        // Example: a buy-in of 1000 with 600 in the profile buys in for 600 and
                        // leaves the profile at 0.
                        if (UserProfile.Instance.getMoney() >= UserProfile.Instance.moneyBuyin)
                        {
                            PokerGame.Instance.OnBuyin(player, UserProfile.Instance.moneyBuyin);
                            GameManager.Instance.ShowNotification("Auto Buyin " + UserProfile.Instance.moneyBuyin);
                            UserProfile.Instance.addMoney(-UserProfile.Instance.moneyBuyin);
                            // Assumes the main player still has a hub, because this lookup is not
                            // checked.
                            this.players[player.id].info.ParseMoney(UserProfile.Instance.moneyBuyin);
                        }
                        else
                        {
                            long buyin = UserProfile.Instance.getMoney();
                            PokerGame.Instance.OnBuyin(player, buyin);
                            GameManager.Instance.ShowNotification("Auto Buyin " + buyin);
                            UserProfile.Instance.addMoney(-buyin);
                            this.players[player.id].info.ParseMoney(buyin);
                        }
                    }
                    else
                    {
                        PokerGame.Instance.getPlayers().Remove(player);
                        if (this.players.ContainsKey(player.id))
                        {
                            this.players[player.id].OnLeaveTable(player);
                            this.players.Remove(player.id);
                        }
                        GameManager.Instance.ShowMessageBox("Not enough money!");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hub 0 is cast to PKMainHub, and the first entry in the game's player list is taken as the
    /// main player. Both must refer to the same player.
    /// </summary>
    void GetCardTypeMainHub()
    {
        if (players.ContainsKey(0))
        {
            PKMainHub mainHub = (PKMainHub)players[0];

            PKPlayer mainPlayer = PokerGame.Instance.getPlayers()[0];
            List<int> tableCards = PokerGame.Instance.getCommunityCards();
            List<int> ownHoleCards = mainPlayer.hand;
            List<int> combinedCards = new List<int>(ownHoleCards);
            combinedCards.AddRange(tableCards);

            int[] allCards = new int[combinedCards.Count];
            for (int i = 0; i < allCards.Length; i++)
            {
                allCards[i] = combinedCards[i];
            }

            // At most five cards are taken. Example: before the flop 2 cards make an array of 2,
            // and after the flop 5 cards make an array of 5.
            int[] bestCards = new int[allCards.Length < 5 ? allCards.Length : 5];

            PK.PokerType pokerType = PK.giveMeMyBestCards(bestCards, allCards);

            mainHub.FlipCardTypeMainHub(pokerType);
        }
    }

    /// <summary>
    /// Deals in two passes of one card to each hub, 0.1 s apart; five hubs take 10 steps, about one
    /// second. The hand type is then shown and the game's counting flag is set.
    /// </summary>
    IEnumerator OnWaitingDealtCard()
    {
        for (int i = 0; i < 2; i++)
        {
            foreach (PKHub hub in players.Values)
            {
                hub.OnDealtCard();
                yield return new WaitForSeconds(0.1f);
            }
        }
        GetCardTypeMainHub();
        PokerGame.Instance.isCounting = true;
    }

    IEnumerator OnLoadCard()
    {
        spriteCards = new Dictionary<int, Sprite>();
        for (int i = 0; i < 52; i++)
        {
            Sprite temp = Resources.Load<Sprite>("Cards/" + ConvertCardID(i));
            if (temp != null)
            {
                if (!spriteCards.ContainsKey(i))
                    spriteCards.Add(i, temp);
            }

        }
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Builds the sprite name "value_suit" from the card number. Example: 0 gives "1_0", 13 gives
    /// "4_1" and 51 gives "13_3".
    /// </summary>
    string ConvertCardID(int cardId)
    {
        int suit = cardId % 4;
        int value = cardId / 4 + 1;
        string track = value.ToString() + "_" + suit;

        return track;
    }

    public Sprite getCardById(int id)
    {
        if (spriteCards.ContainsKey(id))
            return spriteCards[id];

        return null;
    }
}
