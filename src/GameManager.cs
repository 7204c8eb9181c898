using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public enum MESSAGETYPE
{
    OK,
    YES_NO
}

/// <summary>
/// Kept across scenes: opens and closes dialogs, loads scenes, and shows the loading overlay, the
/// notices and the message box.
/// </summary>
public class GameManager : MonoSingleton<GameManager>
{
    public Notification notification;
    public Loading loading;

    private Dictionary<string, BaseDialog> dialogs = new Dictionary<string, BaseDialog>();

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Loads the dialog at path the first time in a scene and keeps that instance for later calls;
    /// shows it on top of the others.
    /// </summary>
    public T OnShowDialog<T>(string path, object data = null) where T : BaseDialog
    {
        BaseDialog dialog;
        if (!dialogs.TryGetValue(path, out dialog) || dialog == null)
        {
            dialog = Instantiate(Resources.Load<T>(path));
            dialogs[path] = dialog;
        }
        dialog.gameObject.SetActive(true);
        dialog.transform.SetAsLastSibling();
        dialog.OnShow(data);
        return (T)dialog;
    }

    public void OnHideDialog(BaseDialog dialog)
    {
        dialog.OnHide();
    }

    public void OnLoadScene(string sceneName, object data = null)
    {
        SceneManager.LoadScene(sceneName);
        OnShowLoading(false);
    }

    public void OnShowLoading(bool isShow)
    {
        loading.gameObject.SetActive(isShow);
        if (isShow)
        {
            loading.OnShowLoading();
        }
    }

    public void ShowNotification(string content)
    {
        notification.ShowNotification(content);
    }

    public void ShowMessageBox(string content)
    {
        ShowMessageBox(string.Empty, content, MESSAGETYPE.OK, null);
    }

    public void ShowMessageBox(string content, MESSAGETYPE type, Action callback)
    {
        ShowMessageBox(string.Empty, content, type, callback);
    }

    public void ShowMessageBox(string title, string content, MESSAGETYPE type)
    {
        ShowMessageBox(title, content, type, null);
    }

    private void ShowMessageBox(string title, string content, MESSAGETYPE type, Action callback)
    {
        MessageBox messageBox = OnShowDialog<MessageBox>("GUI/Dialogs/MessageBox");
        messageBox.ParseData(title, content, type, callback);
    }
}
