/*
 * Drives one seat's view. Joining fills in the player's info and shows an empty-seat panel, and
 * starting a game hides that panel. Each dealt card is a flying copy of a template that reveals
 * the card panel when it lands. Turn calls start and stop the seat's timer and refresh the money
 * shown.
 */
using DG.Tweening;
using UnityEngine;

public class JBHub : MonoBehaviour
{
	public virtual void OnJoinTable(JBPlayer player)
	{
		this.panel.SetActive(true);
		this.position = player.position;
		this.userId = player.id;
		this.info.ParseData(player.nickname, player.money, player.avartar);
		this.panelEmpty.SetActive(true);
		this.panelCards.SetActive(false);
		this.timer.Clear();
	}

	public virtual void OnLeaveTable(JBPlayer player)
	{
		this.OnClear();
		this.panel.SetActive(false);
	}

	public virtual void OnStartGame(JBPlayer player)
	{
		this.panelEmpty.SetActive(false);
		this.info.ParseMoney(player.money);
	}

	public virtual void OnDealtCard()
	{
		// Over 0.2 s the copy moves to the card panel, shrinks to half scale and turns 180
		// degrees; it is destroyed when the move completes.
		GameObject theCard = Object.Instantiate<GameObject>(this.cardEmpty);
		theCard.transform.DOMove(this.panelCards.transform.position, 0.2f, false).OnComplete(delegate()
		{
			this.OnCompleteDealtCard(theCard);
		});
		theCard.transform.DOScale(0.5f, 0.2f);
		theCard.transform.DORotate(new Vector3(0f, 0f, 180f), 0.2f, RotateMode.Fast);
	}

	public virtual void OnCompleteDealtCard(GameObject card)
	{
		Object.Destroy(card);
		this.panelCards.SetActive(true);
		// Counts landed cards; OnClear resets the count to 0.
		this.cardIndex++;
	}

	public virtual void OnTurn(JBPlayer player, float time)
	{
		this.timer.OnTurn(time);
	}

	public virtual void OnEndTurn(JBPlayer player, int card)
	{
		this.info.ParseMoney(player.money);
		this.timer.OnEndTurn();
	}

	public virtual void OnClear()
	{
		this.cardIndex = 0;
		this.panelCards.SetActive(false);
		this.info.Clear();
	}

	public HubInfo info;

	public HubTimer timer;

	public JBResult result;

	public GameObject cardEmpty;

	public GameObject panel;

	public GameObject panelEmpty;

	public GameObject panelCards;

	protected int cardIndex;

	private int position = -1;

	public int userId = -1;
}
