/*
 * Reveals a seat's hand on its card views and raises or lowers its canvas order for a win.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JBResult : MonoBehaviour
{
	public void OpenResult(List<int> card)
	{
		// Cards are shown only when the hand size equals the number of card views; otherwise the
		// views stay as they were.
		if (card.Count == this.cards.Count)
		{
			for (int i = 0; i < card.Count; i++)
			{
				this.cards[i].ParseData(card[i]);
			}
		}
		this.txtPoint.text = string.Empty;
	}

	public void OpenResult(PKPlayer player)
	{
		if (player.cardType == (int)PK.PokerType.ERROR)
		{
			return;
		}
		if (player.hand.Count == this.cards.Count)
		{
			for (int i = 0; i < player.hand.Count; i++)
			{
				this.cards[i].ParseData(player.hand[i]);
				// Cards outside the best hand get their cover panel shown.
				if (!player.bestCardHands.Contains(player.hand[i]))
				{
					this.cards[i].panelEmpty.SetActive(true);
				}
				else
				{
					this.cards[i].panelEmpty.SetActive(false);
				}
			}
		}
		this.txtPoint.text = string.Empty;
	}

	public void OnWin()
	{
		this.canvas.sortingOrder = 6;
	}

	public void OnClearWin()
	{
		this.canvas.sortingOrder = 3;
	}

	public void Clear()
	{
		foreach (Card card in this.cards)
		{
			card.Clear();
		}
		base.gameObject.SetActive(false);
		this.canvas.sortingOrder = 3;
	}

	public List<Card> cards;

	public Text txtPoint;

	public Canvas canvas;
}
