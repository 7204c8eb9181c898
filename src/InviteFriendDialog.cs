using UnityEngine;

/// <summary>
/// Holds no behaviour beyond what BaseDialog provides.
/// </summary>
public class InviteFriendDialog : BaseDialog
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
