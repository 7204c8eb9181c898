/*
 * Runs one Texas hold'em table inside Unity, holding all per-hand state in fields that its methods
 * share. Init sets the table limits and must run before startGame, which rebuilds the deck, deals,
 * posts blinds and starts the first turn timer. Every action, from a caller or from Update's
 * timeout, enters setBetMoney, which applies it through onPlayerBet and then either hands the turn
 * to the next seat, closes the betting round with newCircle, or ends the hand. newCircle moves
 * each round's chips into main and side pots and deals community cards; onNormalFinishGame ranks
 * the hands and pays the pots. Turns, pots, cards and results are reported to
 * PokerManager.Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// A MonoBehaviour through its base class, since it uses StartCoroutine and a per-frame Update to
/// drive turn timers.
/// </summary>
public class PokerGame : MonoSingleton<PokerGame>
{
    /// <summary>
    /// Seat order for the hand: dealer rotation, next player and closing player all walk this list
    /// by index and wrap with modulo.
    /// </summary>
    protected List<PKPlayer> players;
    protected List<PKPlayer> lastRank;
    /// <summary>
    /// Cards left in the deck, as ints 0 to 51; cardString reads card / 4 as the rank and card % 4
    /// as the suit.
    /// </summary>
    protected List<int> cards;
    protected long betMoney;
    /// <summary>
    /// Seconds each turn lasts; OnCountDownForPlayer copies it into timeRemain at the start of
    /// every turn.
    /// </summary>
    protected int timeout;
    /// <summary>
    /// Set true only after startGame gets past its countdown call, and set false by endGame;
    /// setBetMoney and Update do nothing while it is false.
    /// </summary>
    public bool isPlaying;

    /// <summary>
    /// Pots built by newCircle, cleared at each startGame; a new side pot is appended whenever a
    /// slice has a different number of eligible players than the last pot.
    /// </summary>
    private List<PKPot> potList;

    /// <summary>
    /// dealerPos holds a seat number (player.position) and dealerIdx an index into players; with
    /// -1, the first hand's dealer is the first player whose seat is above -1.
    /// </summary>
    private int dealerPos = -1;
    private int dealerIdx = -1;
    /// <summary>
    /// The only player whose action setBetMoney accepts, except in the leaving case.
    /// </summary>
    private PKPlayer waitingForPlayer = null;
    /// <summary>
    /// The betting round closes once this player has acted, because isEndCircle is checked after
    /// each accepted bet.
    /// </summary>
    private PKPlayer endCirclePlayer = null;
    private int waitingForPlayerIndex = -1;
    /// <summary>
    /// Id of the player whose turn timer is running, or -1 before the first turn; Update acts on a
    /// timeout only while it matches waitingForPlayer.
    /// </summary>
    public int playerCurrent = -1;
    /// <summary>
    /// Board cards of the current hand, in deal order: three from the flop, then one each from the
    /// turn and the river.
    /// </summary>
    private List<int> communityCards;

    //parameter game
    private long minStake;
    private long maxStake;
    private long minChip;
    private long maxChip;
    private long defaultChip;

    private long minBet = 0;//số tiền cần bet tối thiểu để theo nếu có ai đó bet trước
    private long minRaise = 0;//số tiền tối thiểu phải dùng nếu muốn raise người trước, và cũng là số tiền tối thiểu muốn bet
    private long maxRaise = 0;//số tiền tối đa player này có thể bet: gs = tiền của thằng nhỏ thứ 2 trong group con của ván đấu, mặc định là tiền bắt đầu vào ván đấu.
    private long raiseDistance = 0;//Độ chênh lệch tối thiểu giữa các lần bet với nhau
    private long chipBetReach;//tổng số tiền bet tại vòng này
    private int numPlayingPlayer = 0;//số lượng player tham gia ván này, SERVER SERVER SERVER
    /// <summary>
    /// 0 before the flop; newCircle(true) raises it to 1 on the flop, 2 on the turn, 3 on the river
    /// and 4 once the river betting closes, which isFinishMatch treats as the end of the hand.
    /// </summary>
    private int roundIndex = 0;

    /// <summary>
    /// Seconds left in the current turn; -1 marks a timeout that was already handled, so Update
    /// fires its automatic action only once.
    /// </summary>
    public float timeRemain;
    /// <summary>
    /// Chips that the last accepted action added, set by onPlayerBet and reported through OnEndTurn
    /// when the next timer starts.
    /// </summary>
    private long addBet;
    /// <summary>
    /// False between a countDownForPlayer call and the end of its coroutine delay; Update counts
    /// down only while it is true.
    /// </summary>
    public bool isCounting = false;


    /// <summary>
    /// startGame posts minStake as the small blind and maxStake as the big blind. Resets everything
    /// tied to a hand and creates empty player, deck and ranking lists.
    /// </summary>
    public void Init(long betMoney, int timeout, long minStake, long maxStake, long minChip, long maxChip, long defaultChip)
    {
        this.betMoney = betMoney;
        this.minStake = minStake;
        this.maxStake = maxStake;
        this.minChip = minChip;
        this.maxChip = maxChip;
        this.defaultChip = defaultChip;

        this.communityCards = new List<int>();
        this.dealerPos = -1;
        this.dealerIdx = -1;
        this.potList = new List<PKPot>();
        this.waitingForPlayer = null;
        this.endCirclePlayer = null;

        this.minBet = 0;
        // Placeholder limits; startGame sets them again and updateThresholdMoneyBet recomputes
        // them for the first player to act.
        this.minRaise = maxStake;
        this.maxRaise = maxStake;
        this.raiseDistance = 0;
        this.chipBetReach = 0;
        this.numPlayingPlayer = 0;
        this.roundIndex = 0;

        this.timeout = timeout;
        this.isPlaying = false;
        this.players = new List<PKPlayer>();
        this.cards = new List<int>();
        this.lastRank = new List<PKPlayer>();

        // Builds one group for each index 0 to 9, so onNormalFinishGame can find a hand type's
        // group as groups[(int)type].
        for (int i = 0; i < 10; i++)
        {
            PKGroup group = new PKGroup(i);
            this.groups.Add(group);
        }
    }

    /// <summary>
    /// Showdown rankings: players filed by hand type value and sorted inside each group, then
    /// checked against each pot in list order.
    /// </summary>
    List<PKGroup> groups = new List<PKGroup>();

    /// <summary>
    /// Returns the live list, not a copy, so a caller sees later cards as they are dealt.
    /// </summary>
    public List<int> getCommunityCards()
    {
        return communityCards;
    }

    public PKPlayer getWaitingForPlayer()
    {
        return waitingForPlayer;
    }

    /// <summary>
    /// Returns the whole-second timeout as a float for display timers.
    /// </summary>
    public float getTimeOut()
    {
        return timeout;
    }

    public List<PKPot> getPotList()
    {
        return potList;
    }


    /// <summary>
    /// Editor context-menu helper. It sets a 30-second timeout and blinds of 10 and 100, seats two
    /// players with 100000 and 200000 chips, and starts a hand.
    /// </summary>
    [ContextMenu("start game")]
    void testStartGame()
    {
        Init(10,30,10,100, 500, 1000, 500);

        PKPlayer player1 = new PKPlayer(1, "test player A", string.Empty, true, 100000,0);
        players.Add(player1);
        PKPlayer player2 = new PKPlayer(2, "test player B", string.Empty, true, 200000,0);
        players.Add(player2);

        startGame();
    }

    /// <summary>
    /// Starts a hand: reset the deck, pots and groups, deal two cards each, post blinds, then give
    /// the turn to the seat after the big blind. Any exception is logged, and a failure leaves
    /// isPlaying false.
    /// </summary>
    public void startGame()
    {
        try
        {
            // Clears the previous hand's board and deck before anything is dealt; a failure later
            // in the try block leaves them partly rebuilt.
            communityCards.Clear();
            cards.Clear();
            // Empties each hand-type group so last hand's rankings cannot win this hand's pots.
            foreach (var item in groups)
            {
                item.onNewGame();
            }
            potList.Clear();

            // Refills the full ordered deck; getACard picks a random index on each draw, so no
            // separate shuffle step is needed.
            for (int i = 0; i < 52; i++)
            {
                cards.Add(i);
            }

            // Must follow the deck rebuild: each player is reset with newGame and then drawn two
            // cards.
            setCardNormal();

            int sbPos = 0;
            int bbPos = 0;

            minBet = maxStake; //chinh la big blind
            minRaise = maxStake;
            maxRaise = maxStake;
            // Worked example with blinds 10/100: chipBetReach 100 and raiseDistance 100 give a
            // minimum raise to 200, unless the second-largest stack caps it lower.
            raiseDistance = maxStake;
            chipBetReach = maxStake;
            roundIndex = 0;

            List<PKPlayer> roles = updatePlayerRole();
            // Blinds are posted only when updatePlayerRole returns two roles, which needs at least
            // two players. With fewer, waitingForPlayer stays unset and the countdown below throws
            // into the catch.
            if (roles.Count == 2)
            {
                Debug.Log("SB: " + roles[0].nickname);
                Debug.Log("BB: " + roles[1].nickname);
                bbPos = roles[1].position;
                sbPos = roles[0].position;
                roles[0].setSB(minStake);
                roles[1].setBB(maxStake);
                // Setting waitingForPlayer to the big blind first makes getNext start from that
                // seat. The first actor is therefore the next active seat after the big blind;
                // with two players, that is the small blind, because the dealer holds the big
                // blind.
                waitingForPlayer = roles[1];
                waitingForPlayer = getNext();
                Debug.Log("Lượt đi thuộc về: " + waitingForPlayer.nickname);
                playerCurrent = waitingForPlayer.id;
                // With the big blind closing preflop, it still acts once after the others only
                // call.
                endCirclePlayer = roles[1];
                Debug.Log("Thằng kết thúc lượt này là: " + endCirclePlayer.nickname);
            }
            // Must run after the roles block because it reads waitingForPlayer's money and round
            // chips.
            updateThresholdMoneyBet();
            // Counts every seated player; onPlayerBet decrements it on each fold and ends the hand
            // when it reaches 1.
            numPlayingPlayer = players.Count;

            // Delays the first turn by 0.2 seconds per player, for example 0.4 s for two players,
            // before the timer starts.
            countDownForPlayer(waitingForPlayer, players.Count * 0.1f * 2);
            isPlaying = true;
        }
        catch (Exception e)
        {
            Debug.LogError("startGame " + e);
        }
        finally
        {

        }
    }

    /// <summary>
    /// Filled in by onPlayerBet: isNewBetReach when the action lifted chipBetReach, isFinish when
    /// only one player is left.
    /// </summary>
    public class PKGameBetResult
    {
        //0: case bet normal
        //1: ai đó bet hơn người bet trước đó
        public bool isNewBetReach;

        //true là kết thúc game
        public bool isFinish;
        public PKGameBetResult()
        {
            isNewBetReach = false;
            isFinish = false;
        }
    }

    /// <summary>
    /// Applies one action through turnPlayer.bet and then updates table state. It returns null when
    /// bet reports ERROR, before any field here changes; otherwise it returns the result object it
    /// was given, after filling it in.
    /// </summary>
    protected PKGameBetResult onPlayerBet(PKPlayer turnPlayer, long newBetMoney, int type, PKGameBetResult result, bool isLeavingCase)
    {
        //bet money della này có thể là tiền raise thêm
        long chipBetMatch_old = turnPlayer.chipBetInRound; //tổng số chip đã bet so với nhà cái, dùng để tính tiền chip bet thêm

        // Passes the current minimum raise step, the raise cap and the level to match; bet updates
        // the player's chips and betType.
        var betResult = turnPlayer.bet(raiseDistance, maxRaise, chipBetReach, newBetMoney);
        if (betResult == PKPlayer.PKBetType.ERROR)
            return null;

        long chipbetMatch_new = turnPlayer.chipBetInRound; //tổng số chip đã bet so với nhà cái, dùng để tính tiền chip bet thêm
        // For example, a player with 20 in the round who calls up to 100 gives addBet 80.
        addBet = chipbetMatch_new - chipBetMatch_old; //tiền sau khi bet thêm vào hoặc fold



        Debug.Log(turnPlayer.nickname + " thêm vào " + addBet + " chip,  actionCode: " + turnPlayer.betType + ", tổng tiền bet của nó tại vòng này là: " + turnPlayer.chipBetInRound + ", tổng tiền bet của ván này là: "+turnPlayer.chipBetInMatch + ", số tiền còn lại: " + turnPlayer.money);

        // A folded player is taken out of every pot built in earlier rounds, so they cannot win
        // them at showdown.
        if (turnPlayer.betType == PKPlayer.PKBetType.FOLD) //nếu fold
        {
            numPlayingPlayer--;
            Debug.Log("số lượng người tham gia ván này còn: " + numPlayingPlayer);
            foreach (var pot in potList)
            {
                pot.removePlayer(turnPlayer);
            }
        }

        // Early win: newCircle(false) sweeps this round's chips into pots without dealing cards or
        // sending OnPots, and the payout below uses each player's chipBetInMatch instead of the
        // pots.
        if (numPlayingPlayer == 1)//gọi kết thúc game
        {
            //Tạo ra pot
            newCircle(false);

            //kết thúc
            result.isFinish = true;

            // Worked example: A folds after putting in 30 over the hand, and B has 100 in: money
            // is 30, B's winMoney is 30 and B's money grows by 130.
            long money = 0;
            PKPlayer winner = null;
            foreach (var player in players)
            {
                // money adds up what the folded players put in; the winner also gets back their own.
                if (player.betType == PKPlayer.PKBetType.FOLD)
                {
                    money += player.chipBetInMatch;
                    Debug.Log(player.nickname + " thua mất: " + player.chipBetInMatch + " quy đổi " + player.chipBetInMatch.ToString());
                    PokerManager.Instance.OnEndTurn(player, 0);
                }
                else
                {
                    winner = player;
                }
            }

            if (winner != null)
            {
                Debug.Log(winner.nickname + " thắng sớm được: " + money + " quy đổi " + money.ToString());
                winner.winMoney = money;
                winner.money += money + winner.chipBetInMatch;
                // No hand is evaluated in an early win, so cardType is set to ERROR.
                winner.cardType = (int)PK.PokerType.ERROR;
            }

            PokerManager.Instance.OnFinish(potList, players);
        }
        else if (turnPlayer.chipBetInRound > chipBetReach) //nếu mức bet lớn hơn mức bet hiện tại
        {
            // The action raised the level to match, so the closing player has to move.
            result.isNewBetReach = true;

            //calculate raise distance
            long newBetDistance = turnPlayer.chipBetInRound - chipBetReach; //tiền chip bet lúc này trừ đi số tiền mốc bet
            // Keeps the largest raise step seen in this round: with a level of 100, a raise to 300
            // makes the step 200, so the next raise must reach at least 500.
            if (newBetDistance > raiseDistance)
            {
                raiseDistance = newBetDistance;
            }

            //tìm kiếm xem đâu là endCirclePlayer mới
            int citeIndex = players.IndexOf(turnPlayer);
            // Walks backward from the raiser to the nearest seat that is neither folded nor
            // all-in, so every other active player acts once more before the round closes. If no
            // such seat exists, endCirclePlayer stays null.
            int final = (citeIndex + players.Count - 1) % players.Count;
            endCirclePlayer = null;
            chipBetReach = turnPlayer.chipBetInRound;

            while (final != citeIndex)
            {
                PKPlayer player = players[final];
                if (player.betType != PKPlayer.PKBetType.FOLD && player.betType != PKPlayer.PKBetType.ALLIN)
                {
                    endCirclePlayer = player;
                    break;
                }

                final = (final + players.Count - 1) % players.Count;
            }

            if (endCirclePlayer != null)
            {
                Debug.Log("thằng bet cuối cùng của lượt này là: " + endCirclePlayer.nickname);
            }
            else
            {
                Debug.Log("không thể tìm ra thằng bet cuối cùng của ván này, LỖI");
            }
        }
        return result;
    }

    /// <summary>
    /// Closes a betting round and rebuilds the pots from each player's chipBetInRound. With normal
    /// true it also advances roundIndex and deals: three cards on round 1, one on rounds 2 and 3,
    /// and none on round 4, though OnOpenCommunityCard is still called then with an empty list.
    /// </summary>
    private void newCircle(bool normal)
    {
        Debug.Log(normal ? "---- Bắt đầu lượt mới, ván đấu bình thường" : "---- Bắt đầu lượt mới, ván đấu kết thúc sớm");

        // Starts the next round with no level to match and the raise step back at the big blind.
        chipBetReach = 0;
        raiseDistance = maxStake;

        if (normal)
        {
            roundIndex++;

            if (roundIndex == 1) //open
            {
                List<int> openFlop = new List<int>(3);
                for (int i = 0; i < 3; i++)
                {
                    int card = getACard();
                    openFlop.Add(card);
                    communityCards.Add(card);
                }
                PokerManager.Instance.OnOpenCommunityCard(openFlop);
            }
            else
            {
                List<int> openNext = new List<int>();
                if (roundIndex > 1 && roundIndex < 4)
                {
                    int card = getACard();
                    openNext.Add(card);
                    communityCards.Add(card);
                }
                PokerManager.Instance.OnOpenCommunityCard(openNext);
            }
        }
        printCommunityCard(communityCards);

        // Each pass takes the smallest positive contribution among non-folded players from
        // everyone. Example: A 100, B 50 all-in, C 100 gives a pot of 150 for A, B and C, then a
        // pot of 100 for A and C; the pass after that finds no chips, and the loop stops.
        long maxMoney = 0;
        long minMoney = long.MaxValue;

        //thằng nào bet thấp nhất trong pot này mượn tiền của cung để tạo pot này
        List<long> potMoneyLoop = new List<long>();

        long maxSizePot = 0;

        do
        {
            maxMoney = 0;
            minMoney = long.MaxValue;
            foreach (var player in players)
            {
                if (player.chipBetInRound > maxMoney) maxMoney = player.chipBetInRound;

                // Folded players do not set the slice size, but their chips are still taken up to
                // that size in the loop below.
                if (player.betType != PKPlayer.PKBetType.FOLD && player.chipBetInRound < minMoney && player.chipBetInRound > 0)
                {
                    minMoney = player.chipBetInRound;
                }
            }

            // Only folded players still have chips left: the largest amount becomes the slice, so
            // a single pass sweeps all of it.
            if (minMoney == long.MaxValue && maxMoney > 0)
            {
                minMoney = maxMoney;
            }

            // A fresh pot per slice; it is kept only when it is added to potList or merged into
            // the last pot.
            PKPot pot = new PKPot();
            long potMoney = pot.getMoney();

            foreach (var player in players)
            {
                long chip = player.chipBetInRound;
                if (chip > 0)
                {
                    // A folded player who put in less than minMoney gives only what they put in
                    // and drops to 0, so they are skipped in later passes.
                    long tackChip = Math.Min(chip, minMoney);
                    chip = chip - tackChip;

                    player.chipBetInRound = chip;
                    potMoney += tackChip;

                    if (player.betType != PKPlayer.PKBetType.FOLD)
                    {
                        pot.getUserInPots().Add(player);
                    }
                }
            }

            if (potMoney > 0)
            {
                pot.setMoney(potMoney);

                // A slice with one eligible player is chips nobody else matched. In a normal round
                // they go back to that player; when the hand is ending early they stay in a pot.
                // Either way, setting minMoney to long.MaxValue ends the loop after this pass.
                if (pot.getUserInPots().Count == 1)
                {
                    if (normal)//normal game
                    {
                        //có một thằng bet, cho nó ăn
                        pot.getUserInPots()[0].money = pot.getUserInPots()[0].money + pot.getMoney();
                        // Any of that player's chips still left in the round are dropped along
                        // with the refund, since the loop stops here.
                        pot.getUserInPots()[0].chipBetInRound = 0;
                    }
                    else //end game
                    {
                        // Same placement rule as the multi-player branch below: merge into the
                        // last pot when the eligible counts match, otherwise append.
                        if (potList.Count == 0)
                        {
                            potList.Add(pot);
                            potMoneyLoop.Add(pot.getMoney());
                        }
                        else
                        {
                            PKPot potTemp = potList[potList.Count - 1]; //-1 vì c# start count by 0
                            if (potTemp.getUserInPots().Count == pot.getUserInPots().Count)
                            {
                                potTemp.setMoney(potTemp.getMoney() + pot.getMoney());
                                maxSizePot += pot.getMoney();
                            }
                            else
                            {
                                potList.Add(pot);
                                potMoneyLoop.Add(pot.getMoney());
                            }

                        }

                    }
                    minMoney = long.MaxValue;
                }
                else
                {
                    if (potList.Count == 0)
                    {
                        potList.Add(pot);
                        potMoneyLoop.Add(pot.getMoney());
                    }
                    else
                    {
                        PKPot potTemp = potList[potList.Count - 1]; //-1 vì c# start count by 0
                        // Slices with the same number of eligible players are added to the last
                        // pot instead of opening a new side pot.
                        if (potTemp.getUserInPots().Count == pot.getUserInPots().Count)
                        {
                            potTemp.setMoney(potTemp.getMoney() + pot.getMoney());
                            maxSizePot += pot.getMoney();
                        }
                        else
                        {
                            potList.Add(pot);
                            potMoneyLoop.Add(pot.getMoney());
                        }
                    }
                }
            }
        } while (minMoney != long.MaxValue);

        // Early endings report the pots through OnFinish instead of OnPots.
        if (normal)
        {
            PokerManager.Instance.OnPots(potList);
        }

        // Runs after every chipBetInRound has been taken into the pots above.
        OnNewRound();
    }

    /// <summary>
    /// Calls onNewRound on every player, including folded and all-in ones, at the close of each
    /// betting round.
    /// </summary>
    private void OnNewRound()
    {
        foreach (var player in players)
        {
            player.onNewRound();
        }
    }

    /// <param name="isLeavingCase">nếu là trường hợp đặc biệt, khi thoát ngang qua lượt mình thì sẽ tiến hành thêm một cược nào đó</param>
    public void setBetMoney(int playerID, long newBetMoney, int type, bool isLeavingCase = false)
    {
        // Entry point for every action. It is accepted only while a hand is playing, and only from
        // waitingForPlayer unless it is a leaving case, which acts for any seated player out of
        // turn. Any exception, for example with no waiting player set, is logged and swallowed.
        try
        {
            if (isPlaying)
            {
                if (waitingForPlayer.id.Equals(playerID) || isLeavingCase)
                {
                    PKGameBetResult result = new PKGameBetResult();

                    PKPlayer currentPlayer = null;
                    //nếu chính lượt mình là kẻ hành động
                    if (isLeavingCase)
                    {
                        // A leaving player is looked up by id; an unknown id is ignored without
                        // any effect.
                        currentPlayer = getPKPlayerById(playerID);
                        if (currentPlayer == null)
                        {
                            return;
                        }
                    }
                    else
                    {
                        //lần này đến lượt player hiện tại phải bet tối thiểu số tiền bằng minBet
                        currentPlayer = waitingForPlayer;
                    }

                    // Flips to false after the first accepted bet. Because a rejected first action
                    // leaves it true, a rejected action starts no new timer, and the current turn
                    // keeps running.
                    bool isNormalCase = true;
                    long tempMoney = newBetMoney;
                    int tempType = type;

                    // Every branch below sets currentPlayer to null, so the body runs once per
                    // call.
                    do
                    {
                        // A null result means bet reported ERROR and no table state changed.
                        PKGameBetResult temp = onPlayerBet(currentPlayer, tempMoney, tempType, result, isLeavingCase);

                        if (temp != null)
                        {
                            result = temp;

                            if (isNormalCase)
                            {
                                isNormalCase = false;
                            }


                            if (result.isFinish)
                            {
                                currentPlayer = null;
                                endGame();
                            }
                            else if (isEndCircle() && !isLeavingCase)
                            {
                                // The closing player has just acted: build the pots, deal the next
                                // street, then either settle the hand or open the next betting
                                // round.
                                newCircle(true);
                                // Settles when the river betting is closed or fewer than two
                                // players can still act; then the remaining board is dealt at
                                // showdown.
                                if (isFinishMatch())
                                {
                                    currentPlayer = null;
                                    onNormalFinishGame();
                                    Debug.Log("Trả về gói finish game");
                                    endGame();
                                }
                                else
                                {
                                    currentPlayer = null;
                                    //tìm chủ lượt mới
                                    int first = (dealerIdx + 1) % players.Count;
                                    // The first to act after the flop is the first active seat
                                    // after the dealer's index. The dealer itself is never picked,
                                    // since the walk stops at dealerIdx. For example, with four
                                    // players and dealerIdx 2, it checks 3, 0, then 1.
                                    while (first != dealerIdx)
                                    {
                                        PKPlayer player = players[first];
                                        first = (first + 1) % players.Count;

                                        if (player.betType == PKPlayer.PKBetType.ALLIN || player.betType == PKPlayer.PKBetType.FOLD)
                                        {
                                            continue;
                                        }
                                        currentPlayer = player;
                                        break;
                                    }

                                    // When no seat can act, no timer starts, and the hand waits
                                    // with no new turn.
                                    if (currentPlayer != null)
                                    {
                                        //tìm kiếm xem đâu là endCirclePlayer mới
                                        int citeIndex = players.IndexOf(currentPlayer);
                                        // The new closing player is the nearest active seat before
                                        // the first actor.
                                        int final = (citeIndex + players.Count - 1) % players.Count;
                                        endCirclePlayer = null;

                                        while (final != citeIndex)
                                        {
                                            PKPlayer player = players[final];
                                            if (player.betType != PKPlayer.PKBetType.FOLD && player.betType != PKPlayer.PKBetType.ALLIN)
                                            {
                                                endCirclePlayer = player;
                                                break;
                                            }

                                            final = (final + players.Count - 1) % players.Count;
                                        }

                                        if (endCirclePlayer != null)
                                        {
                                            Debug.Log("thằng bet cuối cùng của lượt này là: " + endCirclePlayer.nickname);
                                        }
                                        else
                                        {
                                            Debug.Log("không thể tìm ra thằng bet cuối cùng của ván này, LỖI");
                                        }

                                        //sangm lượt mới, ai vẫn còn sống sẽ được tính giờ
                                        waitingForPlayer = currentPlayer;
                                        // Limits have to be recomputed for the new waiting player
                                        // before its turn is shown.
                                        updateThresholdMoneyBet();
                                        // A one-second delay before the first turn of a new round,
                                        // against no delay between turns inside a round.
                                        countDownForPlayer(waitingForPlayer, 1);
                                    }
                                    else
                                    {
                                        Debug.Log("Lượt mới nhưng không thể tìm ra thằng bet đầu tiên, check LỖI");
                                    }

                                    currentPlayer = null;
                                }
                            }
                            else //nếu có thằng bet lên, tìm thằng tiếp theo
                            {
                                // A leaving player acts out of turn, so waitingForPlayer and its
                                // timer are left as they are.
                                if (isLeavingCase)
                                {
                                    // The leaver was meant to close the round, so the closing seat
                                    // moves back to the nearest active seat before them.
                                    if (currentPlayer == endCirclePlayer)
                                    {
                                        Debug.Log(currentPlayer.nickname + " thoát ngang và cũng là thằng chốt lượt, trường hợp đặc biệt, tìm thằng chốt lượt mới");
                                        //tìm kiếm xem đâu là endCirclePlayer mới
                                        int citeIndex = players.IndexOf(currentPlayer);
                                        int final = (citeIndex + players.Count - 1) % players.Count;
                                        endCirclePlayer = null;

                                        while (final != citeIndex)
                                        {
                                            PKPlayer player = players[final];
                                            if (player.betType != PKPlayer.PKBetType.FOLD && player.betType != PKPlayer.PKBetType.ALLIN)
                                            {
                                                endCirclePlayer = player;
                                                break;
                                            }

                                            final = (final + players.Count - 1) % players.Count;
                                        }

                                        if (endCirclePlayer != null)
                                        {
                                            Debug.Log("thằng bet cuối cùng của lượt này là: " + endCirclePlayer.nickname);
                                        }
                                        else
                                        {
                                            Debug.Log("không thể tìm ra thằng bet cuối cùng của ván này, LỖI");
                                        }
                                    }
                                    currentPlayer = null;
                                }
                                else
                                {
                                    // The next seat after the one who just acted that is neither
                                    // folded nor all-in; the limits are then recomputed for it.
                                    currentPlayer = getNext();
                                    if (currentPlayer == null)
                                    {
                                        Debug.Log("Không thể tìm ra thằng bet tiếp theo, check LỖI");
                                    }
                                    else
                                    {
                                        waitingForPlayer = currentPlayer;
                                        updateThresholdMoneyBet();
                                    }

                                    // countDownForPlayer first reports the end of the previous
                                    // timer holder's turn with addBet, then starts this player's
                                    // turn at once.
                                    waitingForPlayer = currentPlayer;
                                    countDownForPlayer(waitingForPlayer, 0);
                                    currentPlayer = null;
                                }
                            }
                        }
                        else
                        {
                            // Restarts the acting player's timer only after an earlier accepted
                            // action in this call.
                            if (!isNormalCase)
                            {
                                countDownForPlayer(currentPlayer, 0);
                            }
                            currentPlayer = null;
                        }
                    } while (currentPlayer != null);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("setBetMoney " + e);
        }
    }

    /// <summary>
    /// Showdown. It deals the rest of the board, evaluates each non-folded player's best five
    /// cards, and files them into groups by hand type. Pots are then paid from last, the side pots,
    /// to first: the first group in list order that pot.checkWinPlayer accepts supplies the
    /// winners, read back from pot.getWinPlayers(). Pots with no such group are not paid out.
    /// </summary>
    private void onNormalFinishGame()
    {
        //sự kiện thù lao cho player 

        Debug.Log("--- Kết thúc ván đấu theo cách thông thường");
        // Ends the last actor's turn display with no chips added.
        PokerManager.Instance.OnEndTurn(waitingForPlayer, 0);
        // Deals the rest of the board when the hand ends before the river, for example when all
        // but one active player are all-in.
        fullFillCommunityCards();
        List<int> commCards = new List<int>(communityCards.Count);
        for (int i = 0; i < communityCards.Count; i++)
        {
            commCards.Add(communityCards[i]);
        }

        printCommunityCard(communityCards);

        List<PKPlayer> playerNotFold = new List<PKPlayer>();

        foreach (var player in players)
        {
            if (player.betType != PKPlayer.PKBetType.FOLD)
            {
                playerNotFold.Add(player);

                //merge Array
                List<int> hand = player.hand;
                // Two hole cards plus the five board cards, so seven cards are normally evaluated.
                List<int> cs = new List<int>(hand);
                cs.AddRange(communityCards);

                int[] realHandFull = new int[cs.Count];
                for (int i = 0; i < realHandFull.Length; i++)
                {
                    realHandFull[i] = cs[i];
                }


                // Five slots when there are at least five cards; PK.giveMeMyBestCards fills them
                // with the chosen cards.
                int[] realHand = new int[realHandFull.Length < 5 ? realHandFull.Length : 5];
                var type = PK.giveMeMyBestCards(realHand, realHandFull);
                // A player whose cards are rejected joins no group, so they cannot win any pot.
                if (type == PK.PokerType.ERROR)
                {
                    Debug.Log(player.nickname + " có bộ bài không hợp lệ...");
                    continue;
                }

                //gán bài tẩy tốt nhất cho player
                player.bestCardHands = new List<int>(realHand);
                Debug.Log("Player: " + player.nickname + " có bài là: " + type.ToString() + " với bộ bài: " + showCard(player.hand));

                player.bestCardHands = new List<int>(realHand);
                player.cardType = (int)type;
                // The hand type value is used as a list index, so it must lie between 0 and 9 to
                // match the groups built in Init.
                groups[(int)type].addPlayers(player);
            }
        }

        // Each group is sorted before any pot is checked against it.
        foreach (var p in groups)
        {
            p.sort();
        }


        for (int indexOfPot = potList.Count - 1; indexOfPot >= 0; indexOfPot--)//j chạy từ size - 1 đến 0 theo chiều ngược lại
        {
            //số lượng pot thì cũng như số lượng victory, mỗi pot chỉ có một người thắng
            //Nghĩa là mỗi vòng lặp sẽ add vào victory một victory và có số lượng người thắng hiện game trong đó là số lượng player của pot đó
            Debug.Log("-- Duyệt pot " + indexOfPot);
            PKPot pot = potList[indexOfPot];
            bool isWinner = false;
            // Groups are tried in index order, and the first one with a winner for this pot ends
            // the search.
            foreach (var g in groups)
            {
                List<PKPlayer> pls = g.getPlayers();
                if (pot.checkWinPlayer(pls))
                {
                    isWinner = true;
                    for (int i = 0; i < pot.getWinPlayers().Count; i++)
                    {
                        // Integer division; the first winner also gets the remainder. For example,
                        // 101 split between two winners pays 51 and 50.
                        long money = pot.getMoney() / pot.getWinPlayers().Count + (i == 0 ? pot.getMoney() % pot.getWinPlayers().Count : 0);
                        pot.getWinPlayers()[i].winMoney = money; //set chỉ cho hiển thị, không cần quy đổi
                        pot.getWinPlayers()[i].money += money; //qui đổi
                        Debug.Log("--- User: " + pot.getWinPlayers()[i].nickname + " win: " + money + " số chip hiện tại: " + pot.getWinPlayers()[i].money);
                    }
                    break;
                }
            }

            // Log only: a pot that no group wins stays unpaid.
            if (!isWinner)
            {
                Debug.Log("--- Pot " + indexOfPot + " chứa " + pot.getMoney() + " quy đổi được " + pot.getMoney() + " vô chủ nên server sẽ tịch thu pot này :D");
            }
        }

        PokerManager.Instance.OnFinish(potList, players);
    }

    /// <summary>
    /// Deals until the board holds five cards: two after the flop, five if no board cards were
    /// dealt yet, none after the river. Observers are notified only when cards were dealt.
    /// </summary>
    private void fullFillCommunityCards()
    {
        int count = 5 - communityCards.Count;
        List<int> cards = new List<int>();
        for (int i = 0; i < count; i++)
        {
            int card = getACard();
            cards.Add(card);
            communityCards.Add(card);
        }

        if (cards.Count > 0)
        {
            PokerManager.Instance.OnOpenCommunityCard(cards);
        }
    }

    /// <summary>
    /// Stops setBetMoney and Update from acting by clearing isPlaying; the pots and the board stay
    /// in place until the next startGame.
    /// </summary>
    protected void endGame()
    {
        isPlaying = false;
        roundIndex = 0;
    }

    /// <summary>
    /// Checked after a bet, while waitingForPlayer is still the player who just acted.
    /// </summary>
    private bool isEndCircle()
    {
        return waitingForPlayer == endCirclePlayer;
    }

    /// <summary>
    /// The hand ends after the river round (roundIndex 4), or otherwise when fewer than two players
    /// can still act, neither folded nor all-in.
    /// </summary>
    private bool isFinishMatch()
    {
        if (roundIndex == 4)
        {
            return true;
        }
        int activeCount = 0;
        foreach (var player in players)
        {
            if (player.betType != PKPlayer.PKBetType.FOLD && player.betType != PKPlayer.PKBetType.ALLIN)
            {
                activeCount++;
            }
        }

        return activeCount < 2;
    }

    /// <summary>
    /// Hands the turn timer over. isCounting is cleared at once, so Update stops counting; the
    /// previous holder's turn is reported ended along with addBet, and the new turn starts after
    /// time seconds.
    /// </summary>
    private void countDownForPlayer(PKPlayer player, float time)
    {
        isCounting = false;
        if (playerCurrent != -1)
        {
            PokerManager.Instance.OnEndTurn(getPKPlayerById(playerCurrent), addBet);
        }

        StartCoroutine(OnCountDownForPlayer(player, time));
    }

    /// <summary>
    /// After the delay, a full timeout is loaded, playerCurrent moves to this player, and OnTurn is
    /// raised; only then does Update count down again.
    /// </summary>
    private IEnumerator OnCountDownForPlayer(PKPlayer player, float time)
    {
        yield return new WaitForSeconds(time);
        isCounting = true;

        timeRemain = timeout;
        playerCurrent = player.id;

        PokerManager.Instance.OnTurn(player, timeout);
    }

    /// <summary>
    /// Per-frame turn timer. When timeRemain drops to zero, the waiting player checks automatically
    /// if minBet is 0 and is force-folded otherwise.
    /// </summary>
    void Update()
    {
        if (isPlaying && isCounting)
        {
            // The -1 sentinel keeps the automatic action from repeating on later frames.
            if (timeRemain <= 0 && timeRemain != -1)
            {
                timeRemain = -1;
                // Acts only while the timer holder is still the player whose action is expected.
                if (playerCurrent.Equals(waitingForPlayer.id))
                {
                    // minBet was last computed for waitingForPlayer, so 0 means nothing is owed
                    // and a check is allowed.
                    if (minBet == 0)
                    {
                        setBetMoney(playerCurrent, 0, (int)PKPlayer.PKBetType.CHECK, false);
                    }
                    else
                    {
                        setBetMoney(playerCurrent, -1, (int)PKPlayer.PKBetType.FORCE_FOLD,false);
                    }
                }
            }

            // Counts down by frame time; the frame after it reaches zero or below triggers the
            // automatic action.
            if (timeRemain > 0)
            {
                this.timeRemain -= Time.deltaTime;
            }
        }
    }
    #region original functions

    /**
     * set cards cho từng player
     */
    protected void setCardNormal()
    {
        // Deals one player's two cards before moving to the next, in list order, after newGame
        // resets that player.
        foreach (PKPlayer player in players)
        {
            player.newGame();
            for (int i = 0; i < 2; i++)
            {
                player.hand.Add(getACard());
            }
        }

        foreach (var player in players)
        {
            Debug.Log("User: " + player.nickname + " có số tiền là: " + player.money + " có bộ bài là: " + showCard(player.hand));
        }
    }
    /// <summary>
    /// Moves the dealer to the first player in list order whose seat is above the previous dealer
    /// seat, wrapping to players[0]. For seats 1, 3, 5 with the dealer on 3, seat 5 deals next,
    /// then seat 1. Returns the small and big blind in that order; the list is empty with one
    /// player.
    /// </summary>
    protected List<PKPlayer> updatePlayerRole()
    {
        List<PKPlayer> roles = new List<PKPlayer>(3);

        bool isUpdated = false;
        // With the list sorted by ascending seat, this moves the dealer one seat on per hand.
        for (int i = 0; i < players.Count; i++)
        {
            PKPlayer player = players[i];
            int seat = player.position;
            if (seat > dealerPos)
            {
                dealerIdx = i;
                dealerPos = seat;
                isUpdated = true;
                break;
            }
        }

        if (!isUpdated)
        {
            PKPlayer player = players[0];
            dealerPos = player.position;
            dealerIdx = 0;
            isUpdated = true;
        }

        // With two players, the dealer also posts the big blind and the other player posts the
        // small blind.
        if (players.Count == 2)
        {
            PKPlayer smallBlind = players[(dealerIdx + 1) % players.Count];
            smallBlind.status = PKPlayer.PKRole.SMALL_BLIND;
            roles.Add(smallBlind);

            PKPlayer dealerBlind = players[dealerIdx];
            dealerBlind.status = PKPlayer.PKRole.DEALDER_BIGBLIND;
            roles.Add(dealerBlind);
        }
        else if (players.Count > 2)
        {
            // With three or more players, the two seats after the dealer post the small and big
            // blinds.
            PKPlayer dealer = players[dealerIdx];
            dealer.status = PKPlayer.PKRole.DEALER;

            int sBindIndex = (dealerIdx + 1) % players.Count;
            int bBindIndex = (dealerIdx + 2) % players.Count;


            PKPlayer smallBlind = players[sBindIndex];
            smallBlind.status = PKPlayer.PKRole.SMALL_BLIND;
            roles.Add(smallBlind);

            PKPlayer bigBlind = players[bBindIndex];
            bigBlind.status = PKPlayer.PKRole.BIG_BLIND;
            roles.Add(bigBlind);
        }

        return roles;
    }

    /// <summary>
    /// Limits for waitingForPlayer. Worked example: the second stack is 500, the player has 300
    /// plus 100 in the round, the level is 100 and the raise step is 100. That gives maxRaise
    /// min(500, 400) = 400, minBet 0 and minRaise min(500, 200) = 200.
    /// </summary>
    private void updateThresholdMoneyBet()
    {
        long secondMoney = findMoney2nd();//tiền của thằng nhỏ thứ 2 trong group con
        maxRaise = (long)Mathf.Min(secondMoney, waitingForPlayer.money + waitingForPlayer.chipBetInRound);
        minBet = chipBetReach - waitingForPlayer.chipBetInRound;
        minRaise = (long)Mathf.Min(secondMoney, chipBetReach + raiseDistance);

        Debug.Log("Cập nhật thông tin: minBet: " + minBet + " minRaise: " + minRaise + " maxRaise: " + maxRaise);
    }

    /**
	 * lay tien cua player thu 2 trong group (dung de tinh maxRaise)
	 */
    private long findMoney2nd()
    {
        // Finds the non-folded player with the second-highest moneyBeforeMatch and returns what
        // that player still controls this round, its money plus chipBetInRound. Raises are capped
        // at that amount.
        List<PKPlayer> roundPlayer = new List<PKPlayer>();
        foreach (var player in players)
        {
            if (player.betType != PKPlayer.PKBetType.FOLD)
            {
                roundPlayer.Add(player);
            }
        }

        // Example: stacks before the hand of 1000, 700 and 400 pick the 700 player. With a tie of
        // 500 and 500, the second 500 player is picked.
        if (roundPlayer.Count >= 2)
        {
            long max1 = 0;
            long max2 = 0;

            PKPlayer pmax1 = null;
            PKPlayer pmax2 = null;
            foreach (var player in roundPlayer)
            {
                long money = player.moneyBeforeMatch;
                if (money > max2)
                {
                    if (money > max1)
                    {
                        max2 = max1;
                        max1 = money;
                        pmax2 = pmax1;
                        pmax1 = player;
                    }
                    else
                    {
                        pmax2 = player;
                        max2 = money;
                    }
                }

            }

            return pmax2.chipBetInRound + pmax2.money;
        }
        // With fewer than two players still in, the cap is 0, which also drops minRaise and
        // maxRaise to 0.
        return 0;
    }

    /// <summary>
    /// Walks forward from waitingForPlayer, wrapping, to the first seat that is neither folded nor
    /// all-in. It never returns waitingForPlayer itself, and returns null when no other seat can
    /// act.
    /// </summary>
    private PKPlayer getNext()
    {
        int currenPost = players.IndexOf(waitingForPlayer);
        int final = (currenPost + 1) % players.Count;

        while (final != currenPost)
        {
            PKPlayer player = players[final];
            if (player.betType != PKPlayer.PKBetType.FOLD && player.betType != PKPlayer.PKBetType.ALLIN)
            {
                return player;
            }

            final = (final + 1) % players.Count;
        }

        return null;
    }

    /// <summary>
    /// Draws a random card and removes it from the deck, so no card is dealt twice in a hand;
    /// returns -1 once the deck is empty.
    /// </summary>
    protected int getACard()
    {

        if (cards.Count == 0) return -1;

        // The integer Random.Range excludes its upper bound, so the index is always valid.
        int index = Random.Range(0, cards.Count);

        int card = cards[index];
        cards.RemoveAt(index);

        return card;
    }

	/// <summary>
	/// Log helper: joins card names, each followed by two spaces.
	/// </summary>
	public string showCard(List<int> cards)
	{
		string s = string.Empty;
		foreach (int card in cards)
		{
            s += cardString(card) + "  ";
		}

		return s;
	}

    /// <summary>
    /// Log helper. The rank is card / 4, with 0 as the ace and 12 as the king, and the suit is card
    /// % 4. For example, 50 gives rank 12 and suit 2, shown as K♦.
    /// </summary>
    public string cardString(int card)
    {
        int number = card / 4; //number
        int suit = card % 4; //type
        string des = string.Empty;
        switch (number)
        {
            case 0:
                des = "A";
                break;
            case 1:
                des = "2";
                break;
            case 2:
                des = "3";
                break;
            case 3:
                des = "4";
                break;
            case 4:
                des = "5";
                break;
            case 5:
                des = "6";
                break;
            case 6:
                des = "7";
                break;
            case 7:
                des = "8";
                break;
            case 8:
                des = "9";
                break;
            case 9:
                des = "10";
                break;
            case 10:
                des = "J";
                break;
            case 11:
                des = "Q";
                break;
            case 12:
                des = "K";
                break;
        }

        switch (suit)
        {
            case 0:
                des += "♠";
                break;
            case 1:
                des += "♣";
                break;
            case 2:
                des += "♦";
                break;
            case 3:
                des += "♥";
                break;
        }

        return des;
    }

    /// <summary>
    /// Logs the board on one line, with a space before each card.
    /// </summary>
    private void printCommunityCard(List<int> cards)
    {
        string script = "Bộ bài trên bàn là:";
        foreach (int card in cards)
        {
            script += " " + cardString(card);
        }

        Debug.Log(script);
    }

    /// <summary>
    /// Linear search by id; returns null when the list is null, empty or has no match.
    /// </summary>
    public PKPlayer getPKPlayerById(int id)
    {
        if (players != null && players.Count > 0)
        {
            foreach (var player in players)
            {
                if (player.id.Equals(id))
                {
                    return player;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Copies the given list, so later changes to the caller's list do not reach the table.
    /// </summary>
    public void setPlayers(List<PKPlayer> player)
    {
        players = new List<PKPlayer>(player);
    }

    /// <summary>
    /// Creates an empty list on first use, so callers never receive null.
    /// </summary>
    public List<PKPlayer> getPlayers()
    {
        if (players == null)
        {
            players = new List<PKPlayer>();
        }
        return players;
    }

    /// <summary>
    /// The local user's seat, matched by nickname against UserProfile; returns the first match, or
    /// null.
    /// </summary>
    public PKPlayer getMainPlayer()
    {
        foreach (var player in players)
        {
            if (player.nickname.Equals(UserProfile.Instance.getNickname()))
            {
                return player;
            }
        }

        return null;
    }

    /// <summary>
    /// Creates the list lazily so a player can be added before Init runs.
    /// </summary>
    public void AddPlayer(PKPlayer player)
    {
        if (players == null)
        {
            players = new List<PKPlayer>();
        }
        if (players != null)
        {
            players.Add(player);
        }
    }

    /// <summary>
    /// Adds the bought-in chips to the first seated player with the same nickname; does nothing
    /// when none matches.
    /// </summary>
    public void OnBuyin(PKPlayer main, long money)
    {
        foreach (var player in players)
        {
            if (player.nickname.Equals(main.nickname))
            {
                player.addChip(money);
                return;
            }
        }
    }

    /// <summary>
    /// These three getters expose the limits that updateThresholdMoneyBet last computed for the
    /// waiting player.
    /// </summary>
    public long getMinBet()
    {
        return minBet;
    }

    public long getMinRaise()
    {
        return minRaise;
    }

    public long getMaxRaise()
    {
        return maxRaise;
    }

    public int getRoundIndex()
    {
        return roundIndex;
    }

    #endregion
}
