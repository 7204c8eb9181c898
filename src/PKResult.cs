/*
 * Shows a seat's final cards and the name of its hand type; nothing changes for an ERROR type, and
 * cards are filled only when their count matches the card slots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PKResult : MonoBehaviour
{
	public List<Card> cards;
	public Text txtCardType;
	public Canvas canvas;

	public void OpenResult(List<int> card, PK.PokerType type)
	{
		if (type == PK.PokerType.ERROR)
			return;

		if (card.Count == cards.Count)
		{
			for (int i = 0; i < card.Count; i++)
			{
				cards[i].ParseData(card[i]);
			}
		}
		txtCardType.text = PK.getCardTypeByType(type);
	}

	public void OpenResult(PKPlayer player)
	{
		if (player.cardType == (int)PK.PokerType.ERROR)
			return;

		if (player.hand.Count == cards.Count)
		{
			for (int i = 0; i < player.hand.Count; i++)
			{
				cards[i].ParseData(player.hand[i]);
				// Cards outside bestCardHands get panelEmpty turned on, setting them apart from
				// the cards that formed the hand.
				if (!player.bestCardHands.Contains(player.hand[i]))
				{
					cards[i].panelEmpty.SetActive(true);
				}
				else
				{
					cards[i].panelEmpty.SetActive(false);
				}
			}
		}
		txtCardType.text = PK.getCardTypeByType((PK.PokerType)player.cardType);
	}

	public void OnWin()
    {
		canvas.sortingOrder = 6;
    }

	public void OnClearWin()
    {
		canvas.sortingOrder = 3;
    }

	/// <summary>
	/// Hides the result and restores sorting order 3 after OnWin raised it to 6.
	/// </summary>
	public void Clear()
	{
		foreach (Card card in cards)
		{
			card.Clear();
		}
		gameObject.SetActive(false);
		canvas.sortingOrder = 3;
	}
}
