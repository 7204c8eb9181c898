/*
 * Rebuilds the pot display: CreatPots clears all items, then makes one PKPotItem per pot under
 * transPots, in list order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PKPots : MonoBehaviour
{
	public PKPotItem item;
	public List<PKPotItem> pots;
	public Transform transPots;

	public void CreatPots(List<PKPot> pots)
    {
		Clear();
		foreach(var pot in pots)
        {
			var newPot = Instantiate(item, transPots);
			if(newPot != null)
            {
				newPot.ParseData(pot.getMoney());
				this.pots.Add(newPot);
            }
        }
    }

	public void Clear()
    {
		foreach(var pot in pots)
        {
			// Skips entries already destroyed.
			if(pot != null)
            {
				Destroy(pot.gameObject);
            }
        }
		pots.Clear();
    }
}
