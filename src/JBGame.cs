/*
 * Runs one round as a singleton, holding the seated players, a deck of card indexes and whose turn
 * it is, and drives the controller's seat views. Init must come before startGame, which adds to
 * the deck list Init creates; calling Init after joins would replace the player list. startGame
 * picks a host, deals two cards each and starts the first turn's timer. onPlit then draws a card
 * or passes the turn, and Update stands a player whose timer runs out. The round ends when the
 * turn would pass to the host.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JBGame : MonoSingleton<JBGame>
{
	public void Init(long betMoney, int timeout, long defaultChip)
	{
		this.players = new List<JBPlayer>();
		this.betMoney = betMoney;
		this.timeout = timeout;
		this.defaultChip = defaultChip;
		this.isPlaying = false;
		this.cards = new List<int>();
	}

	public void startGame()
	{
		// Any exception is logged. Because isPlaying is set last, a failure leaves the round not
		// playing.
		try
		{
			this.setHost();
			// getACard later removes these indexes at random.
			for (int i = 0; i < 52; i++)
			{
				this.cards.Add(i);
			}
			this.setCardNormal();
			// With no current player, IndexOf gives -1 in getNext, so the search starts at seat 0.
			this.waitingForPlayer = this.getNext();
			if (this.waitingForPlayer != null)
			{
				Debug.Log("Lượt đi thuộc về: " + this.waitingForPlayer.nickname);
				this.countDownForPlayer(this.waitingForPlayer, 0f);
			}
			this.isPlaying = true;
		}
		catch (Exception e)
		{
			Debug.LogError("startGame " + e);
		}
	}

	public void onPlit(int playerID, JBPlayer.JBPlitType type)
	{
		try
		{
			// Input counts only during a round and only from the player whose turn it is.
			// Exceptions in here are caught and dropped without logging.
			if (this.isPlaying && this.waitingForPlayer.id.Equals(playerID))
			{
				JBPlayer player = this.getJBPlayerById(playerID);
				if (player != null && type != JBPlayer.JBPlitType.NONE)
				{
					switch (type)
					{
					case JBPlayer.JBPlitType.SPLT:
					{
						// The card goes to the hand and the seat plays a dealt-card animation; the
						// turn and its timer do not change.
						int aCard = this.getACard();
						Debug.Log(this.waitingForPlayer.nickname + " BOC con " + aCard);
						player.onPlit(aCard);
						MonoSingleton<JBController>.Instance.OnPlit(this.waitingForPlayer, aCard);
						break;
					}
					case JBPlayer.JBPlitType.STAND:
					{
						// The turn passes to the next player who has not stood; if that player is
						// the host, the round ends instead.
						JBPlayer next = this.getNext();
						if (next != null)
						{
							if (next.id.Equals(this.host.id))
							{
								this.onNormalFinish();
								Debug.Log("finish game");
							}
							else
							{
								MonoSingleton<JBController>.Instance.OnEndTurn(this.waitingForPlayer);
								this.waitingForPlayer = this.getNext();
								this.countDownForPlayer(this.waitingForPlayer, 0f);
								Debug.Log("Lượt đi thuộc về: " + this.waitingForPlayer.nickname);
							}
						}
						break;
					}
					}
				}
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Ends the round: no more turns and no timer, then every seat shows its hand.
	/// </summary>
	private void onNormalFinish()
	{
		this.isPlaying = false;
		this.isCounting = false;
		MonoSingleton<JBController>.Instance.OnEndTurn(this.waitingForPlayer);
		MonoSingleton<JBController>.Instance.OnFinish();
	}

	private void onFinish()
	{
	}

	protected void setHost()
	{
		// With a single player the host stays unset.
		if (this.players.Count > 1)
		{
			this.host = this.players[0];
		}
	}

	protected void changeHost()
	{
	}

	/// <summary>
	/// Each player gets a fresh hand from newGame and then two random cards; the second loop only
	/// logs each hand and its type.
	/// </summary>
	protected void setCardNormal()
	{
		foreach (JBPlayer jbplayer in this.players)
		{
			jbplayer.newGame();
			for (int i = 0; i < 2; i++)
			{
				jbplayer.hand.Add(this.getACard());
			}
		}
		int point = 0;
		foreach (JBPlayer jbplayer in this.players)
		{
			Debug.Log(string.Concat(new object[]
			{
				"User: ",
				jbplayer.nickname,
				" có số tiền là: ",
				jbplayer.money,
				" có bộ bài là: ",
				this.showCard(jbplayer.hand),
				" có loại bài là: ",
				JB.getType(jbplayer.hand, ref point).ToString()
			}));
		}
	}

	private void countDownForPlayer(JBPlayer player, float time)
	{
		// isCounting stays false through the delay, so Update cannot act on the previous turn's
		// timer.
		this.isCounting = false;
		base.StartCoroutine(this.OnCountDownForPlayer(player, time));
	}

	private IEnumerator OnCountDownForPlayer(JBPlayer player, float time)
	{
		yield return new WaitForSeconds(time);
		this.isCounting = true;
		this.timeRemain = this.timeout;
		MonoSingleton<JBController>.Instance.OnTurn(player);
		yield break;
	}

	private void Update()
	{
		// -1 marks a timer that has already fired, so the auto-stand runs once per turn. Because
		// -1 is not above zero, it also stops the countdown below.
		if (this.isPlaying && this.isCounting && this.timeRemain <= 0f && this.timeRemain != -1f)
		{
			this.timeRemain = -1f;
			if (this.waitingForPlayer != null)
			{
				this.onPlit(this.waitingForPlayer.id, JBPlayer.JBPlitType.STAND);
			}
		}
		// Example: with the timeout of 5 from JBTable, a player who does nothing is stood about
		// five seconds after the turn starts.
		if (this.timeRemain > 0f)
		{
			this.timeRemain -= Time.deltaTime;
		}
	}

	protected int getACard()
	{
		// An empty deck yields -1 rather than throwing.
		if (this.cards.Count == 0)
		{
			return -1;
		}
		int index = UnityEngine.Random.Range(0, this.cards.Count);
		int result = this.cards[index];
		this.cards.RemoveAt(index);
		return result;
	}

	public string showCard(List<int> cards)
	{
		string text = string.Empty;
		foreach (int card in cards)
		{
			text = text + this.cardString(card) + "  ";
		}
		return text;
	}

	/// <summary>
	/// Example: 34 is rank 8 and suit 2, giving "9♦".
	/// </summary>
	public string cardString(int card)
	{
		int rank = card / 4;
		int suit = card % 4;
		string text = string.Empty;
		switch (rank)
		{
		case 0:
			text = "A";
			break;
		case 1:
			text = "2";
			break;
		case 2:
			text = "3";
			break;
		case 3:
			text = "4";
			break;
		case 4:
			text = "5";
			break;
		case 5:
			text = "6";
			break;
		case 6:
			text = "7";
			break;
		case 7:
			text = "8";
			break;
		case 8:
			text = "9";
			break;
		case 9:
			text = "10";
			break;
		case 10:
			text = "J";
			break;
		case 11:
			text = "Q";
			break;
		case 12:
			text = "K";
			break;
		}
		switch (suit)
		{
		case 0:
			text += "♠";
			break;
		case 1:
			text += "♣";
			break;
		case 2:
			text += "♦";
			break;
		case 3:
			text += "♥";
			break;
		}
		return text;
	}

	/// <summary>
	/// Walks forward from the seat after the current one, wrapping round, and returns the first
	/// player who has not stood; it returns null on reaching the current seat again. Example: with
	/// three players and seat 1 current, it checks seat 2, then seat 0.
	/// </summary>
	private JBPlayer getNext()
	{
		int current = this.players.IndexOf(this.waitingForPlayer);
		int index = (current + 1) % this.players.Count;
		while (index != current)
		{
			JBPlayer jbplayer = this.players[index];
			if (jbplayer != null && jbplayer.plit != JBPlayer.JBPlitType.STAND)
			{
				return jbplayer;
			}
			index = (index + 1) % this.players.Count;
		}
		return null;
	}

	/// <summary>
	/// Linear search; returns null when the list is missing or empty or has no match.
	/// </summary>
	public JBPlayer getJBPlayerById(int id)
	{
		if (this.players != null && this.players.Count > 0)
		{
			foreach (JBPlayer jbplayer in this.players)
			{
				if (jbplayer.id.Equals(id))
				{
					return jbplayer;
				}
			}
		}
		return null;
	}

	public List<JBPlayer> getPlayers()
	{
		return this.players;
	}

	/// <summary>
	/// Appends without a duplicate check; JBTable picks a free id before calling.
	/// </summary>
	public void onJoinTable(JBPlayer player)
	{
		if (this.players == null)
		{
			this.players = new List<JBPlayer>();
		}
		if (this.players != null)
		{
			this.players.Add(player);
		}
	}

	public int getTimeOut()
	{
		return this.timeout;
	}

	[ContextMenu("rule")]
	public void testRule()
	{
		int point = 0;
		JB.JBType jbtype = JB.getType(this.cardsTest, ref point);
		Debug.Log(string.Concat(new object[]
		{
			"Bài: ",
			this.showCard(this.cardsTest),
			"Kiểu bài: ",
			jbtype.ToString(),
			" điểm có được là: ",
			point
		}));
	}

	protected List<JBPlayer> players;

	protected List<JBPlayer> lastRank;

	protected List<int> cards;

	protected long betMoney;

	protected int timeout;

	public bool isPlaying;

	private long defaultChip;

	public bool isCounting;

	public float timeRemain;

	private JBPlayer host;

	private JBPlayer waitingForPlayer;

	public List<int> cardsTest;
}
