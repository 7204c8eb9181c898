/*
 * Slide-in notice that plays one message at a time: it moves the panel to y 0 in 0.2s, waits 1s,
 * then moves it back to y 150 in 0.2s. Messages that arrive mid-animation are pushed onto a stack,
 * and each completion pops the next one, so waiting messages play newest first.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections;

public class Notification : MonoBehaviour
{

    public Transform panel;
    public Text txtContent;

    private string content;
    public Stack<string> contents;

    private bool isComplete = true;

    public void Awake()
    {
        contents = new System.Collections.Generic.Stack<string>();
    }

    public void ShowNotification(string content)
    {
        // isComplete stays false from OnShow until the hide tween finishes.
        if (isComplete)
        {
            this.content = content;
            txtContent.text = this.content;
            OnShow();
        }
        else
        {
            contents.Push(content);
        }
    }

    void OnShow()
    {
        isComplete = false;
        panel.DOLocalMoveY(0f, 0.2f).OnComplete(
            () => {
                OnHide();
            }
        );
    }

    void OnHide()
    {
        panel.DOLocalMoveY(150f, 0.2f).SetDelay(1f).OnComplete(
            () => {
                OnComplete();
            }
        );
    }

    void OnComplete()
    {
        isComplete = true;
        if (contents.Count > 0)
        {
            string message = contents.Pop();
            ShowNotification(message);
        }
    }

    public bool isGetComplete()
    {
        return isComplete;
    }
}
