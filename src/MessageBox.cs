using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Title and content with OK, or Yes and No. OK and Yes close it, then call the callback; No only
/// closes it.
/// </summary>
public class MessageBox : BaseDialog
{
    public Text txtTitle;
    public Text txtContent;
    public GameObject btnOK;
    public GameObject btnYes;
    public GameObject btnNo;

    private Action callback;

    public void ParseData(string title, string content, MESSAGETYPE type, Action callback)
    {
        this.callback = callback;
        txtTitle.text = title;
        txtContent.text = content;
        btnOK.SetActive(type == MESSAGETYPE.OK);
        btnYes.SetActive(type == MESSAGETYPE.YES_NO);
        btnNo.SetActive(type == MESSAGETYPE.YES_NO);
    }

    public void OnClickOK()
    {
        OnCloseDialog();
        if (callback != null)
        {
            callback();
        }
    }

    public void OnClickNo()
    {
        OnCloseDialog();
    }
}
