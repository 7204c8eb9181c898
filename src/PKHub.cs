/*
 * Displays one seat: player info, timer, status, bet chips, effects and the end-of-hand result,
 * each held as a component. OnJoinTable fills the seat, OnStartGame shows money and bet,
 * OnDealtCard animates each dealt card, OnTurn and OnEndTurn bracket an action, and OnFinish,
 * OnWin and OnClear handle the end of the hand. On this class a turn is played by an attached
 * PKBot; PKMainHub overrides OnTurn for the local player.
 */
using DG.Tweening;
using UnityEngine;

public class PKHub : MonoBehaviour
{
	public PKInfo info;
	public PKTimer timer;
	public PKStatus status;
	public PKBet bet;
	public PKEffect effect;
	public PKResult result;


	public GameObject cardEmpty;
	public GameObject panel;
	public GameObject panelEmpty;
	public GameObject panelCards;

	/// <summary>
	/// Number of cards dealt to this seat in the current hand; reset by OnClear.
	/// </summary>
	protected int cardIndex;
	private int position = -1;
	public int userId = -1;

	private PKBot bot;


	public virtual void OnJoinTable(PKPlayer player)
	{
		panel.SetActive(true);
		position = player.position;
		userId = player.id;
		info.ParseData(player.nickname, player.money, player.avartar);
		panelEmpty.SetActive(true);
		panelCards.SetActive(false);
		timer.Clear();
	}

	public virtual void OnLeaveTable(PKPlayer player)
	{
		OnClear();
		panel.SetActive(false);
	}

	public virtual void OnStartGame(PKPlayer player)
	{
		panelEmpty.SetActive(false);
		info.ParseMoney(player.money);
		status.OnStatus(player.status.ToString());
		bet.ParseData(player.chipBetInRound);
	}

	public virtual void OnDealtCard()
	{
		// A face-down clone flies to the card area in 0.2 s while shrinking to half size and
		// turning 180 degrees; only the move's completion finishes the deal.
		GameObject card = Instantiate(cardEmpty);
		card.transform.DOMove(panelCards.transform.position, 0.2f).OnComplete(() => {
			OnCompleteDealtCard(card);
        });
		card.transform.DOScale(0.5f, 0.2f);
		card.transform.DORotate(new Vector3(0, 0, 180), 0.2f);
	}

	public virtual void OnCompleteDealtCard(GameObject card)
	{
		Destroy(card);
		panelCards.SetActive(true);
		cardIndex ++;
	}

	public virtual void OnTurn(PKPlayer player,float time)
	{
		timer.OnTurn(time);

		// One PKBot is added on the first turn and reused; Init runs every turn so the bot reads
		// the current hand and turn length.
		if(bot == null)
        {
			bot = gameObject.AddComponent<PKBot>();
        }
		bot.Init(player, time);
		bot.OnTurn();
    }

	public virtual void OnEndTurn(PKPlayer player, long addBet)
	{
		// Only actions that put chips in animate a bet; check and fold just update the status.
		if(player.lastBetType == PKPlayer.PKBetType.CALL || player.lastBetType == PKPlayer.PKBetType.RAISE || player.lastBetType == PKPlayer.PKBetType.ALLIN)
		{
			bet.ParseMoney(info.transform,addBet);
		}
		
		status.OnStatus(player.lastBetType.ToString());
		info.ParseMoney(player.money);
		timer.OnEndTurn();
		effect.OnStatus(player.lastBetType);
		OnPlaySound(player);
	}

	public void OnPlaySound(PKPlayer player)
    {
		switch (player.lastBetType)
		{
			case PKPlayer.PKBetType.ALLIN:
				SoundManager.Instance.OnPlaySound("ALLIN");
				break;
			case PKPlayer.PKBetType.CALL:
				SoundManager.Instance.OnPlaySound("CALL");
				break;
			case PKPlayer.PKBetType.CHECK:
				SoundManager.Instance.OnPlaySound("CHECK");
				break;
			case PKPlayer.PKBetType.FOLD:
				SoundManager.Instance.OnPlaySound("FOLD");
				break;
			case PKPlayer.PKBetType.RAISE:
				SoundManager.Instance.OnPlaySound("RAISE");
				break;
		}
		
    }

	public virtual void OnBet()
	{

	}

	public virtual void OnFinish(PKPlayer player)
	{
		info.ParseMoney(player.money);
		if(result != null && player.cardType != (int)PK.PokerType.ERROR)
		{
			result.gameObject.SetActive(true);
			bet.Clear();
			status.Clear();
			result.OpenResult(player);
		}
	}

	public virtual void OnWin(long money)
	{
		effect.OnWinner(true);
		info.OnWin();

		if (result != null)
		{
			result.OnWin();
		}

		info.OnEffectAddMoney(money);
	}

	public virtual void OnClear()
	{
		cardIndex = 0;
		bet.Clear();
		panelCards.SetActive(false);
		status.Clear();
		effect.OnClear();
		info.Clear();
		if (result != null)
		{
			result.Clear();
		}
	}
}
