/*
 * Info dialog for another player; showing it only runs the base dialog steps.
 */
using UnityEngine;

public class OtherInfoDialog : InfoDialog
{
    public override void OnShow(object data)
    {
        base.OnShow(data);
        
    }
}
