/*
 * Drives the local player's action buttons. OnTurn shows either the check panel when nothing is
 * owed or the call panel labelled with the amount, and primes the raise suggestions; OnEndTurn
 * hides the turn panels. The handlers send actions for hub.userId through
 * PokerGame.Instance.setBetMoney, but OnRaise only opens the PKRaise slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class PKControl : MonoBehaviour
{
	public PKHub hub;
	public GameObject panelOnTurnCheck;
	public GameObject panelOnTurnCall;
	public GameObject panelEndTurn;
	public GameObject panelOnTurn;

	public PKRaise raise;
	public Text txtCall;

	public void OnTurn()
	{
		if(PokerGame.Instance.getMinBet() == 0)
		{
			panelOnTurnCheck.SetActive(true);
			panelOnTurnCall.SetActive(false);
		}else
		{
			panelOnTurnCall.SetActive(true);
			panelOnTurnCheck.SetActive(false);
			txtCall.text = "CALL " + PokerGame.Instance.getMinBet();
		}

		panelOnTurn.SetActive(true);
		panelEndTurn.SetActive(false);

		raise.OnTurn(PokerGame.Instance.getMinRaise(), PokerGame.Instance.getMaxRaise());
	}

	public void OnEndTurn()
	{
		panelOnTurn.SetActive(false);
		panelOnTurnCheck.SetActive(false);
		panelOnTurnCall.SetActive(false);
		panelEndTurn.SetActive(true);
		raise.OnClose();
	}

	public void OnFold()
	{
		// A fold is sent with the amount -1.
		PokerGame.Instance.setBetMoney(hub.userId, -1, (int)PKPlayer.PKBetType.FOLD);
	}

	public void OnCheck()
	{
		PokerGame.Instance.setBetMoney(hub.userId, 0, (int)PKPlayer.PKBetType.CHECK);
	}

	public void OnCall()
	{
		PokerGame.Instance.setBetMoney(hub.userId, PokerGame.Instance.getMinBet(), (int)PKPlayer.PKBetType.CALL);
	}

	public void OnRaise()
	{
		raise.ParseData(PokerGame.Instance.getMinRaise(), PokerGame.Instance.getMaxRaise());
	}

	public void OnAutoFold()
	{
	}

	public void OnAutoCheck()
	{

	}

	public void OnAutoCall()
	{

	}

	public void OnAutoAllin()
	{

	}

	/// <summary>
	/// Hides all four panels, including panelEndTurn, which OnEndTurn shows.
	/// </summary>
	public void Clear()
	{
		panelOnTurn.SetActive(false);
		panelOnTurnCheck.SetActive(false);
		panelOnTurnCall.SetActive(false);
		panelEndTurn.SetActive(false);
	}
}
