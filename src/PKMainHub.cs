/*
 * The local player's seat. It extends PKHub with face-up hole cards, a hand-type label and the
 * PKControl buttons, and replaces the bot turn with the player's own controls and a turn sound.
 * Its card canvas goes to sorting order 6 on a win and back to 3 on clear.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class PKMainHub : PKHub
{
	public PKControl control;
	public List<Card> cards;
	public UnityEngine.UI.Text txtTypeCard;

	private PK.PokerType lastCardType = PK.PokerType.ERROR;

	public override void OnJoinTable(PKPlayer player)
	{
		base.OnJoinTable(player);
		control.Clear();
		foreach (Card card in cards)
		{
			card.gameObject.SetActive(false);
		}
	}

	public override void OnStartGame(PKPlayer player)
	{
		base.OnStartGame(player);
		foreach (Card card in cards)
		{
			card.gameObject.SetActive(false);
		}
		txtTypeCard.transform.parent.gameObject.SetActive(false);
	}

	public override void OnTurn(PKPlayer player, float time)
	{
		timer.OnTurn(time);
		control.OnTurn();
		SoundManager.Instance.OnPlaySound("TURN");
	}

	public override void OnEndTurn(PKPlayer player, long addBet)
	{
		base.OnEndTurn(player, addBet);
		control.OnEndTurn();
	}

	public override void OnCompleteDealtCard(GameObject card)
	{
		// Runs before base.OnCompleteDealtCard, which increments cardIndex: on the first deal
		// index 0 shows hand[0], then the index becomes 1. Calling base first would skip slot 0.
		if (cardIndex < cards.Count)
		{
			var player = PokerGame.Instance.getPKPlayerById(userId);
			if (cardIndex < player.hand.Count)
			{
				cards[cardIndex].gameObject.SetActive(true);
				cards[cardIndex].ParseData(player.hand[cardIndex]);
			}
		}

		base.OnCompleteDealtCard(card);
	}

	public void FlipCardTypeMainHub(PK.PokerType type)
	{
		// Animates only when the type changes; OnClear resets lastCardType to ERROR so the first
		// type of a hand always shows.
		if (lastCardType != type)
		{
			txtTypeCard.transform.parent.gameObject.SetActive(true);
			txtTypeCard.transform.localScale = new Vector3(1, 0, 1);
			txtTypeCard.transform.DOScaleY(0f, 0.1f).OnComplete(() =>
			{
				txtTypeCard.text = PK.getCardTypeByType(type);
				txtTypeCard.transform.DOScaleY(1, 0.1f);
			});
			lastCardType = type;
		}
	}

	public override void OnWin(long money)
	{
		base.OnWin(money);
		panelCards.GetComponent<Canvas>().sortingOrder = 6;
		Chest.Instance.OnUpdatePlayWin();
	}

	public override void OnClear()
	{
		base.OnClear();
		lastCardType = PK.PokerType.ERROR;

		foreach (Card card in cards)
		{
			card.Clear();
		}
		panelCards.GetComponent<Canvas>().sortingOrder = 3;

	}
}
