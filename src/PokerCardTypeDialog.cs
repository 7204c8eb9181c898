/*
 * Slides its panel in from x -1200 to -640 in 0.2 seconds on show, and back out before the base
 * hide runs.
 */
using DG.Tweening;
using UnityEngine;

public class PokerCardTypeDialog : BaseDialog
{
    public Transform panel;
    public override void OnShow(object data)
    {
        base.OnShow(data);

        panel.localPosition = new Vector3(-1200 , 0 , 0);
        panel.DOLocalMoveX(-640, 0.2f);
    }

    public override void OnHide()
    {
        panel.DOLocalMoveX(-1200, 0.2f).OnComplete(() =>
        {
            base.OnHide();
        });
    }
}
