/*
 * Player data for this game: seat details from the constructor, plus a hand of card indexes and
 * the draw-or-stand choice.
 */
using System.Collections.Generic;

public class JBPlayer : Player
{
	public JBPlayer(int id, string nickname, string avartar, bool isPlaying, long money, int position)
	{
		this.id = id;
		this.nickname = nickname;
		this.avartar = avartar;
		this.isPlaying = isPlaying;
		this.money = money;
		this.position = position;
		this.plit = JBPlayer.JBPlitType.NONE;
		this.role = JBPlayer.JBRole.PLAYER;
	}

	/// <summary>
	/// Must run before any card is added, since onPlit drops cards while hand is null. It also
	/// records money as moneyBeforeMatch.
	/// </summary>
	public void newGame()
	{
		this.hand = new List<int>();
		this.moneyBeforeMatch = this.money;
		this.time = 0f;
		this.rank = -1;
		this.winMoney = 0L;
	}

	public void onPlit(int card)
	{
		if (this.hand != null)
		{
			this.hand.Add(card);
		}
	}

	public int cardType;

	public List<int> hand;

	public JBPlayer.JBPlitType plit;

	public JBPlayer.JBRole role;

	public enum JBRole
	{
		PLAYER,
		MOTHER
	}

	public enum JBPlitType
	{
		NONE,
		SPLT,
		STAND
	}
}
