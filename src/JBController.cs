using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maps seated player ids to hubs. Player ids double as indexes into hubs, so every id must be in
/// range.
/// </summary>
public class JBController : MonoSingleton<JBController>
{
	private void Awake()
	{
		this.players = new Dictionary<int, JBHub>();
	}

	public void OnJoinTable(JBPlayer player)
	{
		// Covers a call that arrives before Awake has built the map.
		if (this.players == null)
		{
			this.players = new Dictionary<int, JBHub>();
		}
		if (!this.players.ContainsKey(player.id))
		{
			this.players.Add(player.id, this.hubs[player.id]);
			this.hubs[player.id].OnJoinTable(player);
		}
	}

	/// <summary>
	/// Unlike OnJoinTable, this expects players to exist already.
	/// </summary>
	public void OnOtherJoinTable(JBPlayer player)
	{
		if (!this.players.ContainsKey(player.id))
		{
			this.players.Add(player.id, this.hubs[player.id]);
			this.hubs[player.id].OnJoinTable(player);
		}
	}

	public void OnLeaveTable(JBPlayer player)
	{
		if (this.players.ContainsKey(player.id))
		{
			this.hubs[player.id].OnLeaveTable(player);
			this.players.Remove(player.id);
		}
	}

	public void OnStartGame()
	{
		this.DealtCard();
	}

	public void DealtCard()
	{
		// Money is refreshed on every seat before any card animation starts.
		foreach (JBHub jbhub in this.players.Values)
		{
			jbhub.OnStartGame(MonoSingleton<JBGame>.Instance.getJBPlayerById(jbhub.userId));
		}
		base.StartCoroutine(this.OnWaitingDealtCard());
	}

	private IEnumerator OnWaitingDealtCard()
	{
		// Two passes with one card per seat each, 0.1 s apart. Three seats give six cards over 0.6
		// s. A copy of the seats is walked, so a player may leave between two cards.
		for (int i = 0; i < 2; i++)
		{
			foreach (JBHub jbhub in new List<JBHub>(this.players.Values))
			{
				jbhub.OnDealtCard();
				yield return new WaitForSeconds(0.1f);
			}
		}
		yield break;
	}

	public void OnTurn(JBPlayer player)
	{
		if (this.players.ContainsKey(player.id))
		{
			this.players[player.id].OnTurn(player, MonoSingleton<JBGame>.Instance.getTimeOut());
		}
	}

	public void OnEndTurn(JBPlayer player)
	{
		if (this.players.ContainsKey(player.id))
		{
			this.players[player.id].OnEndTurn(player, 1);
		}
	}

	/// <summary>
	/// The seat that draws gets the card dealt to it.
	/// </summary>
	public void OnPlit(JBPlayer player, int card)
	{
		if (this.players.ContainsKey(player.id))
		{
			this.players[player.id].OnDealtCard();
		}
	}

	/// <summary>
	/// Each seated hub opens its result with its player's hand.
	/// </summary>
	public void OnFinish()
	{
		foreach (JBHub jbhub in this.players.Values)
		{
			jbhub.result.gameObject.SetActive(true);
			jbhub.result.OpenResult(MonoSingleton<JBGame>.Instance.getJBPlayerById(jbhub.userId).hand);
		}
	}

	public List<JBHub> hubs;

	public Dictionary<int, JBHub> players;
}
