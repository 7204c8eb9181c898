/*
 * Shows a bet stack's running total and adds each positive amount to it. One overload also flies
 * six pooled chips from a source to the stack.
 */
using System.Collections;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class PKBet : MonoBehaviour
{
	public void ParseData(long money)
	{
		// A non-positive amount leaves the panel as it was, whereas ParseMoney shows the panel
		// even when it ignores the amount.
		if (money <= 0L)
		{
			return;
		}
		this.panel.SetActive(true);
		this.ParseMoney(money);
	}

	public void ParseMoney(long money)
	{
		this.panel.SetActive(true);
		if (money <= 0L)
		{
			return;
		}
		this.money += money;
		this.txtMoney.text = UIHelper.ParseMoney(this.money);
	}

	public void ParseMoney(Transform chip, long money)
	{
		this.panel.SetActive(true);
		if (money <= 0L)
		{
			return;
		}
		this.OnMoveChip(chip, this.transChip);
		this.money += money;
		this.txtMoney.text = UIHelper.ParseMoney(this.money);
	}

	public void OnMoveChip(Transform chip, Transform target)
	{
		base.StartCoroutine(this.OnChip(chip, target));
	}

	private IEnumerator OnChip(Transform chip, Transform target)
	{
		for (int i = 0; i < 6; i++)
		{
			// trans and pool are declared on each pass, so each completion despawns its own chip.
			SpawnPool pool = PoolManager.Pools["Chip"];
			Transform trans = pool.Spawn(this.chip, chip.transform.position, Quaternion.identity);
			trans.DOMove(target.position, 0.2f, false).OnComplete(delegate()
			{
				pool.Despawn(trans);
			});
			// Chips leave 0.1 s apart, so launching all six takes about 0.5 s.
			yield return new WaitForSeconds(0.1f);
		}
		yield break;
	}

	public void Clear()
	{
		// Zeroes the running total and its text; the panel ends hidden.
		this.money = 0L;
		// At zero this only shows the panel before returning.
		this.ParseMoney(this.money);
		this.txtMoney.text = UIHelper.ParseMoney(this.money);
		this.panel.SetActive(false);
	}

	public GameObject panel;

	public GameObject chip;

	public Transform transChip;

	public Text txtMoney;

	private long money;
}
