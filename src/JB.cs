/*
 * Scores hands in which each card is an index from 0 to 51. index / 4 is the rank, 0 for ace up to
 * 12 for king, and index % 4 is the suit. getType turns a hand into a type according to its card
 * count. For POINT hands it writes the total through the ref argument, using the per-rank values
 * from getPointValue.
 */
using System.Collections.Generic;

public class JB
{
	public static int getPokerName(int index)
	{
		return index / 4;
	}

	public static int getPokerType(int index)
	{
		return index % 4;
	}

	/// <summary>
	/// Leaves pointResult unchanged for FIVE, AA, KA and ERROR. Any count outside 2 to 5 gives
	/// ERROR.
	/// </summary>
	public static JB.JBType getType(List<int> cards, ref int pointResult)
	{
		if (cards.Count == 5)
		{
			int totalPoint = JB.getTotalPoint(cards);
			if (totalPoint <= 21)
			{
				return JB.JBType.FIVE;
			}
			pointResult = totalPoint;
			return JB.JBType.POINT;
		}
		else
		{
			if (cards.Count == 3)
			{
				// Only the first ace found counts as 11 or 1, and any other ace stays 1. Example:
				// A,3,4 leaves 3+4=7, not over 11, so the result is 18. A,K,5 leaves 15, so the
				// result is 16.
				if (JB.isHasA(cards))
				{
					List<int> rest = new List<int>(cards);
					for (int i = 0; i < rest.Count; i++)
					{
						if (rest[i] < 4)
						{
							rest.RemoveAt(i);
							break;
						}
					}
					int restPoint = JB.getTotalPoint(rest);
					if (restPoint > 11)
					{
						pointResult = JB.getTotalPoint(rest) + 1;
						return JB.JBType.POINT;
					}
					pointResult = JB.getTotalPoint(rest) + 11;
					return JB.JBType.POINT;
				}
				else
				{
					pointResult = JB.getTotalPoint(cards);
					return JB.JBType.POINT;
				}
			}
			else
			{
				if (cards.Count == 2)
				{
					// A total of 2 needs two aces, since every card is worth at least 1.
					if (JB.getTotalPoint(cards) == 2)
					{
						return JB.JBType.AA;
					}
					// isHasK accepts indexes 36 to 51, so an ace paired with any 10, J, Q or K is
					// KA.
					if (JB.isHasA(cards) && JB.isHasK(cards))
					{
						return JB.JBType.KA;
					}
					pointResult = JB.getTotalPoint(cards);
					return JB.JBType.POINT;
				}
				else if (cards.Count == 4)
				{
					// Four cards take a plain sum, with no ace adjustment.
					pointResult = JB.getTotalPoint(cards);
					return JB.JBType.POINT;
				}
			}
		}
		return JB.JBType.ERROR;
	}

	private static int getTotalPoint(List<int> cards)
	{
		int total = 0;
		foreach (int card in cards)
		{
			total += JB.getPointValue(card);
		}
		return total;
	}

	/// <summary>
	/// Ace is 1, ranks 1 to 8 are rank + 1, ranks 9 to 12 are 10, and any other rank gives 0.
	/// </summary>
	private static int getPointValue(int card)
	{
		int rank = card / 4;
		int result = 0;
		switch (rank)
		{
		case 0:
			result = 1;
			break;
		case 1:
			result = 2;
			break;
		case 2:
			result = 3;
			break;
		case 3:
			result = 4;
			break;
		case 4:
			result = 5;
			break;
		case 5:
			result = 6;
			break;
		case 6:
			result = 7;
			break;
		case 7:
			result = 8;
			break;
		case 8:
			result = 9;
			break;
		case 9:
			result = 10;
			break;
		case 10:
			result = 10;
			break;
		case 11:
			result = 10;
			break;
		case 12:
			result = 10;
			break;
		}
		return result;
	}

	private static bool isHasA(List<int> card)
	{
		foreach (int value in card)
		{
			// Indexes 0 to 3 are the four aces.
			if (value < 4)
			{
				return true;
			}
		}
		return false;
	}

	private static bool isHasK(List<int> card)
	{
		foreach (int value in card)
		{
			if (value >= 36 && value < 52)
			{
				return true;
			}
		}
		return false;
	}

	private static string cardString(int card)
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

	public enum JBType
	{
		FIVE,
		AA,
		KA,
		POINT,
		FAIL,
		ERROR = -1
	}
}
