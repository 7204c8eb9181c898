/*
 * Flashes a status banner: all-in or raise for 2 seconds and winner for 4, while other bet types
 * show nothing. Each timer ends in OnClear, which hides all three panels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PKEffect : MonoBehaviour
{
	public GameObject panelRaise;
	public GameObject panelAllIn;
	public GameObject panelWinner;
	public void OnStatus(PKPlayer.PKBetType type)
	{
		if(type == PKPlayer.PKBetType.ALLIN)
		{
			panelAllIn.SetActive(true);
			StartCoroutine(OnShow(2));
		}
		else if(type == PKPlayer.PKBetType.RAISE)
		{
			panelRaise.SetActive(true);
			StartCoroutine(OnShow(2));
		}
	}

	public void OnWinner(bool isWin)
	{
		if (isWin)
		{
			panelWinner.SetActive(true);
			StartCoroutine(OnShow(4));
		}
	}

	IEnumerator OnShow(float time)
	{
		yield return new WaitForSeconds(time);
		OnClear();
	}

	public void OnClear()
	{
		panelWinner.SetActive(false);
		panelRaise.SetActive(false);
		panelAllIn.SetActive(false);
	}
}
