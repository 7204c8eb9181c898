/*
 * Sets up a table on Start. It sizes the bet from the user's buy-in and initialises the game with
 * a 5 second turn timeout. It then seats the user and two AI players and starts the round a second
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JBTable : MonoBehaviour
{
	private void Start()
	{
		long betMoney = this.getBetMoney() * 100;
		MonoSingleton<JBGame>.Instance.Init(betMoney, 5, 0L);
		this.OnJoinRoom();
	}

	/// <summary>
	/// Keeps the leading two digits of the buy-in. Example: 2500 falls in the 1000 band and gives
	/// 25, so Start bets 2500. Below 100, the last branch gives 0.
	/// </summary>
	private int getBetMoney()
	{
		long moneyBuyin = MonoSingleton<UserProfile>.Instance.moneyBuyin;
		int result = 0;
		if (moneyBuyin >= 100L && moneyBuyin < 1000L)
		{
			result = (int)(moneyBuyin / 10L);
		}
		else if (moneyBuyin >= 1000L && moneyBuyin < 10000L)
		{
			result = (int)(moneyBuyin / 100L);
		}
		else if (moneyBuyin >= 10000L && moneyBuyin < 100000L)
		{
			result = (int)(moneyBuyin / 1000L);
		}
		else if (moneyBuyin >= 100000L && moneyBuyin < 1000000L)
		{
			result = (int)(moneyBuyin / 10000L);
		}
		else if (moneyBuyin >= 1000000L && moneyBuyin < 10000000L)
		{
			result = (int)(moneyBuyin / 100000L);
		}
		else
		{
			result = (int)(moneyBuyin / 1000000L);
		}
		return result;
	}

	public void OnJoinRoom()
	{
		JBPlayer player = new JBPlayer(0, MonoSingleton<UserProfile>.Instance.getNickname(), MonoSingleton<UserProfile>.Instance.GetAvatarUrl(), false, MonoSingleton<UserProfile>.Instance.moneyBuyin, 1);
		List<AIInfo> aiList = MonoSingleton<Helper>.Instance.GetAIList(2);
		this.OnJoinTable(player);
		for (int i = 0; i < aiList.Count; i++)
		{
			// OnJoinTable overwrites this id and position with the first free seat.
			JBPlayer aiPlayer = new JBPlayer(-1, aiList[i].name, aiList[i].avatarUrl, false, aiList[i].money, -1);
			this.OnJoinTable(aiPlayer);
		}
		base.StartCoroutine(this.WaitOnStartGame());
	}

	private IEnumerator WaitOnStartGame()
	{
		yield return new WaitForSeconds(1f);
		// Game state starts first, because the controller looks players up in JBGame when it deals
		// to the seats.
		MonoSingleton<JBGame>.Instance.startGame();
		MonoSingleton<JBController>.Instance.OnStartGame();
		yield break;
	}

	public void OnJoinTable(JBPlayer player)
	{
		// Takes the lowest free id from 0 to 7 as the seat id and sets position one higher. With
		// all eight taken, the player is not added.
		for (int i = 0; i <= 7; i++)
		{
			if (this.isPosition(i))
			{
				player.position = i + 1;
				player.id = i;
				MonoSingleton<JBGame>.Instance.onJoinTable(player);
				MonoSingleton<JBController>.Instance.OnJoinTable(player);
				break;
			}
		}
	}

	private bool isPosition(int pos)
	{
		foreach (JBPlayer jbplayer in MonoSingleton<JBGame>.Instance.getPlayers())
		{
			if (jbplayer.id == pos)
			{
				return false;
			}
		}
		return true;
	}
}
