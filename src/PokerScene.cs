/*
 * Poker table scene; its menu button plays the "BT" sound and opens the poker menu dialog.
 */
using UnityEngine;

public class PokerScene : BaseScene
{
    public void OnClickMenu()
    {
        MonoSingleton<SoundManager>.Instance.OnPlaySound("BT");
        MonoSingleton<GameManager>.Instance.OnShowDialog<PokerMenuDialog>("GUI/Game/PK/Menu");
    }

}
