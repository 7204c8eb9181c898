/*
 * Card whose highlight lifts its canvas order to 6; Clear restores 0.
 */
using UnityEngine;

public class CardCommunity : Card
{
	public void OnHighLight()
	{
		this.canvas.sortingOrder = 6;
	}

	public override void Clear()
	{
		base.Clear();
		this.canvas.sortingOrder = 0;
	}

	public Canvas canvas;
}
