/*
 * Shows one playing card. ParseData stores its index and flips it: the image squashes to zero
 * width, takes the sprite looked up for that index, then widens back.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Card : MonoBehaviour
{
	[ContextMenu("test")]
	private void test()
	{
		this.ParseData(34);
	}

	public virtual void ParseData(int cardId)
	{
		this.id = cardId;
		this.OnFlip();
	}

	public virtual void OnFlip()
	{
		base.transform.DOScaleX(0f, 0.05f).OnComplete(delegate()
		{
			this.OnFlipOpen();
		});
	}

	public virtual void OnFlipOpen()
	{
		Sprite sprite = MonoSingleton<PokerManager>.Instance.getCardById(this.id);
		// If no sprite comes back, the image keeps its old sprite and stays at zero width.
		if (sprite != null)
		{
			this.img.sprite = sprite;
			base.transform.DOScaleX(1f, 0.05f);
		}
	}

	public virtual void OnHigh(bool isShow)
	{
		this.panelEmpty.SetActive(isShow);
	}

	public virtual void Clear()
	{
		this.img.sprite = this.sprEmpty;
	}

	public Sprite sprEmpty;

	public Image img;

	public GameObject panelEmpty;

	private int id;
}
