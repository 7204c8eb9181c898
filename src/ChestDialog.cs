/*
 * Shows a list of chests passed in as dialog data. OnShow copies the list, and a coroutine waits
 * until the end of the frame before creating one ChestItem per chest under rect. Each item gets
 * the icon whose type matches its chest, and rect is then widened to fit the items. OnHide
 * destroys the created items.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChestDialog : BaseDialog
{
    public ChestItem chestItem;
    public RectTransform rect;
    public List<ChestIcon> icons;

    List<ChestModel> chests = new List<ChestModel>();
    public List<ChestItem> chestItems = new List<ChestItem>();

    [System.Serializable]
    public class ChestIcon
    {
        public Sprite icon;
        public ChestType type;
    }

    public override void OnShow(object data)
    {
        base.OnShow(data);

        // The dialog data must be a List<ChestModel>, or the cast throws; copying it keeps later
        // changes to the caller's list out of this dialog.
        chests = new List<ChestModel>((List<ChestModel>)this.data);

        StartCoroutine(ParseData());

    }

    public override void OnHide()
    {
        Clear();
        base.OnHide();
    }

    IEnumerator ParseData()
    {
        yield return new WaitForEndOfFrame();

        foreach (ChestModel model in chests)
        {
            ChestItem item = Instantiate(chestItem, rect);
            if (item != null)
            {
                item.ParseData(model);
                chestItems.Add(item);

                // A chest type with no matching icon keeps the item's default image.
                ChestIcon icon = getIconByType((ChestType)model.Type);
                if (icon != null)
                {
                    item.ParseIcon(icon.icon);
                }
            }
        }

        // Each item takes 200 units of width; for example, 3 chests make rect 600 wide and keep
        // its height.
        rect.sizeDelta = new Vector2(chests.Count * 200, rect.sizeDelta.y);
    }

    public void Clear()
    {
        foreach (ChestItem item in chestItems)
        {
            if (item != null)
            {
                Destroy(item.gameObject);
            }
        }

        chestItems.Clear();
    }

    /// <summary>
    /// Returns the first icon with a matching type, or null if there is none.
    /// </summary>
    public ChestIcon getIconByType(ChestType type)
    {
        foreach (ChestIcon icon in icons)
        {
            if (icon.type == type)
                return icon;
        }

        return null;
    }
}
